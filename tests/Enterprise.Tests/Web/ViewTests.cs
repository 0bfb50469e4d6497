/*
 * Renders the site's server-side views (home, shop search, shop page, new users) and checks their
 * text and markup. Data is written straight through the resolved managers rather than through JSON
 * calls. The constructor registers a uniquely named user, and NewShop begins a request as that
 * user before each creation.
 */
using System;
using GalviVex.Models.Business;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Web
{
    [Collection("Site")]
    public class ViewTests
    {
        private readonly SiteFixture _site;
        private readonly IShopManager _shops;
        private readonly User _user;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test registers its own user with a
        /// random six-character suffix, and names don't collide across runs.
        /// </summary>
        public ViewTests(SiteFixture site)
        {
            _site = site;
            _shops = site.Container.Resolve<IShopManager>();
            // A request with no user is begun before registration.
            SiteFixture.BeginRequest(null);
            _user = Framework.UserTests.Register(site.Container.Resolve<IUserManager>(), "viewer" + Guid.NewGuid().ToString("N").Substring(0, 6), "pw");
        }

        private GalviVex.Models.Model.Shop NewShop(string name, string tags)
        {
            // Begins a request as the registered user so the shop is created within that user's
            // request.
            SiteFixture.BeginRequest(_user);
            return _shops.CreateShop(new GalviVex.Models.Model.Shop { ShopName = name, TagsString = tags, Address = "中山路1号" });
        }

        [Fact]
        public void TheHomePageShowsTheNewestShopsAppraisalsAndResources()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Home Page Shop", "home");
            _shops.CreateAppraise(new ShopAppraise { ShopId = shop.ShopId, Content = "味道不错" });
            _site.Container.Resolve<XinxiManager>().AddZiYuan(new FenLei { FenLeiId = 1 }, new ZiYuan { Name = "Home Resource" });

            string page = Rails.Get("/home/index.rails", "", null).Text;

            Assert.Contains("Home Page Shop", page);
            Assert.Contains("味道不错", page);
            Assert.Contains("Home Resource", page);
        }

        [Fact]
        public void TheShopSearchShowsTheShopsOfATagWithPageLinks()
        {
            // A random tag keeps every other shop out of the search, so exactly the two shops
            // below match.
            string tag = "s" + Guid.NewGuid().ToString("N").Substring(0, 6);
            NewShop("Searched One", tag);
            NewShop("Searched Two", tag);

            string page = Rails.Get("/shop/search.rails", "tags=" + tag + "&s=1", null).Body;

            // With s=1 only one of the two shops may appear, which shows the page size is applied.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(page, "Searched (One|Two)"));
            Assert.Contains("共 2 家，第 1 / 2 页", page);
            // The next-page link carries the tag, p=1 and the page size, with the ampersands
            // encoded as &amp; in the markup.
            Assert.Contains("tags=" + tag + "&amp;p=1&amp;s=1", page);
            Assert.Contains("<html>", page);
        }

        [Fact]
        public void TheShopPageShowsTheShopItsTagsAndAppraisals()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Viewed Shop", "甜品");
            _shops.CreateAppraise(new ShopAppraise { ShopId = shop.ShopId, Content = "<i>很甜</i>" });

            Rails.Result result = Rails.Get("/shop/view.rails", "shopId=" + shop.ShopId, null);

            Assert.Contains("<title>Viewed Shop</title>", result.Body);
            Assert.Contains("中山路1号", result.Text);
            Assert.Contains(">甜品</a>", result.Text);
            // Body is the raw markup, in which the appraisal's tags are encoded; Text holds them
            // as readable text.
            Assert.Contains("&lt;i&gt;", result.Body);
            Assert.Contains("<i>很甜</i>", result.Text);
        }

        [Fact]
        public void AnUnknownShopIsARequestError()
        {
            // A fresh Guid matches no shop, and the view must throw SiteException.
            Assert.Throws<SiteAPI.SiteException>(() => Rails.Get("/shop/view.rails", "shopId=" + Guid.NewGuid(), null));
        }

        [Fact]
        public void TheNewUsersPageListsTheRegisteredUsersByPage()
        {
            // A page size of 1000 is large enough for the new user to show on the first page.
            Assert.Contains(_user.UserName, Rails.Get("/user/news.rails", "p=0&s=1000", null).Body);

            string first = Rails.Get("/user/news.rails", "p=0&s=1", null).Text;
            // With one user per page, the first page offers a next-page link but no previous-page
            // link.
            Assert.Contains("下一页", first);
            Assert.DoesNotContain("上一页", first);
        }
    }
}
