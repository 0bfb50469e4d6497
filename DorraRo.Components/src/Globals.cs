/*
 * Static access points for a forum web application. They build URL and physical paths from the
 * current request and BoardConfiguration.GetConfig(), read the client IP, return fixed version
 * text and the system configuration object, and generate random verification codes. SkinPath and
 * DownLoadFilesPath build on Path, UploadFilesPath builds on Physical, and Path builds on
 * ApplicationPath plus the configured FilesPath. A change to root handling therefore spreads to
 * all of these. Physical, ApplicationPath and the members built on them read HttpContext.Current.
 */
using System;
using System.Web;
using System.IO;
using Microsoft.Win32;
using System.Management;

using DorraRo.Components.Utility;


namespace DorraRo.Components
{
	/// <summary>
	/// 全局静态类和方法
	/// </summary>
	public class Globals
	{
		#region constructor

		public Globals()
		{
		}

		#endregion

		#region 返回web路径相关属性

		/// <summary>
		/// 获取该论坛的皮肤存放的http路径 (相对路径　／开头)
		/// </summary>
		public static string SkinPath
		{
			get 
			{
				// With application "/bbs" and FilesPath "/forum" this gives "/bbs/forum/Themes/"
				// followed by the configured skin name.
				return Path + "/Themes/" + SysConfig().DefaultSkinName;
			}
		} 

		/// <summary>
		/// 获取上传到的文件的存放目录  (物理路径 c:\images\)
		/// </summary>
		public static string UploadFilesPath
		{
			get
			{
				// The configured upload folder is appended as stored, without converting its
				// separators.
				return Physical + BoardConfiguration.GetConfig().UploadFilesPath;
			}
		} 
		/// <summary>
		/// 获取上传文件的下载路径 (相对路径)
		/// </summary>
		public static string DownLoadFilesPath
		{
			get
			{
				return Path + "/" + BoardConfiguration.GetConfig().UploadFilesPath;
			}
		}

		/// <summary>
		/// 获取站点网站所有文件存放的物理路径(物理路径 c:\images\)
		/// </summary>
		public static string Physical
		{
			get 
			{
				// The trailing separator is trimmed before FilesPath is appended, with its "/"
				// turned into the platform separator. On Windows, "C:\site\" and "/forum" give
				// "C:\site\forum".
				return (System.Web.HttpContext.Current.Request.PhysicalApplicationPath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + BoardConfiguration.GetConfig().FilesPath.Replace('/',System.IO.Path.DirectorySeparatorChar);
			}
		} 

		/// <summary>
		/// 获取当当前文件的相对路径(包括apppath)
		/// </summary>
		public static string Path
		{
			get
			{
				try
				{
					// A root FilesPath of "/" maps to ApplicationPath alone, which avoids a
					// doubled slash. Any exception, for example from missing configuration or
					// request data, yields "".
					if (BoardConfiguration.GetConfig().FilesPath == "/")
						return ApplicationPath;
					else
						return ApplicationPath + BoardConfiguration.GetConfig().FilesPath;
				}
				catch 
				{
					return "";
				}
			}
		} 

		/// <summary>
		/// 获取所有论坛文件在网站的以根目录为开始的相对路径
		/// </summary>
		public static string FilesPath
		{
			get
			{
				try
				{
					// Applies the same root rule as Path but leaves out the application path.
					if (BoardConfiguration.GetConfig().FilesPath == "/")
						return "";
					else
						return BoardConfiguration.GetConfig().FilesPath;
				}
				catch 
				{
					return "";
				}
			}
		} 

		public static string ApplicationPath
		{
			get{
				string ApplicationPath = System.Web.HttpContext.Current.Request.ApplicationPath;
				// The root application "/" becomes "", so callers can prefix paths that already
				// start with "/".
				if (ApplicationPath == "/")
					return String.Empty;
				else
					return ApplicationPath;
			}
		}
		/// <summary>
		/// 获取用户IP地址
		/// </summary>
		public static string IPAddress
		{
			get
			{
				string IP;
				HttpRequest request = DorraRo.Components.BoardContext.Current.Context.Request;
				// The forwarded header is tried first, then REMOTE_ADDR, then UserHostAddress. The
				// header is returned as received, so it may hold several comma-separated
				// addresses.
				if (String.IsNullOrEmpty(request.ServerVariables["HTTP_X_FORWARDED_FOR"]))
					IP = request.ServerVariables["REMOTE_ADDR"];
				else
					IP = request.ServerVariables["HTTP_X_FORWARDED_FOR"];

				if (IP == null || IP == "")
					IP = request.UserHostAddress;
				return IP;

			}
		}
		#endregion

		#region 返回当前版本信息

		/// <summary>
		/// 获取版本
		/// </summary>
		public static string Version 
		{
			get 
			{
				return "<a href='http://www.forum.example' target='_blank'><b>DorraRo.Net</b>&nbsp;<b class='Version'>Version 2.0</b></a>" ;
			}
		}

		/// <summary>
		/// 获取授权版本标识
		/// </summary>
		public static string LicensePro 
		{
			get 
			{
				return "LVB20ADV";
			}
		} 
		/// <summary>
		/// 获取版权信息
		/// </summary>
		public static string Copyright 
		{
			get 
			{
				return "2004-2006 <a href='http://www.forum.example' target='_blank'>DorraRo.Net</a>";
			}
		} 

		#endregion

		#region 获取系统配置对象 -> SysConfig SysConfig();
		/// <summary>
		/// 返回当前配置的对象
		/// </summary>
		/// <returns></returns>
		public static SysConfig SysConfig()
		{
			// The configuration object that Formatter and SkinPath read their settings from.
			return SysConfigs.SysConfigData();
		}

		#endregion

		#region 生成随机验证码
		/// <summary>
		/// 生成随机验证码 ， 大写字母加数字
		/// </summary>
		/// <param name="Length">验证码长度</param>
		/// <returns></returns>
		public static string GetRandomCode(int Length)
		{
			// Produces a code of exactly Length characters, using digits and upper-case letters
			// only.
			return GetRandomCode(Length, Length, false, true, true, false);
		}

		/// <summary>
		/// 生成随机验证码
		/// </summary>
		/// <param name="MinimumLength">验证码最小长度</param>
		/// <param name="MaximumLength">验证码最大长度</param>
		/// <param name="includeSpecial">验证码中是否可含有特殊字符,
		/// 特殊字符只包括 ! @ # $ % ^ &amp; ( ) { } [ ] &lt; &gt; . , / | ? : ; - _ ~ + = "</param>
		/// <param name="includeNumber">验证码中是否可含有数字</param>
		/// <param name="includeUpper">验证码中是否可含有大写字母</param>
		/// <param name="includeLower">验证码中是否可含有小写字母</param>
		/// <returns></returns>
		public static string GetRandomCode(int MinimumLength ,int MaximumLength ,bool includeSpecial ,bool includeNumber ,bool includeUpper ,bool includeLower)
		{
			// Passes the character sets and the length range to RandomCode, whose Create builds
			// the code.
			RandomCode rndCode = new RandomCode(includeSpecial,includeNumber,includeUpper,includeLower);
			rndCode.MinimumLength = MinimumLength;
			rndCode.MaximumLength = MaximumLength;
			return rndCode.Create();
		}

		#endregion


	}
}
