/*
 * Loads the site settings, caching them for 2 hours, and applies three request gates built on
 * them: site closed or closed by hour, read-only by hour, and blocked client addresses. Each
 * update goes to the data provider and then drops the cache, so the next read reloads the
 * settings. The gates report a block by throwing BoardException rather than by returning a result.
 */
using System;
using System.Web;

namespace DorraRo.Components
{
    /// <summary>
    /// 系统设置处理
    /// </summary>
    public class SysConfigs
    {

        private static string cachekey = "SysConfig";

        public SysConfigs()
        {

        }

        #region SysConfigData

        public static SysConfig SysConfigData()
        {
            return GetSysConfigData(true);
        }
        public static SysConfig SysConfigData(bool IsCache)
        {
            return GetSysConfigData(IsCache);
        }


        private static SysConfig GetSysConfigData(bool IsCache)
        {
            if (IsCache)
            {
                if (HttpRuntime.Cache[cachekey] == null)
                    HttpRuntime.Cache.Insert(cachekey, DataProvider.Instance().GetSysConfigData(), null, DateTime.Now.AddHours(2), TimeSpan.Zero);

                return (SysConfig)HttpRuntime.Cache[cachekey];
            }
            else
                return DataProvider.Instance().GetSysConfigData();
        }



        /// <summary>
        /// 更新当日统计并清除缓存
        /// </summary>
        public static void SysConfigUpdate()
        {
            SysConfig sc = new SysConfig();
            sc.MaxOnlineDate = DateTime.Now;
            SysConfigUpdate(sc, true);
        }

        /// <summary>
        /// SysConfigUpdate
        /// </summary>
        /// <param name="sysConfig"></param>
        public static void SysConfigUpdate(SysConfig sysConfig)
        {
            SysConfigUpdate(sysConfig, false);
        }

        /// <summary>
        /// SysConfigUpdate
        /// </summary>
        /// <param name="sysConfig"></param>
        /// <param name="UpdateToday"></param>
        public static void SysConfigUpdate(SysConfig sysConfig, bool UpdateToday)
        {
            DataProvider dp = DataProvider.Instance();
            // The cache is cleared only after the provider call returns; if the call throws, the
            // cached settings stay.
            dp.UpdateSysConfig(sysConfig, UpdateToday);
            RemoveCache();
        }

        public static void RemoveCache()
        {
            HttpRuntime.Cache.Remove(cachekey);
        }

        #endregion

        #region CheckOpenTime

        public static void CheckOpenTime()
        {
            string url = HttpContext.Current.Request.RawUrl.ToLower();
            // Login and logout pages skip this gate, so they stay reachable while the site is
            // closed.
            if (url.EndsWith("login.aspx") || url.EndsWith("logout.aspx")) return;
            SysConfig sysconfig = SysConfigs.SysConfigData();
            if (sysconfig.IsOpen == false) throw new  BoardException(BoardExceptionType.SystemClose);
            if (sysconfig.Setting != "1") return;
            // Times holds one character per hour, with index 0 for midnight. Any length other than
            // 24 is treated as all zeros, so no hour blocks. With '1' at index 14, requests from
            // 14:00 to 14:59 throw StopOpenForTime.
            if (sysconfig.Times.Length != 24) sysconfig.Times = "000000000000000000000000";
            char[] x = sysconfig.Times.ToCharArray();
            if (x[DateTime.Now.Hour] == '1')
                throw new  BoardException(BoardExceptionType.StopOpenForTime);
        }
        public static void CheckReadOnly()
        {
            SysConfig sysconfig = SysConfigs.SysConfigData();
            // Setting holds a single value, so the hourly grid applies either as closure ('1') or
            // as read-only ('2'), never both at once; login pages are not exempt here.
            if (sysconfig.Setting != "2") return;
            if (sysconfig.Times.Length != 24) sysconfig.Times = "000000000000000000000000";
            char[] x = sysconfig.Times.ToCharArray();
            if (x[DateTime.Now.Hour] == '1')
                throw new BoardException(BoardExceptionType.ReadOnlyForTime);
        }

        public static void CheckIPLock()
        {
            string url = HttpContext.Current.Request.RawUrl.ToLower();
            if (url.EndsWith("login.aspx") || url.EndsWith("logout.aspx")) return;
            bool ok = false;
            string lip = SysConfigData().LockIP;
            string rip = Globals.IPAddress;
            // With no configured patterns, or no client address, the check is skipped.
            if (lip == string.Empty || lip.Trim() == "" || rip == "") return;
            string[] ips = lip.Split('|');
            string[] rips = rip.Split('.');
            int i = 0;

            // Only a four-part dotted client address is checked; any other form returns without
            // blocking.
            if (rips.Length != 4) return;
            for (i = 0; i < ips.Length; i++)
            {
                if (ips[i].Trim() != "")
                {
                    string[] tips = ips[i].Split('.');
                    if (tips.Length != 4) continue;
                    ok = true;

                    if (rips[0] != tips[0] && tips[0].IndexOf("*") == -1) ok = false;
                    if (rips[1] != tips[1] && tips[1].IndexOf("*") == -1) ok = false;
                    if (rips[2] != tips[2] && tips[2].IndexOf("*") == -1) ok = false;
                    if (rips[3] != tips[3] && tips[3].IndexOf("*") == -1) ok = false;
                    if (ok) throw new BoardException(BoardExceptionType.IPLocked);


                }
            }
            if (ok) throw new BoardException(BoardExceptionType.IPLocked);
        }
        #endregion

    }


}
