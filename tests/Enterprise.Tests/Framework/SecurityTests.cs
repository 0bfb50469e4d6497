/*
 * Tests the role and security-area managers resolved from the site fixture's container: roles are
 * created, renamed, bound to users, removed and deleted; a guest's roles are checked; and areas
 * that allow or deny roles guard IRoleManager calls. Each area test creates an area named after
 * the guarded call, such as "Role.Create" for CreateRole, and deletes it in finally, so later
 * tests in the shared "Site" collection are not guarded by it. The log manager is checked last.
 */
using System;
using System.Collections;
using System.Linq;
using SiteAPI;
using SiteAPI.Business;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Framework
{
    [Collection("Site")]
    public class SecurityTests
    {
        private readonly IRoleManager _roles;
        private readonly ISecurityAreaManager _areas;

        public SecurityTests(SiteFixture site)
        {
            _roles = site.Container.Resolve<IRoleManager>();
            _areas = site.Container.Resolve<ISecurityAreaManager>();
        }

        /// <summary>
        /// Builds an in-memory user with a new ID and a name; roles are bound to this object
        /// without registering it.
        /// </summary>
        private static User NewUser(string name)
        {
            User user = new User();
            user.UserId = Guid.NewGuid();
            user.UserName = name;
            return user;
        }

        [Fact]
        public void RolesAreCreatedRenamedBoundToAUserAndDeleted()
        {
            SiteFixture.BeginRequest(null);
            Role role = new Role();
            role.RoleName = "Editor";
            _roles.CreateRole(role);
            // CreateRole fills in the RoleId of the object it was given.
            Assert.NotEqual(Guid.Empty, role.RoleId);
            Assert.Contains(role, _roles.GetAllRoles().Cast<object>());

            role.RoleName = "Writer";
            _roles.UpdateRole(role);
            Assert.Equal("Writer", _roles.GetRoleByRoleId(role.RoleId).RoleName);

            User user = NewUser("writer1");
            _roles.BindRoleToUser(role, user);
            _roles.BindRoleToUser(_roles.GetRoleByRoleName("Member"), user);
            // The role is named "Writer" but "writer" matches, so the name check ignores case.
            Assert.True(_roles.IsUserHasRole(user, "writer"));
            // The user holds exactly two roles here: Writer and Member.
            Assert.Equal(2, _roles.GetAllRolesOfUser(user).Count);

            _roles.RemoveRoleFromUser(role, user);
            Assert.False(_roles.IsUserHasRole(user, "Writer"));

            // A role deleted while a user holds it is gone from the user's roles too.
            _roles.BindRoleToUser(role, user);
            Assert.True(_roles.IsUserHasRole(user, "Writer"));
            _roles.DeleteRole(role);
            Assert.False(_roles.IsUserHasRole(user, "Writer"));
            Assert.Null(_roles.GetRoleByRoleName("Writer"));
            Assert.DoesNotContain(role, _roles.GetAllRoles().Cast<object>());
        }

        [Fact]
        public void AGuestHasOnlyTheGuestRole()
        {
            // A user with only an anonymous ID gets one role, Guest.
            IList roles = _roles.GetAllRolesOfUser(new User { AnonyUserId = Guid.NewGuid() });

            Assert.Equal("Guest", ((Role)Assert.Single(roles.Cast<object>())).RoleName);
        }

        [Fact]
        public void AnAreaThatAllowsOnlyAdminRefusesAGuestAndLetsAnAdminThrough()
        {
            User admin = NewUser("areaAdmin");
            _roles.BindRoleToUser(_roles.GetRoleByRoleName("Admin"), admin);
            // The area is created while the admin is the current user.
            SiteFixture.BeginRequest(admin);
            SecurityArea area = new SecurityArea { Area = "Role.Create" };
            _areas.CreateArea(area);
            area = _areas.GetAreaByName("Role.Create");
            // true allows the role; passing false, as the next test does, denies it.
            _areas.AddRoleToArea(area, _roles.GetRoleByRoleName("Admin"), true);
            try
            {
                SiteFixture.BeginRequest(null);
                // As a guest, CreateRole throws the NoAuthority message and stores nothing.
                SiteException refused = Assert.Throws<SiteException>(() => _roles.CreateRole(new Role { RoleName = "ByGuest" }));
                Assert.Equal(SiteException.GetMessageOfExceptionType(SiteExceptionType.NoAuthority), refused.Message);
                Assert.Null(_roles.GetRoleByRoleName("ByGuest"));

                SiteFixture.BeginRequest(admin);
                _roles.CreateRole(new Role { RoleName = "ByAdmin" });
                Assert.NotNull(_roles.GetRoleByRoleName("ByAdmin"));
            }
            finally
            {
                // Deleting the area runs with the admin as the current user again.
                SiteFixture.BeginRequest(admin);
                _areas.DeleteArea(area);
            }
        }

        [Fact]
        public void ADeniedRoleIsRefusedEvenWhenAnotherRoleIsAllowed()
        {
            User user = NewUser("denied");
            _roles.BindRoleToUser(_roles.GetRoleByRoleName("Member"), user);
            _roles.BindRoleToUser(_roles.GetRoleByRoleName("Admin"), user);
            SiteFixture.BeginRequest(user);
            _areas.CreateArea(new SecurityArea { Area = "Role.Update" });
            SecurityArea area = _areas.GetAreaByName("Role.Update");
            _areas.AddRoleToArea(area, _roles.GetRoleByRoleName("Admin"), true);
            _areas.AddRoleToArea(area, _roles.GetRoleByRoleName("Member"), false);
            try
            {
                Assert.Single(_areas.GetAllRolesOfSecurity(area).DenyRoles.Cast<object>());
                // The user holds both Admin, which is allowed, and Member, which is denied, and is
                // still refused because a deny wins.
                Assert.Throws<SiteException>(() => _roles.UpdateRole(_roles.GetRoleByRoleName("Member")));
            }
            finally
            {
                _areas.DeleteArea(area);
            }
        }

        [Fact]
        public void TheLogListsWhatWasAdded()
        {
            // The log manager comes from IocContainer.Instance, not from the fixture's container.
            LogMananger log = IocContainer.Instance.Resolve<LogMananger>();
            log.Add(new Log { Message = "started", UserName = "tester" });

            // The test expects the entry it just added at index 0 of Select().
            Log first = (Log)log.Select()[0];
            Assert.Equal("started", first.Message);
            Assert.Equal("tester", first.UserName);
        }
    }
}
