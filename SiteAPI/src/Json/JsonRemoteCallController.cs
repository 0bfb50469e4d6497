/*
 * Exposes a manager object's public methods to JSON callers. Invoke takes request text holding
 * "method" and "params" and checks the method name against the allow or deny table. It finds a
 * public instance method on Manager by name, ignoring case, and converts each JSON argument to the
 * parameter type through JsonRemoteCallHelper. After calling the method, it sends back either
 * {"result": ...} or {"error": {"type", "message"}} as UTF-8 text. Subclasses adjust this through
 * the filter hooks called from the constructor, InterceptInvoke and PreResponseError, and Manager
 * must be set before Invoke runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Web;

namespace SiteAPI.Json
{
    /// <summary>
    /// JSON遠端呼叫的Key集合
    /// </summary>
    public class JsonRemoteCallKey
    {
        public static readonly string Args = "params";
        public static readonly string Method = "method";
        public static readonly string Error = "error";
        public static readonly string Request = "request";
        public static readonly string Response = "response";
        public static readonly string Result = "result";
        public static readonly string Type = "type";
        public static readonly string Message = "message";

        /// <summary>
        /// IgnoreCase lets "getuser" find GetUser. A name with more than one matching overload
        /// makes GetMethod throw, and Invoke reports that as an error.
        /// </summary>
        public static readonly BindingFlags DefaultMethodBindFlag = (BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        public static readonly BindingFlags DefaultPropertyBindFlag = (BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
    }
}


namespace SiteAPI.Json
{
    using Jayrock.Json;

    /// <summary>
    /// JSON遠端呼叫工具
    /// </summary>
    public class JsonRemoteCallHelper
    {
        /// <summary>
        /// Passed as the index argument when setting properties, which take no indexes.
        /// </summary>
        private static readonly object[] EmptyIndexes = new object[0];
        private StringDictionary _allowMethodTable;
        private StringDictionary _denyMethodTable;

        private Type _managerType;
        private MethodInfo _remoteMethod;

        #region Methods
        /// <summary>
        /// Returns null for null input. Otherwise it copies the items in the collection's own
        /// order.
        /// </summary>
        public static object[] CollectionToArray(System.Collections.ICollection collection)
        {
            if (collection == null)
            {
                return null;
            }
            object[] result = new object[collection.Count];
            collection.CopyTo(result, 0);
            return result;
        }

        #region 設定
        public void SetDenyMethodTable(StringDictionary table)
        {
            _denyMethodTable = table;
        }

        public void SetAllowMethodTable(StringDictionary table)
        {
            _allowMethodTable = table;
        }

        /// <summary>
        /// Empty names are always refused. When a deny table is set, the allow table is ignored:
        /// with deny {"Delete"} and allow {"Get"}, "Put" is allowed. With no table at all, every
        /// name passes. StringDictionary keys compare without case.
        /// </summary>
        public bool IsAllowMethod(string methodName)
        {
            if (methodName == null || methodName.Equals(string.Empty))
            {
                return false;
            }
            if (_denyMethodTable != null)
            {
                return !(_denyMethodTable.ContainsKey(methodName));
            }
            else if (_allowMethodTable != null)
            {
                return _allowMethodTable.ContainsKey(methodName);
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Json Convert
        /// <summary>
        /// Stores the resolved type and method in fields, so one helper instance holds state from
        /// its last call. Invoke checks that the method exists and that there are enough arguments
        /// before calling this.
        /// </summary>
        public object InvokeRemoteMethod(object manager, string methodName, object[] args)
        {
            if (manager == null)
                throw new ParseException("Remote manager is null object.");
            _managerType = manager.GetType();
            _remoteMethod = _managerType.GetMethod(methodName, JsonRemoteCallKey.DefaultMethodBindFlag);
            object[] pmsArray = JsonArgsToParams(_remoteMethod.GetParameters(), args);
            return _remoteMethod.Invoke(manager, pmsArray);
        }

        /// <summary>
        /// Arguments are matched by position. Extra JSON arguments beyond the parameter count are
        /// ignored.
        /// </summary>
        public object[] JsonArgsToParams(ParameterInfo[] pms, object[] jsonArgs)
        {
            object[] result = new object[pms.Length];
            for (int i = 0; i < pms.Length; i++)
            {
                result[i] = JsonArgToObject(pms[i].ParameterType, jsonArgs[i]);
            }
            return result;
        }

        /// <summary>
        /// Picks a conversion by the target type. It handles enums, primitives, decimal, Guid,
        /// DateTime and arrays directly, and strings and other types in the final branch, where a
        /// JSON object recurses into TransformJsonObject.
        /// </summary>
        public object JsonArgToObject(Type objType, object jsonArg)
        {
            if (objType.IsEnum)
            {
                if (jsonArg == null || jsonArg.ToString() == string.Empty)
                {
                    return null;
                }
                // A digits-only value such as "2" is converted to the enum's underlying numeric
                // type. Anything else, such as "red", is parsed as a member name ignoring case.
                if (!System.Text.RegularExpressions.Regex.IsMatch(jsonArg.ToString(), @"\D", System.Text.RegularExpressions.RegexOptions.Compiled))  //當傳入的參數為Int32的型式
                {
                    return Convert.ChangeType(jsonArg, Enum.GetUnderlyingType(objType));
                }
                else //當傳入的參數為ToString的型式
                {

                    return Enum.Parse(objType, jsonArg.ToString(), true);
                }
            }
            else if (objType.IsPrimitive)
            {
                // A null argument for a primitive parameter makes Convert.ChangeType throw.
                return Convert.ChangeType(jsonArg, objType);
            }
            else if (objType == typeof(decimal))
            {
                if (jsonArg == null)
                {
                    return null;
                }
                return Convert.ToDecimal(jsonArg);
            }
            else if (objType == typeof(System.Guid))
            {
                // Null, empty text and "null" in any case all become Guid.Empty rather than
                // failing.
                if (jsonArg == null || jsonArg.ToString() == string.Empty || jsonArg.ToString().ToLower() == "null")
                {
                    return System.Guid.Empty;
                }
                return new System.Guid(jsonArg.ToString());
            }
            else if (objType == typeof(DateTime))
            { 
                if (jsonArg == null)
                { 
                    return null; 
                }
                return DateTime.Parse(jsonArg.ToString());
            }
            else if (objType.IsArray)
            {
                return TransformJsonArray(objType, jsonArg as System.Collections.ICollection);
            }
            else
            {
                if (objType == typeof(string))
                {
                    // Convert.ToString turns a null argument into an empty string, not null.
                    return Convert.ToString(jsonArg);
                }
                if (jsonArg == null)
                {
                    return null;
                }
                System.Collections.IDictionary jObj = jsonArg as System.Collections.IDictionary;
                // A non-object value goes to the target type's TypeConverter, so a string works
                // for any type whose converter accepts strings. Otherwise a ParseException is
                // thrown.
                if (jObj == null)
                {
                    Type argType = jsonArg != null ? jsonArg.GetType() : typeof(string);
                    System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(objType);
                    if (tc != null && tc.CanConvertFrom(argType))
                    {
                        return tc.ConvertFrom(jsonArg);
                    }
                    throw new ParseException("Bad Format Parameter");
                }

                return TransformJsonObject(objType, jObj);

            }
        }

        /// <summary>
        /// The target type needs a public parameterless constructor. Only properties whose declared
        /// name is a key in the dictionary are set, and the rest keep their default values.
        /// </summary>
        public object TransformJsonObject(Type objType, System.Collections.IDictionary jsonArgDic)
        {
            PropertyInfo[] pis = objType.GetProperties(JsonRemoteCallKey.DefaultPropertyBindFlag);
            object result = Activator.CreateInstance(objType);
            object item = null;
            Type theType = null;
            foreach (PropertyInfo pi in pis)
            {
                if (!jsonArgDic.Contains(pi.Name))
                    continue;
                theType = pi.PropertyType;
                // An IList property without JsonItemTypeAttribute is skipped, because the element
                // type is unknown. With the attribute, its items are converted and put into an
                // ArrayList.
                if (theType == typeof(System.Collections.IList))
                {
                    JsonItemTypeAttribute[] tempAttrs = (JsonItemTypeAttribute[])pi.GetCustomAttributes(typeof(JsonItemTypeAttribute), true);
                    if(tempAttrs.Length == 0)
                    {
                        continue;
                    }
                    item = TransformJsonIList(tempAttrs[0].ItemType, jsonArgDic[pi.Name] as System.Collections.ICollection);
                }
                else
                {
                    item = JsonArgToObject(theType, jsonArgDic[pi.Name]);
                }
                pi.SetValue(result, item, EmptyIndexes);
            }
            return result;
        }

        public object TransformJsonArray(Type objType, System.Collections.ICollection jsonArgs)
        {
            // For int[], the element type is int, and each item is converted to int.
            Type itemType = objType.GetElementType();
            return (TransformJsonArrayByItemType(itemType, jsonArgs));
        }

        /// <summary>
        /// A null collection gives null instead of an empty array.
        /// </summary>
        private object TransformJsonArrayByItemType(Type itemType, System.Collections.ICollection jsonArgs)
        {
            object[] orgItems = CollectionToArray(jsonArgs);
            if (orgItems == null)
            {
                return null;
            }
            System.Array result = Array.CreateInstance(itemType, orgItems.Length);
            for (int i = 0; i < orgItems.Length; i++)
            {
                result.SetValue(JsonArgToObject(itemType, orgItems[i]), i);
            }
            return result;
        }

        public System.Collections.IList TransformJsonIList(Type objType, System.Collections.ICollection jsonArgs)
        {
            System.Array itemResult = TransformJsonArrayByItemType(objType, jsonArgs) as Array;
            if (itemResult == null)
            {
                return null;
            }

            return new System.Collections.ArrayList(itemResult);
        }
        #endregion

        #endregion
    }
}

namespace SiteAPI.Json
{
    using System;
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Web;
    using Jayrock.Json;

    using Castle.MonoRail.Framework;
    /// <summary>
    /// JSON遠端呼叫控制器
    /// </summary>
    public class JsonRemoteController : SmartDispatcherController
    {

        #region members
        /// <summary>
        /// One helper set per controller instance. The call helper also keeps the method resolved
        /// by the last call.
        /// </summary>
        private JsonRemoteCallHelper _callHelper;
        private JsonHelper _jsonHelper;
        private object _manager;
        private bool _isClientCache;
        #endregion

        #region Life Cycle
        /// <summary>
        /// The virtual filter hooks run inside the base constructor, so an override sees only its
        /// class's field initializers and not its constructor body. A table is installed only when
        /// the hook added at least one name.
        /// </summary>
        public JsonRemoteController()
            : base()
        {
            _jsonHelper = new JsonHelper();
            _callHelper = new JsonRemoteCallHelper();
            StringDictionary filterTable = new StringDictionary();
            AddDenyMethodFilter(filterTable);
            if (filterTable.Count > 0)
            {
                _callHelper.SetDenyMethodTable(filterTable);
            }
            filterTable = new StringDictionary();
            AddAllowMethodFilter(filterTable);
            if (filterTable.Count > 0)
            {
                _callHelper.SetAllowMethodTable(filterTable);
            }
        }
        protected virtual void AddAllowMethodFilter(StringDictionary table)
        { }
        protected virtual void AddDenyMethodFilter(StringDictionary talbe)
        { }
        /// <summary>
        /// Returning true ends Invoke at once, with no response written by Invoke, so the override
        /// must write its own.
        /// </summary>
        protected virtual bool InterceptInvoke(JObject jreq, string methodName)
        {
            return false;
        }
        #endregion
        #region Self My Utils
        protected JsonRemoteCallHelper CallHelper
        {
            get { return _callHelper; }
        }
        protected JsonHelper JsonHelper
        {
            get { return _jsonHelper; }
        }
        #endregion

        #region Self Utils
        /// <summary>
        /// Writes the text with no layout. Unless IsClientCache is true, it also tells clients not
        /// to cache the response.
        /// </summary>
        protected void DoResponse(string contents)
        {
            CancelLayout();
            RenderText(contents);
            //v1.4.3修正中文Bug
            Response.Charset = "UTF-8";
            if (IsClientCache == false && HttpContext.Current != null)
            {
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            }
        }

        protected JObject GetJsonRequest(string jsonString)
        {
            if (jsonString == null || jsonString.Trim() == string.Empty)
            {
                throw new ParseException("Bad Format Of JsonRequest");
            }
            JObject jReq = _jsonHelper.ToJsonObject(jsonString);
            if (InsureJsonRequest(jReq) == false)
            {
                throw new ParseException("Bad Format Of JsonRequest");
            }
            return jReq;
        }

        protected JObject GetJsonResponse()
        {
            return (new JObject());
        }

        /// <summary>
        /// Checks only that both keys exist. Their values are checked later in Invoke.
        /// </summary>
        protected bool InsureJsonRequest(JObject request)
        {
            if (!request.Contains(JsonRemoteCallKey.Method))
            {
                return false;
            }
            if (!request.Contains(JsonRemoteCallKey.Args))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Props
        public object Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }
        public bool IsClientCache
        {
            get { return _isClientCache; }
            set { _isClientCache = value; }
        }
        #endregion

        #region Callback
        protected virtual void PreResponseError(System.Exception err)
        {
        }

        #endregion
        #region 錯誤回傳
        /// <summary>
        /// Gives the exception's short class name and its message only. No stack trace is included.
        /// </summary>
        protected JObject PackError(System.Exception err)
        {
            JObject jErr = new JObject();
            jErr[JsonRemoteCallKey.Type] = err.GetType().Name;
            jErr[JsonRemoteCallKey.Message] = err.Message;
            return jErr;
        }
        #endregion
        #region Remote API
        /// <summary>
        /// The order matters: manager check, parse, allow check, InterceptInvoke, method lookup,
        /// argument count, then the call. A request like {"method":"GetUser","params":["abc"]}
        /// reaches Manager.GetUser with "abc" converted to the parameter type.
        /// </summary>
        public virtual void Invoke(string JsonRequest)
        {
            JObject jres = GetJsonResponse();
            try
            {
                if (_manager == null)
                {
                    throw new ParseException(string.Format("{0}'s Manager is Null.", this.GetType().ToString()));
                }

                JObject jReq = GetJsonRequest(JsonRequest);
                string methodName = jReq[JsonRemoteCallKey.Method].ToString();
                if (_callHelper.IsAllowMethod(methodName) == false)
                {
                    throw new ParseException(string.Format("{0} isn't an allow method.", methodName));
                }
                if (InterceptInvoke(jReq, methodName))
                {
                    return;
                }
                MethodInfo sourceMethod = _manager.GetType().GetMethod(methodName, JsonRemoteCallKey.DefaultMethodBindFlag);

                if (sourceMethod == null)
                {
                    throw new ParseException(string.Format("{0} is undefinded.", methodName));
                }
                ParameterInfo[] pms = sourceMethod.GetParameters();
                object[] args = JsonRemoteCallHelper.CollectionToArray(jReq[JsonRemoteCallKey.Args] as System.Collections.ICollection);


                // Only too few arguments is an error. Extra arguments pass here and are dropped
                // during conversion.
                if (pms.Length > args.Length)
                {
                    throw new ParseException("Parameter outnumber Json Args");
                }
                object result = _callHelper.InvokeRemoteMethod(_manager, methodName, args);

                jres.Put(JsonRemoteCallKey.Result, result);

            }
            catch (System.Exception err)
            {
                #region 取得InnerException with NullObject 為了過濾原有的Exception
                // Reflection wraps an exception thrown by the manager method in another exception,
                // so one level of InnerException is unwrapped to report the real error. When there
                // is no inner exception, reading its Message throws, that is caught, and err stays
                // as it was.
                try
                {
                    if (err.InnerException.Message == null)
                    {
                    }
                    err = err.InnerException;
                }
                catch (System.Exception) { }
                #endregion

                // Subclasses see the unwrapped exception here, before it is packed into the
                // response.
                PreResponseError(err);

                jres.Put(JsonRemoteCallKey.Error, PackError(err));
            }
            // The success path and the error path both end here, so a response is always sent
            // unless InterceptInvoke took over.
            string resCon = _jsonHelper.ToJsonString(jres);

            DoResponse(resCon);
        }
        #endregion
    }
}
