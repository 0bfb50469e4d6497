/*
 * Keeps a small user or guest identity in an encrypted forms-authentication cookie and reads it
 * back. UserCookie and GuestCookie hold a key, a data string, a persistence flag and an expiry
 * time behind ITicketCookie. BuildTicket turns one of these into a FormsAuthenticationTicket, and
 * AddTicketInCookie encrypts it into the response cookie. Going the other way,
 * LoadTicketFromCookie decrypts the request cookie and drops missing, empty, unreadable or expired
 * tickets, then ParseTicket builds a new object of the requested type from the ticket.
 * LoadUserCookie and LoadGuestCookie check SiteCache's temporary store first, so repeated loads
 * with the same key can reuse one object.
 */
using System;
using System.Web;
using System.Web.Security;

namespace SiteAPI.Helper
{
    /// <summary>
    /// Stores the login identifier in Key and the login method in Data, so both travel in the
    /// ticket's name and user-data fields.
    /// </summary>
    public class UserCookie : ITicketCookie
    {
        /// <summary>
        /// These values are compared against Data to tell how the user logged in. A fresh object
        /// has an empty Data, so it matches none of them.
        /// </summary>
        public static readonly string EmailLogin = "Email";
        public static readonly string UserNameLogin = "UserName";
        public static readonly string CardNumberLogin = "CardNumber";
        private string key;
        private string data = string.Empty;
        private bool isPersistent;
        System.DateTime expiration;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
        public bool IsPersistent
        {
            get { return isPersistent; }
            set { isPersistent = value; }
        }
        public System.DateTime Expiration
        {
            get { return expiration; }
            set { expiration = value; }
        }
        public bool IsUser
        {
            get { return true; }
        }
        public static string CookieStoreName
        {
            get { return "UserCookie"; }
        }
        #region Props
        public string LoginKey
        { 
            get
            { return Key; }
            set
            { Key = value; }
        }
        public string LoginType
        { 
            get
            { return Data; }
            set
            { Data = value; }
        }
        public bool IsLoginByEmail
        {
            get
            { return LoginType == EmailLogin; }
        }
        
        public bool IsLoginByUserName
        {
            get
            { return LoginType == UserNameLogin; }
        }
        public bool IsLoginByCardNumber
        {
            get
            { return LoginType == CardNumberLogin; }
        }
        #endregion

    }

    /// <summary>
    /// Keeps only an identifier, held in Key and exposed as ID. IsUser is false, which tells it
    /// apart from UserCookie through the shared interface.
    /// </summary>
    public class GuestCookie : ITicketCookie
    {
        private string key;
        private string data = string.Empty;
        private bool isPersistent;
        System.DateTime expiration;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
        public bool IsPersistent
        {
            get { return isPersistent; }
            set { isPersistent = value; }
        }
        public System.DateTime Expiration
        {
            get { return expiration; }
            set { expiration = value; }
        }
        public bool IsUser
        {
            get { return false; }
        }
        public static string CookieStoreName
        {
            get { return "GuestCookie"; }
        }
        #region Props
        public string ID
        {
            get
            { return Key; }
            set
            { Key = value; }
        }
        #endregion

    }

    public class SiteCookieHelper
    {
        /// <summary>
        /// Returns true only when refTime is strictly later than Expiration. A refTime equal to the
        /// expiry counts as not expired.
        /// </summary>
        static public bool IsExpire(ITicketCookie cookie, DateTime refTime)
        {
            return DateTime.Compare(refTime, cookie.Expiration) > 0;
        }
        
        /// <summary>
        /// The cache key combines the store name with cookieKey, so user and guest entries never
        /// collide even under the same cookie name. When nothing is found, a null result is stored
        /// as well, and the next call still finds null and reads the cookie again.
        /// </summary>
        static public UserCookie LoadUserCookie(string cookieKey)
        {
            string cookieCacheKey = SiteGlobalKey.Sites(UserCookie.CookieStoreName, cookieKey);
            UserCookie currentCookie = SiteCache.GetTemp(cookieCacheKey) as UserCookie;
            if(currentCookie == null)
            {
                currentCookie = LoadFromCookie(cookieKey, typeof(UserCookie)) as UserCookie;
                SiteCache.SetTemp(cookieCacheKey, currentCookie);
            }
            return currentCookie;
        }

        /// <summary>
        /// Uses the store name "UserCookie" as the browser cookie name too.
        /// </summary>
        static public UserCookie LoadUserCookie()
        {
            return LoadUserCookie(UserCookie.CookieStoreName);
        }

        static public GuestCookie LoadGuestCookie(string cookieKey)
        {
            string cookieCacheKey = SiteGlobalKey.Sites(GuestCookie.CookieStoreName, cookieKey);
            GuestCookie currentCookie = SiteCache.GetTemp(cookieCacheKey) as GuestCookie;
            if (currentCookie == null)
            {
                currentCookie = LoadFromCookie(cookieKey, typeof(GuestCookie)) as GuestCookie;
                SiteCache.SetTemp(cookieCacheKey, currentCookie);
            }
            return currentCookie;
        }

        /// <summary>
        /// Uses the store name "GuestCookie" as the browser cookie name too.
        /// </summary>
        static public GuestCookie LoadGuestCookie()
        {
            return LoadGuestCookie(GuestCookie.CookieStoreName);
        }

