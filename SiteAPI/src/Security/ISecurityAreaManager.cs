/*
 * Declares management of security areas, each holding separate allow and deny role lists.
 */
using System.Collections.Generic;
using System.Collections;

namespace SiteAPI.Security
{
    public interface ISecurityAreaManager
    {
        IList GetAllAreas();

        void CreateArea(SecurityArea secArea);

        void UpdateArea(SecurityArea secArea);

        int DeleteArea(SecurityArea secArea);

        IList GetDenyRoles(SecurityArea secArea);

        IList GetAllowRoles(SecurityArea secArea);

        SecurityArea GetAreaByName(string name);

        /// <summary>
        /// Returns both lists together as a single RolesInSecurityInfo, instead of calling
        /// GetDenyRoles and GetAllowRoles separately.
        /// </summary>
        RolesInSecurityInfo GetAllRolesOfSecurity(SecurityArea secArea);

        /// <summary>
        /// The allow flag chooses the list: true targets the allow list and false the deny list,
        /// and RemoveRoleFromArea uses the same flag.
        /// </summary>
        void AddRoleToArea(SecurityArea secArea, Model.Role role, bool allow);

        void RemoveRoleFromArea(SecurityArea secArea, Model.Role role, bool allow);
    }
}
