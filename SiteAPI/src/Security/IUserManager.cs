/*
 * Declares user account operations: creation with an invite string, updates, deletion, password
 * changes, login by email or username, lookups by id, email or username, existence checks, and
 * several user lists.
 */
using System;
using System.Collections.Generic;

using SiteAPI.Model;

namespace SiteAPI.Security
{
    public interface IUserManager
    {
        void CreateUser(User user, string inviteStr);

        void UpdateUserBaseOnly(User user);

        void UpdateUser(User user);

        void DeleteUser(User user);

        /// <summary>
        /// Takes the old password as well as the new one, while ResetUserPassword sets a new
        /// password without it.
        /// </summary>
        void ModifyUserPassword(User user, string password, string oldPassword);

        void ResetUserPassword(User user, string password);

        /// <summary>
        /// Returns nothing, so the result of a login is not passed back through the return value.
        /// </summary>
        void LoginUserByEmail(string email, string password);

        void LoginUserByUsername(string username, string password);

        User GetUserByUserId(Guid userId);

        User GetUserByEmail(string email);

        User GetUserByUsername(string username);

        bool ExistUserOfEmail(string email);

        bool ExistUserOfUsername(string username);

        /// <summary>
        /// Pages are selected by pageIndex and pageSize, and results come back as a non-generic
        /// IList.
        /// </summary>
        System.Collections.IList GetUsers(int pageIndex, int pageSize);

        System.Collections.IList GetLastActivityUsers();

        System.Collections.IList GetNewUsers();

        System.Collections.IList GetUsersInArea(Model.AreaSqlQuery query);

        System.Collections.IList SearchUsers(SqlQuery query);

        /// <summary>
        /// Takes a SqlQuery and returns a SqlQuery, unlike SearchUsers, which returns the matching
        /// users as a list.
        /// </summary>
        SqlQuery ListNewUsers(SqlQuery query);
    }
}
