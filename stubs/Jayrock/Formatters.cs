// Stand-in for Jayrock (Jayrock.Json.Formatters): the formatters that SiteAPI puts together.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;

namespace Jayrock.Json.Formatters
{
    /// <summary>Hands each value to the formatter added for its type (or a base type, where asked), else to JsonFormatter.</summary>
    public class CompositeFormatter : IJsonFormatter
    {
        private readonly Hashtable _exact = new Hashtable();
        private readonly ArrayList _derivatives = new ArrayList();
        private readonly JsonFormatter _default = new JsonFormatter();

        public void AddFormatter(Type type, IJsonFormatter formatter)
        {
            AddFormatter(type, formatter, false);
        }

        public void AddFormatter(Type type, IJsonFormatter formatter, bool derivatives)
        {
            _exact[type] = formatter;
            if (derivatives)
            {
                _derivatives.Add(new DictionaryEntry(type, formatter));
            }
        }

        public void Format(object o, JsonWriter writer)
        {
            IJsonFormatter formatter = JNull.LogicallyEquals(o) ? null : (IJsonFormatter)_exact[o.GetType()];
            if (formatter == null && o != null)
            {
                foreach (DictionaryEntry entry in _derivatives)
                {
                    if (((Type)entry.Key).IsInstanceOfType(o))
                    {
                        formatter = (IJsonFormatter)entry.Value;
                        break;
                    }
                }
            }
            (formatter ?? _default).Format(o, writer);
        }
    }

    public class DateTimeFormatter : JsonFormatter
    {
        private readonly string _format;

        public DateTimeFormatter(string format)
        {
            _format = format;
        }

        public override void Format(object o, JsonWriter writer)
        {
            writer.WriteString(((DateTime)o).ToString(_format, CultureInfo.InvariantCulture));
        }
    }

    public class NameValueCollectionFormatter : JsonFormatter
    {
        public override void Format(object o, JsonWriter writer)
        {
            NameValueCollection values = (NameValueCollection)o;
            writer.WriteStartObject();
            foreach (string key in values.Keys)
            {
                writer.WriteMember(key);
                writer.WriteString(values[key]);
            }
            writer.WriteEndObject();
        }
    }

    /// <summary>A row as an object of its columns.</summary>
    public class DataRowFormatter : JsonFormatter
    {
        public override void Format(object o, JsonWriter writer)
        {
            DataRow row = (DataRow)o;
            writer.WriteStartObject();
            foreach (DataColumn column in row.Table.Columns)
            {
                writer.WriteMember(column.ColumnName);
                writer.WriteValue(row[column]);
            }
            writer.WriteEndObject();
        }
    }

    public class DataRowViewFormatter : JsonFormatter
    {
        public override void Format(object o, JsonWriter writer)
        {
            writer.WriteValue(((DataRowView)o).Row);
        }
    }

    /// <summary>A table as an array of its rows.</summary>
    public class DataTableFormatter : JsonFormatter
    {
        public override void Format(object o, JsonWriter writer)
        {
            writer.WriteArray(((DataTable)o).Rows, writer);
        }
    }

    /// <summary>A data set as an object of its tables.</summary>
    public class DataSetFormatter : JsonFormatter
    {
        public override void Format(object o, JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (DataTable table in ((DataSet)o).Tables)
            {
                writer.WriteMember(table.TableName);
                writer.WriteValue(table);
            }
            writer.WriteEndObject();
        }
    }
}
