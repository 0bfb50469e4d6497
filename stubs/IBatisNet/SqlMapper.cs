// Stand-in for iBATIS.NET (IBatisNet.DataMapper.SqlMapper), run on SQLite through Mono.Data.Sqlite.
// It reads SqlMap.config (the data source and the statement maps it names) and runs the mapped
// statements: #Name# takes the parameter object's property, a Hashtable's key or the value itself;
// a select fills its resultClass (an assembly-qualified type) by column name, or gives the first
// column when resultClass is "int" or "string".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Mono.Data.Sqlite;

namespace IBatisNet.DataMapper
{
    public class SqlMapper
    {
        /// <summary>
        /// Only #Name# markers are replaced; iBATIS.NET also substitutes $Name$ into the text,
        /// which passes through unchanged here.
        /// </summary>
        private static readonly Regex ParameterPattern = new Regex("#([A-Za-z0-9_.]+)#");

        private readonly string _connectionString;
        private readonly Dictionary<string, Statement> _statements = new Dictionary<string, Statement>();

        private class Statement
        {
            public string Sql;
            public Type ResultClass;
        }

        /// <summary>Reads the configuration file; paths in it are relative to its folder.</summary>
        public SqlMapper(string configFile)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(configFile));
            XmlDocument config = Load(configFile);
            XmlElement dataSource = (XmlElement)config.SelectSingleNode("//*[local-name()='dataSource']");
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(dataSource.GetAttribute("connectionString"));
            builder.DataSource = Path.Combine(folder, builder.DataSource);
            _connectionString = builder.ConnectionString;

            foreach (XmlElement map in config.SelectNodes("//*[local-name()='sqlMap']"))
            {
                XmlDocument statements = Load(Path.Combine(folder, map.GetAttribute("resource")));
                foreach (XmlNode node in statements.SelectNodes("//*[local-name()='statements']/*"))
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                    {
                        continue;
                    }
                    Statement statement = new Statement();
                    // Dynamic SQL elements such as isNotNull are flattened into their text, so
                    // every branch is always included; iBATIS.NET evaluates them on each call.
                    statement.Sql = element.InnerText.Trim();
                    string resultClass = element.GetAttribute("resultClass");
                    statement.ResultClass = resultClass.Length == 0 ? null : FindType(resultClass);
                    _statements.Add(element.GetAttribute("id"), statement);
                }
            }
        }

        public IList QueryForList(string statementName, object parameterObject)
        {
            ArrayList results = new ArrayList();
            Statement statement = GetStatement(statementName);
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = CreateCommand(connection, statement, parameterObject))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    results.Add(ReadResult(reader, statement.ResultClass));
                }
            }
            return results;
        }

        public object QueryForObject(string statementName, object parameterObject)
        {
            IList results = QueryForList(statementName, parameterObject);
            return results.Count == 0 ? null : results[0];
        }

        public object Insert(string statementName, object parameterObject)
        {
            Execute(statementName, parameterObject);
            // Always null here; iBATIS.NET returns the key produced by a selectKey element.
            return null;
        }

        public int Update(string statementName, object parameterObject)
        {
            return Execute(statementName, parameterObject);
        }

        public int Delete(string statementName, object parameterObject)
        {
            return Execute(statementName, parameterObject);
        }

        private int Execute(string statementName, object parameterObject)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = CreateCommand(connection, GetStatement(statementName), parameterObject))
            {
                return command.ExecuteNonQuery();
            }
        }

        private Statement GetStatement(string statementName)
        {
            Statement statement;
            if (!_statements.TryGetValue(statementName, out statement))
            {
                throw new InvalidOperationException("No statement named " + statementName + " in the SqlMap");
            }
            return statement;
        }

        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, Statement statement, object parameterObject)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = ParameterPattern.Replace(statement.Sql, delegate(Match match)
            {
                string name = "@p" + command.Parameters.Count;
                command.Parameters.AddWithValue(name, ToDbValue(GetParameterValue(parameterObject, match.Groups[1].Value)));
                return name;
            });
            return command;
        }

        private static object GetParameterValue(object parameterObject, string path)
        {
            if (parameterObject == null || IsSimple(parameterObject.GetType()))
            {
                return parameterObject;
            }
            object value = parameterObject;
            foreach (string name in path.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                IDictionary dictionary = value as IDictionary;
                if (dictionary != null)
                {
                    value = dictionary[name];
                    continue;
                }
                PropertyInfo property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    throw new InvalidOperationException("No property " + name + " on " + value.GetType().FullName);
                }
                value = property.GetValue(value, null);
            }
            return value;
        }

        private static object ToDbValue(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is Guid)
            {
                return value.ToString();
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is Enum)
            {
                return Convert.ToInt32(value);
            }
            return value;
        }

        private static object ReadResult(SqliteDataReader reader, Type resultClass)
        {
            if (IsSimple(resultClass))
            {
                return FromDbValue(reader.GetValue(0), resultClass);
            }
            object result = Activator.CreateInstance(resultClass);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                PropertyInfo property = resultClass.GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null && property.CanWrite)
                {
                    object value = reader.GetValue(i);
                    if (!Convert.IsDBNull(value))
                    {
                        property.SetValue(result, FromDbValue(value, property.PropertyType), null);
                    }
                }
            }
            return result;
        }

        private static object FromDbValue(object value, Type type)
        {
            if (value == null || Convert.IsDBNull(value))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(Guid))
            {
                return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(bool))
            {
                return value is string ? bool.Parse((string)value) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid)
                || type == typeof(DateTime) || type == typeof(decimal);
        }

        /// <summary>"int" and "string", or an assembly-qualified type name.</summary>
        private static Type FindType(string name)
        {
            switch (name)
            {
                case "int": return typeof(int);
                case "string": return typeof(string);
                // Other short names fail in Type.GetType here, whereas iBATIS.NET also resolves
                // type aliases.
                default: return Type.GetType(name, true);
            }
        }

        private static XmlDocument Load(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return document;
        }
    }
}
