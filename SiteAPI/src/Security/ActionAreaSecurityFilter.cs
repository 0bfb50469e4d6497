/*
 * Guards MonoRail controller actions by security area. The attribute names the area and picks the
 * failure mode, and the framework runs the filter before the action. The filter looks the area up,
 * then checks the current user's roles against the area's deny and allow lists. A user who is
 * refused either gets a NoAuthority exception or is redirected to the User controller's Login
 * action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Castle.MonoRail.Framework;
using SiteAPI;
using SiteAPI.Model;

namespace SiteAPI.Security
{
	public class ActionAreaSecuirtyAttribute : FilterAttribute
	{
		private string _area;
		private bool _showErr = false;

		/// <summary>
		/// Registers ActionAreaSecurityFilter to run before the action; showErr keeps its default
		/// of false, so this form redirects on refusal.
		/// </summary>
		public ActionAreaSecuirtyAttribute(string area)
			: base(ExecuteEnum.BeforeAction, typeof(ActionAreaSecurityFilter))
		{
			_area = area;
		}

		public ActionAreaSecuirtyAttribute(string area, bool showErr)
			: base(ExecuteEnum.BeforeAction, typeof(ActionAreaSecurityFilter))
		{
			_area = area;
			_showErr = showErr;
		}

		public string Area
		{
			get { return _area; }
		}

		
		public bool IsThrowError
		{
			get { return _showErr; }
		}
	}

	/// <summary>
	/// 用于控制器的安全验证，使用时添加安全区域，并赋予安全区域权限
	/// </summary>
	public class ActionAreaSecurityFilter : IFilter, IFilterAttributeAware
	{
		private ActionAreaSecuirtyAttribute attribute;
		/// <summary>
		/// Returning false after the redirect keeps the action from running.
		/// </summary>
		public bool Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller)
		{
			if (HasAuthority())
			{
				return true;
			}

			if (attribute.IsThrowError)
			{
				throw new SiteException(SiteExceptionType.NoAuthority);
			}
			else
			{
				context.Response.Redirect("User", "Login");
				return false;
			}
		}

		/// <summary>
		/// Deny wins over allow: holding any denied role refuses the user even if another role is
		/// allowed. An empty allow list admits everyone not denied. For example, with deny {Guest}
		/// and allow {Member}, roles {Member} give true and {Guest, Member} give false.
		/// </summary>
		public bool HasAuthority()
		{
			ISecurityAreaManager manager = IocContainer.Instance.Resolve(typeof(ISecurityAreaManager)) as ISecurityAreaManager;
			IRoleManager roleMgr = IocContainer.Instance.Resolve(typeof(IRoleManager)) as IRoleManager;

			string areaKey = attribute.Area;

			SecurityArea area = manager.GetAreaByName(areaKey);

			// 不存在的安全区域均放行
			if (area == null)
			{
				return true;
			}
			else
			{
				RolesInSecurityInfo allRoles = manager.GetAllRolesOfSecurity(area);

				IList userRolesList = roleMgr.GetAllRolesOfUser(SiteContext.CurrentUser);

				bool exist = false;

				// Filter denyRoles
				IList roles = allRoles.DenyRoles;

				if (roles.Count > 0)
				{
					for (int i = 0; i < userRolesList.Count; i++)
					{
						exist = roles.Contains(userRolesList[i]);

						if (exist)
							break;
					}


					// in denyArea
					if (exist)
					{
						return false;
					}
				}

				// Filter allowRoles
				roles = allRoles.AllowRoles;

				if (roles.Count > 0)
				{
					exist = false;

					for (int i = 0; i < userRolesList.Count; i++)
					{
						exist = roles.Contains(userRolesList[i]);

						if (exist)
							break;
					}

					// not have required role for this area

					if (!exist)
					{
						return false;
					}
				}
			}

			return true;
		}

		#region IFilterAttributeAware Members

		public FilterAttribute FilterAttribute
		{
			// Set by the framework before Perform; an attribute of another type leaves the field
			// null.
			set { attribute = value as ActionAreaSecuirtyAttribute; }
		}

		#endregion
	}
}
