// Part of the SQL Server stand-in (see Program.cs): reading and writing TDS tokens and values.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads little-endian TDS fields from one whole message.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] data;
        private int position;

        public TdsReader(byte[] data)
        {
            this.data = data;
        }

        public bool AtEnd
        {
            get { return position >= data.Length; }
        }

        public int Position
        {
            get { return position; }
        }

        public byte Peek()
        {
            return data[position];
        }

        public byte Byte()
        {
            return data[position++];
        }

        public ushort UShort()
        {
            ushort value = BitConverter.ToUInt16(data, position);
            position += 2;
            return value;
        }

        public uint UInt()
        {
            uint value = BitConverter.ToUInt32(data, position);
            position += 4;
            return value;
        }

        public ulong ULong()
        {
            ulong value = BitConverter.ToUInt64(data, position);
            position += 8;
            return value;
        }

        public byte[] Bytes(int count)
        {
            byte[] value = new byte[count];
            Buffer.BlockCopy(data, position, value, 0, count);
            position += count;
            return value;
        }

        public string Text(int chars)
        {
            return Encoding.Unicode.GetString(Bytes(chars * 2));
        }

        public string BVarChar()
        {
            return Text(Byte());
        }

        public string RemainingText()
        {
            return Encoding.Unicode.GetString(Bytes(data.Length - position));
        }

        public byte[] Slice(int start)
        {
            byte[] value = new byte[position - start];
            Buffer.BlockCopy(data, start, value, 0, value.Length);
            return value;
        }

        public void SkipAllHeaders()
        {
            uint total = BitConverter.ToUInt32(data, position);
            position += (int)total;
        }
    }

    /// <summary>A column or parameter type as TDS describes it.</summary>
    internal sealed class TypeInfo
    {
        public byte Type;
        public int MaxLength;
        public byte Precision;
        public byte Scale;
        public byte[] Raw;
        public List<TypeInfo> Columns;

        /// <summary>The type that these TYPE_INFO bytes describe.</summary>
        public static TypeInfo Of(params byte[] raw)
        {
            return TdsTypes.ReadTypeInfo(new TdsReader(raw));
        }

        public bool IsPlp
        {
            get { return (MaxLength == 0xFFFF && UShortLength) || Type == 0xF1; }
        }

        public bool UShortLength
        {
            get { return Type == 0xA5 || Type == 0xA7 || Type == 0xAD || Type == 0xAF || Type == 0xE7 || Type == 0xEF; }
        }

        public bool IsUnicode
        {
            get { return Type == 0xE7 || Type == 0xEF || Type == 0x63; }
        }

        public bool IsText
        {
            get { return IsUnicode || Type == 0xA7 || Type == 0xAF || Type == 0x23 || Type == 0xF1; }
        }
    }

    /// <summary>One parameter of an RPC request; a table-valued one holds its rows.</summary>
    internal sealed class RpcParameter
    {
        public string Name;
        public bool IsOutput;
        public bool IsDefault;
        public TypeInfo Type;
        public object Value;
    }

    /// <summary>The rows of a table-valued parameter, its columns by position.</summary>
    internal sealed class TableValue
    {
        public int ColumnCount;
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>TDS types: reading parameters, converting values and writing them back.</summary>
    internal static class TdsTypes
    {
        // SQL_Latin1_General_CP1_CI_AS: non-Unicode text goes both ways in its code page, 1252.
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);
        private static readonly Encoding CodePage = CodePagesEncodingProvider.Instance.GetEncoding(1252);

        public static RpcParameter ReadParameter(TdsReader reader)
        {
            RpcParameter parameter = new RpcParameter();
            parameter.Name = reader.BVarChar();
            byte status = reader.Byte();
            parameter.IsOutput = (status & 0x01) != 0;
            parameter.IsDefault = (status & 0x02) != 0;
            parameter.Type = ReadTypeInfo(reader);
            parameter.Value = ReadValue(reader, parameter.Type);
            return parameter;
        }

        public static TypeInfo ReadTypeInfo(TdsReader reader)
        {
            int start = reader.Position;
            TypeInfo info = new TypeInfo();
            info.Type = reader.Byte();
            switch (info.Type)
            {
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
                    info.MaxLength = reader.Byte();
                    break;
                case 0x6A: case 0x6C:
                    info.MaxLength = reader.Byte();
                    info.Precision = reader.Byte();
                    info.Scale = reader.Byte();
                    break;
                case 0x28:
                    break;
                case 0x29: case 0x2A: case 0x2B:
                    info.Scale = reader.Byte();
                    break;
                case 0xA5: case 0xAD:
                    info.MaxLength = reader.UShort();
                    break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    info.MaxLength = reader.UShort();
                    reader.Bytes(5);
                    break;
                case 0x22: case 0x23: case 0x63:
                    info.MaxLength = (int)reader.UInt();
                    if (info.Type != 0x22)
                        reader.Bytes(5);
                    break;
                case 0xF1:
                    if (reader.Byte() != 0)
                        throw new StandInException(50000, "XML parameters with a schema are not served by the stand-in.");
                    break;
                case 0xF3:
                    reader.BVarChar();
                    reader.BVarChar();
                    reader.BVarChar();
                    info.Columns = new List<TypeInfo>();
                    ushort count = reader.UShort();
                    if (count != 0xFFFF)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            reader.UInt();
                            reader.UShort();
                            info.Columns.Add(ReadTypeInfo(reader));
                            reader.BVarChar();
                        }
                    }
                    while (reader.Peek() != 0x00)
                    {
                        byte token = reader.Byte();
                        int entries = reader.UShort();
                        reader.Bytes(entries * (token == 0x10 ? 2 : 3));
                    }
                    reader.Byte();
                    break;
                default:
                    info.MaxLength = FixedLength(info.Type);
                    break;
            }
            info.Raw = reader.Slice(start);
            return info;
        }

        private static int FixedLength(byte type)
        {
            switch (type)
            {
                case 0x1F: return 0;
                case 0x30: case 0x32: return 1;
                case 0x34: return 2;
                case 0x38: case 0x3A: case 0x3B: case 0x7A: return 4;
                case 0x3C: case 0x3D: case 0x3E: case 0x7F: return 8;
                default: throw new StandInException(50000, "TDS type 0x" + type.ToString("X2") + " is not served by the stand-in.");
            }
        }

        /// <summary>A value as the store keeps it: long, double, string, byte[], a table or null.</summary>
        public static object ReadValue(TdsReader reader, TypeInfo info)
        {
            byte[] bytes;
            switch (info.Type)
            {
                case 0xF3:
                    TableValue table = new TableValue { ColumnCount = info.Columns.Count };
                    while (reader.Byte() == 0x01)
                    {
                        object[] row = new object[info.Columns.Count];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = ReadValue(reader, info.Columns[i]);
                        table.Rows.Add(row);
                    }
                    return table;
                case 0x28: case 0x29: case 0x2A: case 0x2B:
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x6A: case 0x6C:
                    bytes = reader.Bytes(reader.Byte());
                    break;
                case 0x22: case 0x23: case 0x63:
                    uint longLength = reader.UInt();
                    bytes = longLength == 0xFFFFFFFF ? null : reader.Bytes((int)longLength);
                    break;
                default:
                    if (info.IsPlp)
                        bytes = ReadPlp(reader);
                    else if (info.UShortLength)
                    {
                        ushort length = reader.UShort();
                        bytes = length == 0xFFFF ? null : reader.Bytes(length);
                    }
                    else
                        bytes = reader.Bytes(info.MaxLength);
                    break;
            }
            if (bytes == null || (bytes.Length == 0 && !info.UShortLength && !info.IsPlp && info.Type != 0x22 && info.Type != 0x23 && info.Type != 0x63))
                return null;
            return Decode(info, bytes);
        }

        private static byte[] ReadPlp(TdsReader reader)
        {
            ulong total = reader.ULong();
            if (total == ulong.MaxValue)
                return null;
            MemoryStream value = new MemoryStream();
            for (uint chunk = reader.UInt(); chunk != 0; chunk = reader.UInt())
                value.Write(reader.Bytes((int)chunk), 0, (int)chunk);
            return value.ToArray();
        }

        private static object Decode(TypeInfo info, byte[] bytes)
        {
            switch (info.Type)
            {
                case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x26: case 0x68:
                    switch (bytes.Length)
                    {
                        case 1: return (long)bytes[0];
                        case 2: return (long)BitConverter.ToInt16(bytes, 0);
                        case 4: return (long)BitConverter.ToInt32(bytes, 0);
                        default: return BitConverter.ToInt64(bytes, 0);
                    }
                case 0x3B: case 0x3E: case 0x6D:
                    return bytes.Length == 4 ? (double)BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
                // Money here, and decimal and numeric below, are kept as double, so digits beyond
                // what a double holds are lost; SQL Server keeps these values exact.
                case 0x3C: case 0x7A: case 0x6E:
                    long money = bytes.Length == 4 ? BitConverter.ToInt32(bytes, 0) : ((long)BitConverter.ToInt32(bytes, 0) << 32) | BitConverter.ToUInt32(bytes, 4);
                    return (double)(money / 10000m);
                case 0x6A: case 0x6C:
                    BigInteger magnitude = new BigInteger(bytes.Skip(1).Concat(new byte[] { 0 }).ToArray());
                    decimal number = (decimal)magnitude / (decimal)BigInteger.Pow(10, info.Scale);
                    return (double)(bytes[0] == 1 ? number : -number);
                case 0x3A: case 0x3D: case 0x6F:
                    DateTime dateTime = bytes.Length == 4
                        ? SqlEpoch.AddDays(BitConverter.ToUInt16(bytes, 0)).AddMinutes(BitConverter.ToUInt16(bytes, 2))
                        : SqlEpoch.AddDays(BitConverter.ToInt32(bytes, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(bytes, 4) * 10 / 3.0));
                    return DateText(dateTime);
                case 0x28:
                    return DateTime.MinValue.AddDays(Int24(bytes, 0)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case 0x29: case 0x2A: case 0x2B:
                    int timeLength = info.Scale <= 2 ? 3 : info.Scale <= 4 ? 4 : 5;
                    long time = 0;
                    for (int i = timeLength - 1; i >= 0; i--)
                        time = (time << 8) | bytes[i];
                    TimeSpan timeOfDay = TimeSpan.FromTicks(time * (long)Math.Pow(10, 7 - info.Scale));
                    if (info.Type == 0x29)
                        return timeOfDay.ToString("c", CultureInfo.InvariantCulture);
                    return DateText(DateTime.MinValue.AddDays(Int24(bytes, timeLength)).Add(timeOfDay));
                case 0x24:
                    return new Guid(bytes).ToString();
                case 0xA5: case 0xAD: case 0x22:
                    return bytes;
                default:
                    return info.IsUnicode || info.Type == 0xF1 ? Encoding.Unicode.GetString(bytes) : CodePage.GetString(bytes);
            }
        }

        private static int Int24(byte[] bytes, int offset)
        {
            return bytes[offset] | (bytes[offset + 1] << 8) | (bytes[offset + 2] << 16);
        }

        public static string DateText(DateTime value)
        {
            return value.ToString(value.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>Writes a value in the given type; null as that type's null.</summary>
        public static void WriteValue(BinaryWriter writer, TypeInfo info, object value)
        {
            if (value is DBNull)
                value = null;
            switch (info.Type)
            {
                case 0x26: case 0x68:
                    if (value == null) { writer.Write((byte)0); return; }
                    writer.Write((byte)info.MaxLength);
                    long integer = info.Type == 0x68 ? (ToBoolean(value) ? 1 : 0) : ToInt64(value);
                    writer.Write(BitConverter.GetBytes(integer), 0, info.MaxLength);
                    return;
                case 0x6D:
                    if (value == null) { writer.Write((byte)0); return; }
                    writer.Write((byte)info.MaxLength);
                    if (info.MaxLength == 4) writer.Write((float)ToDouble(value)); else writer.Write(ToDouble(value));
                    return;
                case 0x6E:
                    if (value == null) { writer.Write((byte)0); return; }
                    writer.Write((byte)info.MaxLength);
                    long money = (long)Math.Round(ToDecimal(value) * 10000m);
                    if (info.MaxLength == 4) writer.Write((int)money); else { writer.Write((int)(money >> 32)); writer.Write((uint)money); }
                    return;
                case 0x6A: case 0x6C:
                    if (value == null) { writer.Write((byte)0); return; }
                    decimal number = Math.Round(ToDecimal(value), info.Scale);
                    int[] bits = decimal.GetBits(number);
                    BigInteger magnitude = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    magnitude *= BigInteger.Pow(10, info.Scale - ((bits[3] >> 16) & 0xFF));
                    byte[] digits = new byte[info.MaxLength - 1];
                    byte[] raw = magnitude.ToByteArray();
                    Buffer.BlockCopy(raw, 0, digits, 0, Math.Min(raw.Length, digits.Length));
                    writer.Write((byte)info.MaxLength);
                    writer.Write((byte)(number < 0 ? 0 : 1));
                    writer.Write(digits);
                    return;
                case 0x6F:
                    if (value == null) { writer.Write((byte)0); return; }
                    DateTime dateTime = ToDateTime(value);
                    writer.Write((byte)info.MaxLength);
                    if (info.MaxLength == 4)
                    {
                        writer.Write((ushort)(dateTime.Date - SqlEpoch).TotalDays);
                        writer.Write((ushort)dateTime.TimeOfDay.TotalMinutes);
                    }
                    else
                    {
                        writer.Write((int)(dateTime.Date - SqlEpoch).TotalDays);
                        writer.Write((uint)Math.Round(dateTime.TimeOfDay.TotalMilliseconds * 0.3));
                    }
                    return;
                case 0x28:
                    if (value == null) { writer.Write((byte)0); return; }
                    writer.Write((byte)3);
                    writer.Write(BitConverter.GetBytes((int)(ToDateTime(value).Date - DateTime.MinValue).TotalDays), 0, 3);
                    return;
                case 0x24:
                    if (value == null) { writer.Write((byte)0); return; }
                    writer.Write((byte)16);
                    writer.Write(Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture)).ToByteArray());
                    return;
            }
            if (!info.UShortLength && info.Type != 0xF1)
                throw new StandInException(50000, "TDS type 0x" + info.Type.ToString("X2") + " can't be sent back by the stand-in.");
            byte[] bytes = value == null ? null : value as byte[] ?? (info.IsUnicode ? Encoding.Unicode : CodePage).GetBytes(ToText(value));
            if (info.IsPlp)
            {
                if (bytes == null) { writer.Write(ulong.MaxValue); return; }
                writer.Write((ulong)bytes.Length);
                if (bytes.Length > 0) { writer.Write((uint)bytes.Length); writer.Write(bytes); }
                writer.Write((uint)0);
                return;
            }
            if (bytes == null) { writer.Write((ushort)0xFFFF); return; }
            int length = Math.Min(bytes.Length, info.MaxLength);
            writer.Write((ushort)length);
            writer.Write(bytes, 0, length);
        }

        public static string ToText(object value)
        {
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static long ToInt64(object value)
        {
            if (value is double)
                return (long)Math.Round((double)value);
            if (value is string)
                return (long)Math.Round(decimal.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture));
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(object value)
        {
            if (value is double)
                return (decimal)(double)value;
            return decimal.Parse(ToText(value), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static bool ToBoolean(object value)
        {
            string text = value as string;
            if (text != null)
                return text.Trim() == "1" || text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
            return ToDouble(value) != 0;
        }

        public static DateTime ToDateTime(object value)
        {
            return DateTime.Parse(ToText(value), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Builds the token stream of one reply.</summary>
    internal sealed class Tokens
    {
        public const byte DoneToken = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter writer;

        public Tokens()
        {
            writer = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray()
        {
            writer.Flush();
            return buffer.ToArray();
        }

        public void Done(byte token, ushort status, long count, ushort command)
        {
            writer.Write(token);
            writer.Write(status);
            writer.Write(command);
            writer.Write(count);
        }

        private void BVarChar(string text)
        {
            writer.Write((byte)text.Length);
            writer.Write(Encoding.Unicode.GetBytes(text));
        }

        public void Error(int number, string message)
        {
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter error = new BinaryWriter(stream))
            {
                // Every error goes out with state 1 and class 16 whatever its number, where SQL
                // Server gives each error its own severity, for example 15 for syntax error 102.
                error.Write(number);
                error.Write((byte)1);
                error.Write((byte)16);
                error.Write((ushort)message.Length);
                error.Write(Encoding.Unicode.GetBytes(message));
                // The server name is always STANDIN, the procedure name is empty and the line
                // number is 1, while SQL Server reports its instance name, the procedure that
                // raised the error and the line within it.
                error.Write((byte)7);
                error.Write(Encoding.Unicode.GetBytes("STANDIN"));
                error.Write((byte)0);
                error.Write(1);
                error.Flush();
                body = stream.ToArray();
            }
            writer.Write((byte)0xAA);
            writer.Write((ushort)body.Length);
            writer.Write(body);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            writer.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void CollationChange()
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)8);
            writer.Write((byte)7);
            writer.Write((byte)5);
            writer.Write(TdsTypes.Collation);
            writer.Write((byte)0);
        }

        public void TransactionChange(byte type, long newId, long oldId)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(3 + (newId != 0 ? 8 : 0) + (oldId != 0 ? 8 : 0)));
            writer.Write(type);
            foreach (long id in new[] { newId, oldId })
            {
                writer.Write((byte)(id != 0 ? 8 : 0));
                if (id != 0)
                    writer.Write(id);
            }
        }

        public void LoginAck()
        {
            // The login acknowledgement always reports this fixed program name and fixed version
            // bytes, unlike SQL Server, which reports its own product name and build.
            const string program = "SQL Server stand-in";
            writer.Write((byte)0xAD);
            writer.Write((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
            writer.Write((byte)1);
            writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            writer.Write(new byte[] { 16, 0, 0x10, 0x00 });
        }

        public void ReturnStatus(int status)
        {
            writer.Write((byte)0x79);
            writer.Write(status);
        }

        public void ReturnValue(int ordinal, RpcParameter parameter, object value)
        {
            writer.Write((byte)0xAC);
            writer.Write((ushort)ordinal);
            BVarChar(parameter.Name);
            writer.Write((byte)0x01);
            writer.Write((uint)0);
            writer.Write((ushort)0x0001);
            writer.Write(parameter.Type.Raw);
            TdsTypes.WriteValue(writer, parameter.Type, value);
        }

        public void ResultSet(ResultSet result)
        {
            writer.Write((byte)0x81);
            writer.Write((ushort)result.Names.Count);
            for (int i = 0; i < result.Names.Count; i++)
            {
                writer.Write((uint)0);
                writer.Write((ushort)0x0001);
                writer.Write(result.Types[i].Raw);
                BVarChar(result.Names[i]);
            }
            foreach (object[] row in result.Rows)
            {
                writer.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                    TdsTypes.WriteValue(writer, result.Types[i], row[i]);
            }
        }
    }
}
