/*
 * A single check that decides whether a SecurityContext grants authority.
 */
namespace SiteAPI.Security
{
    public interface ISecurityFilter
    {
        bool HasAuthority(SecurityContext context);
    }
}
