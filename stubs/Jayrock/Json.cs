// Stand-in for Jayrock (Jayrock.Json): the JSON objects, the parser and the writers that SiteAPI
// calls. Parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json
{
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message) { }
    }

    /// <summary>A JSON object: its members in the order they were put.</summary>
    public class JObject : OrderedDictionary
    {
        public void Put(string name, object value)
        {
            this[name] = value;
        }
    }

    public static class JNull
    {
        public static bool LogicallyEquals(object o)
        {
            return o == null || Convert.IsDBNull(o);
        }
    }

    /// <summary>Reads JSON text: objects as JObject, arrays as ArrayList, numbers as long or double.</summary>
    public class JsonParser
    {
        public object Parse(string text)
        {
            JToken token;
            try
            {
                using (Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(new StringReader(text)))
                {
                    reader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (Newtonsoft.Json.JsonException ex)
            {
                throw new ParseException(ex.Message);
            }
            return ToValue(token);
        }

        private static object ToValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    JObject obj = new JObject();
                    foreach (JProperty property in ((Newtonsoft.Json.Linq.JObject)token).Properties())
                    {
                        obj.Put(property.Name, ToValue(property.Value));
                    }
                    return obj;
                case JTokenType.Array:
                    ArrayList list = new ArrayList();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToValue(item));
                    }
                    return list;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }

    /// <summary>Writes JSON members and values.</summary>
    public abstract class JsonWriter
    {
        public abstract void WriteStartObject();

        public abstract void WriteEndObject();

        public abstract void WriteMember(string name);

        public abstract void WriteStartArray();

        public abstract void WriteEndArray();

        public abstract void WriteNull();

        public abstract void WriteString(string value);

        public abstract void WriteNumber(IConvertible value);

        public abstract void WriteBoolean(bool value);

        /// <summary>Writes any value through the writer's formatter.</summary>
        public abstract void WriteValue(object value);

        public virtual void WriteArray(IEnumerable values, JsonWriter valueWriter)
        {
            WriteStartArray();
            foreach (object value in values)
            {
                valueWriter.WriteValue(value);
            }
            WriteEndArray();
        }
    }

    /// <summary>Writes JSON text; ToString gives what was written.</summary>
    public class JsonTextWriter : JsonWriter
    {
        private readonly StringWriter _text = new StringWriter(CultureInfo.InvariantCulture);
        private readonly Newtonsoft.Json.JsonTextWriter _writer;

        public JsonTextWriter()
        {
            _writer = new Newtonsoft.Json.JsonTextWriter(_text);
        }

        public IJsonFormatter ValueFormatter { get; set; }

        public override void WriteStartObject() { _writer.WriteStartObject(); }

        public override void WriteEndObject() { _writer.WriteEndObject(); }

        public override void WriteMember(string name) { _writer.WritePropertyName(name); }

        public override void WriteStartArray() { _writer.WriteStartArray(); }

        public override void WriteEndArray() { _writer.WriteEndArray(); }

        public override void WriteNull() { _writer.WriteNull(); }

        public override void WriteString(string value) { _writer.WriteValue(value); }

        public override void WriteBoolean(bool value) { _writer.WriteValue(value); }

        public override void WriteNumber(IConvertible value)
        {
            _writer.WriteRawValue(value.ToString(CultureInfo.InvariantCulture));
        }

        public override void WriteValue(object value)
        {
            (ValueFormatter ?? new JsonFormatter()).Format(value, this);
        }

        public override string ToString()
        {
            _writer.Flush();
            return _text.ToString();
        }
    }

    public interface IJsonFormatter
    {
        void Format(object o, JsonWriter writer);
    }

    /// <summary>Formats nulls, strings, numbers, booleans, dictionaries and lists; anything else goes to FormatOther.</summary>
    public class JsonFormatter : IJsonFormatter
    {
        public virtual void Format(object o, JsonWriter writer)
        {
            if (JNull.LogicallyEquals(o))
            {
                FormatNull(o, writer);
                return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.String:
                case TypeCode.Char:
                    writer.WriteString(o.ToString());
                    return;
                case TypeCode.Boolean:
                    writer.WriteBoolean((bool)o);
                    return;
                case TypeCode.DateTime:
                    writer.WriteString(((DateTime)o).ToString("s", CultureInfo.InvariantCulture));
                    return;
                case TypeCode.Object:
                    break;
                default:
                    if (o is Enum)
                    {
                        writer.WriteString(o.ToString());
                    }
                    else
                    {
                        writer.WriteNumber((IConvertible)o);
                    }
                    return;
            }
            IDictionary dictionary = o as IDictionary;
            if (dictionary != null)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WriteMember(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    writer.WriteValue(entry.Value);
                }
                writer.WriteEndObject();
                return;
            }
            IEnumerable values = o as IEnumerable;
            if (values != null && !(o is byte[]))
            {
                writer.WriteArray(values, writer);
                return;
            }
            FormatOther(o, writer);
        }

        /// <summary>A simple value is written as its text (a Guid, a byte array), any other object by its readable public properties.</summary>
        protected virtual void FormatOther(object o, JsonWriter writer)
        {
            byte[] bytes = o as byte[];
            if (bytes != null || o is ValueType)
            {
                writer.WriteString(bytes != null ? Convert.ToBase64String(bytes) : o.ToString());
                return;
            }
            writer.WriteStartObject();
            foreach (PropertyInfo property in o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    writer.WriteMember(property.Name);
                    writer.WriteValue(property.GetValue(o, null));
                }
            }
            writer.WriteEndObject();
        }

        protected virtual void FormatNull(object o, JsonWriter writer)
        {
            writer.WriteNull();
        }
    }
}
