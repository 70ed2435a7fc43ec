// Part of the SQL Server stand-in (see Program.cs): a result set read from SQLite and the SQL
// Server type each column goes out in.
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    internal sealed class ResultSet
    {
        private static readonly TypeInfo IntType = TypeInfo.Of(0x26, 4);
        private static readonly TypeInfo BigIntType = TypeInfo.Of(0x26, 8);
        private static readonly TypeInfo BitType = TypeInfo.Of(0x68, 1);
        private static readonly TypeInfo FloatType = TypeInfo.Of(0x6D, 8);
        private static readonly TypeInfo DateTimeType = TypeInfo.Of(0x6F, 8);
        private static readonly TypeInfo BinaryType = TypeInfo.Of(0xA5, 0xFF, 0xFF);
        private static readonly TypeInfo TextType = TypeInfo.Of(new byte[] { 0xE7, 0xFF, 0xFF }.Concat(TdsTypes.Collation).ToArray());

        public List<string> Names = new List<string>();
        public List<TypeInfo> Types = new List<TypeInfo>();
        public List<object[]> Rows = new List<object[]>();

        /// <summary>
        /// The rows, and each column's type from its table's whole declaration. A computed column
        /// has none: its numbers that are not whole go out as DECIMAL, as SQL Server's arithmetic
        /// on decimals gives.
        /// </summary>
        public static ResultSet Read(SqliteDataReader reader, SqliteConnection db)
        {
            ResultSet result = new ResultSet();
            string[] declared = new string[reader.FieldCount];
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    if (result.Rows.Count == 0)
                        declared[i] = reader.GetDataTypeName(i);
                    row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                }
                result.Rows.Add(row);
            }
            DataTable schema = reader.GetSchemaTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                result.Names.Add(reader.GetName(i));
                List<object> values = result.Rows.Select(r => r[i]).Where(v => v != null).ToList();
                if (schema.Rows[i]["BaseTableName"] is string)
                    result.Types.Add(ColumnType(Declared(db, schema.Rows[i]) ?? declared[i] ?? "", values));
                else if (values.Any(v => v is double && (double)v != Math.Floor((double)v)))
                    result.Types.Add(DecimalType(values, -1));
                else
                    result.Types.Add(ColumnType(declared[i] ?? "", values));
            }
            return result;
        }

        /// <summary>The whole declared type of a table's column, such as DECIMAL(18,2).</summary>
        private static string Declared(SqliteConnection db, DataRow column)
        {
            string type, collation;
            int notNull, primaryKey, autoIncrement;
            raw.sqlite3_table_column_metadata(db.Handle, (string)column["BaseCatalogName"], (string)column["BaseTableName"], (string)column["BaseColumnName"],
                out type, out collation, out notNull, out primaryKey, out autoIncrement);
            return type;
        }

        /// <summary>
        /// The declared type where the values fit it (BIT, INT, BIGINT, DECIMAL, FLOAT, DATETIME,
        /// text), else the type that the values themselves need.
        /// </summary>
        private static TypeInfo ColumnType(string declared, List<object> values)
        {
            // A declared type whose values do not fit it goes out as text, whereas SQL Server
            // would always send the declared type.
            declared = declared.ToUpperInvariant();
            if (declared.Contains("BIT") || declared.Contains("BOOL"))
                return All(values, v => v is long || (v is string && "|0|1|true|false|".Contains("|" + ((string)v).ToLowerInvariant() + "|"))) ? BitType : TextType;
            // SQL Server keeps TINYINT and SMALLINT as their own types. Here every declared type
            // containing INT goes out as INT, or as BIGINT when it says BIGINT or a value lies
            // outside the Int32 range.
            if (declared.Contains("INT"))
                return IntegerType(values, declared.Contains("BIGINT"));
            if (declared.Contains("DEC") || declared.Contains("NUMERIC") || declared.Contains("MONEY"))
            {
                Match scale = Regex.Match(declared, @"\(\s*\d+\s*,\s*(\d+)\s*\)");
                return All(values, v => TdsTypes.ToDecimal(v) == TdsTypes.ToDecimal(v)) ? DecimalType(values, scale.Success ? int.Parse(scale.Groups[1].Value) : -1) : TextType;
            }
            if (declared.Contains("FLOAT") || declared.Contains("REAL") || declared.Contains("DOUBLE"))
                return All(values, v => TdsTypes.ToDouble(v) == TdsTypes.ToDouble(v)) ? FloatType : TextType;
            // Unlike SQL Server, DATE, TIME, DATETIME2 and similar types all go out as DATETIME
            // here.
            if (declared.Contains("DATE") || declared.Contains("TIME"))
                return All(values, v => TdsTypes.ToDateTime(v) != DateTime.MinValue) ? DateTimeType : TextType;
            if (declared.Contains("CHAR") || declared.Contains("TEXT") || declared.Contains("CLOB"))
                return TextType;
            if (values.Any(v => v is byte[]))
                return BinaryType;
            if (values.Any(v => v is string) || values.Count == 0)
                return TextType;
            if (values.Any(v => v is double))
                return FloatType;
            return IntegerType(values, false);
        }

        private static TypeInfo IntegerType(List<object> values, bool big)
        {
            if (!All(values, v => TdsTypes.ToInt64(v) == TdsTypes.ToDouble(v)))
                return TextType;
            return big || values.Any(v => TdsTypes.ToInt64(v) > int.MaxValue || TdsTypes.ToInt64(v) < int.MinValue) ? BigIntType : IntType;
        }

        /// <summary>DECIMAL in the declared scale, or where none is declared (-1) the scale its values need.</summary>
        private static TypeInfo DecimalType(List<object> values, int scale)
        {
            if (scale < 0)
                scale = values.Select(v => (decimal.GetBits(TdsTypes.ToDecimal(v))[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();
            // SQL Server reports a DECIMAL column's declared precision and any scale up to 38.
            // Here the precision is always 38 and the scale at most 10.
            return TypeInfo.Of(0x6A, 17, 38, (byte)Math.Min(scale, 10));
        }

        private static bool All(List<object> values, Func<object, bool> fits)
        {
            try
            {
                return values.All(fits);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
