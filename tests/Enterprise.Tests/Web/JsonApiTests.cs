/*
 * Calls the JSON endpoints as a browser script would. Each call is a form post whose JsonRequest
 * field holds a method name and an array of parameters. Each answer is parsed as an object holding
 * a result or an error. Members are registered in a guest request first, and objects go in as JSON
 * objects carrying only the properties a call needs. One test also follows the login cookie from
 * one request into the next.
 */
using System;
using System.Web;
using Newtonsoft.Json.Linq;
using SiteAPI.Helper;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Web
{
    [Collection("Site")]
    public class JsonApiTests
    {
        private readonly SiteFixture _site;

        public JsonApiTests(SiteFixture site)
        {
            _site = site;
        }

        internal static JObject Call(string path, User user, string method, params object[] args)
        {
            // For example, Call(path, user, "ListPloy") posts {"method":"ListPloy","params":[]},
            // and each extra argument becomes one element of the params array.
            string request = new JObject(new JProperty("method", method), new JProperty("params", new JArray(args))).ToString();
            Rails.Result result = Rails.Post(path, "", user, "JsonRequest", request);
            return JObject.Parse(result.Body);
        }

        internal static User Member(SiteFixture site, string name)
        {
            SiteFixture.BeginRequest(null);
            // The member is read back by id after registration, so callers get the user as the
            // manager stores it.
            return site.Container.Resolve<IUserManager>().GetUserByUserId(Framework.UserTests.Register(site.Container.Resolve<IUserManager>(), name, "pw").UserId);
        }

        [Fact]
        public void LoginByNameWritesTheCookieThatTheNextRequestReadsTheUserFrom()
        {
            Member(_site, "jsonlogin");
            Rails.Result login = Rails.Post("/json/login/invoke.rails", "", null, "JsonRequest", "{\"method\":\"LoginByName\",\"params\":[\"jsonlogin\",\"pw\"]}");
            Assert.Equal("jsonlogin", (string)JObject.Parse(login.Body)["result"]["UserName"]);
            HttpCookie cookie = login.Context.Response.Cookies[UserCookie.CookieStoreName];

            // A request that does not carry the login cookie still answers with the guest, so the
            // login itself does not follow into later requests.
            Rails.Result current = Rails.Post("/json/login/invoke.rails", "", null, "JsonRequest", "{\"method\":\"GetCurrentUser\",\"params\":[]}");
            Assert.Equal("Guest", (string)JObject.Parse(current.Body)["result"]["UserName"]);

            WorkerRequestWithCookie(cookie);
            // With only the cookie copied into a fresh guest request, the current user is read
            // from that cookie.
            Assert.Equal("jsonlogin", SiteAPI.SiteContext.CurrentUser.UserName);

            JObject wrong = Call("/json/login/invoke.rails", null, "LoginByName", "jsonlogin", "bad");
            // A wrong password comes back as an error whose type is SiteException, instead of as
            // an exception thrown to the caller.
            Assert.Equal("SiteException", (string)wrong["error"]["type"]);
        }

        private static void WorkerRequestWithCookie(HttpCookie cookie)
        {
            HttpContext next = SiteFixture.BeginRequest(null);
            // Only the cookie's name and value are copied, as a browser sends them back.
            next.Request.Cookies.Add(new HttpCookie(cookie.Name, cookie.Value));
        }

        [Fact]
        public void AShopCreatedThroughTheApiIsReadBackById()
        {
            User user = Member(_site, "jsonshop");
            // The shop goes in as a JSON object with just a name and a tag string.
            JObject created = Call("/json/shop/invoke.rails", user, "CreateShop", new JObject(new JProperty("ShopName", "Tea Room"), new JProperty("TagsString", "茶")));
            string shopId = (string)created["result"]["ShopId"];

            // The method name is passed with a lower-case first letter, and the read must still
            // succeed.
            JObject read = Call("/json/shop/invoke.rails", user, "getShopById", shopId);
            Assert.Equal("Tea Room", (string)read["result"]["ShopName"]);
            // Tags come back as an array split from the tag string.
            Assert.Equal("茶", (string)read["result"]["Tags"][0]);
        }

        [Fact]
        public void ABulletinAndAPloyArePostedAndListed()
        {
            User user = Member(_site, "jsonposter");
            // The user argument carries only the UserId.
            JObject userArg = new JObject(new JProperty("UserId", user.UserId.ToString()));
            Call("/jsonbulletin/invoke.rails", user, "CreateBulletin", new JObject(new JProperty("Title", "Json Bulletin")), userArg);
            Assert.Equal("Json Bulletin", (string)Call("/jsonbulletin/invoke.rails", user, "ListBulletin")["result"][0]["Title"]);

            Call("/jsonploy/invoke.rails", user, "CreatePloy", new JObject(new JProperty("Title", "Json Ploy")), userArg);
            // The ploy is looked for anywhere in the list's JSON text, not at a fixed position.
            Assert.Contains("Json Ploy", Call("/jsonploy/invoke.rails", user, "ListPloy")["result"].ToString());
        }

        [Fact]
        public void AppraisalsAreAnsweredByTheirFields()
        {
            User user = Member(_site, "jsonappraiser");
            JObject shop = Call("/json/shop/invoke.rails", user, "CreateShop", new JObject(new JProperty("ShopName", "Appraised")));
            // The ShopId token from the create answer is passed on as is.
            Call("/json/shop/invoke.rails", user, "CreateAppraise", new JObject(new JProperty("ShopId", shop["result"]["ShopId"]), new JProperty("Content", "很好")));

            JToken appraise = Call("/json/shop/invoke.rails", user, "ListAppraiseOfShop", new JObject(new JProperty("ShopId", shop["result"]["ShopId"])))["result"][0];
            Assert.Equal("很好", (string)appraise["Content"]);
            Assert.Equal((string)shop["result"]["ShopId"], (string)appraise["ShopId"]);
        }

        [Fact]
        public void AMethodThatDoesNotExistAnswersAnError()
        {
            JObject answer = Call("/json/shop/invoke.rails", null, "NoSuchMethod");

            Assert.Null(answer["result"]);
            // The error message is compared exactly as the dispatcher spells it.
            Assert.Equal("NoSuchMethod is undefinded.", (string)answer["error"]["message"]);
        }
    }
}
