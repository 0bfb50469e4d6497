/*
 * Reads forum boards from the DataProvider as a Hashtable of Board objects keyed by board ID,
 * optionally cached under "Board_" plus a group ID for 30 seconds. GetBoards returns the direct
 * children of a given parent, sorted. GetBoard looks a single board up in the table fetched for
 * group 0. LookupBoardTable keeps that same group-0 table in its own two-hour cache entry. Create,
 * update, delete, reorder and merge pass straight to the DataProvider without touching any cache;
 * RemoveCache drops one group's entry so the next cached read reloads it.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Caching;
using System.Security.Permissions;

namespace DorraRo.Components {
    /// <summary>
    /// 与论坛版块表有关的类（BBS_Boards）
    /// </summary>
    public class Boards {
        public Boards() {
        }

        #region [注释]得到全部根类版块
        /// <summary>
        /// 得到全部根类版块
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetBoards() {
            // Only boards whose ParentID is zero are kept, so the result is the set of roots.
            ArrayList tempList = new ArrayList();
            // Reads the provider directly, while GetBoards(int) defaults to the cache.
            Hashtable hashList = GetAllBoards(0,false);
            foreach(Board board in hashList.Values) {
                if(board.ParentID==0)
                    tempList.Add(board);
            }
            // Sorting relies on Board's IComparable implementation, since no comparer is passed.
            tempList.Sort();
            return tempList;
        }
        #endregion 




        #region [注释]根据版块ID得到某版或该板块的子版块的列表
        /// <summary>
        /// 根据版块ID得到某版或该板块的子版块的列表
        /// </summary>
        /// <param name="BoardGroupID"></param>
        /// <returns></returns>
        public static ArrayList GetBoards(int BoardGroupID) {
            // Defaults to the cached table, so new or changed boards may take up to 30 seconds to
            // appear unless RemoveCache is called.
            return GetBoards(BoardGroupID,true);
        }
        #endregion



        #region [注释]根据版块ID得到某版或该板块的子版块的列表，能选择是否使用缓存
        /// <summary>
        /// 根据版块ID得到某版或该板块的子版块的列表，能选择是否使用缓存
        /// </summary>
        /// <param name="BoardGroupID"></param>
        /// <param name="IsCache"></param>
        /// <returns></returns>
        public static ArrayList GetBoards(int BoardGroupID, bool IsCache) {
            ArrayList tempList = new ArrayList();
            Hashtable hashList = GetAllBoards(BoardGroupID,IsCache);
            foreach(Board board in hashList.Values) {
                // The table is fetched for BoardGroupID but still filtered on ParentID, so only
                // direct children are returned; for example, group 3 yields the boards whose
                // ParentID is 3.
                if(board.ParentID==BoardGroupID)
                    tempList.Add(board);
            }
            tempList.Sort();
            return tempList;
        }
        #endregion



        #region [注释]获得全部版块的HashTable
        /// <summary>
        /// 获得全部版块的HashTable
        /// </summary>
        /// <param name="BoardGroupID"></param>
        /// <param name="IsCache"></param>
        /// <returns></returns>
        static Hashtable GetAllBoards(int BoardGroupID, bool IsCache) {
            // Each group ID gets its own entry, so group 0 and group 3 are cached separately and
            // RemoveCache(3) leaves group 0's table in place.
            string cacheKey = "Board_" + BoardGroupID;
            if(IsCache) {
                Hashtable boards = (Hashtable)HttpRuntime.Cache[cacheKey];
                if(boards==null) {
                    boards = DataProvider.Instance().GetBoards(BoardGroupID);
                    // A 30-second absolute expiry with no sliding window: a cached table is at
                    // most half a minute stale even without RemoveCache.
                    HttpRuntime.Cache.Insert(cacheKey, boards,null, DateTime.Now.AddSeconds(30), TimeSpan.Zero);
                }
                // The table read or loaded here is returned, even if the entry expires meanwhile.
                return boards;
            } else
                return DataProvider.Instance().GetBoards(BoardGroupID);
        }
        #endregion



        #region [注释]Cache版块对像的Hashtable
        /// <summary>
        /// Cache版块对像的Hashtable
        /// </summary>
        /// <returns></returns>
        public static Hashtable LookupBoardTable {
            get {
                string cacheKey = "LookupBoardTable";
                if(HttpRuntime.Cache[cacheKey]==null) {
                    // Filled from an uncached group-0 read and kept for 120 minutes. RemoveCache
                    // never clears this key, so it only refreshes on expiry.
                    HttpRuntime.Cache.Insert(cacheKey, GetAllBoards(0,false), null, DateTime.Now.AddMinutes(120), TimeSpan.Zero);
                }
                return (Hashtable)HttpRuntime.Cache[cacheKey];
            }
        }
        #endregion


        #region [注释]得到当前的版块对像
        /// <summary>
        /// 得到当前的版块对像
        /// </summary>
        /// <returns></returns>
        public static Board GetBoard() {
            // Resolves the board from the current request's BoardContext through the cached path.
            return GetBoard(BoardContext.Current.BoardID);
        }
        #endregion



        #region [注释]根据版块ID得到一个版块对像
        /// <summary>
        /// 根据版块ID得到一个版块对像
        /// </summary>
        /// <param name="BoardID"></param>
        /// <returns></returns>
        public static Board GetBoard(int BoardID) {
            return GetBoard(BoardID,true);
        }
        #endregion



        #region [注释]根据帖子ID得到某版块的对象
        /// <summary>
        /// 根据帖子ID得到某版块的对象
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static Board GetBoardByPostID(int ID) {
            // The post ID is resolved to its topic first, and the topic's BoardID is then looked
            // up.
            BBSTopic topic = BBSTopics.GetBBSTopic(ID);
            return GetBoard(topic.BoardID);
        }
        #endregion



        #region [注释]根据版块ID得到一个版块对像，并选择是否使用缓存
        /// <summary>
        /// 根据版块ID得到一个版块对像，并选择是否使用缓存
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="UseCache"></param>
        /// <returns></returns>
        public static Board GetBoard(int BoardID, bool UseCache) {
            // Always indexes the group-0 table, whatever the board's parent. The Hashtable indexer
            // returns null for an unknown ID, so the result is null rather than an exception.
            return (Board)GetAllBoards(0, UseCache)[BoardID];
        }
        #endregion





        /// <summary>
        /// Shared by CreateBoard, UpdateBoard and DeleteBoard; it returns whatever int the provider
        /// yields for the action.
        /// </summary>
        static int CreateUpdateDeleteBoard(Board board, DataAction action) {
            DataProvider dataProvider = DataProvider.Instance();
            return dataProvider.CreateUpdateDeleteBoard(board,action);
        }

        #region [注释]创建版块
        /// <summary>
        /// 创建版块
        /// </summary>
        /// <param name="board"></param>
        /// <returns></returns>
        public static int CreateBoard(Board board) {
            return CreateUpdateDeleteBoard(board,DataAction.Create);
        }
        #endregion

        #region [注释]修改版块
        /// <summary>
        /// 修改版块
        /// </summary>
        /// <param name="board"></param>
        /// <returns></returns>
        public static int UpdateBoard(Board board) {
            return CreateUpdateDeleteBoard(board,DataAction.Update);
        }
        #endregion

        #region [注释]删除版块
        /// <summary>
        /// 删除版块
        /// </summary>
        /// <param name="board"></param>
        /// <returns></returns>
        public static int DeleteBoard(Board board) {
            return CreateUpdateDeleteBoard(board,DataAction.Delete);
        }
        #endregion

        #region [注释]移动板块的排列位置
        /// <summary>
        /// 移动板块的排列位置
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="MoveUp"></param>
        public static void ChangeSortOrder(int BoardID,bool MoveUp) {
            // The provider moves the board one position up or down; cached tables keep the old
            // order until they expire or RemoveCache runs.
            DataProvider.Instance().ChangeBoardSortOrder(BoardID,MoveUp);
        }
        #endregion

        #region [注释]删除当前版块的Cache
        /// <summary>
        /// 删除当前版块的Cache
        /// </summary>
        public static void RemoveCache() {
            // Clears the entry for the current board's parent group, the key its sibling list is
            // cached under; GetBoard() here may itself read the cache.
            int BoardGroupID=GetBoard().ParentID;
            RemoveCache(BoardGroupID);
        }
        #endregion

        #region [注释]删除某一版块的Cache
        /// <summary>
        /// 删除某一版块的Cache
        /// </summary>
        /// <param name="BoardGroupID"></param>
        public static void RemoveCache(int BoardGroupID) {
            // Must match the key format built in GetAllBoards.
            string cachekey = "Board_" + BoardGroupID;
            HttpRuntime.Cache.Remove(cachekey);
        }
        #endregion

        #region [注释]版块的合并
        /// <summary>
        /// 版块的合并,将旧版块的主题及回复全部导入新版块（假设新版块没有以前的主题及回复）
        /// </summary>
        /// <param name="OldBoardID"></param>
        /// <param name="NewBoardID"></param>
        public static void BoardUnite(int OldBoardID, int NewBoardID) {
            // Runs entirely in the provider; no board cache is cleared here.
            DataProvider.Instance().BoardUnite(OldBoardID, NewBoardID);
        }
        #endregion
    }

}
