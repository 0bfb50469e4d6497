/*
 * Public shop controller: Search lists shops by tags with paging, View shows one shop with its
 * appraisals, and ViewBigPhoto passes a shop id to a photo page. IShopManager is resolved from
 * IocContainer.Instance in each action. PackTagInput normalises the tag text before it reaches the
 * query. The tags are then passed to the view twice, once HTML-encoded and once URL-encoded.
 */
using System;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model;
using GalviVex.Models.Business;
using SiteAPI.Security;
using SiteAPI;
using SiteAPI.Helper;

namespace GalviVex.Controllers
{
    [Helper(typeof(SiteFormatHelper)), Layout("SiteContent")]
	public class ShopController:SmartDispatcherController
    {
        public ShopController()
        { 
            
        }

        #region Add or Update

        public void Add()
        {
        }

        public void Modify()
        {
        }

        #endregion Add or Update
    
        #region Query

        private string PackTagInput(string tags)
        {
            // Null or empty input falls back to the default tag "餐饮".
            if ((tags == null || tags == string.Empty))
                return "餐饮";

            // Whitespace runs become commas, then full-width commas become ASCII ones. For
            // example, "a  b，c" becomes "a,b,c".
            tags = System.Text.RegularExpressions.Regex.Replace(tags, @"\s+", ",");
            tags = System.Text.RegularExpressions.Regex.Replace(tags, @"，", ",");

            if (tags == string.Empty)
                return "餐饮";

            return tags;
        }

        public void Search(string tags, int p, int s)
        {
            IShopManager manager = IocContainer.Instance.Resolve<IShopManager>();

            // A negative page index becomes 0, and a page size of 0 or below becomes 10.
            if (p < 0) { p = 0; }
            if (s <= 0) { s = 10; }

            string inTags = PackTagInput(tags);


            // The display form turns commas back into spaces, so "a,b" shows as "a b". The query
            // and the URL keep the comma form.
            tags = string.Join(" ", inTags.Split(','));

            ShopQuery shopQuery = new ShopQuery();
            shopQuery.PageIndex = p;
            shopQuery.PageSize = s;
            shopQuery.SearchKeys = inTags ;
            // The manager returns the filled query, which replaces the local one and goes to the
            // view.
            shopQuery = manager.ListShopByTags(shopQuery);

            PropertyBag["Query"] = shopQuery;
            PropertyBag["SearchTags"] = SiteContext.Current.Server.HtmlEncode(tags);
            PropertyBag["UrlSearchTags"] = SiteContext.Current.Server.UrlEncode(inTags);
        }



        #region View


        public void View(Guid shopId)
        {
            IShopManager manager = IocContainer.Instance.Resolve<IShopManager>();
            Shop shop = manager.GetShopById(shopId);

            // A missing shop raises SiteException with RequestUriFormatError instead of rendering
            // an empty page.
            if (shop == null)
                throw new SiteException(SiteExceptionType.RequestUriFormatError);

            PropertyBag["Shop"] = shop;
            PropertyBag["title"] = shop.ShopName;
            PropertyBag["Appraises"] = manager.ListAppraiseOfShop(shop);
        }

        public void ViewBigPhoto(Guid shopId)
        {
            PropertyBag["shopId"] = shopId;
            PropertyBag["title"] = "查看商家照片";
        }
       #endregion View 
       #endregion Query
    }
}
