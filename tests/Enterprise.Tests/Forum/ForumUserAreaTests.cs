/*
 * Drives the forum's user pages end to end through ForumBrowser sessions. Each test loads a page,
 * turns short control names into the page's full names with NameOf, posts the form back, and
 * checks the returned body, status or redirect Location, sometimes reading the stored row through
 * DataProvider as well. Members come from ForumPostingTests.Member and posts from
 * DataProviderTests.Post. The class is in the "Site" collection, so xUnit does not run it in
 * parallel with the other classes of that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DorraRo.Components;
using Xunit;

namespace Enterprise.Tests.Forum
{
    /// <summary>The user area, messages, search and who is online, through the forum's pages (ForumHost).</summary>
    [Collection("Site")]
    public class ForumUserAreaTests
    {
        private readonly DataProvider _data;

        private readonly SiteFixture _site;

        public ForumUserAreaTests(SiteFixture site)
        {
            _site = site;
            // The request with no user is begun before DataProvider.Instance() is called, so the
            // provider is obtained while that request is current.
            SiteFixture.BeginRequest(null);
            _data = DataProvider.Instance();
        }

        /// <summary>
        /// Loads the page, then posts it back with every field name mapped through NameOf and the
        /// button's name with the value "x" appended, so the postback acts as a click on that
        /// button. fields is read in name/value pairs: ("_QQ", "123456") becomes [NameOf("_QQ"),
        /// "123456", NameOf(button), "x"]. An odd count reads past the end of the array at named[i
        /// + 1] and throws.
        /// </summary>
        private static ForumResponse Save(ForumBrowser browser, string page, string button, params string[] fields)
        {
            browser.Get(page);
            string[] named = new string[fields.Length];
            for (int i = 0; i < fields.Length; i += 2)
            {
                named[i] = browser.NameOf(fields[i]);
                named[i + 1] = fields[i + 1];
            }
            return browser.PostBack(page, named.Concat(new[] { browser.NameOf(button), "x" }).ToArray());
        }

        [Fact]
        public void TheProfileAndContactDetailsShowOnTheUserPage()
        {
            ForumBrowser member = ForumPostingTests.Member("profiler");

            // The QQ number and home page are saved in one postback, and the page answers with its
            // success text.
            Assert.Contains("修改成功", Save(member, "/User/ContactDetails.aspx", "_UpdateButton", "_QQ", "123456", "_HomePage", "example.org").Body);
            // The "&" checks that the region is stored and shown back without being escaped into
            // the form field.
            Save(member, "/User/PersonalDetails.aspx", "_UpdateButton", "_ComeFrom", "Hangzhou & West");
            // The form shows the region as typed, so that saving it again keeps it.
            member.Get("/User/PersonalDetails.aspx");
            Assert.Equal("Hangzhou & West", member.ValueOf("_ComeFrom"));

            string page = member.Get("/User/UserInfo.aspx?UserName=profiler").Body;
            Assert.Contains("123456", page);
            Assert.Contains("example.org", page);
            Assert.Contains("Hangzhou", page);
            // A browser that has not signed in is redirected away from the user page instead of
            // being shown the profile.
            Assert.Equal(302, new ForumBrowser().Get("/User/UserInfo.aspx?UserName=profiler").Status);
        }

        /// <summary>Changes the password on User/ChangePassword.aspx, with the captcha the member is shown, or the one given.</summary>
        internal static ForumResponse ChangePassword(ForumBrowser member, string password, string newPassword, string captcha = null)
        {
            // The control names are read on this first load and reused for the postback below.
            member.Get("/User/ChangePassword.aspx");
            string[] names = { member.NameOf("_Password"), member.NameOf("_NewPassword"), member.NameOf("_CheckCode"), member.NameOf("_Update") };
            // With no captcha given, the captcha image is requested so the browser records the
            // code the member was shown.
            if (captcha == null)
            {
                member.Get("/CaptchaImage.aspx");
                captcha = member.Captcha;
            }
            // The form is loaded again after the image, and the postback goes from this fresh
            // load.
            member.Get("/User/ChangePassword.aspx");
            return member.PostBack("/User/ChangePassword.aspx", names[0], password, names[1], newPassword, names[2], captcha, names[3], "x");
        }

        [Fact]
        public void APasswordChangeNeedsTheOldPassword()
        {
            ForumBrowser member = ForumPostingTests.Member("changer");

            // One captcha is taken here and sent twice, so the second call tests that a captcha is
            // accepted only once.
            member.Get("/CaptchaImage.aspx");
            string captcha = member.Captcha;
            // With a valid captcha, a wrong old password is refused with the page's password-error
            // text.
            Assert.Contains("密码错误", ChangePassword(member, "wrong", "newpass", captcha).Body);
            // A captcha counts once: the form sent again with it is refused before the password is compared.
            Assert.Contains("验证码错误", ChangePassword(member, "secret", "newpass", captcha).Body);

            // No captcha is passed, so ChangePassword fetches a fresh one and the change succeeds.
            Assert.Contains("更新成功", ChangePassword(member, "secret", "newpass").Body);
            // The stored password equals Formatter.Encrypt("newpass"), so the row holds the
            // encoded form and not the typed text.
            Assert.Equal(Formatter.Encrypt("newpass"), _data.GetUser("changer", 0, "", GetUserType.ByUserName).Password);
            Assert.Equal("/Index.aspx", ForumPostingTests.Login(new ForumBrowser(), "changer", "newpass").Location);
        }

        [Fact]
        public void AShopUserWhoLogsInHasTheForumsUserAreaAndItsPassword()
        {
            // The user is created through the shop site's JSON API, not through the forum.
            SiteAPI.Model.User shopUser = Web.JsonApiTests.Member(_site, "shopmade1");
            ForumBrowser member = new ForumBrowser();

            // The forum accepts the shop password "pw" at its first login and sends the member to
            // the index page.
            Assert.Equal("/Index.aspx", ForumPostingTests.Login(member, "shopmade1", "pw").Location);
            Assert.Contains("欢迎 shopmade1", member.Get("/Index.aspx").Body);
            Assert.Equal(200, member.Get("/User/ControlPanel.aspx").Status);

            // A password changed on the shop site is the one the forum's row takes at the next login.
            Web.Rails.Post("/user/saveinfo.rails", "", shopUser, "Email", shopUser.Email, "OldPwd", "pw", "NewPwd", "pw2");
            // Signing in with the new shop password updates the forum's row.
            ForumPostingTests.Login(member, "shopmade1", "pw2");
            // The forum's own change form then accepts "pw2" as the old password, which shows the
            // row took it at login.
            Assert.Contains("更新成功", ChangePassword(member, "pw2", "pw3").Body);
        }

        [Fact]
        public void AnUploadedPhotoIsSavedUnderUserPhoto()
        {
            ForumBrowser member = ForumPostingTests.Member("photographer");
            member.Get("/User/EditPhoto.aspx");
            // A 60x60 PNG is uploaded with a matching head width and height.
            member.PostBackFile("/User/EditPhoto.aspx", member.NameOf("_PhotoUpload"), "me.png", Web.FileAndAdminTests.Png(60, 60),
                member.NameOf("_HeadWidth"), "60", member.NameOf("_HeadHeight"), "60", member.NameOf("_Update"), "x");

            int id = _data.GetUser("photographer", 0, "", GetUserType.ByUserName).UserID;
            // The photo is named after the UserID: a user with ID 7 gets /UserPhoto/ID_7.png, and
            // the file sits under the application's base directory.
            Assert.Contains("/UserPhoto/ID_" + id + ".png", member.Get("/User/EditPhoto.aspx").Body);
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserPhoto", "ID_" + id + ".png")));

            // A picture elsewhere keeps its address as typed.
            member.PostBackFile("/User/EditPhoto.aspx", member.NameOf("_PhotoUpload"), "", new byte[0], member.NameOf("_URLPhoto"), "http://example.org/Photos/Me.PNG",
                member.NameOf("_HeadWidth"), "60", member.NameOf("_HeadHeight"), "60", member.NameOf("_Update"), "x");
            // An empty upload together with a URL stores the URL unchanged, keeping its upper-case
            // letters.
            Assert.Equal("http://example.org/Photos/Me.PNG", _data.GetUser("photographer", 0, "", GetUserType.ByUserName).HeadFile);
        }

        [Fact]
        public void TwoMembersAtOnceEachSeeTheirOwnControlPanel()
        {
            ForumPostingTests.Member("parallel1");
            ForumPostingTests.Member("parallel2");

            // Forty sign-ins run on up to eight threads, with i % 2 picking the member: i = 0 is
            // parallel1 and i = 1 is parallel2. AsOrdered keeps the results in index order, so
            // pages[i] belongs to the member that i chose.
            string[] pages = Enumerable.Range(0, 40).AsParallel().AsOrdered().WithDegreeOfParallelism(8).Select(i =>
            {
                ForumBrowser member = new ForumBrowser();
                member.SignIn("parallel" + (i % 2 + 1));
                return member.Get("/User/ControlPanel.aspx").Body;
            }).ToArray();
            // Requests of one member at once may each add the member to the online list: keep it to one row.
            foreach (string name in new[] { "parallel1", "parallel2" })
            {
                // Online rows are keyed here by the user's ID written as text in SessionID.
                _data.CreateUpdateDeleteOnline(new Online { SessionID = _data.GetUser(name, 0, "", GetUserType.ByUserName).UserID.ToString() }, 0, DataAction.Delete);
            }

            for (int i = 0; i < pages.Length; i++)
            {
                Assert.Contains("parallel" + (i % 2 + 1) + "@example.com", pages[i]);
                Assert.DoesNotContain("parallel" + (2 - i % 2) + "@example.com", pages[i]);
            }
        }

        [Fact]
        public void AnErrorIsLoggedInTheDaysFile()
        {
            // The logger is given a BoardContext in the request's Items before the exception is
            // logged.
            SiteFixture.BeginRequest(null).Items["BoardContext"] = new BoardContext();

            new BoardException(BoardExceptionType.UnknownError, "mail not sent").Log();
            // The log file is named after the current date, for example Log/2020-01-31.txt under
            // the base directory.
            Assert.Contains("mail not sent", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".txt")));
        }

        [Fact]
        public void AMessageIsSentReadAndDeleted()
        {
            ForumBrowser sender = ForumPostingTests.Member("sender1");
            ForumBrowser receiver = ForumPostingTests.Member("receiver1");

            // Only the title is filled in, and a successful send redirects to the private-message
            // page with Send=1.
            ForumResponse sent = Save(sender, "/User/MessageSend.aspx?UserName=receiver1", "_SendButton", "_Title", "Greeting-Title");
            Assert.Equal("/User/PrivateMessage.aspx?Send=1", sent.Location);

            string inbox = receiver.Get("/User/PrivateMessage.aspx?Box=InBox").Body;
            // The message ID is taken from the inbox link whose text is exactly the title.
            int id = int.Parse(Regex.Match(inbox, "MessageView\\.aspx\\?ID=(\\d+)\">Greeting-Title<").Groups[1].Value);
            Assert.Contains("未读", inbox);

            Assert.Contains("Greeting-Title", receiver.Get("/User/MessageView.aspx?ID=" + id).Body);
            string delete = receiver.NameOf("_DelMsg");
            // The delete control is an image button, so the postback sends click coordinates as
            // name.x and name.y, the way a browser does; deleting from the view returns to the
            // inbox.
            Assert.Equal("/User/PrivateMessage.aspx?Box=InBox", receiver.PostBack("/User/MessageView.aspx?ID=" + id, delete + ".x", "1", delete + ".y", "1").Location);
            Assert.DoesNotContain("Greeting-Title", receiver.Get("/User/PrivateMessage.aspx?Box=InBox").Body);
            // A message deleted once leaves the inbox and moves to the deleted box.
            Assert.Contains("Greeting-Title", receiver.Get("/User/PrivateMessage.aspx?Box=DelBox").Body);
            // Deleted for good, the message's page sends to the stop page.
            receiver.PostBack("/User/PrivateMessage.aspx?Box=DelBox", receiver.NameOf("_MsgCheck"), "on", receiver.NameOf("_Deleted"), "x");
            // The stop page is given the message number of OperateObjectNotExist as an integer.
            Assert.Equal("/StopRun.aspx?MsgID=" + (int)BoardExceptionType.OperateObjectNotExist, receiver.Get("/User/MessageView.aspx?ID=" + id).Location);
        }

        [Fact]
        public void AFavouriteIsAddedFromTheTopicAndRemovedFromTheList()
        {
            ForumBrowser member = ForumPostingTests.Member("keeper11");
            User user = _data.GetUser("keeper11", 0, "", GetUserType.ByUserName);
            int topic = DataProviderTests.Post(_data, user, "Kept-Page-Topic", 0, 2);

            member.Get("/BBSDisp.aspx?ID=" + topic);
            // The favourite link is a __doPostBack call, so the regex takes its event target
            // ending in SaveFavBtn, whether the quote is written as ' or as &#39;.
            string saveFavourite = Regex.Match(member.Last.Body, "__doPostBack\\((?:&#39;|')([^&']*SaveFavBtn)").Groups[1].Value;
            // Posting __EVENTTARGET with that name does what the link's script would do.
            member.PostBack("/BBSDisp.aspx?ID=" + topic, "__EVENTTARGET", saveFavourite, "__EVENTARGUMENT", "");
            Assert.Contains("Kept-Page-Topic", member.Get("/User/FavoriteList.aspx").Body);

            string check = member.NameOf("_FavCheck");
            // Ticking the favourite's box and pressing delete removes it from the list.
            member.PostBack("/User/FavoriteList.aspx", check, "on", member.NameOf("_DelFavBtn"), "x");
            Assert.DoesNotContain("Kept-Page-Topic", member.Get("/User/FavoriteList.aspx").Body);
        }

        [Fact]
        public void ASearchByTitleFindsThePost()
        {
            // The poster is created directly through the data provider, and the search is made by
            // a visitor who has not signed in.
            User user = DataProviderTests.NewUser(_data, "finder1");
            DataProviderTests.Post(_data, user, "Needle-In-Haystack", 0, 2);
            ForumBrowser visitor = new ForumBrowser();
            visitor.Get("/Search.aspx");

            // The search-type field's full name is found with a regex on a name ending in
            // SearchTP, not with NameOf.
            visitor.PostBack("/Search.aspx", visitor.NameOf("_Keyword"), "Needle", Regex.Match(visitor.Last.Body, "name=\"([^\"]*SearchTP)\"").Groups[1].Value, "2",
                visitor.NameOf("_SearchBtn"), "x");

            // Tags are stripped before matching, so the title is found even if the result page
            // splits it with markup.
            Assert.Contains("Needle-In-Haystack", Regex.Replace(visitor.Last.Body, "<[^>]+>", ""));
        }

        [Fact]
        public void ASignedInUserIsOnTheWhosOnlineList()
        {
            ForumBrowser member = ForumPostingTests.Member("onliner1");

            // Signing in is enough to put the member's name on the who's-online page.
            Assert.Contains("onliner1", member.Get("/WhosOnline.aspx").Body);
        }
    }
}
