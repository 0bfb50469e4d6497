/*
 * Reads a board's moderator list from the DataProvider, optionally through a 30-second cache entry
 * keyed "Moderators_" plus the board ID, and answers whether a given user name is on that list.
 * CheckModerator builds or takes a Moderator holding a board ID and a user name, then scans the
 * list for that name. Creating and deleting moderators go straight to the provider, and
 * RemoveCache drops one board's cached list.
 */
using System;
using System.Collections;
using System.Web;

namespace DorraRo.Components {
    /// <summary>
    /// 与版主有关的类（BBS_Moderators）
    /// </summary>
    public class Moderators {
        /// <summary>
        /// Board 4's list is stored as "Moderators_4"; RemoveCache builds the same key.
        /// </summary>
        static string cachekeys = "Moderators_";

        public Moderators() {
        }


        #region [注释]从DataProvider中得到某版块的版主列表
        /// <summary>
        /// 从DataProvider中得到某版块的版主列表
        /// </summary>
        /// <param name="BoardID"></param>
        /// <returns></returns>

        public static ArrayList GetModerators(int BoardID) {
            // Defaults to the cached path.
            return GetModerators(BoardID,true);
        }

        public static ArrayList GetModerators(int BoardID, bool UseCache) {
            return GetProviderModerators(BoardID,UseCache);
        }

        /// <summary>
        /// 从DataProvider中得到某版块的版主列表
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="UseCache"></param>
        /// <returns></returns>
        static ArrayList GetProviderModerators(int BoardID,bool UseCache) {
            string cacheKey=cachekeys+BoardID;
            // With UseCache set, a list already in the cache is returned without asking the
            // provider.
            if(UseCache) {
                if(HttpRuntime.Cache[cacheKey]!=null) {
                    return (ArrayList) HttpRuntime.Cache[cacheKey];
                }
                HttpRuntime.Cache.Insert(cacheKey, DataProvider.Instance().GetModerators(BoardID),null, DateTime.Now.AddSeconds(30), TimeSpan.Zero);
            }
            return DataProvider.Instance().GetModerators(BoardID);
        }
        #endregion



        #region [注释]创建一个版主信息
        /// <summary>
        /// 创建一个版主信息
        /// </summary>
        /// <param name="moderator"></param>
        public static void CreateModerator(Moderator moderator) {
            CreateDeleteModerators(moderator,DataAction.Create);
        }
        #endregion

        #region [注释]删除一个版主信息
        /// <summary>
        /// 删除一个版主信息
        /// </summary>
        /// <param name="moderator"></param>
        public static void DeleteModerator(Moderator moderator) {
            CreateDeleteModerators(moderator,DataAction.Delete);
        }
        #endregion

        #region [注释]创建或删除版主信息
        /// <summary>
        /// 创建或删除版主信息
        /// </summary>
        /// <param name="moderator"></param>
        /// <param name="Action"></param>
        static void CreateDeleteModerators(Moderator moderator, DataAction Action) {
            // No cache entry is removed here; RemoveCache(BoardID) drops the board's list.
            DataProvider.Instance().CreateDeleteModerator(moderator,Action);
        }
        #endregion



        #region [注释]检查该用户是该版块的版主
        /// <summary>
        /// 检查该用户是该版块的版主
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public static bool CheckModerator(int BoardID, string UserName) {
            Moderator moderator = new Moderator();
            moderator.BoardID = BoardID;
            moderator.UserName = UserName;
            // Only BoardID and UserName are set, which are the only fields the check reads.
            return CheckModerator(moderator,true);
        }
        #endregion

        #region [注释]检查某用户是某版块的版主（版块ID，用户名）
        /// <summary>
        /// 检查某用户是某版块的版主（版块ID，用户名）
        /// </summary>
        /// <param name="moderator"></param>
        /// <returns></returns>
        public static bool CheckModerator(Moderator moderator) {
            return CheckModerator(moderator,true);
        }




        /// <summary>
        /// 检查某用户是某版块的版主（版块ID，用户名）,是否使用Cache
        /// </summary>
        /// <param name="moderator"></param>
        /// <returns></returns>
        public static bool CheckModerator(Moderator moderator, bool UseCache) {
            ArrayList list = GetModerators(moderator.BoardID,UseCache);
            // A null list is treated as no moderators.
            if(list==null)
                return false;
            foreach(Moderator md in list) {
                // Names are compared with ==, an exact case-sensitive match, so "Admin" does not
                // match "admin".
                if(moderator.UserName==md.UserName)
                    return true;
            }
            return false;
        }
        #endregion






        #region [注释]删除当前版主信息的缓存
        /// <summary>
        /// 删除当前版主信息的缓存
        /// </summary>
        public static void RemoveCache(int BoardID) {
            // Removes only this board's list; the next cached read reloads it from the provider.
            HttpRuntime.Cache.Remove(cachekeys+BoardID);
        }
        #endregion
    }
}
