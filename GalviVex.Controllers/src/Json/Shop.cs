/*
 * JSON controller for the Json area that assigns the injected IShopManager to the inherited
 * Manager property, with no actions of its own.
 */
using SiteAPI.Json;
using SiteAPI.Security;
using GalviVex.Models.Business;
using GalviVex.Models.Model;



namespace GalviVex.Controllers.Json
{
    [Castle.MonoRail.Framework.ControllerDetails("Shop", Area = "Json")]
    public class Shop:JsonRemoteController
    {
        public Shop(IShopManager manager)
        {
            
            this.Manager = manager;
        }
    }
}
