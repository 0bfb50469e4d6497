using System;
using System.Web;

namespace DorraRo.Components 		
{
	/// <summary>
	/// URL重写的辅助类
	/// </summary>
	/// <example>
	///	Response.Write(RewriterUtils.ResolveUrl("/Application", "~/image.gif"));
	/// // OR
	/// RewriterUtils.RewriteUrl(Context, "image.gif.aspx");
	/// </example>
	class RewriterUtils
	{
		internal static void RewriteUrl(HttpContext context, string sendToUrl)
		{
			string x;
			string y;
			RewriteUrl(context, sendToUrl, out x, out y);
		}

		/// <summary>
		/// 重写指向URL
		/// </summary>
		/// <param name="context">Context对象</param>
		/// <param name="sendToUrl">指向的URL</param>
		/// <param name="sendToUrlLessQString">不带参数的URL</param>
		/// <param name="filePath">物理路径</param>
		internal static void RewriteUrl(HttpContext context, string sendToUrl, out string sendToUrlLessQString, out string filePath)
		{
			// The incoming query string is appended to the target, joined with & when the target
			// already has parameters, so both sets reach the rewritten page.
			if (context.Request.QueryString.Count > 0)
			{
				if (sendToUrl.IndexOf('?') != -1)
					sendToUrl = sendToUrl + "&" + context.Request.QueryString.ToString();
				else
					sendToUrl = sendToUrl + "?" + context.Request.QueryString.ToString();
			}

			string queryString = string.Empty;
			sendToUrlLessQString = sendToUrl;

			// The test is greater than zero, so a target starting with ? keeps the whole string as
			// the path and passes an empty query string.
			if (sendToUrl.IndexOf('?') > 0)
			{
				sendToUrlLessQString = sendToUrl.Substring(0, sendToUrl.IndexOf('?'));
				queryString = sendToUrl.Substring(sendToUrl.IndexOf('?') + 1);
			}
            
			filePath = string.Empty;
			filePath = context.Server.MapPath(sendToUrlLessQString);
			context.RewritePath(sendToUrlLessQString, string.Empty, queryString);
		}
		
		/// <summary>
		/// 解析URL，把应用程序路径换成绝对URL
		/// </summary>
		/// <param name="appPath">应用程序路径</param>
		/// <param name="url">原始URL</param>
		/// <returns>解析后的URL</returns>
		internal static string ResolveUrl(string appPath, string url)
		{
			// Only a leading ~ is replaced. The appPath length check avoids a double slash:
			// "~/a.gif" gives "/a.gif" under "/" and "/App/a.gif" under "/App".
			if (url.Length == 0 || url[0] != '~')
				return url;		// there is no ~ in the first character position, just return the url
			else
			{
				if (url.Length == 1)
					return appPath;  // there is just the ~ in the URL, return the appPath
				if (url[1] == '/' || url[1] == '\\')  
				{
					// url looks like ~/ or ~\
					if (appPath.Length > 1) 
						return appPath + "/" + url.Substring(2);
					else
						return "/" + url.Substring(2);
				}
				else
				{
					// url looks like ~something
					if (appPath.Length > 1)
						return appPath + "/" + url.Substring(1);
					else
						return appPath + url.Substring(1);
				}
			}
		}
	}
}
