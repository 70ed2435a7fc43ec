// Part of the SQL Server stand-in (see Program.cs): the one in-memory SQLite store and the
// procedures it runs.
//
// procedures/*.sql hold blocks separated by lines "GO". A block that is not a procedure runs as
// SQLite SQL at start (the tables). A procedure reads:
//     CREATE PROCEDURE spName @first, @second = 0, @third OUTPUT AS
//     statement; statement; ...
// The parameter list gives the order of positional arguments; a default makes a parameter optional.
// An RPC parameter that SqlClient flags as default (its Value is null) counts as not supplied.
// In a body, "SET @x = expr" keeps the value of "SELECT expr", "RETURN expr" sets the return status
// and ends the call, "EXEC (expr)" runs the text that "SELECT expr" gives as statements of the body
// (as SQL Server's EXEC (@sql) runs SQL that a procedure built), and any other statement runs in
// SQLite with the values bound: one that returns columns adds a result set, an INSERT, UPDATE,
// DELETE or REPLACE adds its row count. A table-valued parameter @rows is the temporary table
// "rows" with columns c1, c2, ... by position. Database and owner parts of a name are ignored;
// names compare case-insensitively.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class Store
    {
        private const RegexOptions Options = RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex GoLine = new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        private static readonly Regex CreatePattern = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+(?<name>(?:\[[^\]]+\]|[^\s(\[])+)(?<rest>.*)$", Options);
        private static readonly Regex CallPattern = new Regex(@"^(?<exec>EXEC(?:UTE)?\s+)?(?<name>(?:\[[^\]]*\]|[\w#$]*)(?:\s*\.\s*(?:\[[^\]]*\]|[\w#$]*))*)(?<args>(?:\s.*)?)$", Options);
        private static readonly Regex SetPattern = new Regex(@"^\s*SET\s+(?<name>@\w+)\s*=(?<expr>.*)$", Options);
        private static readonly Regex ReturnPattern = new Regex(@"^\s*RETURN\b(?<expr>.*)$", Options);
        private static readonly Regex ExecTextPattern = new Regex(@"^\s*EXEC(?:UTE)?\s*\((?<expr>.*)\)\s*$", Options);
        private static readonly Regex ChangePattern = new Regex(@"^\s*(INSERT|UPDATE|DELETE|REPLACE)\b", Options);
        private static readonly Regex VariablePattern = new Regex(@"(?<!@)@\w+", Options);
        private static readonly HashSet<string> SqlKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "REPLACE", "CREATE", "DROP", "ALTER", "WITH", "PRAGMA", "BEGIN",
            "COMMIT", "END", "ROLLBACK", "VALUES", "SAVEPOINT", "RELEASE", "ATTACH", "DETACH", "VACUUM", "ANALYZE", "REINDEX", "EXPLAIN"
        };

        private readonly SqliteConnection db;
        private readonly Dictionary<string, Procedure> procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        private bool inTransaction;
        private long lastTransaction;

        private Store()
        {
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
        }

        /// <summary>A store with the tables and procedures of every *.sql file in the folder.</summary>
        public static Store Load(string folder)
        {
            Store store = new Store();
            foreach (string file in Directory.GetFiles(folder, "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            {
                foreach (string block in GoLine.Split(File.ReadAllText(file)))
                {
                    if (Mask(block).Trim().Length == 0)
                        continue;
                    try
                    {
                        if (!store.Define(block))
                        {
                            using (SqliteCommand command = new SqliteCommand(block, store.db))
                                command.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidDataException(Path.GetFileName(file) + ": " + ex.Message + "\n" + block.Trim(), ex);
                    }
                }
            }
            return store;
        }

        /// <summary>The procedure part of a possibly dotted, bracketed name.</summary>
        internal static string ProcedureName(string name)
        {
            return name.Split('.').Last().Trim().Trim('[', ']');
        }

        #region Transactions

        internal long NextTransactionId()
        {
            return ++lastTransaction;
        }

        internal void Begin()
        {
            if (inTransaction)
                throw new StandInException(50000, "The stand-in serves one transaction at a time.");
            Run("BEGIN");
            inTransaction = true;
        }

        internal void Commit()
        {
            Run("COMMIT");
            inTransaction = false;
        }

        internal void Rollback()
        {
            if (inTransaction)
                Run("ROLLBACK");
            inTransaction = false;
        }

        private void Run(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, db))
                command.ExecuteNonQuery();
        }

        #endregion Transactions

        #region Batches and calls

        /// <summary>
        /// Runs batch text: a procedure definition, a call "[EXEC] name arg, ..." or SQLite SQL.
        /// Inside an RPC (sp_executesql) the caller ends the reply; a plain batch ends it here.
        /// </summary>
        internal void Batch(string text, Variables variables, Tokens reply, bool inProc)
        {
            variables = variables ?? new Variables();
            string call = text.Trim().TrimEnd(';').Trim();
            Match match = CallPattern.Match(call);
            if (Define(text))
            {
                reply.Done(Tokens.DoneInProc, 0x01, 0, 0);
            }
            else if (match.Success && Regex.IsMatch(match.Groups["name"].Value, @"\w") && (match.Groups["exec"].Success || !SqlKeywords.Contains(match.Groups["name"].Value)))
            {
                List<Argument> arguments = new List<Argument>();
                foreach (string argument in SplitTopLevel(match.Groups["args"].Value, ','))
                {
                    if (argument.Trim().Length > 0)
                        arguments.Add(Argument.Parse(argument.Trim()));
                }
                Call(ProcedureName(match.Groups["name"].Value), null, arguments, variables, reply);
            }
            else
            {
                foreach (string statement in SplitTopLevel(text, ';'))
                {
                    if (Mask(statement).Trim().Length > 0)
                        RunStatement(statement, variables, reply, inProc ? Tokens.DoneInProc : Tokens.DoneToken);
                }
            }
            if (!inProc)
                reply.Done(Tokens.DoneToken, 0x00, 0, 0);
        }

        /// <summary>
        /// Calls a procedure with RPC parameters (bound by name) or with text arguments (by position
        /// or name, their @variables read from outer). Returns the procedure's variables.
        /// </summary>
        internal Variables Call(string name, List<RpcParameter> rpcParameters, List<Argument> arguments, Variables outer, Tokens reply)
        {
            Procedure procedure;
            if (!procedures.TryGetValue(name, out procedure))
                throw new StandInException(2812, "Could not find stored procedure '" + name + "'.");
            Variables variables = new Variables();
            HashSet<string> bound = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            List<string> tables = new List<string>();
            try
            {
                if (rpcParameters != null)
                {
                    foreach (RpcParameter parameter in rpcParameters)
                    {
                        // Each RPC parameter is looked up by its name here, so an unnamed one
                        // fails with error 8145; SQL Server also accepts RPC parameters without
                        // names and binds them by position.
                        ProcedureParameter formal = procedure.Find(parameter.Name);
                        if (parameter.IsOutput && !formal.Output)
                            throw new StandInException(8162, "The formal parameter \"" + formal.Name + "\" was not declared as an OUTPUT parameter, but the actual parameter passed in requested output.");
                        if (!parameter.IsDefault)
                            Bind(formal, parameter.Value, variables, bound, tables);
                    }
                }
                for (int i = 0; arguments != null && i < arguments.Count; i++)
                {
                    ProcedureParameter formal;
                    if (arguments[i].Name != null)
                        formal = procedure.Find(arguments[i].Name);
                    else if (i < procedure.Parameters.Count)
                        formal = procedure.Parameters[i];
                    else
                        throw new StandInException(8144, "Procedure or function " + procedure.Name + " has too many arguments specified.");
                    if (!arguments[i].IsDefault)
                        Bind(formal, Literal(arguments[i].Text, outer), variables, bound, tables);
                }
                foreach (ProcedureParameter formal in procedure.Parameters)
                {
                    if (bound.Contains(formal.Name))
                        continue;
                    if (!formal.HasDefault)
                        throw new StandInException(201, "Procedure or function '" + procedure.Name + "' expects parameter '" + formal.Name + "', which was not supplied.");
                    variables.Set(formal.Name, formal.Default);
                }
                RunStatements(procedure.Body, variables, reply, Tokens.DoneInProc);
                for (int i = 0; arguments != null && i < arguments.Count; i++)
                {
                    if (arguments[i].IsOutput)
                        outer.Set(arguments[i].Text, variables.Get(arguments[i].Name ?? procedure.Parameters[i].Name));
                }
            }
            finally
            {
                foreach (string table in tables)
                    Run("DROP TABLE IF EXISTS temp.\"" + table + "\"");
            }
            return variables;
        }

        private void Bind(ProcedureParameter formal, object value, Variables variables, HashSet<string> bound, List<string> tables)
        {
            bound.Add(formal.Name);
            TableValue table = value as TableValue;
            if (table == null)
            {
                variables.Set(formal.Name, value);
                return;
            }
            string name = formal.Name.Substring(1);
            string[] columns = Enumerable.Range(1, table.ColumnCount).Select(i => "c" + i).ToArray();
            Run("CREATE TEMP TABLE \"" + name + "\" (" + string.Join(", ", columns) + ")");
            tables.Add(name);
            foreach (object[] row in table.Rows)
            {
                using (SqliteCommand command = new SqliteCommand("INSERT INTO temp.\"" + name + "\" VALUES (" + string.Join(", ", columns.Select(c => "@" + c)) + ")", db))
                {
                    for (int i = 0; i < row.Length; i++)
                        command.Parameters.AddWithValue("@" + columns[i], ToSqlite(row[i]));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Runs the statements of a body in turn, up to a RETURN; false when one was reached.</summary>
        private bool RunStatements(string body, Variables variables, Tokens reply, byte doneToken)
        {
            foreach (string statement in SplitTopLevel(body, ';'))
            {
                if (Mask(statement).Trim().Length > 0 && !RunStatement(statement, variables, reply, doneToken))
                    return false;
            }
            return true;
        }

        /// <summary>Runs one statement; false when it was RETURN.</summary>
        private bool RunStatement(string statement, Variables variables, Tokens reply, byte doneToken)
        {
            Match set = SetPattern.Match(statement);
            if (set.Success)
            {
                variables.Set(set.Groups["name"].Value, Evaluate(set.Groups["expr"].Value, variables));
                return true;
            }
            Match returnMatch = ReturnPattern.Match(statement);
            if (returnMatch.Success)
            {
                if (returnMatch.Groups["expr"].Value.Trim().Length > 0)
                    variables.ReturnStatus = (int)TdsTypes.ToInt64(Evaluate(returnMatch.Groups["expr"].Value, variables) ?? 0L);
                return false;
            }
            Match execText = ExecTextPattern.Match(statement);
            if (execText.Success)
                return RunStatements(TdsTypes.ToText(Evaluate(execText.Groups["expr"].Value, variables)), variables, reply, doneToken);
            try
            {
                using (SqliteCommand command = Command(statement, variables))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        ResultSet result = ResultSet.Read(reader, db);
                        reply.ResultSet(result);
                        reply.Done(doneToken, 0x11, result.Rows.Count, 0xC1);
                    }
                    else if (ChangePattern.IsMatch(statement))
                        reply.Done(doneToken, 0x11, reader.RecordsAffected, 0xC5);
                    else
                        reply.Done(doneToken, 0x01, 0, 0);
                }
            }
            catch (SqliteException ex)
            {
                // A SQLite failure comes back as error 50000 with SQLite's own message, where SQL
                // Server would raise its specific error number and text for the same fault.
                throw new StandInException(50000, ex.Message);
            }
            return true;
        }

        private object Evaluate(string expression, Variables variables)
        {
            try
            {
                using (SqliteCommand command = Command("SELECT " + expression, variables))
                {
                    object value = command.ExecuteScalar();
                    return value is DBNull ? null : value;
                }
            }
            catch (SqliteException ex)
            {
                throw new StandInException(50000, ex.Message);
            }
        }

        private SqliteCommand Command(string sql, Variables variables)
        {
            SqliteCommand command = new SqliteCommand(sql, db);
            // An @name that the call or batch never set is bound as NULL, because Variables.Get
            // gives null for a missing name; SQL Server rejects an undeclared variable with error
            // 137.
            foreach (string name in VariablePattern.Matches(Mask(sql)).Select(m => m.Value).Distinct(StringComparer.Ordinal))
                command.Parameters.AddWithValue(name, ToSqlite(variables.Get(name)));
            return command;
        }

        private static object ToSqlite(object value)
        {
            if (value == null || value is DBNull)
                return DBNull.Value;
            if (value is long || value is double || value is string || value is byte[])
                return value;
            if (value is bool)
                return (bool)value ? 1L : 0L;
            if (value is decimal || value is float)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (value is DateTime)
                return TdsTypes.DateText((DateTime)value);
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A literal argument or default: NULL, a number, 'text', N'text', an @variable or, as in
        /// SQL Server, a bare word that stands for its text.
        /// </summary>
        internal static object Literal(string text, Variables variables)
        {
            text = text.Trim();
            Match quoted = Regex.Match(text, @"^N?'(?<text>(?:[^']|'')*)'$", Options);
            if (quoted.Success)
                return quoted.Groups["text"].Value.Replace("''", "'");
            if (text.Equals("NULL", StringComparison.OrdinalIgnoreCase))
                return null;
            if (Regex.IsMatch(text, @"^[+-]?\d+$"))
                return long.Parse(text, CultureInfo.InvariantCulture);
            if (Regex.IsMatch(text, @"^[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?$"))
                return double.Parse(text, CultureInfo.InvariantCulture);
            if (Regex.IsMatch(text, @"^@\w+$"))
                return variables.Get(text);
            if (Regex.IsMatch(text, @"^[A-Za-z_]\w*$"))
                return text;
            throw new StandInException(102, "Incorrect syntax near '" + text + "'.");
        }

        #endregion Batches and calls

        #region Text

        /// <summary>The text with quoted parts and comments blanked, so that only its code is searched.</summary>
        internal static string Mask(string sql)
        {
            StringBuilder masked = new StringBuilder(sql);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int end;
                if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    end = i + 1;
                    while (end < sql.Length && (sql[end] != close || (end + 1 < sql.Length && sql[end + 1] == close && close != ']' && ++end > 0)))
                        end++;
                    for (int j = i + 1; j < end && j < sql.Length; j++)
                        masked[j] = ' ';
                    i = end + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    end = sql.IndexOf('\n', i);
                    end = end < 0 ? sql.Length : end;
                    for (int j = i; j < end; j++)
                        masked[j] = ' ';
                    i = end;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length : end + 2;
                    for (int j = i; j < end; j++)
                        masked[j] = ' ';
                    i = end;
                }
                else
                {
                    i++;
                }
            }
            return masked.ToString();
        }

        /// <summary>Splits on the separator where it stands outside quotes, comments and parentheses.</summary>
        internal static List<string> SplitTopLevel(string text, char separator)
        {
            string masked = Mask(text);
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < masked.Length; i++)
            {
                if (masked[i] == '(')
                    depth++;
                else if (masked[i] == ')')
                    depth--;
                else if (masked[i] == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        /// <summary>Keeps a "CREATE PROCEDURE" block as a procedure; false for any other block.</summary>
        private bool Define(string block)
        {
            Match match = CreatePattern.Match(block.Substring(Mask(block).TakeWhile(char.IsWhiteSpace).Count()));
            if (!match.Success)
                return false;
            string rest = match.Groups["rest"].Value;
            Match asWord = Regex.Match(Mask(rest), @"\bAS\b", Options);
            if (!asWord.Success)
                throw new StandInException(102, "Incorrect syntax: no AS in the procedure " + match.Groups["name"].Value + ".");
            string list = rest.Substring(0, asWord.Index).Trim();
            if (list.StartsWith("(") && list.EndsWith(")"))
                list = list.Substring(1, list.Length - 2);
            Procedure procedure = new Procedure { Name = ProcedureName(match.Groups["name"].Value), Body = rest.Substring(asWord.Index + 2) };
            foreach (string item in SplitTopLevel(list, ','))
            {
                if (item.Trim().Length > 0)
                    procedure.Parameters.Add(ProcedureParameter.Parse(item.Trim()));
            }
            // A second CREATE PROCEDURE with a name already kept replaces the first without
            // complaint, while SQL Server refuses it with error 2714 because the object already
            // exists.
            procedures[procedure.Name] = procedure;
            return true;
        }

        #endregion Text
    }

    /// <summary>The values of one call or batch by @name, and its return status.</summary>
    internal sealed class Variables
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public int ReturnStatus;

        public object Get(string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        public void Set(string name, object value)
        {
            values[name] = value;
        }
    }

    internal sealed class Procedure
    {
        public string Name;
        public string Body;
        public List<ProcedureParameter> Parameters = new List<ProcedureParameter>();

        public ProcedureParameter Find(string name)
        {
            ProcedureParameter formal = Parameters.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (formal == null)
                throw new StandInException(8145, name + " is not a parameter for procedure " + Name + ".");
            return formal;
        }
    }

    internal sealed class ProcedureParameter
    {
        private static readonly Regex Pattern = new Regex(@"^(?<name>@\w+)[^=]*?(?:=\s*(?<default>.*?))?(?<output>\s+OUT(?:PUT)?)?\s*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        public string Name;
        public bool Output;
        public bool HasDefault;
        public object Default;

        public static ProcedureParameter Parse(string text)
        {
            Match match = Pattern.Match(text);
            if (!match.Success)
                throw new StandInException(102, "Incorrect syntax near '" + text + "'.");
            ProcedureParameter parameter = new ProcedureParameter { Name = match.Groups["name"].Value, Output = match.Groups["output"].Success };
            if (match.Groups["default"].Success)
            {
                parameter.HasDefault = true;
                parameter.Default = Store.Literal(match.Groups["default"].Value, new Variables());
            }
            return parameter;
        }
    }

    /// <summary>One argument of a call written as text: [@name =] value [OUTPUT].</summary>
    internal sealed class Argument
    {
        private static readonly Regex Pattern = new Regex(@"^(?:(?<name>@\w+)\s*=\s*)?(?<value>.*?)(?<output>\s+OUT(?:PUT)?)?$", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        public string Name;
        public string Text;
        public bool IsOutput;

        public bool IsDefault
        {
            get { return Text.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase); }
        }

        public static Argument Parse(string text)
        {
            Match match = Pattern.Match(text);
            return new Argument
            {
                Name = match.Groups["name"].Success ? match.Groups["name"].Value : null,
                Text = match.Groups["value"].Value.Trim(),
                IsOutput = match.Groups["output"].Success
            };
        }
    }
}
