/*
 * JSON remote controller that assigns the injected IPloyManager to the inherited Manager property
 * and defines no actions of its own.
 */
using GalviVex.Models;
using GalviVex.Models.Model;
using GalviVex.Models.Business;

using SiteAPI.Json;

namespace GalviVex.Controllers.Json
{
    public class JsonPloyController : JsonRemoteController
    {
        public JsonPloyController(IPloyManager manager)
        {
            this.Manager = manager;
        }
    }
}
