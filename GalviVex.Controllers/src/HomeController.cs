/*
 * Home controller that builds public pages from several managers. XinxiManager is injected, while
 * IShopManager, NewNoteManager and LogMananger are resolved from IocContainer.Instance inside each
 * action. Index fills the front page with recent appraisals, new shops, active users and one
 * category's resources, rendering without a layout. News and Detail load notes by category or by
 * note id.
 */
using System;
using Castle.MonoRail.Framework;
using SiteAPI.Security;
using SiteAPI.Business;
using SiteAPI.Helper;
using GalviVex.Models.Business;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model ;

using SiteAPI;

namespace GalviVex.Controllers
{
    [ControllerDetails("Home"),Helper(typeof(SiteFormatHelper),"FHelper")]
    public class HomeController:SmartDispatcherController
    {
        private XinxiManager _manager = null;
        #region Constructor
        public HomeController(XinxiManager manager)
        {
            _manager = manager;
        }

        #endregion Constructor
        public void Index()
        {
            IShopManager shopManager = IocContainer.Instance.Resolve<IShopManager>();
            // Each list is capped by its argument: 8 appraisals, 8 new shops, then 6 active users
            // below.
            this.PropertyBag["Appraises"] = shopManager.ListLastAppraise(8);
            this.PropertyBag["ShopNewAd"] = shopManager.ListShopNewAdd(8);
            NewNoteManager newManager = IocContainer.Instance.Resolve<NewNoteManager>();
            this.PropertyBag["HotUserList"] = newManager.SelectLastActivityUsers(6);     
            FenLei fenLei = new FenLei();

            fenLei.FenLeiId = 1;
            // Resources are loaded for category 1, and the view separately receives fid 3.
            this.PropertyBag["list"]=_manager.SelectZiyuanByFenLei(fenLei);
            this.PropertyBag["fid"] = 3;
            // CancelLayout renders Index on its own, without a surrounding layout.
            this.CancelLayout();
            
        }

       
        public void News(int Cid) {
            NewNoteManager table = IocContainer.Instance.Resolve<NewNoteManager>();

            this.PropertyBag["table"] = table.SelectNewNote(Cid);
         }

        /// <summary>
        /// Detail is the one action here with the SiteContent layout attribute.
        /// </summary>
        [Layout("SiteContent")]
        public void Detail(int NewsId) {

            NewNoteManager table = IocContainer.Instance.Resolve<NewNoteManager>();
            this.PropertyBag["table"] = table.SelectNewsId(NewsId);
        }
            

        public void Iframe()
        {
            
        }

        public void LogJsData()
        {
            LogMananger logManager = IocContainer.Instance.Resolve<LogMananger>();
            this.PropertyBag["list"] = logManager.Select();
            // Like Index, this renders without a layout.
            this.CancelLayout();
        }
    }
}
