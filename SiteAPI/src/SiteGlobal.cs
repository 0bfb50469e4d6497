/*
 * Reads site settings from appSettings and checks site registration. NeedRegInvite is true only
 * when the invite string setting is present and not empty. HasReg compares a SHA1 hash built from
 * each of the host's IP addresses against the configured registration value.
 */
using System;
using System.Web;
using System.Net;
using System.Configuration;
using System.Web.UI;
using System.Web.Security;
using SiteAPI;

namespace SiteAPI
{

    public class SiteGlobal
    {
        public static string CurrentUserTheme
        {
            get
            {
                // The theme is fixed and does not depend on the user.
                return "default";
            }
        }
        public static string CurrentSiteRoot
        {
            get { return ConfigurationSettings.AppSettings[SiteGlobalKey.SettingSiteRootKey]; }
        }

        public static string CurrentRegInviteString
        {
            get { return ConfigurationSettings.AppSettings[SiteGlobalKey.RegInviteStringKey]; }
        }

        public static bool NeedRegInvite
        {
            // A setting that is missing or empty both mean no invite is needed.
            get {
                string inviteStr = SiteGlobal.CurrentRegInviteString;
                if (inviteStr == null || inviteStr == string.Empty)
                {
                    return false;
                }

                return true;
            }
        }

        public static bool HasReg()
        {
            //注册码名称
            string regName = ConfigurationSettings.AppSettings[SiteGlobalKey.SettingSiteRegNameKey];

            string siteRegInfo = ConfigurationSettings.AppSettings[SiteGlobalKey.SettingSiteRegInfoKey];

            String tempInfo = string.Empty;
            // Checks addresses in order and returns true on the first match; if none match, or the
            // host has no addresses, it returns false.
            foreach (IPAddress ipa in Dns.GetHostByName(Dns.GetHostName()).AddressList)
            {
                tempInfo = ipa.ToString();
                // An address a.b.c.d with name N becomes "a.b.c.d" followed by "aNbNcNd"; if the
                // name setting is missing, Replace with null just removes the dots.
                tempInfo += tempInfo.Replace(".", regName);
                tempInfo = FormsAuthentication.HashPasswordForStoringInConfigFile(tempInfo, "sha1");
                // HashPasswordForStoringInConfigFile returns uppercase hex, and == compares
                // case-sensitively, so the stored value must be uppercase too.
                if (tempInfo == siteRegInfo)
                {
                    return true;
                }
            }

            return false;

        }

        public SiteGlobal()
        {
        }
    }
}
