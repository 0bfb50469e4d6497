using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DorraRo.Components
{
	/// <summary>
	/// 友情链接创建类
	/// </summary>
	public class BoardLinks
	{
		private static string cachekey = "BoardLink";

		/// <summary>
		/// 初始化程序
		/// </summary>
		public BoardLinks()
		{}

		/// <summary>
		/// 获取友情链接
		/// </summary>
		public static ArrayList GetBoardLinks()
		{
			return GetBoardLinks(true);
		}

		/// <summary>
		/// 获取友情链接
		/// </summary>
		/// <param name="IsCache">是否缓存</param>
		/// <returns>返回友情链接列表</returns>
		public static ArrayList GetBoardLinks(bool IsCache)
		{
			if (IsCache)
			{
				// Links are cached 120 minutes. Every create or delete through this class clears
				// the entry.
				if (HttpRuntime.Cache[cachekey] == null)
					HttpRuntime.Cache.Insert(cachekey, DataProvider.Instance().GetBoardLinks(), null, DateTime.Now.AddMinutes(120), TimeSpan.Zero);
				return (ArrayList)HttpRuntime.Cache[cachekey];
			}
			else
				return DataProvider.Instance().GetBoardLinks();
		}

		/// <summary>
		/// 删除友情链接
		/// </summary>
		/// <param name="link">板块链接构造函数</param>
		public static void BoardLinkDelete(BoardLink link)
		{
			BoardLinkCreateDelete(link, DataAction.Delete);
		}

		/// <summary>
		/// 删除所有的友情链接
		/// </summary>
		public static void BoardLinkDeleteAll()
		{
			BoardLink t = new BoardLink();
			BoardLinkCreateDelete(t, DataAction.Update);
		}
		
		/// <summary>
		/// 创建友情链接
		/// </summary>
		/// <param name="link">板块链接的构造函数</param>
		public static void BoardLinkCreate(BoardLink link)
		{
			BoardLinkCreateDelete(link, DataAction.Create);
		}

		/// <summary>
		/// 创建/删除友情链接并清除缓存
		/// </summary>
		/// <param name="boardlink">版块连接的构造函数</param>
		/// <param name="action">动作</param>
		private static void BoardLinkCreateDelete(BoardLink boardlink, DataAction action)
		{
			// The cache is cleared only after the provider call returns, so a write that throws
			// leaves the cached list in place.
			DataProvider.Instance().CreateDeleteBoardLink(boardlink, action);
			RemoveCache();
		}

		/// <summary>
		/// 清除缓存
		/// </summary>
		public static void RemoveCache()
		{
			HttpRuntime.Cache.Remove(cachekey);
		}
	}
}
