/*
 * Reads the platform, and the browser name with its version, from the current request's browser
 * capabilities.
 */
using System.Web;

namespace DorraRo.Controls
{
	/// <summary>
	/// 当前请求的客户端：操作系统和浏览器
	/// </summary>
	public class Client
	{
		private string _System;
		private string _Browser;

		private Client(HttpBrowserCapabilities browser)
		{
			_System = browser.Platform;
			_Browser = browser.Browser + " " + browser.Version;
		}

		/// <summary>
		/// 当前请求的客户端
		/// </summary>
		public static Client Current
		{
			get
			{
				// Each access builds a new Client and needs a current HTTP request, since
				// HttpContext.Current is null outside one.
				return new Client(HttpContext.Current.Request.Browser);
			}
		}

		/// <summary>
		/// 操作系统
		/// </summary>
		public string System
		{
			get { return _System; }
		}

		/// <summary>
		/// 浏览器及版本
		/// </summary>
		public string Browser
		{
			get { return _Browser; }
		}
	}
}
