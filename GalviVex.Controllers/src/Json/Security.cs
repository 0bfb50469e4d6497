/*
 * JSON controller for the Json area that assigns the injected ISecurityAreaManager to the
 * inherited Manager property.
 */
using SiteAPI.Json;
using SiteAPI.Security;


namespace GalviVex.Controllers.Json
{
    [Castle.MonoRail.Framework.ControllerDetails("Security", Area = "Json")]
    public class Security : JsonRemoteController
    {
        public Security(ISecurityAreaManager manager)
        {
            
            this.Manager = manager;
        }

        
    }
}
