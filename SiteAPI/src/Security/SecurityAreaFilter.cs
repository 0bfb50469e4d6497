/*
 * Decides, for SecurityInterceptor, whether the current user may call a method guarded by an area.
 * The area key is the attribute's Info text, or the method's reflected type and name when Info is
 * empty. The role check then works like ActionAreaSecurityFilter.HasAuthority: unknown areas pass,
 * any denied role refuses, and a non-empty allow list needs at least one shared role.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SiteAPI.Model;
namespace SiteAPI.Security
{
	[Castle.Facilities.IBatisNetIntegration.UsesAutomaticSessionCreationAttribute]
	public class SecurityAreaFilter : ISecurityFilter
	{
		private ISecurityAreaManager _manager;
		private IRoleManager _roleManager;

		public SecurityAreaFilter(ISecurityAreaManager manager, IRoleManager roleManager)
		{
			_manager = manager;
			_roleManager = roleManager;
		}

		public virtual bool HasAuthority(SecurityContext context)
		{
			string areaKey = context.ExtendMessage;

			InvokeContext ctx = context.CallContext;

			// if custom areaKey is empty, use method full name as areaKey
			if (areaKey == string.Empty || areaKey == null)
				areaKey = string.Format("{0}.{1}", ctx.MethodInvocation.Method.ReflectedType.Name,
												   ctx.MethodInvocation.Method.Name);

			SecurityArea area = _manager.GetAreaByName(areaKey);

			// 不存在的资源默认放行
			if (area == null)
			{
				return true;
			}
			else
			{
				RolesInSecurityInfo allRoles = _manager.GetAllRolesOfSecurity(area);

				IList userRolesList = _roleManager.GetAllRolesOfUser(context.CurrentUser);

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
	}
}
