using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model ;
using GalviVex.Models.Business ;

namespace GalviVex.Controllers
{
    /// <summary>
    /// 公告控制器
    /// </summary>
    [ControllerDetails("Bulletin")]
    public class BulletinContrller  : Controller
    {
         
        public void Manage()
        {
            
        }
    }
}