        static public void AddToCookie(ITicketCookie tcookie, string cookieKey)
        {
            AddToCookie(tcookie, cookieKey, HttpContext.Current);
        }

        /// <summary>
        /// Writes to the response of the given context, so it can be used where HttpContext.Current
        /// is not the right request.
        /// </summary>
        static public void AddToCookie(ITicketCookie tcookie, string cookieKey, HttpContext context)
        {
            FormsAuthenticationTicket ticket = BuildTicket(tcookie);
            AddTicketInCookie(ticket, cookieKey, context);
        }
        static public ITicketCookie LoadFromCookie(string cookieKey, Type cookieType)
        {
            return LoadFromCookie(cookieKey, cookieType, HttpContext.Current);
        }

        static public ITicketCookie LoadFromCookie(string cookieKey, Type cookieType, HttpContext context)
        {
            FormsAuthenticationTicket ticket = LoadTicketFromCookie(cookieKey, context);
            if (ticket == null)
            {
                return null;
            }
            else
            {
                ITicketCookie cookie = ParseTicket(ticket, cookieType);
                return (cookie);
            }
        }

        /// <summary>
        /// The encrypted ticket becomes the cookie value. The cookie's Expires comes from the
        /// ticket's expiration whatever IsPersistent says.
        /// </summary>
        static public void AddTicketInCookie(FormsAuthenticationTicket ticket, string cookieKey, HttpContext context)
        {
            //
            // Encrypt the ticket.
            //

            string encTicket = FormsAuthentication.Encrypt(ticket);

            //
            // Create the version of the cookie we are sending back to the client
            //
            context.Response.Cookies[cookieKey].Value = encTicket;
            // Path "/" makes the browser send the cookie for the whole site. ClearCookieByName
            // uses the same path so that it overwrites this same cookie.
            context.Response.Cookies[cookieKey].Path = "/";
            context.Response.Cookies[cookieKey].Expires = ticket.Expiration;
            
        }

        static public void ClearUserCookie()
        {
            ClearCookieByName(UserCookie.CookieStoreName);
        }
        static public void ClearGuestCookie()
        {
            ClearCookieByName(GuestCookie.CookieStoreName);
        }

        /// <summary>
        /// Deletes the cookie on the client by sending an empty value with an expiry one day in the
        /// past. Only the response is changed, so the current request still carries the old cookie.
        /// </summary>
        static public void ClearCookieByName(string cookieKey)
        {
            HttpContext context = HttpContext.Current;

            //
            // Create the version of the cookie we are sending back to the client
            //
            context.Response.Cookies[cookieKey].Value = null;
            context.Response.Cookies[cookieKey].Path = "/";
            context.Response.Cookies[cookieKey].Expires = System.DateTime.Now.AddDays(-1);
        }



        /// <summary>
        /// Returns null when the cookie is absent, empty, cannot be decrypted or holds an expired
        /// ticket.
        /// </summary>
        static public FormsAuthenticationTicket LoadTicketFromCookie(string cookieKey, HttpContext context)
        {
            //
            // Get the cookies.
            //
            if (context.Request.Cookies[cookieKey] == null)
            {
                return null;
            }

            string cookie = context.Request.Cookies[cookieKey].Value;
            // An empty value, such as one left by ClearCookieByName, counts as no cookie.
            if (cookie == "")
            {
                return null;
            }

            FormsAuthenticationTicket ticket = null;
            try
            {
                //
                // Now we have the encrypted ticket. We can try to decrypt it,
                // using the machine key and the internal algorithm.
                //
                ticket = FormsAuthentication.Decrypt(cookie);
            }
            catch (Exception)
            {
                //
                // If there's any problem with the cookie, just get rid of it.
                //
                ClearCookieByName(cookieKey);
            }

            // Only the returned ticket is dropped when it has expired. The cookie itself is left
            // in place, unlike the decrypt-failure path above.
            if (ticket != null && ticket.Expired)
            {
                ticket = null;
            }
            return (ticket);
        }

        /// <summary>
        /// Uses ticket version 1 and the current time as the issue time. Key, expiration,
        /// persistence and Data map one-to-one onto the ticket, and ParseTicket reverses this
        /// mapping.
        /// </summary>
        static public FormsAuthenticationTicket BuildTicket(ITicketCookie cookie)
        {
            //v1.1. If your ticket is greater than 4K, you should build your own ticket and cryptography service.
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(
                1,  //Version
                cookie.Key,  //TicketName
                System.DateTime.Now,  //Create Time.
                cookie.Expiration,  //Expiration time
                cookie.IsPersistent, //Persistent
                cookie.Data,  //UserData
                "/"  //path
                );
            return ticket;
        }

        /// <summary>
        /// cookieType needs a public parameterless constructor. A type that does not implement
        /// ITicketCookie gives null through the as-cast, and so does an expired ticket.
        /// </summary>
        static public ITicketCookie ParseTicket(FormsAuthenticationTicket ticket, Type cookieType)
        {
            ITicketCookie cookie = Activator.CreateInstance(cookieType) as ITicketCookie;
            if(cookie == null || ticket.Expired)
            {
                return null;
            }
            cookie.Key = ticket.Name;
            cookie.Data = ticket.UserData;
            cookie.IsPersistent = ticket.IsPersistent;
            cookie.Expiration = ticket.Expiration;
            return cookie;
        }
    }

}
