/*
 * Admin shop controller built on an injected IShopManager. ListVerify puts the result of
 * ListVerifyShops in the PropertyBag under "list". Index, Tag and ViewVerify set nothing and only
 * render their views.
 */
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
        private IShopManager _manager;
        public Shop(IShopManager manager)
        {
            _manager = manager;
        }

        public void Index()
        { 
            
        }

        public void Tag()
        {
            
        }

        public void ListVerify()
        {
            this.PropertyBag["list"] = _manager.ListVerifyShops();
        }

        public void ViewVerify()
        {
            

        }

    }
}
