/*
 * Renders admin pages through the MonoRail helper and checks their HTML for the data a manager
 * call or form post has just stored.
 */
using System;
using System.Text.RegularExpressions;
using GalviVex.Models.Business;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Web
{
    [Collection("Site")]
    public class AdminViewTests
    {
        private readonly SiteFixture _site;

        public AdminViewTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void TheCategoryListShowsAnAddedCategoryUntilItIsRemoved()
        {
            Rails.Post("/admin/fenlei/add.rails", "", null, "fenlei.Name", "Listed Category");
            string list = Rails.Get("/admin/fenlei/index.rails", "", null).Body;
            // The group captures the id in the delete link just before the list's closing tag,
            // which belongs to the category added last.
            Match remove = Regex.Match(list, "admin/fenlei/remove\\.rails\\?id=(\\d+)\">删除</a></li>\\s*</ul>");
            Assert.Contains("Listed Category", list);

            Rails.Get("/admin/fenlei/remove.rails", "id=" + remove.Groups[1].Value, null);
            Assert.DoesNotContain("Listed Category", Rails.Get("/admin/fenlei/index.rails", "", null).Body);
        }

        [Fact]
        public void TheVerifyListShowsAPendingEdit()
        {
            SiteFixture.BeginRequest(null);
            User user = Framework.UserTests.Register(_site.Container.Resolve<IUserManager>(), "editor" + Guid.NewGuid().ToString("N").Substring(0, 6), "pw");
            SiteFixture.BeginRequest(user);
            IShopManager shops = _site.Container.Resolve<IShopManager>();
            GalviVex.Models.Model.Shop shop = shops.CreateShop(new GalviVex.Models.Model.Shop { ShopName = "Before Edit" });
            shop.ShopName = "Pending Edit";
            // The change is held for verification, so the shop keeps its old name while the verify
            // list shows the new one.
            shops.ModifyShop(shop);

            string list = Rails.Get("/admin/shop/listverify.rails", "", null).Body;

            Assert.Contains("viewverify.rails?shopId=" + shop.ShopId + "\">Pending Edit</a>", list);
        }
    }
}
