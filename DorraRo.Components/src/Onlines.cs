/*
 * Keeps the list of users currently online, reading it from the data provider and holding it in
 * the ASP.NET cache. The full list is a Hashtable cached for 60 seconds under one key, and
 * IsOnline and FormatDataItem read entries from it. Page-by-page lists are cached separately for 2
 * seconds per page index. Inserts pass through a per-session throttle, and every insert or delete
 * clears the full-list cache so the next read reloads it.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Caching;

namespace DorraRo.Components
{
	/// <summary>
	/// 在线用户列表的处理。
	/// </summary>
	public class Onlines
	{
        private static string cachekey = "AllOnline";
		public Onlines()
		{
		}

        #region FormatDataItem

        /// <summary>
        /// Expects a DictionaryEntry whose value is an Online, such as an item from enumerating the
        /// Hashtable that GetOnlines returns; any other object makes the cast throw.
        /// </summary>
        public static Online FormatDataItem(object DataItem)
        {
            return (Online)((DictionaryEntry)DataItem).Value;
        }
        #endregion
        #region IsOnline 用户是否在线
        /// <summary>
        /// 用 用户ID 在在线列表检查用户在线状态，隐身用户及角色为5的用户视为不在线。
        /// </summary>
        public static bool IsOnline(int UserID)
        {
            // The table is keyed by the user ID as a string, so the int is converted before the
            // lookup; a missing key yields null.
            Online aOnline =  (Online)GetOnlines()[UserID.ToString()];
            if (aOnline == null) return false;
            if (aOnline.IsHide || aOnline.RoleID ==5) return false;
            
            return true;
        }
        #endregion

        /// <summary>
        /// 返回在线列表,没有则从数据库读取
        /// </summary>
        /// <returns>在线列表</returns>
        public static Hashtable GetOnlines()
        {
            Hashtable onlines = (Hashtable)HttpRuntime.Cache[cachekey];
            if (onlines == null)
            {
                onlines = DataProvider.Instance().GetOnlines();
                HttpRuntime.Cache.Insert(cachekey, onlines, null, DateTime.Now.AddSeconds(60), TimeSpan.Zero, CacheItemPriority.Low, null);
            }

            return onlines;
        }

        /// <summary>
        /// 刷新或插入用户到在线列表。
        /// </summary>
        /// <param name="online">Online对象</param>
        public static void OnlineInsert(Online online)
        {
            int pastMinute = 3;   //设置多少时间无活动清除用户        
            if (CanInsertOnline())
            {
                CreateUpdateOnline(online, pastMinute);
                RemoveCache();
            }
        }
        /// <summary>
        /// Throttles writes per session: a request for the same path and board as the last recorded
        /// one, within 30 seconds of it, returns false. For example, a hit at 12:00:00 stores
        /// 12:00:30; a reload at 12:00:10 is skipped, while one at 12:00:31 or on another page
        /// returns true and restarts the window.
        /// </summary>
        public static bool CanInsertOnline()
        {
            BoardContext bc = BoardContext.Current;
            if (bc.Context.Session["UrlFile"] != null && bc.Context.Session["BoardID"] != null && bc.Context.Session["Time"] != null)
            {
                // Convert.ToInt16 throws OverflowException when the stored board ID falls outside
                // the short range.
                int _BoardID = Convert.ToInt16(bc.Context.Session["BoardID"]);
                DateTime _Time = Convert.ToDateTime(bc.Context.Session["Time"]);
                if (bc.Context.Request.Url.LocalPath == bc.Context.Session["UrlFile"].ToString() && _BoardID == bc.BoardID && _Time > DateTime.Now)
                    return false;
            }
            bc.Context.Session["UrlFile"] = bc.Context.Request.Url.LocalPath;
            bc.Context.Session["BoardID"] = bc.BoardID;
            bc.Context.Session["Time"] = DateTime.Now.AddSeconds(30);
            return true;
        }

        public static ArrayList GetOnlines(int PageIndex, int PageSize, out int TotalRecords)
        {
            CacheOnlines cacheOnlines;

            // This local key, one per page index, shadows the field, so RemoveCache never removes
            // these entries; they only expire after 2 seconds.
            string cachekey = "Online_" + PageIndex.ToString();
            BoardContext bc = BoardContext.Current;
            cacheOnlines = bc.Context.Cache[cachekey] as CacheOnlines;
            if (cacheOnlines != null)
            {
                TotalRecords = cacheOnlines.TotalRecords;
                return cacheOnlines.OnlineList;
            }

            cacheOnlines = new CacheOnlines();
            cacheOnlines.OnlineList = DataProvider.Instance().GetOnlines(PageIndex, PageSize, out TotalRecords);
            cacheOnlines.TotalRecords = TotalRecords;
            bc.Context.Cache.Insert(cachekey, cacheOnlines, null, DateTime.Now.AddSeconds(2), TimeSpan.Zero, CacheItemPriority.Low, null);
            return cacheOnlines.OnlineList;
        }
        /// <summary>
        /// 根据Session删除用户到在线列表
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        public static void DeleteOnline(string SessionID)
        {
            // Only SessionID is set on this object before it goes down the delete path.
            Online online = new Online();
            online.SessionID = SessionID;
            DeleteOnline(online);
        }
        /// <summary>
        /// 删除用户到在线列表
        /// </summary>
        /// <param name="online">Online对象</param>
        public static void DeleteOnline(Online online)
        {
            CreateUpdateDeleteOnline(online, 0, DataAction.Delete);
            RemoveCache();
        }
        public static void CreateUpdateOnline(Online online, int pastMinute)
        {
            CreateUpdateDeleteOnline(online, pastMinute, DataAction.Create);
        }

        private static void CreateUpdateDeleteOnline(Online online, int pastMinute, DataAction Action)
        {
            DataProvider dp = DataProvider.Instance();
            dp.CreateUpdateDeleteOnline(online, pastMinute, Action);
        }

        public static void RemoveCache()
        {
            HttpRuntime.Cache.Remove(cachekey);
        }
	}
}
