/*
 * Keeps one SiteContext per HTTP request in HttpContext.Items and resolves the current user
 * lazily. Resolution checks the temporary cache under a global key first. It then reads the user
 * cookie and looks the user up through IUserManager from the IoC container, falling back to a
 * guest whose id comes from the guest cookie or a new Guid. SaveUserToCookie writes a 30-minute
 * user or guest cookie, and ClearUserCookie drops both cookies and turns the context back into a
 * guest.
 */
using System;
using System.Web;
using Castle.MonoRail.Framework;
using SiteAPI.Model;
using SiteAPI.Security;
using SiteAPI.Helper;

namespace SiteAPI
{
    public class SiteContext
    {
        public readonly static string ContextStoreKey = "SiteContextStoreKey";

        private User _user;
        /// <summary>
        /// With no HTTP request, each call builds a new Guest with a new random AnonyUserId, so two
        /// calls never share an id.
        /// </summary>
        public static User CurrentUser
        {
            get
            {
                SiteContext context = Current;
                if (context == null)
                {
                    User anonyUser = new User();
                    anonyUser.UserName = "Guest";
                    anonyUser.AnonyUserId = Guid.NewGuid();

                    return anonyUser;
                }

                return context.User;
            }
        }

        /// <summary>
        /// Returns null outside a request; inside one, the instance is created on first access and
        /// stored in Items, so all later calls in that request share it and its cached User.
        /// </summary>
        public static SiteContext Current
        {
            get
            {
                HttpContext httpContext = HttpContext.Current;
                if (httpContext == null)
                {
                    return null;
                }

                SiteContext siteContext = httpContext.Items[ContextStoreKey] as SiteContext;
                if (siteContext == null)
                {
                    httpContext.Items[ContextStoreKey] = new SiteContext();
                    siteContext = httpContext.Items[ContextStoreKey] as SiteContext;
                }

                return siteContext;
            }
        }

        public HttpContext RequestHttpContext
        {
            get { return HttpContext.Current; }
        }
        /// <summary>
        /// Goes through RailsContext, so it depends on a MonoRail engine context being available.
        /// </summary>
        public IServerUtility Server
        {
            get { return this.RailsContext.Server; }
        }

        private IRailsEngineContext railsContext;
        /// <summary>
        /// Captured from ProcessEngine.CurrentContext on first access and then reused for the life
        /// of this per-request instance.
        /// </summary>
        public IRailsEngineContext RailsContext
        {
            get
            {
                if (this.railsContext == null)
                {
                    this.railsContext = Castle.MonoRail.Framework.ProcessEngine.CurrentContext;
                }

                return this.railsContext;
            }
        }

        /// <summary>
        /// 获取应用程序根目录
        /// </summary>
        public String RequestApplicationRoot
        {
            get {
                // Unlike Current, this does not check HttpContext.Current for null before using
                // it.
                return HttpContext.Current.Request.ApplicationPath;
            }
        }

        /// <summary>
        /// The first read runs GetUserFromRequest and keeps the result in _user; the setter
        /// replaces that value for the rest of the request.
        /// </summary>
        public User User
        {
            get
            {
                if (_user == null)
                {
                    _user = GetUserFromRequest();
                }
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        private User GetUserFromRequest()
        {
            // Global("CurrentUser") gives the cache key "SiteGlobal_CurrentUser".
            string userKey = SiteGlobalKey.Global("CurrentUser");
            User user = SiteCache.GetTemp(userKey) as User;

            if (user != null)
            {
                return user;
            }

            UserCookie userCookie = SiteCookieHelper.LoadUserCookie();

            if (userCookie == null)
            {
                user = GetGuestFromRequest();
            }
            else
            {
                // The user manager is resolved only when a user cookie is present.
                IUserManager userManager = IocContainer.Instance.Resolve(typeof(IUserManager)) as IUserManager;
                // If the cookie is marked as neither an email login nor a username login, user
                // stays null and the code falls through to the guest branch below.
                if (userCookie.IsLoginByEmail)
                {
                    user = userManager.GetUserByEmail(userCookie.LoginKey);
                }
                else if (userCookie.IsLoginByUserName)
                {
                    user = userManager.GetUserByUsername(userCookie.LoginKey);
                }

                if (user == null)
                {
                    // A cookie that names no existing user is cleared before a guest is built.
                    SiteCookieHelper.ClearUserCookie();
                    user = GetGuestFromRequest();
                }
            }

            // Guests are cached too, so a later lookup that hits this key returns the same guest
            // and AnonyUserId.
            SiteCache.SetTemp(userKey, user);

            return user;
        }

        private User GetGuestFromRequest()
        {
            User guest = new User();

            // Log as guest
            guest.UserName = "Guest";
            GuestCookie guestCookie = SiteCookieHelper.LoadGuestCookie();
            Guid guestId;
            // A cookie whose id is not a Guid is taken for no cookie.
            if (guestCookie != null && Guid.TryParse(guestCookie.ID, out guestId))
            {
                guest.AnonyUserId = guestId;
            }
            else
            {
                guest.AnonyUserId = Guid.NewGuid();
            }

            return guest;
        }

        public void LoadUserFromCookie()
        {
            // Reading User is enough to run the cache and cookie resolution; the local variable is
            // not used.
            User user = this.User;
        }

        public void SaveUserToCookie(bool force)
        {
            User user = this.User;

            if (user.IsUser)
            {
                UserCookie userCookie = SiteCookieHelper.LoadUserCookie();
                if (!force && userCookie != null)
                {
                    // Without force, an existing cookie is kept unless IsExpire reports it expired
                    // as of ten minutes from now, so a recent cookie is not rewritten on every
                    // call.
                    if (!SiteCookieHelper.IsExpire(userCookie, DateTime.Now.AddMinutes(10)))
                    {
                        return;
                    }
                }

                // Save User in Cookie
                userCookie = new UserCookie();
                // Always saved as a username login, whatever login type the user first used.
                userCookie.LoginKey = user.UserName;
                userCookie.LoginType = UserCookie.UserNameLogin;
                userCookie.Expiration = DateTime.Now.AddMinutes(30);
                SiteCookieHelper.AddToCookie(userCookie, UserCookie.CookieStoreName);
                // Clear Guest Cookie if user use this computer to login
                SiteCookieHelper.ClearGuestCookie();
            }
            else
            {
                GuestCookie guestCookie = SiteCookieHelper.LoadGuestCookie();
                if (!force && guestCookie != null)
                {
                    if (!SiteCookieHelper.IsExpire(guestCookie, DateTime.Now.AddMinutes(10)))
                    {
                        return;
                    }
                }

                // Save Guest in Cookie
                guestCookie = new GuestCookie();
                // Storing AnonyUserId lets GetGuestFromRequest restore the same guest id on the
                // next request.
                guestCookie.ID = user.AnonyUserId.ToString();
                guestCookie.Expiration = DateTime.Now.AddMinutes(30);
                SiteCookieHelper.AddToCookie(guestCookie, GuestCookie.CookieStoreName);
            }
        }

        public void ClearUserCookie()
        {
            SiteCookieHelper.ClearUserCookie();
            SiteCookieHelper.ClearGuestCookie();

            // Only this context's User is replaced with a fresh guest.
            this.User = GetGuestFromRequest();
        }
    }
}
