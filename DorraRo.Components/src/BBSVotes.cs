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
	/// 投票数类
	/// </summary>
	public class BBSVotes
	{
		/// <summary>
		/// 初始化投票类
		/// </summary>
		public BBSVotes()
		{ }

		/// <summary>
		/// 返回一个投票数列表
		/// </summary>
		/// <param name="ParentID">上一级的ID</param>
		/// <param name="CountNum">计数有多少条记录</param>
		/// <returns>返回一个投票数数组</returns>
		public static ArrayList GetBBSVotes(int ParentID, out int CountNum)
		{
			// CountNum is set by the provider alongside the list.
			return DataProvider.Instance().GetBBSVotes(ParentID, out CountNum);
		}

		/// <summary>
		/// 创建一个投票项目
		/// </summary>
		/// <param name="bvo">投票构造函数</param>
		public static void CreateBBSVote(BBSVote bvo)
		{
			CreateUpdateDeleteBBSVote(bvo, DataAction.Create);
		}

		/// <summary>
		/// 更新一个投票项目
		/// </summary>
		/// <param name="bvo">投票构造函数</param>
		public static void UpdateBBSVote(BBSVote bvo)
		{
			CreateUpdateDeleteBBSVote(bvo, DataAction.Update);
		}

		/// <summary>
		/// 删除一个投票项目
		/// </summary>
		/// <param name="bvo">投票构造函数</param>
		public static void DeleteBBSVote(BBSVote bvo)
		{
			CreateUpdateDeleteBBSVote(bvo, DataAction.Delete);
		}

		/// <summary>
		/// 创建/修改/删除投票项目
		/// </summary>
		/// <param name="bvo">投票构造函数</param>
		/// <param name="Action">提交的行为类型</param>
		private static void CreateUpdateDeleteBBSVote(BBSVote bvo, DataAction Action)
		{
			// Create, update and delete share this one provider call. The result is discarded, and
			// nothing is cached, so no entry needs clearing.
			DataProvider data = DataProvider.Instance();
			data.CreateUpdateDeleteBBSVote(bvo, Action);
		}
	}
}
