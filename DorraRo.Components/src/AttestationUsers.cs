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
	/// 审核用户，主要用于指定一个用户发布帖子是否需要经过审核才能发布。主要解决垃圾广告问题
	/// </summary>
	public class AttestationUsers
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public AttestationUsers()
		{}

		/// <summary>
		/// 获取鉴定用户
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <returns>返回具体的用户</returns>
		public static ArrayList GetAttestationUsers(int BoardID)
		{
			return GetAttestationUsers(BoardID, true);
		}

		/// <summary>
		/// 获取鉴定用户
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="UseCache">是否保存缓存</param>
		/// <returns>返回保存缓存后的鉴定用户</returns>
		public static ArrayList GetAttestationUsers(int BoardID, bool UseCache)
		{
			return GetProviderAttestationUsers(BoardID, UseCache);
		}

		/// <summary>
		/// 获取Provide提供的分站用户
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="UseCache">是否保存缓存</param>
		/// <returns>返回分站鉴定用户</returns>
		private static ArrayList GetProviderAttestationUsers(int BoardID, bool UseCache)
		{
			// Each board has its own cache entry, kept for 30 seconds.
			string key = "AttestationUsers_" + BoardID;
			// With UseCache false the cache is neither read nor filled.
			if (UseCache)
			{
				if (HttpRuntime.Cache[key] != null)
					return (ArrayList)HttpRuntime.Cache[key];
				else
					HttpRuntime.Cache.Insert(key, DataProvider.Instance().GetAttestationUsers(BoardID), null, DateTime.Now.AddSeconds(30), TimeSpan.Zero);
			}

			return DataProvider.Instance().GetAttestationUsers(BoardID);
		}

		/// <summary>
		/// 创建认证用户
		/// </summary>
		/// <param name="attestationUser">认证用户构造函数</param>
		public static void CreateAttestationUser(AttestationUser attestationUser)
		{
			CreateDeleteAttestationUser(attestationUser, DataAction.Create);
		}

		/// <summary>
		/// 删除认证用户
		/// </summary>
		/// <param name="attestationUser">认证用户构造函数</param>
		public static void DeleteAttestationUser(AttestationUser attestationUser)
		{
			CreateDeleteAttestationUser(attestationUser, DataAction.Delete);
		}

		/// <summary>
		/// 创建、删除认证用户
		/// </summary>
		/// <param name="attestationUser">认证用户构造函数</param>
		/// <param name="Action">提交认证用户的方式</param>
		private static void CreateDeleteAttestationUser(AttestationUser attestationUser, DataAction Action)
		{
			DataProvider.Instance().CreateDeleteAttestationUser(attestationUser, Action);
		}

		/// <summary>
		/// 检查是否是认证用户
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="UserName">用户名称</param>
		public static bool CheckAttestationUser(int BoardID, string UserName)
		{
			// Only BoardID and UserName are filled, because the check compares nothing else.
			AttestationUser au = new AttestationUser();
			au.BoardID = BoardID;
			au.UserName = UserName;
			return CheckAttestationUser(au, true);
		}

		/// <summary>
		/// 检查是否是审核用户
		/// </summary>
		public static void Check()
		{
			// Uses the current request's board and the user returned by Users.GetUser.
			Check(BoardContext.Current.BoardID, Users.GetUser().UserName);
		}

		/// <summary>
		/// 检查特定版块是否是审核用户
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		public static void Check(int BoardID)
		{
			Check(BoardID, Users.GetUser().UserName);
		}

		/// <summary>
		/// 检查特定的版块和用户名称是否是审核用户
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="UserName">用户名</param>
		public static void Check(int BoardID, string UserName)
		{
			// Throws when the user is not on the board's list, so callers continue only for listed
			// users.
			if (!CheckAttestationUser(BoardID, UserName))
				throw new BoardException(BoardExceptionType.IsTestBoard); 
		}

		/// <summary>
		/// 检查是否是认证用户
		/// </summary>
		/// <param name="attestationUser">认证用户构造函数</param>
		/// <param name="UseCache">是否使用缓存</param>
		/// <returns>返回布尔类型（true or false）</returns>
		public static bool CheckAttestationUser(AttestationUser attestationUser, bool UseCache)
		{
			ArrayList al = GetAttestationUsers(attestationUser.BoardID, UseCache);
			// A null list from the provider counts as not listed.
			if (al == null)
				return false;	
			foreach (AttestationUser au in al)
				if (attestationUser.UserName == au.UserName)
					return true;
			return false;
		}	
	}
}
