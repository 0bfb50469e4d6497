/*
 * JSON controller for the Json area that assigns the injected IUserManager to the inherited
 * Manager property.
 */
using SiteAPI.Json;
using SiteAPI.Security;
using SiteAPI.Model;




namespace GalviVex.Controllers.Json
{
    [Castle.MonoRail.Framework.ControllerDetails("User", Area = "Json")]
    public class User : JsonRemoteController
    {
        public User(IUserManager manager)
        {
            this.Manager = manager;
        }

        
    }
}
