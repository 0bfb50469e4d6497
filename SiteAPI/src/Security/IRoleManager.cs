/*
 * Declares role management: creating, updating and deleting roles, finding them by id or name,
 * binding roles to users or removing them, and checking or counting a user's membership.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using SiteAPI.Model;

namespace SiteAPI.Security
{
    public interface IRoleManager
    {
        void CreateRole(Role role);

        void UpdateRole(Role role);

        void DeleteRole(Role role);

        IList GetAllRolesOfUser(User user);

        IList GetAllRoles();

        Role GetRoleByRoleId(Guid roleId);

        Role GetRoleByRoleName(string roleName);

        void BindRoleToUser(Role role, User user);

        void RemoveRoleFromUser(Role role, User user);

        /// <summary>
        /// The role is named by a string here, while the other membership methods take a Role
        /// object.
        /// </summary>
        bool IsUserHasRole(User user, string roleName);

        int CountUsersInRole(Role role);
    }
}
