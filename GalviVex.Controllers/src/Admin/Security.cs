/*
 * Admin security controller whose PostCreateAdmin creates a user and binds the Admin role to it.
 * The request must carry a fixed verification string. After that, once any Admin exists, the
 * current user must also hold the Admin role. Both failures and success are rendered as plain text
 * with the view cancelled.
 */
using System;
using Castle.MonoRail.Framework;
using SiteAPI.Security;
using SiteAPI.Model;

namespace GalviVex.Controllers.Admin
{
    [Castle.MonoRail.Framework.ControllerDetails("Security", Area = "Admin")]
    [Layout("AdminContent")]
    public class Security :SmartDispatcherController
    {
        public void Index()
        {
            this.PropertyBag["title"] = "安全配置管理";
        }


        public void CreateAdmin()
        {
            
        }

        public void PostCreateAdmin(string name, string mail, string password, string req)
        {
            // Any other req value stops here, before anything is resolved from the container.
            if (req != "cjgly!!!")
            {
                RenderText("创建管理员失败：验证码有误");
                CancelView();
                return;
            }

            IRoleManager rm = SiteAPI.IocContainer.Instance.Resolve<IRoleManager>();
            SiteAPI.Model.Role admin = rm.GetRoleByRoleName("Admin");
            // 验证码只用于创建第一个管理员，之后只有管理员才能创建管理员
            if (rm.CountUsersInRole(admin) > 0 && !rm.IsUserHasRole(SiteAPI.SiteContext.CurrentUser, "Admin"))
            {
                RenderText("创建管理员失败：没有权限");
                CancelView();
                return;
            }

            IUserManager um = SiteAPI.IocContainer.Instance.Resolve<IUserManager>();
            User usr = new User();
            // The new user gets a fresh Guid id. The password goes on its profile, and the user is
            // created with the site's current registration invite string.
            usr.UserId = Guid.NewGuid();
            usr.UserName = name;
            usr.Email = mail;
            usr.Profile = new UserProfile();
            usr.Profile.Password = password;

            um.CreateUser(usr, SiteAPI.SiteGlobal.CurrentRegInviteString);
            // The role is bound only after CreateUser returns. If CreateUser throws, no binding
            // happens and nothing here catches the exception.
            rm.BindRoleToUser(admin, usr);
            RenderText("创建管理员成功：" + usr.UserName);
            CancelView();
        }


        
    }
}
