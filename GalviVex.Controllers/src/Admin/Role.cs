/*
 * Admin-area role page: Index sets only the page title, which is shown inside the AdminContent
 * layout.
 */
using System;
using Castle.MonoRail.Framework;
using SiteAPI.Security;
using SiteAPI.Model;

namespace GalviVex.Controllers.Admin
{
    [Castle.MonoRail.Framework.ControllerDetails("Role", Area = "Admin")]
    [Layout("AdminContent")]
    public class Role : Controller
    {
        public void Index()
        {
            PropertyBag["title"] = "角色管理";
        }

       
    }
}
