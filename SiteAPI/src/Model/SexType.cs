/*
 * Two sex values, with Male stored as 1 and FeMale as 0.
 */
namespace SiteAPI.Model
{
    public enum SexType
    {
        Male = 1,
        FeMale = 0
    }
}
