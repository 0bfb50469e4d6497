/*
 * JSON login controller that sets Manager to itself, so its own public methods are what it
 * exposes. Each login method calls IUserManager's login with the credentials, loads that user and
 * puts it on SiteContext.Current. It then saves the user to a cookie, passing true. Logout clears
 * the cookie, and GetCurrentUser returns the context's user.
 */
using SiteAPI;
using SiteAPI.Json;
using SiteAPI.Security;
using SiteAPI.Model;
using Castle.MonoRail.Framework;


namespace GalviVex.Controllers.Json
{
    [Castle.MonoRail.Framework.ControllerDetails("Login", Area = "Json")]
    public class Login:JsonRemoteController
    {
        private IUserManager _userManager = null;
        public Login(IUserManager manager)
        {
            _userManager = manager;
            // Setting Manager to this makes the controller its own manager, unlike the other JSON
            // controllers.
            this.Manager = this;
        }


        public SiteAPI.Model.User LoginByEmail(string email, string password)
        {
            // The login call's return value is not read. The user is then fetched again by email.
            _userManager.LoginUserByEmail(email,password);
            SiteAPI.Model.User u = _userManager.GetUserByEmail(email);

            SiteContext.Current.User = u;
            SiteContext.Current.SaveUserToCookie(true);

            return u;
            
        }



        public SiteAPI.Model.User LoginByName(string name, string password)
        {
        
            _userManager.LoginUserByUsername(name,password);
            SiteAPI.Model.User u = _userManager.GetUserByUsername(name);

            SiteContext.Current.User = u;
            SiteContext.Current.SaveUserToCookie(true);

            return u;

        }


        public SiteAPI.Model.User Logout()
        {
            SiteContext.Current.ClearUserCookie();
            // Only the cookie is cleared, and SiteContext.Current.User is returned as it stands.
            return SiteContext .Current .User;
        }

        public SiteAPI.Model.User GetCurrentUser()
        {
            return SiteContext.Current.User;
        }
    }
}
