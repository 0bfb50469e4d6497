using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

namespace DorraRo.Components
{
	/// <summary>
	/// 管理员管理类
	/// </summary>
	public class Admins
	{
		/// <summary>
		/// 缓存关键字
		/// </summary>
		public static string cachekey = "Admin_List";
		
		/// <summary>
		/// 初始化
		/// </summary>
		public Admins()
		{
		}

		/// <summary>
		/// 检查是否是管理员
		/// </summary>
		/// <param name="admin">管理员实体</param>
		/// <returns>返回布尔值</returns>
		public static bool Valid(Admin admin)
		{
			return DataProvider.Instance().AdminValid(admin);
		}

		/// <summary>
		/// 通过用户名返回管理员信息
		/// </summary>
		/// <param name="UserName">用户名</param>
		/// <returns>返回管理员实体</returns>
		public static Admin GetAdmin(string UserName)
		{
			// Searches the cached list with exact, case-sensitive name equality. Returns null when
			// nothing matches.
			foreach (Admin admin in GetAdmins())
				if (UserName == admin.UserName)
					return admin;
			return null;
		}

		/// <summary>
		/// 通过用户ID返回管理员信息
		/// </summary>
		/// <param name="ID">管理员ID</param>
		/// <returns>返回管理员实体</returns>
		public static Admin GetAdmin(int ID)
		{
			foreach (Admin admin in GetAdmins())
				if (ID == admin.ID) 
					return admin;
			return null;
		}

		/// <summary>
		/// 返回所有的管理员
		/// </summary>
		/// <returns>返回一个管理员集</returns>
		public static ArrayList GetAdmins()
		{
			// The list stays cached for 30 minutes from insertion. Changes made outside this class
			// show only after expiry or RemoveCache.
			if (HttpRuntime.Cache[cachekey] == null)
                HttpRuntime.Cache.Insert(cachekey, DataProvider.Instance().GetAdmins(), null, System.DateTime.Now.AddMinutes(30), TimeSpan.Zero);
			return ((ArrayList)HttpRuntime.Cache[cachekey]);
		}

		/// <summary>
		/// 删除管理员
		/// </summary>
		/// <param name="admin">管理员实体</param>
		public static void DeleteAdmin(Admin admin)
		{
			CreateUpdateDeleteAdmin(admin, DataAction.Delete);
		}

		/// <summary>
		/// 更新管理员
		/// </summary>
		/// <param name="admin">管理员实体</param>
		public static void UpdateAdmin(Admin admin)
		{
			CreateUpdateDeleteAdmin(admin, DataAction.Update);
		}
		
		/// <summary>
		/// 创建管理员
		/// </summary>
		/// <param name="admin">管理员实体</param>
		public static int CreateAdmin(Admin admin)
		{
			return CreateUpdateDeleteAdmin(admin, DataAction.Create);
		}

		/// <summary>
		/// 创建/更新/删除管理员
		/// </summary>
		/// <param name="admin">管理员实体</param>
		/// <param name="action">提交方式</param>
		public static int CreateUpdateDeleteAdmin(Admin admin, DataAction action)
		{
			// Drops the cached list once the change is stored, so the next GetAdmins reloads it
			// from the provider.
			int result = DataProvider.Instance().CreateUpdateDeleteAdmin(admin, action);
			RemoveCache();
			return result;
		}

		/// <summary>
		/// 移除管理员对象的缓存
		/// </summary>
		public static void RemoveCache()
		{
			HttpRuntime.Cache.Remove(cachekey);
		}

		/// <summary>
		/// 检查是否有权限
		/// </summary>
		/// <param name="auth">权限类型</param>
		public static void AccessCheck(AuthorityType auth)
		{
			// Redirect ends the response, so the cast below runs only when the session holds an
			// Authority value and the user is an administrator.
			if(HttpContext.Current.Session["Authority"] == null || !Users.GetUser().IsAdministrator)
				HttpContext.Current.Response.Redirect(Globals.Path + "/Admin/Error.aspx");
			int Authority = (int)HttpContext.Current.Session["Authority"];
			// Every bit of auth must be set. Authority 5 passes auth 4 but fails auth 6, since 5 &
			// 6 is 4.
			if((Authority & (int)auth) != (int)auth)
				HttpContext.Current.Response.Redirect(Globals.Path + "/Admin/Error.aspx");
		}

	}
}
