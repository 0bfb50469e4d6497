/*
 * Wraps Jayrock for a MonoRail site. ToJsonString writes any object through JsonEntityTextWriter
 * using a composite formatter, and ToJsonObject parses text into a JObject. The formatter is built
 * lazily on first use unless SetFormatter supplied one earlier.
 */
using System;
using System.Collections.Specialized;
using System.Web;

namespace SiteAPI.Json
{
    using System;
    using Jayrock.Json;
    using Jayrock.Json.Formatters;

    /// <summary>
    /// JSON格式化，CastleMonorail工具
    /// </summary>
    public class JsonHelper
    {
        protected JsonParser _parser = null;
        protected CompositeFormatter _valueFormatter = null;
        

        #region 建構子

        public JsonHelper()
        {
            _parser = new JsonParser();
        }

        #endregion

        #region 方法

        /// <summary>
        /// A formatter set here replaces the built-in one completely. None of the registrations
        /// from GetFormatter are added to it.
        /// </summary>
        public void SetFormatter(CompositeFormatter formatter)
        {
            _valueFormatter = formatter;
        }

        public Jayrock.Json.Formatters.CompositeFormatter GetFormatter()
        {
            if (_valueFormatter == null)
            {
                _valueFormatter = new CompositeFormatter();
                // Dates are written as month-day-year text with 24-hour time, not as JSON date
                // objects.
                _valueFormatter.AddFormatter(typeof(System.DateTime), new Jayrock.Json.Formatters.DateTimeFormatter("MM-dd-yyyy HH:mm:ss"));
                _valueFormatter.AddFormatter(typeof(System.Data.DataSet), new Jayrock.Json.Formatters.DataSetFormatter());
                _valueFormatter.AddFormatter(typeof(System.Data.DataTable), new Jayrock.Json.Formatters.DataTableFormatter());
                _valueFormatter.AddFormatter(typeof(System.Data.DataRowView), new Jayrock.Json.Formatters.DataRowViewFormatter());
                _valueFormatter.AddFormatter(typeof(System.Data.DataRow), new Jayrock.Json.Formatters.DataRowFormatter());
                _valueFormatter.AddFormatter(typeof(System.Collections.Specialized.NameValueCollection), new Jayrock.Json.Formatters.NameValueCollectionFormatter(), true);

                // Registered with the inheritance flag so that implementers of IJsonEntity, such
                // as SqlQuery, are formatted property by property through JsonEntityFormatter.
                _valueFormatter.AddFormatter(typeof(IJsonEntity), new SiteAPI.Json.JsonEntityFormatter(), true);
            }
            return _valueFormatter;
        }

        public string ToJsonString(object target)
        {
            Jayrock.Json.JsonTextWriter jW = new SiteAPI.Json.JsonEntityTextWriter();
            jW.ValueFormatter = GetFormatter();
            jW.WriteValue(target);
            return jW.ToString();
        }

        public Jayrock.Json.JObject ToJsonObject(string target)
        {
            // Gives null when the text parses to something other than an object, for example a
            // top-level array.
            return _parser.Parse(target) as JObject;
        }
        #endregion
    }

}
