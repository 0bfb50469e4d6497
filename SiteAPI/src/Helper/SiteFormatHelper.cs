/*
 * Holds static utilities plus instance methods for MonoRail views (as an AbstractHelper). They
 * cover salted SHA1 password hashing, random salt creation, HTML-encoded joining, conversion
 * between dotted IPv4 text and a number, list joining, text truncation, user lookup through the
 * IoC container, and relative-time text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Castle.MonoRail.Framework.Helpers;
using System.Web.Security;

using SiteAPI.Model;
using SiteAPI.Security;

namespace SiteAPI.Helper
{
    /// <summary>
    /// 格式的Helper類
    /// </summary>
    public class SiteFormatHelper : AbstractHelper
    {
        /// <summary>
        /// A null password is hashed as empty. The salt is appended before hashing, so the same
        /// password and salt always give the same hex string, and the salt from CreateSalt must be
        /// kept to check a password later.
        /// </summary>
        public static string EncryptPassword(string password, string salt)
        {
            if (password == null)
            {
                password = string.Empty;
            }
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password + salt, "sha1");
        }

        /// <summary>
        /// Encodes each part on its own and joins them with three spaces. Null elements encode to
        /// empty text.
        /// </summary>
        public static string HtmlEncodeJoin(params string[] ss)
        {
            string[] encoded = new string[ss.Length];
            for (int i = 0; i < ss.Length; i++)
            {
                encoded[i] = System.Web.HttpUtility.HtmlEncode(ss[i]);
            }
            return string.Join("   ", encoded);
        }

        /// <summary>
        /// Eight random bytes from the cryptographic generator become a 12-character Base64 string.
        /// </summary>
        public static string CreateSalt()
        {
            System.Security.Cryptography.RNGCryptoServiceProvider provider = new System.Security.Cryptography.RNGCryptoServiceProvider();
            byte[] bytes = new byte[8];
            provider.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        //測試:
        //IpToLong("192.168.0.1") -> 3232235521
        static public long IpToLong(string ip)
        {
            string[] sBits = ip.Split('.');

            // The four dotted parts are weighted big-endian: 192*16777216 + 168*65536 + 0*256 + 1
            // = 3232235521. Nothing checks the parts, so fewer than four parts throws
            // IndexOutOfRangeException.
            return 16777216 * Convert.ToInt64(sBits[0])
                 + 65536 * Convert.ToInt64(sBits[1])
                 + 256 * Convert.ToInt64(sBits[2])
                 + Convert.ToInt64(sBits[3]);
        }
        //測試:
        //LongToIp(3232235521) -> "192.168.0.1"
        static public string LongToIp(long num)
        {
            long[] IntArray = new long[4] { 0, 0, 0, 0 };

            // Peels off the low byte three times into positions 3, 2 and 1. For 3232235521 that
            // gives 1, then 0, then 168, and the remaining 192 goes to position 0 without masking.
            for (int i = 3; i > 0; i--)
            {
                IntArray[i] = (num & 0xff);
                num >>= 8;
            }
            IntArray[0] = num;
            return String.Format("{0}.{1}.{2}.{3}", IntArray[0].ToString(), IntArray[1].ToString(),
            IntArray[2].ToString(), IntArray[3].ToString());
        }

        public string Long2Ip(long num)
        {
            return LongToIp(num);
        }

        public long Ip2Long(string ip)
        {
            return IpToLong(ip);
        }

        public string JoinList(System.Collections.IList list)
        {
            return JoinList(list, ",");
        }

        /// <summary>
        /// The separator goes only between items, so three items give "a,b,c". An empty list gives
        /// an empty string, and a null element throws on ToString.
        /// </summary>
        public string JoinList(System.Collections.IList list, string spaceText)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int maxIndex = list.Count - 1;
            if (maxIndex < 0)
            {
                return string.Empty;
            }
            for (int i = 0; i < maxIndex; i++)
            {
                sb.Append(list[i].ToString());
                sb.Append(spaceText);
            }
            sb.Append(list[maxIndex].ToString());
            return sb.ToString();
        }

        public bool Overturn(bool target)
        {
            return !target;
        }
        
        
        //暫停幾秒
        public void Sleep(int second)
        {
            // Converts seconds to milliseconds and blocks the current request thread.
            System.Threading.Thread.Sleep(second * 1000);
        }

        public SiteAPI.Model.User GetUserById(Guid userid)
        {
            // Resolves IUserManager from the container on every call instead of keeping a
            // reference.
            IUserManager userManager = IocContainer.Instance.Resolve(typeof(SiteAPI.Security.IUserManager)) as SiteAPI.Security.IUserManager;
            return userManager.GetUserByUserId(userid);
        }

        /// <summary>
        /// 截取字串：text是原始字串，count是截取長度
        /// </summary>
        public string SubStr(string text, int count)
        {
            if(text == null)
            {
                return string.Empty;
            }
            // Text shorter than count comes back unchanged. Text of exactly count characters still
            // gets "..." appended, so ("abc", 3) gives "abc...".
            if (text == string.Empty || text.Length < count)
            {
                return text;
            }
            return text.Substring(0, count) + "...";
        }

        /// <summary>
        /// 以文字表示相對時間
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public string GetRelativeTime(DateTime time)
        {
            //未來的時間不適合用相對來看
            if(DateTime.Compare(DateTime.Now, time) < 0)
            {
                return time.ToString("yyyy-MM-dd");
            }
            // Reports only the largest non-zero unit. A span of 1 day 5 hours gives the days text
            // with 1, and 3 minutes 40 seconds gives the minutes text with 3. Anything under one
            // second falls through to the fixed one-second text.
            TimeSpan timeDistant = DateTime.Now - time;
            int absTime = timeDistant.Days;
            if(absTime > 0)
            {
                return string.Format("{0}天前", absTime);
            }
            absTime = timeDistant.Hours;
            if(absTime > 0)
            {
                return string.Format("{0}小时前", absTime);
            }
            absTime = timeDistant.Minutes;
            if(absTime > 0)
            {
                return string.Format("{0}分钟前", absTime);
            }
            absTime = timeDistant.Seconds;
            if(absTime > 0)
            {
                return string.Format("{0}秒前", absTime);
            }
            return "1秒前";
        }
    }

    
}
