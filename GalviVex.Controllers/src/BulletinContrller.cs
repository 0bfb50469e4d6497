/*
 * Bulletin controller under the SiteContent layout. Its Manage action passes the UserId of
 * SiteContext.CurrentUser to the view, with no check of its own.
 */
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model ;
using GalviVex.Models.Business ;

namespace GalviVex.Controllers
{
    /// <summary>
    /// 公告控制器
    /// </summary>
    [ControllerDetails("Bulletin"), Layout("SiteContent")]
    public class BulletinContrller  : Controller
    {
         
        public void Manage()
        {
            PropertyBag["UserId"] = SiteAPI.SiteContext.CurrentUser.UserId;
        }
    }
}
