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
	/// 论坛帖子类
	/// </summary>
	public class BBSArticles
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public BBSArticles()
		{
		}

		/// <summary>
		/// 获取论坛帖子
		/// </summary>
		/// <param name="ParentID">上一级的ID</param>
		/// <param name="PageIndex">页索引</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="TotalRecords">一共有多少条记录</param>
		/// <returns>返回论坛文章列表</returns>
		public static ArrayList GetBBSArticles(int ParentID, int PageIndex, int PageSize, out int TotalRecords)
		{
			// Thin wrappers over the data provider. Nothing in this class caches articles, and
			// TotalRecords is set by the provider.
			DataProvider data = DataProvider.Instance();
			return data.GetBBSArticles(ParentID, PageIndex, PageSize, out TotalRecords);

		}

		/// <summary>
		/// 获取论坛文章
		/// </summary>
		/// <param name="ArticleID">论坛文章ID</param>
		/// <returns>论坛文章</returns>
		public static BBSArticle GetBBSArticle(int ArticleID)
		{
			return DataProvider.Instance().GetBBSArticle(ArticleID);
		}

		/// <summary>
		/// 创建论坛帖子
		/// </summary>
		/// <param name="bbsArticle">论坛文章</param>
		public static int CreateBBSArticle(BBSArticle bbsArticle)
		{
			// Create and update share one provider call and return its result unchanged. No cache
			// entry is cleared here.
			return CreateUpdateBBSArticle(bbsArticle, DataAction.Create);
		}
		

		/// <summary>
		/// 更新论坛文章
		/// </summary>
		/// <param name="bbsArticle">论坛文章结构</param>
		public static int UpdateBBSArticle(BBSArticle bbsArticle)
		{
			return CreateUpdateBBSArticle(bbsArticle, DataAction.Update);
		}

		/// <summary>
		/// 创建/ 修改论坛文章
		/// </summary>
		/// <param name="bbsArticle">论坛文章结构</param>
		/// <param name="Action">提交论坛文章方式</param>
		private static int CreateUpdateBBSArticle(BBSArticle bbsArticle, DataAction Action)
		{
			DataProvider data = DataProvider.Instance();
			return data.CreateUpdateBBSArticle(bbsArticle, Action);
		}
	}
}
