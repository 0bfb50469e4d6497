/*
 * Loads per-board, per-role access settings from the DataProvider and uses them to decide who may
 * enter a board. Reads can go through the ASP.NET cache, stored under BoardSetting_ plus the board
 * ID for one hour. GetProviderBoardSettings returns a Hashtable of BoardSetting objects keyed by
 * "BoardID_RoleID". GetBoardSetting picks one entry from it and GetBoardSettings returns all of
 * them sorted. AccessCheck takes the current user's role, fetches that role's setting for the
 * board and throws a BoardException on the first threshold the user fails. Writes go straight to
 * the DataProvider and do not touch the cache, so RemoveCache must be called for cached readers to
 * see them before the hour runs out.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Caching;

namespace DorraRo.Components {
    /// <summary>
    /// 版块设置类
    /// 与版块权限有关（BBS_BoardSetting）
    /// </summary>
    public class BoardSettings {
        /// <summary>
        /// Prefix for the cached settings table; the board ID is appended, so board 7 is stored as
        /// "BoardSetting_7". RemoveCache must build the same key.
        /// </summary>
        static string cachekeys = "BoardSetting_";

        public BoardSettings() {
        }



        #region [注释]根据版块ID及角色ID得到版块设置对像
        /// <summary>
        /// 根据版块ID及角色ID得到版块设置对像
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="RoleID"></param>
        /// <returns></returns>
        public static BoardSetting GetBoardSetting(int BoardID, int RoleID) {
            // Defaults to the cached path, so the result can be up to an hour older than the
            // database.
            return GetBoardSetting(BoardID,RoleID,true);
        }
        #endregion




        #region [注释]根据版块ID，角色ID得到设置信息（可选择缓存or不缓存）
        /// <summary>
        /// 根据版块ID，角色ID得到设置信息（可选择缓存or不缓存）
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="RoleID"></param>
        /// <param name="IsCache"></param>
        /// <returns></returns>
        public static BoardSetting GetBoardSetting(int BoardID, int RoleID, bool IsCache) {
            // Builds the key the provider's table is indexed by; for example, board 5 and role 2
            // give "5_2".
            string key = BoardID+"_"+RoleID;
            // The Hashtable indexer yields null for a missing key, so a role with no settings row
            // for the board returns null, which AccessCheck treats as no restrictions. The table
            // is fetched twice here, and with IsCache false that means two provider calls.
            if(GetProviderBoardSettings(BoardID,IsCache)[key]==null)
                return null;
            return (BoardSetting)GetProviderBoardSettings(BoardID,IsCache)[key];
        }
        #endregion




        #region [注释]得到某版块的版块设置信息列表（from DataProvider，并选择是否缓存）
        /// <summary>
        /// 得到某版块的版块设置信息列表（from DataProvider，并选择是否缓存）
        /// </summary>
        /// <param name="BoardID"></param>
        /// <returns></returns>
        public static ArrayList GetBoardSettings(int BoardID) {
            // Unlike GetBoardSetting, this overload defaults to no cache and always reads the
            // provider.
            return GetBoardSettings(BoardID,false);
        }

        /// <summary>
        /// 得到某版块的版块设置信息列表（from DataProvider，并选择是否缓存）
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="IsCache"></param>
        /// <returns></returns>
        public static ArrayList GetBoardSettings(int BoardID, bool IsCache) {
            ArrayList tempList = new ArrayList();
            Hashtable hashList = GetProviderBoardSettings(BoardID,IsCache);
            // Copies the table's values into a list; Hashtable order is not defined, hence the
            // sort below.
            foreach(BoardSetting bs in hashList.Values) {
                tempList.Add(bs);
            }
            // ArrayList.Sort with no comparer relies on each BoardSetting's IComparable
            // implementation and throws if the elements cannot be compared.
            tempList.Sort();
            return tempList;
        }
        #endregion



        #region [注释]从DataProvider中的到版块设置信息
        /// <summary>
        /// 从DataProvider中的到版块设置信息
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="IsCache"></param>
        /// <returns></returns>
        static Hashtable GetProviderBoardSettings(int BoardID, bool IsCache) {
            string cacheKey = cachekeys + BoardID;
            if(IsCache) {
                if(HttpRuntime.Cache[cacheKey]==null) {
                    // On a miss the provider's table is inserted with a one-hour absolute expiry
                    // and no sliding expiry (TimeSpan.Zero), then read back from the cache.
                    HttpRuntime.Cache.Insert(cacheKey, DataProvider.Instance().GetBoardSettings(BoardID),null, DateTime.Now.AddHours(1), TimeSpan.Zero);
                }
                return (Hashtable)HttpRuntime.Cache[cacheKey];
            } else
                return DataProvider.Instance().GetBoardSettings(BoardID);
        }
        #endregion








        #region [注释]创建版块设置信息
        /// <summary>
        /// 创建版块设置信息
        /// </summary>
        /// <param name="boardSetting"></param>
        public static void CreateBoardSetting(BoardSetting boardSetting) {
            CreateUpdateDeleteBoardSetting(boardSetting,DataAction.Create);
        }
        #endregion

        #region [注释]修改版块设置信息
        /// <summary>
        /// 修改版块设置信息
        /// </summary>
        /// <param name="boardSetting"></param>
        public static void UpdateBoardSetting(BoardSetting boardSetting) {
            CreateUpdateDeleteBoardSetting(boardSetting,DataAction.Update);
        }
        #endregion

        #region [注释]删除版块设置信息
        /// <summary>
        /// 删除版块设置信息
        /// </summary>
        /// <param name="boardSetting"></param>
        public static void DeleteBoardSetting(BoardSetting boardSetting) {
            CreateUpdateDeleteBoardSetting(boardSetting,DataAction.Delete);
        }
        #endregion

        #region [注释]创建，修改或删除版块设置信息
        /// <summary>
        /// 创建，修改或删除版块设置信息
        /// </summary>
        /// <param name="boardSetting"></param>
        /// <param name="Action"></param>
        static void CreateUpdateDeleteBoardSetting(BoardSetting boardSetting, DataAction Action) {
            DataProvider dataProvider = DataProvider.Instance();
            // All three write paths end here and no cached table is cleared, so callers pair them
            // with RemoveCache(BoardID).
            dataProvider.CreateUpdateDeleteBoardSetting(boardSetting,Action);
        }
        #endregion



        #region [注释]删除当前版块设置信息的缓存
        /// <summary>
        /// 删除当前版块设置信息的缓存
        /// </summary>
        public static void RemoveCache(int BoardID) {
            // Drops only this board's settings table; the next cached read reloads it from the
            // provider.
            HttpRuntime.Cache.Remove(cachekeys + BoardID);
        }

        #endregion






        #region [注释]版块请求认证
        /// <summary>
        /// 版块请求认证
        /// </summary>
        public static void AccessCheck() {
            // Takes the board ID from the current request's BoardContext.
            int BoardID=BoardContext.Current.BoardID;
            AccessCheck(BoardID);
        }

        /// <summary>
        /// 版块请求认证
        /// </summary>
        /// <param name="BoardID"></param>
        public static void AccessCheck(int BoardID) {
            // The parameterless Users.GetUser() supplies the current user, whose RoleID selects
            // the settings row.
            User user = Users.GetUser();
            int RoleID=user.RoleID;
            BoardSetting boardSetting=GetBoardSetting(BoardID,RoleID);
            if(boardSetting == null)
                return;
            // Each limit is checked only when it is non-zero, so zero switches that limit off. The
            // checks run in this order and the first failure throws, so a user failing several
            // limits sees only the earliest one.
            if(boardSetting.MinPostNum!=0) {
                // The test is strictly less than: with MinPostNum 10, a user with 9 posts is
                // refused and one with 10 passes.
                if(user.PostNum<boardSetting.MinPostNum) {
                    throw new BoardException(BoardExceptionType.MinPostNum);
                }
            }
            if(boardSetting.MinMoney!=0) {
                if(user.Moneys<boardSetting.MinMoney) {
                    throw new BoardException(BoardExceptionType.MinMoney);
                }
            }
            if(boardSetting.MinCharm!=0) {
                if(user.Charm<boardSetting.MinCharm) {
                    throw new BoardException(BoardExceptionType.MinCharm);
                }
            }
            if(boardSetting.MinRemark!=0) {
                if(user.Remark<boardSetting.MinRemark) {
                    throw new BoardException(BoardExceptionType.MinRemark);
                }
            }
            if(boardSetting.MinDigestNum!=0) {
                if(user.DigestNum<boardSetting.MinDigestNum) {
                    throw new BoardException(BoardExceptionType.MinDigestNum);
                }
            }
            // The only upper bound in the checks: with MaxDeleteNum 3, a DeleteNum of 3 passes and
            // 4 throws.
            if(boardSetting.MaxDeleteNum!=0) {
                if(user.DeleteNum>boardSetting.MaxDeleteNum) {
                    throw new BoardException(BoardExceptionType.MaxDeleteNum);
                }
            }
            if(boardSetting.MinRegTimeForMinutes!=0) {
                // Refuses accounts younger than the limit. With a 60-minute limit and registration
                // at 10:00, RegTime plus 60 minutes is 11:00, so at 10:30 this throws and from
                // 11:00 it passes.
                if(user.RegTime.AddMinutes(boardSetting.MinRegTimeForMinutes)>DateTime.Now) {
                    throw new BoardException(BoardExceptionType.MinRegTimeForMinutes);
                }
            }
        }
        #endregion
    }

}
