/*
 * Two caches share one key-value interface. The Temp methods use HttpContext.Items, which lasts
 * one request and does nothing outside a request, while the rest use a static synchronized
 * Hashtable shared by all requests for the life of the process. A table is a nested Hashtable
 * stored in that same static store under its tableKey.
 */
using System;
using System.Collections;
using System.Web;

namespace SiteAPI
{
    /// <summary>
    /// 网站缓存：Temp为当前请求的缓存，其余为整个应用程序的缓存；
    /// Table为一组缓存项，可整组清除
    /// </summary>
    public class SiteCache
    {
        /// <summary>
        /// Plain keys and table keys share this store: after Max("x", 5), GetByTable("x", k) gives
        /// null, and SetByTable("x", ...) replaces the 5 with a new table.
        /// </summary>
        private static readonly Hashtable _cache = Hashtable.Synchronized(new Hashtable());

        #region 请求缓存

        public static object GetTemp(string key)
        {
            HttpContext context = HttpContext.Current;
            return context == null ? null : context.Items[key];
        }

        public static void SetTemp(string key, object value)
        {
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                context.Items[key] = value;
            }
        }

        #endregion

        #region 应用程序缓存

        public static object Get(string key)
        {
            return _cache[key];
        }

        /// <summary>
        /// 缓存一项，不过期
        /// </summary>
        public static void Max(string key, object value)
        {
            // Stays until Remove or until the process ends; a null key throws
            // ArgumentNullException.
            _cache[key] = value;
        }

        public static void Remove(string key)
        {
            _cache.Remove(key);
        }

        #endregion

        #region 缓存表

        public static object GetByTable(string tableKey, string key)
        {
            Hashtable table = _cache[tableKey] as Hashtable;
            return table == null ? null : table[key];
        }

        public static void SetByTable(string tableKey, string key, object value)
        {
            // The lock makes check-and-create one step, so two threads cannot each create a table
            // for the same tableKey and lose one thread's entry.
            lock (_cache.SyncRoot)
            {
                Hashtable table = _cache[tableKey] as Hashtable;
                if (table == null)
                {
                    table = Hashtable.Synchronized(new Hashtable());
                    _cache[tableKey] = table;
                }
                table[key] = value;
            }
        }

        public static void RemoveByTable(string tableKey, string key)
        {
            Hashtable table = _cache[tableKey] as Hashtable;
            if (table != null)
            {
                table.Remove(key);
            }
        }

        /// <summary>
        /// 清除整个缓存表
        /// </summary>
        public static void ResetCacheTable(string tableKey)
        {
            _cache.Remove(tableKey);
        }

        #endregion
    }
}
