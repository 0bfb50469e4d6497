/*
 * Res-area controller under the SiteContent layout with a parameterless constructor. IsHas and
 * Generate have empty bodies, so each only renders its view.
 */
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model;
using GalviVex.Models.Business;
using SiteAPI.Security ;
using SiteAPI;

namespace GalviVex.Controllers.Res
{
    [ControllerDetails("Create", Area = "Res"), Layout("SiteContent")]
    public class CreateController:SmartDispatcherController
    {

        public CreateController()
        {
        }

        public void IsHas()
        {
                        
        }

        public void Generate(string shopName)
        { 
            
        }

        

    
    }
    
}
