/*
 * Attaches the current user's role to the request principal and reads roles from a cached table.
 * GetUserRoles keeps the role name in an encrypted forms ticket stored in a separate cookie. It
 * reloads the role from the user record when the ticket is absent, unreadable, expired or issued
 * for another name. Roles are cached twice: a Hashtable keyed by RoleID for 12 hours and a list
 * built from it for 6 hours. RemoveCache clears both, while the create, update and delete wrappers
 * leave them in place.
 */
using System;
using System.Collections;
using System.Web.Security;
using System.Web;

namespace DorraRo.Components
{
    public class Roles
    {
        /// <summary>
        /// Does nothing for an unauthenticated request. In every other path the principal ends up
        /// with role names read either from the ticket or from the user's RoleID.
        /// </summary>
        public void GetUserRoles()
        {
            BoardContext bc = BoardContext.Current;
            HttpContext context = bc.Context;
            if (!context.Request.IsAuthenticated) return;
            string[] roles = new string[1];
            if ((context.Request.Cookies[FormsAuthentication.FormsCookieName] == null) || (context.Request.Cookies[FormsAuthentication.FormsCookieName].Value == ""))
            {
                string roleName = GetRole(Users.GetUser().RoleID).RoleName;
                roles[0] = roleName;
                CreateRolesCookie(roleName);
            }
            else
            {
                FormsAuthenticationTicket _Ticket;
                try
                {
                    // A missing role cookie, or a ticket that cannot be read, raises an exception
                    // here or at the next check, and the catch below rebuilds the role. A good
                    // ticket's UserData, the role string written by CreateRolesCookie, is split on
                    // '|' into role names.
                    _Ticket = FormsAuthentication.Decrypt(context.Request.Cookies[FormsAuthentication.FormsCookieName + "_RoleCookies"].Value);

                    // A ticket issued for another name, or one past its 30 minutes, is not trusted
                    // for this user; the role is reloaded and the cookie reissued.
                    if (_Ticket.Name != bc.Name || _Ticket.Expired)
                    {
                        string roleName = GetRole(Users.GetUser().RoleID).RoleName;
                        roles[0] = roleName;
                        CreateRolesCookie(roleName);
                    }
                    else
                        roles = _Ticket.UserData.Split('|');
                }
                catch
                {
                    string roleName = GetRole(Users.GetUser().RoleID).RoleName;
                    roles[0] = roleName;
                    CreateRolesCookie(roleName);
                }
            }

            // The identity is kept; only the roles change.
            context.User = new System.Security.Principal.GenericPrincipal(context.User.Identity, roles);
        }

        /// <summary>
        /// An empty role name writes no cookie. The ticket expires after 30 minutes while the
        /// cookie lasts 30 days, so after the first half hour the cookie is still sent, but
        /// GetUserRoles sees Expired and reissues it.
        /// </summary>
        private void CreateRolesCookie(string Role)
        {
            BoardContext bc = BoardContext.Current;
            HttpContext context = bc.Context;

            if (Role == string.Empty)
                return;

            FormsAuthenticationTicket _Ticket = new FormsAuthenticationTicket(1, bc.Name, System.DateTime.Now, System.DateTime.Now.AddMinutes(30), false, Role);

            string _Hashticket = FormsAuthentication.Encrypt(_Ticket);

            HttpCookie _cookies = new HttpCookie(FormsAuthentication.FormsCookieName + "_RoleCookies", _Hashticket);
            _cookies.Expires = DateTime.Now.AddDays(30);
            bc.Context.Response.Cookies.Add(_cookies);            
        }
        


        /// <summary>
        /// Key of the RoleID-keyed Hashtable; GetRoles keeps its list form under the separate key
        /// "RolesKey", which RemoveCache clears too.
        /// </summary>
        private static string cachekey = "Roles";
        /// <summary>
        /// 构造函数
        /// </summary>
        public Roles()
        {
        }


        public static ArrayList GetRoles()
        {
            return GetRoles(true);
        }
        /// <summary>
        /// 从缓存或实例化一个服务器角色列表。
        /// </summary>
        /// <returns>角色列表</returns>
        public static ArrayList GetRoles(bool IsCache)
        {
            // Roles come out in the Hashtable's enumeration order, with no sorting applied.
            ArrayList _roleslist = new ArrayList();
            // This local key shadows the field; RemoveCache clears it with the field key.
            string cachekey = "RolesKey";
            if (IsCache && HttpRuntime.Cache[cachekey] != null) return (ArrayList)HttpRuntime.Cache[cachekey];
            Hashtable _roles = GetAllRoles(IsCache);
            foreach (Role item in _roles.Values)
            {
                _roleslist.Add(item);
            }
            // With caching off, the fresh list is returned without being stored.
            if (IsCache)
                HttpRuntime.Cache.Insert(cachekey, _roleslist, null, DateTime.Now.AddHours(6), TimeSpan.Zero);
            return _roleslist;
        }

        /// <summary>
        /// 返回指定RoleId的用户角色。
        /// </summary>
        /// <param name="RoleID">角色Id</param>
        public static Role GetRole(int RoleID)
        {
            // A RoleID missing from the table gives null from the Hashtable indexer, so a caller
            // that reads RoleName on the result then throws.
            return (Role)(GetAllRoles(true))[RoleID];
        }

        private static Hashtable GetAllRoles(bool isCache)
        {
            if (isCache)
            {
                // Two requests may both miss here and both load the roles; Insert simply replaces
                // the first entry.
                if (HttpRuntime.Cache[cachekey] == null)
                    HttpRuntime.Cache.Insert(cachekey, DataProvider.Instance().GetRoles(), null, DateTime.Now.AddHours(12), TimeSpan.Zero);
                return (Hashtable)HttpRuntime.Cache[cachekey];
            }
            else
                return DataProvider.Instance().GetRoles();
        }


        /// <summary>
        /// 插入一个服务器角色到数据库中
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static int CreateRole(Role role)
        {
            return CreateUpdateDeleteRole(role, DataAction.Create);
        }
        /// <summary>
        /// 在数据库中更新一个服务器角色
		/// </summary>
		/// <param name="role"></param>
		/// <returns></returns>
        public static int UpdateRole(Role role)
        {
            return CreateUpdateDeleteRole(role, DataAction.Update);
        }
        /// <summary>
        /// 在数据库中删除角色
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static int DeleteRole(Role role)
        {
            return CreateUpdateDeleteRole(role, DataAction.Delete);
        }
        /// <summary>
        /// 创建、更新、删除角色之一
        /// </summary>
        /// <param name="role"></param>
        /// <param name="Action"></param>
        /// <returns></returns>
        private static int CreateUpdateDeleteRole(Role role, DataAction Action)
        {
            DataProvider dp = DataProvider.Instance();
            // Returns the provider's int result unchanged.
            return dp.CreateUpdateDeleteRole(role, Action);
        }
        /// <summary>
        /// 清理角色缓存
        /// </summary>
        public static void RemoveCache()
        {
            HttpRuntime.Cache.Remove(cachekey);
            HttpRuntime.Cache.Remove("RolesKey");
        }
    }
}
