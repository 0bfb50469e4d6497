/*
 * Res-area controller under the SiteContent layout with an injected IShopManager. Detail passes
 * the result of GetShopById for the given Guid to the view under "shop". List and Search set
 * nothing.
 */
using System;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model;
using GalviVex.Models.Business;
using SiteAPI.Security;
using SiteAPI;

namespace GalviVex.Controllers.Res
{
    [ControllerDetails("View", Area = "Res"), Layout("SiteContent")]
    public class ViewController:SmartDispatcherController
    {
        private IShopManager _manager;

        public ViewController(IShopManager manager)
        {
            _manager = manager;
        }

        public void List(string k, int p, int s)
        { 
        
        }

        public void Detail(Guid id)
        {
            Shop shop = _manager.GetShopById(id);

            PropertyBag["shop"] = shop;
        }

        public void Search()
        { 
            
        }
    }
}
