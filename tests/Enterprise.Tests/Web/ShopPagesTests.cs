/*
 * Drives the shop site's pages and their JSON endpoints the way a browser would, using the shared
 * "Site" fixture for its container and database. Each test creates its own member or data, calls
 * pages through Rails.Get or ForumBrowser, and calls JSON methods through JsonApiTests.Call. It
 * then checks the rendered markup, the JSON answers, or rows read back through the SqlMapper. The
 * shop tests chain their calls in order: create, fetch, modify, add images, verify, then read
 * back.
 */
using System;
using System.Linq;
using Enterprise.Tests.Forum;
using GalviVex.Models.Model;
using IBatisNet.DataMapper;
using Newtonsoft.Json.Linq;
using SiteAPI.Model;
using Xunit;

namespace Enterprise.Tests.Web
{
    /// <summary>
    /// The shop site's pages, and the JSON calls that their scripts make as a browser would make them
    /// (ForumHost where the whole ASP.NET pipeline and web.config matter).
    /// </summary>
    [Collection("Site")]
    public class ShopPagesTests
    {
        private readonly SiteFixture _site;

        /// <summary>
        /// xUnit passes in the one fixture shared by the "Site" collection, so data written here
        /// stays visible to the other tests in that collection.
        /// </summary>
        public ShopPagesTests(SiteFixture site)
        {
            _site = site;
        }

        private static JObject Call(User user, string method, params object[] args)
        {
            // Every shop call goes to this one endpoint; the method name picks the operation and
            // args are its parameters in order.
            return JsonApiTests.Call("/json/shop/invoke.rails", user, method, args);
        }

        /// <summary>What ownFields (js/site.js) posts back: the shop without its grade summary.</summary>
        private static JObject OwnFields(JToken shop)
        {
            // The copy is deep so that removing "How" leaves the caller's token as it was, since
            // the same token may be checked again.
            JObject own = (JObject)shop.DeepClone();
            own.Remove("How");
            return own;
        }

        [Fact]
        public void AGuestReachesTheShopsUserPagesButNotTheForumsUserArea()
        {
            ForumBrowser guest = new ForumBrowser();

            // The control panel redirects a guest both before and after the shop's registration
            // page is fetched, so reaching that page does not open the forum's user area.
            Assert.Equal(302, guest.Get("/User/ControlPanel.aspx").Status);
            Assert.Equal(200, guest.Get("/user/reg.rails").Status);
            Assert.Contains("注册", guest.Text);
            Assert.Equal(302, guest.Get("/User/ControlPanel.aspx").Status);
        }

