// Stand-in for System.Data.OleDb with the Microsoft Jet engine, which cannot be had here (Mono's
// System.Data.OleDb only throws). It is compiled into DorraRo.DataProviders, where its types win over
// Mono's. The Data Source of the Jet connection string is opened as a SQLite file (a relative path is
// taken from the application's folder), and the Access SQL runs there: TOP n becomes LIMIT n, #date#
// literals become dates, @names are bound by position as Jet binds them, @@IDENTITY is the connection's
// last_insert_rowid(), and now(), DateDiff, IIf, IsNull and Left are SQLite functions. A saved action query (CommandType.StoredProcedure) runs as an
// insert of its parameters, in order, into the view of its name. Results come back as Jet gives them:
// whole numbers as Int32, dates as DateTime.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        VarChar,
        Integer,
        Boolean,
        Date,
        Binary,
        LongVarWChar
    }

    public sealed class OleDbConnection : IDisposable
    {
        private readonly SqliteConnection _connection;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
            string source = null;
            foreach (string part in connectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                // Only Data Source is read; Provider and the other keys are ignored, where
                // OleDbConnection loads the provider that Provider names.
                if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    source = part.Substring(equals + 1).Trim();
                }
            }
            if (source == null)
            {
                throw new ArgumentException("The connection string names no Data Source");
            }
            JetFunctions.Register();
            _connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, source));
        }

        public string ConnectionString { get; private set; }

        public ConnectionState State { get { return _connection.State; } }

        internal SqliteConnection Sqlite { get { return _connection; } }

        public void Open()
        {
            _connection.Open();
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType dbType)
        {
            ParameterName = name;
            OleDbType = dbType;
        }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public OleDbType OleDbType { get; set; }

        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection : IEnumerable
    {
        private readonly List<OleDbParameter> _parameters = new List<OleDbParameter>();

        public int Count { get { return _parameters.Count; } }

        public OleDbParameter Add(OleDbParameter parameter)
        {
            _parameters.Add(parameter);
            return parameter;
        }

        public OleDbParameter Add(string name, OleDbType dbType)
        {
            return Add(new OleDbParameter(name, dbType));
        }

        public OleDbParameter Add(string name, OleDbType dbType, int size)
        {
            // The size is dropped; OleDbParameterCollection would keep it as the parameter's Size.
            return Add(name, dbType);
        }

        public IEnumerator GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
            Parameters = new OleDbParameterCollection();
            CommandType = CommandType.Text;
        }

        public OleDbCommand(string commandText, OleDbConnection connection) : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }

        public CommandType CommandType { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Prepare())
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            DataTable table = JetSql.Fill(Prepare());
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(JetSql.Fill(Prepare()));
        }

        /// <summary>The rows of the result, read at once.</summary>
        internal DataTable Fill()
        {
            return JetSql.Fill(Prepare());
        }

        private SqliteCommand Prepare()
        {
            SqliteCommand command = Connection.Sqlite.CreateCommand();
            command.CommandText = CommandType == CommandType.StoredProcedure
                ? "INSERT INTO [" + CommandText + "] VALUES (" + string.Join(", ", new string[Parameters.Count].Select(p => "?")) + ")"
                : JetSql.Translate(CommandText);
            foreach (OleDbParameter parameter in Parameters)
            {
                // Only Value is bound, by position; OleDbType plays no part, where OleDb converts
                // each value to its parameter's OleDbType.
                command.Parameters.Add(new SqliteParameter { Value = JetSql.ToSqlite(parameter.Value) });
            }
            return command;
        }

        /// <summary>
        /// Empty: each SqliteCommand is disposed inside the Execute call that made it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>Reads rows that were read at once, so the connection is free for the next command.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly DataTableReader _reader;
        private readonly bool _hasRows;

        internal OleDbDataReader(DataTable table)
        {
            _hasRows = table.Rows.Count > 0;
            _reader = table.CreateDataReader();
        }

        public override bool Read() { return _reader.Read(); }
        public override void Close() { _reader.Close(); }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override bool HasRows { get { return _hasRows; } }
        public override object this[string name] { get { return _reader[name]; } }
        public override object this[int ordinal] { get { return _reader[ordinal]; } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return _reader.FieldCount; } }
        /// <summary>
        /// Always -1, where OleDbDataReader reports the rows an INSERT, UPDATE or DELETE changed.
        /// </summary>
        public override int RecordsAffected { get { return -1; } }
        public override bool NextResult() { return false; }
        public override object GetValue(int ordinal) { return _reader.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _reader.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override string GetName(int ordinal) { return _reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override Type GetFieldType(int ordinal) { return _reader.GetFieldType(ordinal); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        /// <summary>
        /// Typed getters go through Convert, so GetInt32 on a long or a numeric string succeeds,
        /// where OleDbDataReader throws InvalidCastException unless the value has that type.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long offset, byte[] buffer, int bufferOffset, int length) { return _reader.GetBytes(ordinal, offset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override long GetChars(int ordinal, long offset, char[] buffer, int bufferOffset, int length) { return _reader.GetChars(ordinal, offset, buffer, bufferOffset, length); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return _reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override IEnumerator GetEnumerator() { return ((IEnumerable)_reader).GetEnumerator(); }
        public override DataTable GetSchemaTable() { return _reader.GetSchemaTable(); }
    }

    /// <summary>Access SQL on SQLite.</summary>
    internal static class JetSql
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
        private static readonly Regex IsNull = new Regex(@"\bIsNull\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d");

        /// <summary>Rewrites what SQLite does not read as Jet does, outside string literals.</summary>
        public static string Translate(string sql)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    while (end < sql.Length && !(sql[end] == '\'' && (end + 1 == sql.Length || sql[end + 1] != '\'')))
                    {
                        end += sql[end] == '\'' ? 2 : 1;
                    }
                    result.Append(sql, i, Math.Min(end, sql.Length - 1) - i + 1);
                    i = end;
                }
                else if (c == '#' && sql.IndexOf('#', i + 1) > i)
                {
                    int end = sql.IndexOf('#', i + 1);
                    result.Append('\'').Append(DateTime.Parse(sql.Substring(i + 1, end - i - 1)).ToString(DateFormat, CultureInfo.InvariantCulture)).Append('\'');
                    i = end;
                }
                else if (string.Compare(sql, i, "@@IDENTITY", 0, 10, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result.Append("last_insert_rowid()");
                    i += 9;
                }
                else if (c == '@' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                    {
                        i++;
                    }
                    result.Append('?');
                }
                else
                {
                    result.Append(c);
                }
            }
            sql = IsNull.Replace(result.ToString(), "jet_isnull(");

            Match top;
            while ((top = Top.Match(sql)).Success)
            {
                int end = ScopeEnd(sql, top.Index + top.Length);
                // LIMIT goes in first because it lies after the match, so top.Index stays valid:
                // SELECT TOP 3 Title FROM T ORDER BY ID becomes SELECT Title FROM T ORDER BY ID
                // LIMIT 3. LIMIT gives at most n rows, while Jet's TOP n also returns rows tied
                // with the last on the ORDER BY.
                sql = sql.Substring(0, end) + " LIMIT " + top.Groups[2].Value + sql.Substring(end);
                sql = sql.Substring(0, top.Index) + "SELECT" + top.Groups[1].Value + " " + sql.Substring(top.Index + top.Length);
            }
            return sql;
        }

        /// <summary>Where the statement that starts before <paramref name="from"/> ends: its closing parenthesis, a ';' or the end.</summary>
        private static int ScopeEnd(string sql, int from)
        {
            int depth = 0;
            for (int i = from; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0) break;
                }
                else if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) return i;
                else if (c == ';' && depth == 0) return i;
            }
            return sql.Length;
        }

        public static object ToSqlite(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is bool) return (bool)value ? 1 : 0;
            // Dates go in as DateFormat text without milliseconds, so they compare as strings and
            // FromSqlite reads them back.
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is Enum) return Convert.ToInt32(value);
            return value;
        }

        public static DataTable Fill(SqliteCommand command)
        {
            DataTable table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            using (command)
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    // A repeated name gets '_' appended (ID, ID_), as a DataTable needs distinct
                    // names; OleDbDataReader.GetName gives ID for both.
                    while (table.Columns.Contains(name))
                    {
                        name += "_";
                    }
                    // Every column is typed object, so GetFieldType gives Object, where
                    // OleDbDataReader gives the column's type.
                    table.Columns.Add(name, typeof(object));
                }
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = FromSqlite(reader.GetValue(i));
                    }
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        private static object FromSqlite(object value)
        {
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue) return (int)(long)value;
            if (value is short || value is byte) return Convert.ToInt32(value);
            string text = value as string;
            // Any text starting like DateFormat comes back as DateTime, whatever its column; Jet
            // returns a text column's values as strings.
            if (text != null && DateText.IsMatch(text)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
            return value;
        }
    }

    /// <summary>Jet's functions, registered with SQLite once.</summary>
    internal static class JetFunctions
    {
        private static bool _registered;

        public static void Register()
        {
            if (_registered) return;
            SqliteFunction.RegisterFunction(typeof(Now));
            SqliteFunction.RegisterFunction(typeof(DateDiff));
            SqliteFunction.RegisterFunction(typeof(JetIsNull));
            SqliteFunction.RegisterFunction(typeof(Left));
            _registered = true;
        }

        [SqliteFunction(Name = "now", Arguments = 0, FuncType = FunctionType.Scalar)]
        private class Now : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>DateDiff(interval, from, to): whole days ('d'), minutes ('n'), months ('m'), ... between two dates.</summary>
        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (Convert.IsDBNull(args[1]) || Convert.IsDBNull(args[2])) return DBNull.Value;
                DateTime from = Convert.ToDateTime(args[1], CultureInfo.InvariantCulture);
                DateTime to = Convert.ToDateTime(args[2], CultureInfo.InvariantCulture);
                switch (Convert.ToString(args[0]).ToLowerInvariant())
                {
                    case "yyyy": return (long)(to.Year - from.Year);
                    case "m": return (long)((to.Year - from.Year) * 12 + to.Month - from.Month);
                    case "d": return (long)(to.Date - from.Date).TotalDays;
                    // h, n and s count whole elapsed units, so 10:59 to 11:01 is 0 hours, where
                    // Access's DateDiff counts boundaries crossed and gives 1.
                    case "h": return (long)Math.Floor((to - from).TotalHours);
                    case "n": return (long)Math.Floor((to - from).TotalMinutes);
                    case "s": return (long)Math.Floor((to - from).TotalSeconds);
                    // q, y, w and ww throw here, though Access's DateDiff accepts them.
                    default: throw new ArgumentException("DateDiff interval " + args[0]);
                }
            }
        }

        [SqliteFunction(Name = "jet_isnull", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class JetIsNull : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Gives 1 for null, where Jet's IsNull gives True, which Jet holds as -1.
                return Convert.IsDBNull(args[0]) || args[0] == null ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "left", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class Left : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (Convert.IsDBNull(args[0])) return DBNull.Value;
                string text = Convert.ToString(args[0]);
                int length = Convert.ToInt32(args[1]);
                return text.Length <= length ? text : text.Substring(0, length);
            }
        }
    }
}
