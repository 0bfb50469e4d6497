/*
 * Resolves a user's rank from their post count and wraps rank create, update and delete in the
 * data provider. The rank list is cached for 10 minutes under one key. The write methods do not
 * clear it, so a change shows only after RemoveCache or expiry.
 */
using System;
using System.Collections;
using System.IO;
using System.Web;

namespace DorraRo.Components
{
    public class Ranks
    {
        private static string cachekey = "Ranks";
        public Ranks()
        {
        }

        #region 头衔标识设置
        /// <summary>
        /// Returns the first rank in list order whose inclusive range holds the post count; for
        /// example, 120 posts matches a 100–199 rank. Returns null when no rank matches or the list
        /// is null.
        /// </summary>
        public static Rank GetRank(User user)
        {
            ArrayList ranks = GetRanks(true);
            if (ranks != null)
            {
                foreach (Rank rank in ranks)
                {
                    if (user.PostNum >= rank.PostCountMin && user.PostNum <= rank.PostCountMax)
                        return rank;
                }
            }
            return null;
        }

        public static ArrayList GetRanks(bool IsCache)
        {
            ArrayList cachelist;
            DataProvider dp = DataProvider.Instance();

            // With caching off, the list is read fresh and the cache is neither read nor filled.
            if (!IsCache) return dp.GetRanks();

            if (HttpRuntime.Cache[cachekey] != null) return (ArrayList)HttpRuntime.Cache[cachekey];
            cachelist = dp.GetRanks();

            HttpRuntime.Cache.Insert(cachekey, cachelist, null, DateTime.Now.AddMinutes(10), TimeSpan.Zero);
            return cachelist;
        }

        public static void RemoveCache(int BoardGroupID)
        {
            HttpRuntime.Cache.Remove(cachekey);
        }

        public static void CreateRank(Rank rank)
        {
            CreateUpdateDeleteRank(rank, DataAction.Create);
        }

        public static void UpdateRank(Rank rank)
        {
            CreateUpdateDeleteRank(rank, DataAction.Update);
        }

        public static void DeleteRank(Rank rank)
        {
            CreateUpdateDeleteRank(rank, DataAction.Delete);
        }

        private static void CreateUpdateDeleteRank(Rank rank, DataAction Action)
        {
            DataProvider dp = DataProvider.Instance();
            dp.CreateUpdateDeleteRank(rank, Action);
        }
        #endregion

    }
}
