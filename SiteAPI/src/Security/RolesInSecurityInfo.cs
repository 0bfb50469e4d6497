/*
 * Pairs one area's allow and deny role lists, as built by
 * SecurityAreaManager.GetAllRolesOfSecurity. Both area filters read it and treat an empty allow
 * list as no restriction.
 */
using System.Collections.Generic;
using System.Collections;
using SiteAPI.Json;
using SiteAPI.Model;

namespace SiteAPI.Security
{
    public class RolesInSecurityInfo : IJsonEntity
    {
        private IList allowRoles;
        private IList denyRoles;

        public IList AllowRoles
        {
            set { allowRoles = value; }
            get { return allowRoles; }
        }

        public IList DenyRoles
        {
            set { denyRoles = value; }
            get { return denyRoles; }
        }
    }
}
