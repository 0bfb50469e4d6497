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
	/// 投票用户类
	/// </summary>
	public class BBSVoteUsers
	{
		/// <summary>
		/// 初始化参数
		/// </summary>
		public BBSVoteUsers()
		{ }

		/// <summary>
		/// 获取论坛投票用户列表
		/// </summary>
		/// <param name="ParentID">上一级的ID</param>
		/// <returns>返回论坛投票用户列表</returns>
		public static ArrayList GetBBSVoteUsers(int ParentID)
		{
			 return DataProvider.Instance().GetBBSVoteUsers(ParentID);
		}

		/// <summary>
		/// 判断是否已经投过票
		/// </summary>
		/// <param name="bvou">投票用户构造函数</param>
		/// <returns>返回布尔类型</returns>
		public static bool CheckVoted(BBSVoteUser bvou)
		{
			// Asks the provider on every call. No cache sits in front of this check.
			return DataProvider.Instance().CheckVoted(bvou);
		}

		/// <summary>
		/// 创建投票用户
		/// </summary>
		/// <param name="bvou">投票用户构造函数</param>
		public static void CreateBBSVoteUser(BBSVoteUser bvou)
		{
			// This does not call CheckVoted. Any repeat-vote check is left to the caller.
			CreateDeleteBBSVoteUser(bvou, DataAction.Create);
		}

		/// <summary>
		/// 删除投票用户
		/// </summary>
		/// <param name="bvou">投票用户构造函数</param>
		public static void DeleteBBSVoteUser(BBSVoteUser bvou)
		{
			CreateDeleteBBSVoteUser(bvou, DataAction.Delete);
		}

		/// <summary>
		/// 创建/删除投票用户
		/// </summary>
		/// <param name="bvou">投票用户构造函数</param>
		/// <param name="Action">提交方法</param>
		private static void CreateDeleteBBSVoteUser(BBSVoteUser bvou, DataAction Action)
		{
			// Only create and delete pass through here. Voters are never updated.
			DataProvider data = DataProvider.Instance();
			data.CreateDeleteBBSVoteUser(bvou, Action);
		}
	}
}
