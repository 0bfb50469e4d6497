/*
 * JSON remote controller that assigns the injected IBulletinManager to the inherited Manager
 * property and defines no actions of its own.
 */
using GalviVex.Models;
using GalviVex.Models.Model;
using GalviVex.Models.Business;

using SiteAPI.Json;

namespace GalviVex.Controllers.Json
{
    public class JsonBulletinController : JsonRemoteController
    {
        public JsonBulletinController(IBulletinManager manager)
        {
            this.Manager = manager;
        }
    }
}
