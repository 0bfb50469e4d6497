/*
 * Serves the board groups held by the data provider, by default through a shared HttpRuntime cache
 * entry that lives 30 seconds from when it is filled. GetBoardGroups copies the values of the
 * provider's Hashtable into an ArrayList and sorts it, and RemoveCache drops the shared entry so
 * the next cached read reloads it from the provider.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

namespace DorraRo.Components
{
	/// <summary>
	/// 版块分组类
	/// </summary>
	public class BoardGroups
	{
		private static string cachekey = "BoardGroups";

		/// <summary>
		/// 初始化
		/// </summary>
		public BoardGroups()
		{
		}

		/// <summary>
		/// 获取版块分组
		/// </summary>
		/// <returns>返回版块分组</returns>
		public static ArrayList GetBoardGroups()
		{
			return GetBoardGroups(true);
		}

		/// <summary>
		/// 获取所有的版块分组
		/// </summary>
		/// <param name="IsCache">是否缓存</param>
		/// <returns>返回版块分组</returns>
		public static ArrayList GetBoardGroups(bool IsCache)
		{
			ArrayList bgarray = new ArrayList();
			Hashtable hashtable = GetAllBoardGroups(IsCache);
			foreach (BoardGroup bg in hashtable.Values)
				bgarray.Add(bg);
			// ArrayList.Sort relies on BoardGroup's own comparison, so the elements must be
			// comparable or Sort throws.
			bgarray.Sort();
			return bgarray;
		}

		/// <summary>
		/// 获取所有的版块分组
		/// </summary>
		/// <param name="IsCache">是否缓存</param>
		/// <returns>返回版块散列</returns>
		private static Hashtable GetAllBoardGroups(bool IsCache)
		{
			if (IsCache)
			{
				// Absolute expiry with no sliding window: however often it is read, the entry is
				// reloaded at most every 30 seconds.
				if (HttpRuntime.Cache[cachekey] == null)
					HttpRuntime.Cache.Insert(cachekey, DataProvider.Instance().GetBoardGroups(), null, System.DateTime.Now.AddSeconds(30), TimeSpan.Zero);
				return (Hashtable)HttpRuntime.Cache[cachekey];
			}
			else
				return DataProvider.Instance().GetBoardGroups();
		}

		/// <summary>
		/// 改变版块组的排序
		/// </summary>
		/// <param name="BoardGroupID">版块组ID</param>
		/// <param name="MoveUp">是否上移</param>
		public static void ChangeSortOrder(int BoardGroupID, bool MoveUp)
		{
			DataProvider.Instance().ChangeBoardGroupSortOrder(BoardGroupID, MoveUp);
		}

		/// <summary>
		/// 移除缓存
		/// </summary>
		public static void RemoveCache()
		{
			HttpRuntime.Cache.Remove(cachekey);
		}
	}
}
