using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

namespace DorraRo.Components
{
	/// <summary>
	/// 帖子的相关方法
	/// </summary>
	public class BBSTopics
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public BBSTopics()
		{}

		/// <summary>
		/// 获取置顶的帖子
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <returns>返回置顶帖子集</returns>
		public static BBSTopicSet GetTopBBSTopics(int BoardID)
		{
			// Pinned topics are cached per board for 500 seconds, fetched with page index and page
			// size 0.
			string key = "Top" + BoardID.ToString();
			
			if (HttpContext.Current.Cache[key] == null)
				HttpContext.Current.Cache.Insert(key, GetBBSTopics(BoardID, 0, 0, TopicType.Top), null, System.DateTime.Now.AddSeconds(500), System.TimeSpan.Zero);
			return (BBSTopicSet)HttpContext.Current.Cache[key];
		}

		/// <summary>
		/// 特定的版块列表
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="PageIndex">页索引</param>
		/// <param name="PageSize">每页记录数</param>
		public static BBSTopicSet GetBBSTopics(int BoardID, int PageIndex, int PageSize)
		{
			return GetBBSTopics(BoardID, PageIndex, PageSize, TopicType.Title);
		}


		/// <summary>
		/// 精华帖子
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="PageIndex">页索引</param>
		/// <param name="PageSize">每页记录数</param>
		public static BBSTopicSet GetDigestBBSTopics(int BoardID, int PageIndex, int PageSize)
		{
			return GetBBSTopics(BoardID, PageIndex, PageSize, TopicType.Digest);
		}
		
		/// <summary>
		/// 特定的帖子
		/// </summary>
		/// <param name="ID">ID</param>
		public static BBSTopic GetBBSTopic(int ID)
		{
			 return GetBBSTopic(ID, false);
		}

		/// <summary>
		/// 返回一个指定的论坛帖子
		/// </summary>
		/// <param name="ID">文章ID</param>
		/// <param name="UpdateHits">是否更新点击量</param>
		/// <returns>返回论坛帖子实体类</returns>
		public static BBSTopic GetBBSTopic(int ID, bool UpdateHits)
		{
			BBSTopic bbsTopic = new BBSTopic();
			// Cached only for this request in Context.Items. The key includes UpdateHits, so a
			// hit-counting read and a plain read of the same ID are fetched separately.
			string key = "BBSTopic_"  + ID + UpdateHits.ToString();
			BoardContext bc = BoardContext.Current;
			// A null topic is stored but not treated as a hit, so later calls in the request fetch
			// it again.
			if ((bbsTopic = (bc.Context.Items[key] as BBSTopic)) != null)
				return bbsTopic;
			bbsTopic = DataProvider.Instance().GetBBSTopic(ID, UpdateHits);
			bc.Context.Items[key] = bbsTopic;
			return bbsTopic;
		}

		/// <summary>
		/// 返回论坛列表
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="PageIndex">页索引</param>
		/// <param name="PageSize">页面尺寸</param>
		/// <param name="ShowType">展示的类型</param>
		/// <returns>返回论坛列表</returns>
		private static BBSTopicSet GetBBSTopics(int BoardID, int PageIndex, int PageSize, TopicType ShowType)
		{
			// Board 3, 20 a page, page 2, Digest gives "Board_TotalRecords_3_20_2_Digest".
			string key = "Board_TotalRecords_" + BoardID.ToString() + "_" + PageSize.ToString() + "_" + PageIndex.ToString() + "_" + ShowType.ToString();
			BBSTopicSet bbsts = new BBSTopicSet();
			BoardContext bc = BoardContext.Current;
			if((bbsts = (bc.Context.Cache[key] as BBSTopicSet)) != null)
				return bbsts;
			DataProvider data = DataProvider.Instance();
			bbsts = data.GetBBSTopics(BoardID, PageIndex, PageSize, ShowType);
			// The entry lives one second at low priority, so it only absorbs repeated reads
			// arriving close together.
			bc.Context.Cache.Insert(key, bbsts, null, System.DateTime.Now.AddSeconds(1), System.TimeSpan.Zero, CacheItemPriority.Low, null);
			return bbsts;
		}
	}
}
