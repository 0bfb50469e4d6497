/*
 * Holds appSettings key names and builds cache keys by joining parts with "_" after a "SiteGlobal"
 * or "Site" prefix. For example, Global("CurrentUser") gives "SiteGlobal_CurrentUser" and
 * Globals("a", "b") gives "SiteGlobal_a_b".
 */
namespace SiteAPI
{
    public class SiteGlobalKey
    {
        /// <summary>
        /// 网站注册码名称定义
        /// </summary>
        public readonly static string SettingSiteRootKey = "SiteAPI.SiteRoot";
        public readonly static string SettingSiteRegNameKey = "SiteAPI.SiteRegName";
        public readonly static string SettingSiteRegInfoKey = "SiteAPI.SiteRegInfo";
        public readonly static string RegInviteStringKey = "SiteAPI.RegInviteString";

        public readonly static string KeySeparator = "_";
        public readonly static string GlobalPre = "SiteGlobal";
        public readonly static string SitePre = "Site";

        public static string Global(string key)
        {
            return GlobalPre + KeySeparator + key;
        }

        /// <summary>
        /// Parts are joined first and then prefixed, so Sites("x", "y") gives "Site_x_y", and
        /// calling it with no parts gives "Site_".
        /// </summary>
        public static string Sites(params string[] keys)
        {
            return Site(string.Join(KeySeparator, keys));
        }

        public static string Globals(params string[] keys)
        {
            return Global(string.Join(KeySeparator, keys));
        }

        public static string Site(string key)
        {
            return SitePre + KeySeparator + key;
        }
    }
}
