/*
 * Member controller for registration, profile view and edit, member lists, search and the map
 * page. The constructor captures SiteContext.CurrentUser once per controller instance. Check uses
 * that snapshot to redirect visitors who are not users to home/index. IUserManager and
 * IShopManager are resolved from IocContainer.Instance inside each action. Results reach the view
 * through the PropertyBag, with paged lists as a SqlQuery plus its Results.
 */
using System;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model ;
using GalviVex.Models.Business;
using SiteAPI.Business;
using SiteAPI.Security;
using SiteAPI.Model;
using SiteAPI.Helper;

using SiteAPI;


namespace GalviVex.Controllers
{
    [Layout("SiteContent"), Helper(typeof(SiteFormatHelper), "FHelper")]
     public class  UserController:SmartDispatcherController
     {
         /// <summary>
         /// This is read in the constructor, so every action of this instance sees the user as it
         /// was when the controller was created.
         /// </summary>
         private User _user = null;

         public UserController()
         {
             _user = SiteContext.CurrentUser;
         }

         #region Root

         public void PingLun(Guid userId) {
             IShopManager shopManager = IocContainer.Instance.Resolve<IShopManager>();
             // Lists the appraisals written by the given user id, with no login check.
             this.PropertyBag["list"] =shopManager.ListUserAppraise(userId);
         }

         public void News(int p, int s)
         {
             // 初始化查询参数
             if (s < 1) { s = 10; }
             // Same defaulting as shop search: a page size below 1 becomes 10, and a negative page
             // becomes 0.
             if (p < 0) { p = 0; }

             SqlQuery sqlQuery = new SqlQuery();
             sqlQuery.PageIndex = p;
             sqlQuery.PageSize = s;
             // 获取其人数据
             IUserManager manager = IocContainer.Instance.Resolve<IUserManager>();
             // ListNewUsers returns the filled query, which replaces the local one, so the Results
             // and paging values come from the manager.
             sqlQuery = manager.ListNewUsers(sqlQuery);

             // 绑定数据
             PropertyBag["Query"] = sqlQuery;
             // Results is also stored separately so the view can iterate it directly.
             PropertyBag["list"] = sqlQuery.Results;

         }

         public void Reg() {
             this.PropertyBag["title"] = "我要成为同乐的一员——同乐网";
        }

         public void info()
         {
             // Check redirects and returns false for non-users, so the action stops before setting
             // anything.
             if (!Check())
                 return;


             this.PropertyBag["title"] = "个人信息设置:::::::同乐网";
             this.PropertyBag["user"] = SiteContext.CurrentUser;

         }

         public void view(Guid userId)
         {
             if (!Check())
                 return;


             this.PropertyBag["title"] = "浏览个人信息:::::::同乐网";
             IUserManager manager = IocContainer.Instance.Resolve<IUserManager>();
             // Any logged-in user can load another user's profile by passing its id.
             User u = manager.GetUserByUserId(userId);
             this.PropertyBag["user"] = u;

         }

         public void SaveInfo(string Email, string Compellation, string Phone,
               string MobilePhone, string Address, string WebLog, string QQIM, string YahooIM, 
               string MsnIM, string UserMemo, string AvatarUrl, string OldPwd, string NewPwd,
               int Longitude, int Latitude)
         {
             if (!Check())
                 return;

             this.PropertyBag["title"] = "设置成功:::::::同乐网";
             try
             {
                 IUserManager manager = IocContainer.Instance.Resolve<IUserManager>();
                 // The user is reloaded by the snapshot's id, so the update starts from stored
                 // values rather than from the captured object.
                 User u = manager.GetUserByUserId(_user.UserId);
                
                 // Every field is overwritten with the posted value, including null or empty ones.
                 u.Email = Email;
                 u.Profile.Compellation = Compellation;
                 u.Profile.Phone = Phone;
                 u.Profile.MobilePhone = MobilePhone;
                 u.Profile.Address = Address;
                 u.Profile.MsnIM = MsnIM;
                 u.Profile.QQIM = QQIM;
                 u.Profile.YahooIM = YahooIM;
                 u.Profile.WebLog = WebLog;
                 u.Profile.UserMemo = UserMemo;
                // Latitude and Longitude are bound as int, so a form value that does not bind as
                // an int does not arrive as a coordinate.
                u.Profile.Latitude = Latitude;
                u.Profile.Longitude = Longitude ;
                u.Profile.AvatarUrl = AvatarUrl ;
                 

                 // The profile update runs first, so it is kept even if the password change below
                 // throws.
                 manager.UpdateUser(u);
                 // The password changes only when both passwords are non-empty. ModifyUserPassword
                 // takes the new password before the old one.
                 if (OldPwd != null && OldPwd != string.Empty && NewPwd != null && NewPwd != string.Empty)
                 {
                     manager.ModifyUserPassword(u, NewPwd, OldPwd);
                 }
             }
             catch (Exception ex)
             {
                 this.PropertyBag["title"] = "设置出错:::::::同乐网";
                 // On error the view still renders, with a different title and the message in
                 // saveError.
                 this.PropertyBag["saveError"] = "设置出错：" + ex.Message;
             }

         }





         public void Map()
         {
             this.PropertyBag["title"] = "地图查找会员:::::::同乐网";
         }




         public void Search(string ST, string SK)
         {
             if (!Check())
                 return;

             this.PropertyBag["title"] = "搜索:::::::";
             this.PropertyBag["navType"] = "search";
             // A null SK becomes empty so the view always receives a string, while ST is stored as
             // given.
             if (SK == null) { SK = string.Empty; }
             this.PropertyBag["ST"] =ST ;
             this.PropertyBag["SK"] = SK;

             // Without a search type the page renders with no "users" entry in the PropertyBag.
             if (ST == null || ST == string.Empty)
             {
                 return;
             }

             
                 IUserManager manager = IocContainer.Instance.Resolve<IUserManager>();
                 SqlQuery sqlQuery = new SqlQuery();
                 // ST and SK go into the SqlQuery as search types and keys, and SearchUsers'
                 // result is stored as "users".
                 sqlQuery.SearchTypes = ST;
                 sqlQuery.SearchKeys = SK;
                 this.PropertyBag["users"] = manager.SearchUsers(sqlQuery);
         }

         #endregion Root

         #region Private

         // 检查用户是否登录
         // 没登录跳转到首页
         // 登录return true;
         private bool Check()
         {
             if (!_user.IsUser)
             {
                 // The redirect names the home controller and its index action.
                 this.Response.Redirect("home", "index");
                 return false ;
             }
             return true;
         }

         #endregion Private

        #region

        public void Login()
        { 
            
        }

        public void Logout()
        { 
        
        }

        #endregion

         #region Hot

         public void Hot()
         {
             // CancelLayout renders the hot-user list without the SiteContent layout.
             CancelLayout();
             IUserManager manager = IocContainer.Instance.Resolve<IUserManager>();
             this.PropertyBag["title"] = "最新活动用户——同乐网";
             // GetLastActivityUsers takes no count here, unlike the home page, which asks for 6.
             this.PropertyBag["hotUserList"] = manager.GetLastActivityUsers();
         }


         #endregion Hot

         

     }
                 
}
