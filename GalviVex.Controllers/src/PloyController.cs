/*
 * Offer controller under the SiteContent layout with a parameterless constructor. Add passes the
 * current user's UserId to its view. Detail and List set nothing and only render their views.
 */
using System;
using System.Collections.Generic;
using Castle.MonoRail.Framework;
using GalviVex.Models.Model;
using GalviVex.Models.Business;
using SiteAPI.Security;

using SiteAPI;


namespace GalviVex.Controllers
{
    /// <summary>
    /// 商户优惠政策控制器
    /// </summary>
    [Layout("SiteContent")]
    public class PloyController : SmartDispatcherController
    {
        public PloyController()
        {
            
        }

        public void Add()
        { 
            PropertyBag["UserId"] = SiteContext.CurrentUser.UserId;
        }

        public void Detail(Guid PloyId)
        { 
                
        }

        public void List()
        { 
            
        }
    }
}
