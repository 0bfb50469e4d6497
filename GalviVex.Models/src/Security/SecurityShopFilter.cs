/*
 * Decides whether an intercepted method call may proceed, based on the current user's roles. A
 * super admin is allowed every call. For a call named CreateShop, an admin is allowed, and any
 * other user is allowed only while the shop strategy's IsCanShopPublish is true. Every other
 * method name is allowed.
 */
using SiteAPI.Security;
using SiteAPI.Model;
using GalviVex.Models.Model;
using GalviVex.Models.Business;
using SiteAPI;

namespace GalviVex.Models.Security
{
    public class SecurityShopFilter : ISecurityFilter
    {
        private IRoleManager roleManager;
        private StrategyManager strategyManager;

        public SecurityShopFilter(IRoleManager rManager, StrategyManager sManager)
        {
            roleManager = rManager;
            strategyManager = sManager;
        }

        #region ISecurityFilter 成员

        public bool HasAuthority(SecurityContext context)
        {
            User user = SiteContext.CurrentUser;
            bool isSuperAdmin = roleManager.IsUserHasRole(user, Role.SuperAdminName);
            bool isAdmin = roleManager.IsUserHasRole(user, Role.AdminName);
            bool isMember = roleManager.IsUserHasRole(user, Role.MemberName);
            if (isSuperAdmin)
            { return true; }
            // Only the invoked method's name string is matched, so a method called CreateShop on
            // any intercepted type gets the same check.
            switch (context.CallContext.MethodInvocation.Method.Name)
            {
                case "CreateShop":
                    if (isAdmin) break;
                    // The strategy is fetched on each non-admin CreateShop call, so the current
                    // IsCanShopPublish value decides that call.
                    ShopStrategy shopStrategy = strategyManager.GetShopStrategy();
                    if (!shopStrategy.IsCanShopPublish)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

        #endregion
    }
}
