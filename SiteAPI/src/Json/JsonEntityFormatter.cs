/*
 * Turns entity objects into JSON objects built from their public instance properties.
 * JsonFormatrSkipAttribute marks properties to leave out when writing. JsonItemTypeAttribute names
 * the element type of an IList property so JsonRemoteCallHelper can rebuild its items when
 * reading. JsonEntityTextWriter writes arrays and stops quietly if enumerating them fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;

namespace SiteAPI.Json
{
    /// <summary>
    /// 輸出JSON註記，如果有此Attribute, 那不會Format
    /// </summary>
    public class JsonFormatrSkipAttribute : System.Attribute
    {
    }
    /// <summary>
    /// JSON List[Item]型別註記
    /// </summary>
    public class JsonItemTypeAttribute : System.Attribute
    {
        /// <summary>
        /// Set through the attribute's named argument. JsonRemoteCallHelper.TransformJsonObject
        /// skips IList properties that lack this attribute.
        /// </summary>
        private Type _itemType;
        public Type ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
    }
}

namespace SiteAPI.Json
{
    using Jayrock.Json;
    using Jayrock.Json.Formatters;
    /// <summary>
    /// JSON實體格式化工具
    /// </summary>
    public class JsonEntityFormatter : Jayrock.Json.JsonFormatter
    {
        /// <summary>
        /// Called by Jayrock for values with no more specific formatter. Each public instance
        /// property is written as a member. Properties marked with JsonFormatrSkipAttribute and
        /// properties whose value is logically null are left out entirely.
        /// </summary>
        protected override void FormatOther(object o, JsonWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            if (JNull.LogicallyEquals(o))
            {
                FormatNull(o, writer);
            }
            else
            {
                #region 將實體物件的Properties Format到Json物件中
                writer.WriteStartObject();

                PropertyInfo[] pis = o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

                object oValue;
                foreach (PropertyInfo pi in pis)
                {
                    if (pi.GetCustomAttributes(typeof(JsonFormatrSkipAttribute), true).Length > 0)
                        continue;
                    // An exception while reading or writing one property is swallowed, and the
                    // loop goes on to the next property.
                    try
                    {
                        oValue = pi.GetValue(o, null);
                        if (JNull.LogicallyEquals(oValue))
                            continue;
                        writer.WriteMember(pi.Name);
                        if (pi.PropertyType == typeof(System.Collections.IList))
                        {
                            oValue = oValue as System.Collections.IEnumerable;
                        }
                        writer.WriteValue(oValue);
                    }
                    catch (Exception) { }
                }
                writer.WriteEndObject();
                #endregion
            }
        }
    }
}

namespace SiteAPI.Json
{
    using Jayrock.Json;
    using Jayrock.Json.Formatters;
    /// <summary>
    /// JSON格式化輸出工具
    /// </summary>
    public class JsonEntityTextWriter : Jayrock.Json.JsonTextWriter
    {
        /// <summary>
        /// A null sequence is written as JSON null. If enumeration throws, the array is closed with
        /// the items written so far.
        /// </summary>
        public override void WriteArray(System.Collections.IEnumerable values, JsonWriter valueWriter)
        {
            if (values == null)
            {
                WriteNull();
                return;
            }

            WriteStartArray();
            try
            {
                foreach (object val in values)
                    valueWriter.WriteValue(val);
            }
            catch (Exception) { }

            WriteEndArray();
        }
    }
}
