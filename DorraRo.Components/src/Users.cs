/*
 * Looks up users by name, ID or email, validates logins, and passes user writes and role changes
 * to the data provider. Lookups by name use two caches: the request's Context.Items, and a shared
 * synchronized Hashtable in the ASP.NET cache. Entries in that table count as fresh for 30
 * seconds, and the whole table expires after 30 minutes. Lookups by ID or email cache only in
 * Context.Items. A user that is not found comes back as a new empty User rather than null, and
 * ClearUserCache drops the name entry from both caches.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;

namespace DorraRo.Components
{
    public class Users
    {
        public Users()
        {
        }
        /// <summary>
        /// 返回当前用户对象，,没有则创建一个
        /// </summary>
        /// <returns>用户对象</returns>
        public static User GetUser()
        {
            // Uses the current BoardContext name with caching on, so an unauthenticated request
            // gets an empty User.
            return GetUser(BoardContext.Current.Name, true);
        }

        #region User
        /// <summary>
        /// 返回用户对象,在当前请求中缓存
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        public static User GetUser(int UserID)
        {
            User user=null;
            BoardContext bc = BoardContext.Current;
            string key = "UserID-" + UserID;
            user = bc.Context.Items[key] as User;

            if (user != null) return user;
            user = GetUserFromDataProvider("", UserID, "", GetUserType.ByUserID);
            // A miss is not stored, so each later call in the same request queries again.
            if (user == null) return new User();
            bc.Context.Items[key] = user;
            
            return user;

        }
        public static User GetUserByEmail(string Email)
        {
            User user = null;
            BoardContext bc = BoardContext.Current;
            string key = "Email-"+Email;
            user = bc.Context.Items[key] as User;

            if (user != null) return user;
            user = GetUserFromDataProvider("", 0 ,Email, GetUserType.ByEmail);
            if (user == null) return new User();
            bc.Context.Items[key] = user;

            return user;

        }
        /// <summary>
        /// 返回用户对象,放在缓存中，默认是存储或检索使用缓存来提高性能（半小时内），不同过程中缓存 30秒
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <returns></returns>
        public static User GetUser(string UserName)
        {
            return GetUser(UserName, true);
        }
        /// <summary>
        /// 用于取找搜忘记密码
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public static User GetUserForForgetPassword(string UserName)
        {
            User user = null;
            // Goes straight to the provider with no authentication check and no caching, so it
            // works for a signed-out user.
            user = GetUserFromDataProvider(UserName, 0, "", GetUserType.ByUserName);
            if (user == null) return new User();
            return user;
        } 

        /// <summary>
        /// 返回用户对象,放在缓存中，默认是存储或检索使用缓存来提高性能（半小时内），不同过程中缓存 30秒
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="IsCache">是否使用缓存</param>
        /// <returns></returns>
        public static User GetUser(string UserName, bool IsCache)
        {
            return GetUser(UserName, IsCache, false);
        }
        public static User GetUser(string UserName, bool IsCache,bool IsInterface)
        {
            User user = null;
            BoardContext bc = BoardContext.Current;
            // With IsInterface true, the authentication check is skipped. Otherwise an
            // unauthenticated request with caching on returns an empty User at once, while one
            // with caching off still reads the database.
            if (IsInterface) { }
            else
            if (!bc.Context.Request.IsAuthenticated)
            {
                if (IsCache) return new User();
            }
            if (!IsCache)
            {
                user = GetUserFromDataProvider(UserName, 0, "", GetUserType.ByUserName);
                if (user == null) return new User();
                return user;

            }
            int WaitSeconds = 30;//不同过程中等待时间
            System.Collections.Hashtable cache;

            cache = System.Web.HttpRuntime.Cache["UserLookupTable"] as Hashtable;
            if (cache == null)
            {
                // The table is created on first use and created again only after the 30-minute
                // absolute expiry removes it, taking every entry with it.
                cache = Hashtable.Synchronized(new Hashtable());
                System.Web.HttpRuntime.Cache.Insert("UserLookupTable", cache, null, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
            }

            CachedUser cached;
            // Name lookups use the "User-" prefix in Context.Items and ID lookups "UserID-", so a
            // user named like a numeric ID does not collide with GetUser(int).
            string key = "User-" + UserName;

            user = bc.Context.Items[key] as User;
            if (user != null) return user;
            if (cache[key] != null)
            {
                cached = (CachedUser)cache[key];
                // Freshness window: an entry made at 10:00:00 is served at 10:00:20, since the
                // cutoff is 09:59:50. At 10:00:40 the cutoff, 10:00:10, is later than the entry,
                // so the user is reloaded.
                if (cached.Created > System.DateTime.Now.AddSeconds(-WaitSeconds))
                    return cached.User;
                // The shared Hashtable is synchronized, so concurrent requests write it in turn.
                cache[key] = null;
            }

            user = GetUserFromDataProvider(UserName, 0, "", GetUserType.ByUserName);
            if (user == null) return new User();
            // The user is stored in both caches: Items serves the rest of this request, and the
            // shared table serves other requests for 30 seconds.
            bc.Context.Items[key] = user;//设置当前用户以便移交主页

            cached.User = user;
            cached.Created = System.DateTime.Now;
            cache[key] = (CachedUser)cached;
            
            return user;
        }

        /// <summary>
        /// All lookups go through this one provider entry; only the argument that matches GetType
        /// is filled, and the rest are empty or 0.
        /// </summary>
        private static User GetUserFromDataProvider(string UserName, int UserID, string Email, GetUserType GetType)
        {
            DataProvider dp = DataProvider.Instance();
            return dp.GetUser(UserName, UserID, Email, GetType); 
        }

        public static ArrayList GetUsers(string Keyword, int PageIndex, int PageSize, out int TotalRecords)
        {
            return GetUsersFromDataProvider(Keyword, PageIndex, PageSize, out TotalRecords); 

        }
        private static ArrayList GetUsersFromDataProvider(string Keyword, int PageIndex, int PageSize, out int TotalRecords)
        {

            DataProvider dp = DataProvider.Instance();
            return dp.GetUsers(Keyword, PageIndex, PageSize, out TotalRecords);
        }

        public static ArrayList AdminMessageGetUsersName(int UserType)
        {
            return DataProvider.Instance().AdminMessageGetUsers(UserType);
        }
        #endregion


        #region UpdateUser

        #region AuthenticateUser
        /// <summary>
        /// 验证用户，检测用户用户名密码是否正确
        /// </summary>
        /// <param name="user">包含用户名和密码的用户对象</param>
        /// <returns></returns>

        public static LoginUserStatus ValidUser(User user)
        {
            DataProvider dp = DataProvider.Instance();
            User u;
            // Banned and locked states are read from the database, since an anonymous login
            // request would get an empty user from the cache.
            u = GetUser(user.UserName, false);
            // Banned is checked before locked, and both before the password, so a banned user gets
            // IsBanned whatever password was sent.
            if (u.IsBanned) return LoginUserStatus.IsBanned;
            if (u.IsLock) return LoginUserStatus.Locking;
            if (dp.ValidateUser(user)) 
                return LoginUserStatus.Success;

            return LoginUserStatus.InvalidCredentials;
        }
        #endregion
        public static CreateUserStatus DeleteUser(User user)
        {
            return CreateUpdateDeleteUser(user, DataAction.Delete, false);
        }
        public static CreateUserStatus UpdateUser(User user)
        {
            return CreateUpdateDeleteUser(user, DataAction.Update, false);
        }
        public static CreateUserStatus CreateUser(User user, bool CheckEmail)
        {
            return CreateUpdateDeleteUser(user, DataAction.Create, CheckEmail);
        }

        private static CreateUserStatus CreateUpdateDeleteUser(User user, DataAction Action, bool CheckEmail)
        {
            DataProvider dp = DataProvider.Instance();
            // The status comes from the provider; Delete and Update always pass false for the
            // email check.
            return dp.CreateUpdateDeleteUser(user, Action, CheckEmail);

        }

        public static void ClearUserCache(User user)
        {
            BoardContext bc = BoardContext.Current;
            string tKey = "UserLookupTable";
            // When the shared table does not exist, nothing is cleared, including the
            // Context.Items entry.
            if (HttpRuntime.Cache[tKey] == null) return;
            Hashtable cache = (Hashtable)HttpRuntime.Cache[tKey];

            // This key must match the one built in GetUser(string, bool, bool), or the entry
            // survives.
            string key="User-"+user.UserName;
            //Clear this items cache if it exists
            
            
            if (bc.Context.Items[key] != null) 
                bc.Context.Items.Remove(key);
            if (cache.ContainsKey(key)) cache.Remove(key);
            
        }

        /// <summary>
        /// 查询用户是否属于管理员组
        /// </summary>
        public static bool CheckUserIsAdministrator(User user)
        {

            bool isAdmin = false;
            // A user with an empty name or an ID of 0, such as the empty User from a failed
            // lookup, is never an administrator, and the role table is not read.
            if (user.UserName == string.Empty || user.UserID == 0) return isAdmin;
            Role role = Roles.GetRole(user.RoleID);
            // The check is an exact, case-sensitive match on the role name. A RoleID missing from
            // the role table makes GetRole return null, and then this line throws.
            if (role.RoleName == "Administrators") isAdmin = true;
            return isAdmin;
        }
        /// <summary>
        /// 查询用户是否属于高级审核员组
        /// </summary>
        public static bool CheckUserIsSuperModerator(User user)
        {
            bool isSuperModerator = false;
            if (user.UserName == string.Empty || user.UserID == 0) return isSuperModerator;
            // Same rule as the administrator check, but against the name SuperModerators.
            Role role = Roles.GetRole(user.RoleID);
            if (role.RoleName == "SuperModerators") isSuperModerator = true;
            return isSuperModerator;
        }
        /// <summary>
        /// 查询用户是否属于普通管理员组
        /// </summary>
        public static bool CheckUserIsModerator(User user)
        {
            bool isModerator = false;
            if (user.UserName == string.Empty || user.UserID == 0) return isModerator;
            Role role = Roles.GetRole(user.RoleID);
            if (role.RoleName == "Moderators") isModerator = true;
            return isModerator;
        }

        /// <summary>
        /// 用户管理
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="RoleID">角色ID</param>
        /// <param name="ManageType">管理类型 1设置明星 2解除明星 3设置管理员 4屏蔽用户ID</param>
        public static void ManageUserType(int UserID,int RoleID, int ManageType)
        {
            DataProvider dp = DataProvider.Instance();
            // The call is passed through unchanged and no user cache is cleared, so cached lookups
            // by name can show the old role for up to 30 seconds.
            dp.AdminManageUser(UserID, RoleID,ManageType);
        }

        #endregion
    }

}