        [Fact]
        public void EveryPageIsSentAsUtf8()
        {
            ForumBrowser guest = new ForumBrowser();

            Assert.Contains("charset=utf-8", guest.Get("/home/news.rails").ContentType, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("charset=utf-8", guest.Get("/Index.aspx").ContentType, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void MarkupInAPostedFieldIsTakenAsText()
        {
            ForumBrowser visitor = new ForumBrowser();
            visitor.Get("/Search.aspx");
            // The page is fetched first so that the control names passed to the postback come from
            // that rendered page.
            visitor.PostBack("/Search.aspx", visitor.NameOf("_Keyword"), "Use <b> tags?", visitor.NameOf("_SearchBtn"), "x");

            // A 200 shows that the angle brackets in the keyword did not get the request refused.
            Assert.Equal(200, visitor.Last.Status);
        }

        [Fact]
        public void APloyFromItsPageIsStoredForItsCreatorAndInTheirHistory()
        {
            User user = JsonApiTests.Member(_site, "ploypage");
            string page = Rails.Get("/ploy/add.rails", "", user).Body;
            Assert.Contains("/js/site.js", page);
            // The page hands the signed-in member's id to its script as an object literal, and the
            // create call below sends that same id.
            Assert.Contains("{ UserId: '" + user.UserId + "' }", page);

            JsonApiTests.Call("/jsonploy/invoke.rails", user, "CreatePloy", new JObject(new JProperty("Title", "Page Ploy")), new JObject(new JProperty("UserId", user.UserId.ToString())));

            // Single throws unless exactly one listed ploy has this title, so the title must stay
            // unique among the ploys that ListPloy returns.
            JToken ploy = JsonApiTests.Call("/jsonploy/invoke.rails", user, "ListPloy")["result"].Single(p => (string)p["Title"] == "Page Ploy");
            Assert.Equal(user.UserId.ToString(), (string)ploy["CreatorUserId"]);
            UserHistory history = new UserHistory { UserId = user.UserId, InfoUrl = "/Ploy/View/" + ploy["PloyId"] + ".aspx" };
            // The history row is matched on both the user and a URL built from the new ploy's id.
            // A count of exactly 1 means one entry was written, with no duplicate.
            Assert.Equal(1, (int)_site.Container.Resolve<SqlMapper>().QueryForObject("CountUserHistory", history));
        }

        [Fact]
        public void ABulletinThatIsRefusedKeepsItsErrorOnThePage()
        {
            User user = JsonApiTests.Member(_site, "bulletiner");
            string page = Rails.Get("/bulletin/manage.rails", "", user).Body;
            Assert.Contains("/js/site.js", page);

            // The title is 60 repetitions of one character, long enough that the call must answer
            // with an error.
            JObject refused = JsonApiTests.Call("/jsonbulletin/invoke.rails", user, "CreateBulletin", new JObject(new JProperty("Title", new string('长', 60))),
                new JObject(new JProperty("UserId", user.UserId.ToString())));
            Assert.NotNull(refused["error"]);
            // The list that reloads after the save leaves the save's answer shown.
            Assert.Contains("'ListBulletin', [], true)", page);
        }

        [Fact]
        public void AShopEditedFromItsPageKeepsItsOtherFieldsAndItsPhotoOnceVerified()
        {
            User user = JsonApiTests.Member(_site, "shopeditor");
            // Fax and Enable are set here only so that the edit below can show they survive when
            // just the name changes.
            JToken created = Call(user, "CreateShop", new JObject(new JProperty("ShopName", "Before"), new JProperty("Fax", "0571-1"), new JProperty("Enable", true)))["result"];
            Assert.Contains("'GetShopById', [shopId]", Rails.Get("/shop/modify.rails", "shopId=" + created["ShopId"], user).Body);

            // The edit starts from the fetched shop without its grade summary, as the page would
            // post it, and changes only ShopName.
            JObject edit = OwnFields(Call(user, "GetShopById", (string)created["ShopId"])["result"]);
            edit["ShopName"] = "After";
            Assert.Null(Call(user, "ModifyShop", edit)["error"]);
            Call(user, "UpdateShopImages", new JObject(new JProperty("ShopId", created["ShopId"])),
                new JArray(new JObject(new JProperty("BigImgPath", "/UpLoad/p.jpg"), new JProperty("SmallImgPath", "/UpLoad/s.p.jpg"))));

            JToken pending = Call(user, "GetVerifyShopById", (string)created["ShopId"])["result"];
            // The pending copy is verified as fetched, and the checks below run only after this
            // step.
            Assert.Null(Call(user, "VerifyShop", OwnFields(pending))["error"]);

            JToken shop = Call(user, "GetShopById", (string)created["ShopId"])["result"];
            Assert.Equal("After", (string)shop["ShopName"]);
            Assert.Equal("0571-1", (string)shop["Fax"]);
            Assert.True((bool)shop["Enable"]);
            Assert.Equal("/UpLoad/p.jpg", (string)Call(user, "GetShopImages", new JObject(new JProperty("ShopId", created["ShopId"])))["result"][0]["BigImgPath"]);
        }

        [Fact]
        public void TheResourceAndLogPagesWorkFromTheirInput()
        {
            // Each resource page is checked only for the JSON method or link that it builds from
            // its query input.
            Assert.Contains("'ListShopByTags'", Rails.Get("/res/view/list.rails", "k=茶", null).Body);
            Assert.Contains("/res/view/list.rails", Rails.Get("/res/view/search.rails", "", null).Body);
            Assert.Contains("'ListShopsByName'", Rails.Get("/res/create/ishas.rails", "shopName=茶", null).Body);
            Assert.Contains("'CreateShop'", Rails.Get("/res/create/generate.rails", "shopName=茶", null).Body);
            Assert.Contains("<script src='/home/logjsdata.rails'>", Rails.Get("/home/iframe.rails", "", null).Body);
            // The frame writes the log lines as HTML, so what users typed is written as text.
            _site.Container.Resolve<SiteAPI.Business.LogMananger>().Add(new Log { UserName = "<u>logger</u>", Message = "发表点评：<script>", LogAt = DateTime.Now });
            // The pattern needs the user name and the message both HTML-encoded inside one
            // paragraph, with no raw tag between them.
            Assert.Matches("<p>&lt;u&gt;logger&lt;/u&gt;: [^<]*&lt;script&gt;</p>", Rails.Get("/home/logjsdata.rails", "", null).Body);
        }
    }
}
