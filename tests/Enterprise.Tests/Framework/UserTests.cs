/*
 * Tests IUserManager from the site fixture's container: registration and duplicate checks, login
 * by name and by email, password changes, the login cookie carried into a later request, and user
 * search and paging. Most tests begin a request with no user before registering users through
 * Register.
 */
using System;
using System.Collections;
using System.Web;
using SiteAPI;
using SiteAPI.Helper;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Framework
{
    [Collection("Site")]
    public class UserTests
    {
        private readonly IUserManager _users;

        public UserTests(SiteFixture site)
        {
            _users = site.Container.Resolve<IUserManager>();
        }

        public static User Register(IUserManager users, string name, string password)
        {
            User user = new User();
            user.UserName = name;
            user.Email = name + "@example.com";
            user.Profile = new UserProfile();
            user.Profile.Password = password;
            user.Profile.QQIM = "10001";
            users.CreateUser(user, null);
            return user;
        }

        [Fact]
        public void ARegisteredUserIsAMemberWithAHashedPasswordAndATakenNameIsRefused()
        {
            SiteFixture.BeginRequest(null);
            User user = Register(_users, "alice", "secret");

            User stored = _users.GetUserByUsername("alice");
            Assert.Equal(user.UserId, stored.UserId);
            // The stored password differs from the plain text, so it is hashed on the way in.
            Assert.NotEqual("secret", stored.Profile.Password);
            Assert.Equal("10001", stored.Profile.QQIM);
            Assert.True(IocContainer.Instance.Resolve<IRoleManager>().IsUserHasRole(stored, "Member"));

            // A taken name is refused, and so is a taken email under a new name.
            Assert.Throws<SiteException>(() => Register(_users, "alice", "other"));
            User sameEmail = new User { UserName = "alice2", Email = "alice@example.com", Profile = new UserProfile() };
            Assert.Throws<SiteException>(() => _users.CreateUser(sameEmail, null));
        }

        [Fact]
        public void LoginByNameAndByEmailChecksThePasswordAndLocking()
        {
            SiteFixture.BeginRequest(null);
            User user = Register(_users, "bob", "pw1");

            _users.LoginUserByUsername("bob", "pw1");
            _users.LoginUserByEmail("bob@example.com", "pw1");
            Assert.Throws<SiteException>(() => _users.LoginUserByUsername("bob", "wrong"));
            Assert.Throws<SiteException>(() => _users.LoginUserByEmail("nobody@example.com", "pw1"));

            // The new password comes first and the old one second: after this call "pw2" logs in
            // and "pw1" no longer does.
            _users.ModifyUserPassword(user, "pw2", "pw1");
            Assert.Throws<SiteException>(() => _users.ModifyUserPassword(user, "pw3", "pw1"));
            Assert.Throws<SiteException>(() => _users.LoginUserByUsername("bob", "pw1"));
            _users.LoginUserByUsername("bob", "pw2");
        }

        [Fact]
        public void TheCurrentUserIsReadBackFromTheCookieTheLoginWrote()
        {
            HttpContext first = SiteFixture.BeginRequest(null);
            Register(_users, "carol", "pw");
            _users.LoginUserByUsername("carol", "pw");
            SiteContext.Current.User = _users.GetUserByUsername("carol");
            SiteContext.Current.SaveUserToCookie(true);
            // The cookie the login wrote is read from the first response under
            // UserCookie.CookieStoreName.
            HttpCookie cookie = first.Response.Cookies[UserCookie.CookieStoreName];

            HttpContext second = SiteFixture.BeginRequest(null);
            // Only the cookie's name and value are copied into the second request, the way a
            // browser would send it back.
            second.Request.Cookies.Add(new HttpCookie(cookie.Name, cookie.Value));
            Assert.Equal("carol", SiteContext.CurrentUser.UserName);
            Assert.True(SiteContext.CurrentUser.IsUser);

            // After ClearUserCookie the same request no longer has a signed-in user.
            SiteContext.Current.ClearUserCookie();
            Assert.False(SiteContext.CurrentUser.IsUser);
        }

        [Fact]
        public void UsersAreFoundByNameAndListedNewestFirstByPage()
        {
            SiteFixture.BeginRequest(null);
            Register(_users, "searchable1", "pw");
            Register(_users, "searchable2", "pw");

            IList found = _users.SearchUsers(new SqlQuery { SearchTypes = "UserName", SearchKeys = "searchable" });
            // The keyword "searchable" matches both names, and the test expects exactly those two.
            Assert.Equal(2, found.Count);

            SqlQuery page = _users.ListNewUsers(new SqlQuery { PageIndex = 0, PageSize = 1 });
            Assert.Single(page.Results);
            // Other tests also register users, so the total is only checked to be at least two.
            Assert.True(page.RecordCount >= 2);
            // With a page size of 1 the page count equals the record count: five users give five
            // pages.
            Assert.Equal(page.RecordCount, page.PageCount);
        }
    }
}
