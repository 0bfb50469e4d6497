using System;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Business;
using GalviVex.Models.Model;
using SiteAPI;
using SiteAPI.Helper;

namespace GalviVex.Controllers.Admin
{
    [Castle.MonoRail.Framework.ControllerDetails("Shop", Area = "Admin")]
    [Layout("AdminContent"),Helper(typeof(SiteFormatHelper),"FHelper")]
    public class Shop:Controller
    {
        private IShopManager _mananger;
        public Shop(IShopManager manager)
        {
            _mananger = manager;
        }

        public void Index()
        { 
            
        }

        public void Tag()
        {
            
        }

        public void ListVerify()
        {
            this.PropertyBag["list"] = _mananger.ListVerifyShops();
        }

        public void ViewVerify()
        {
            

        }

    }
}
