/*
 * JSON controller for the Json area that assigns the injected IRoleManager to the inherited
 * Manager property.
 */
using SiteAPI.Json;
using SiteAPI.Security;


namespace GalviVex.Controllers.Json
{
    [Castle.MonoRail.Framework.ControllerDetails("Role", Area = "Json")]
    public class Role : JsonRemoteController
    {
        public Role(IRoleManager manager)
        {
            
            this.Manager = manager;
        }

        
    }
}
