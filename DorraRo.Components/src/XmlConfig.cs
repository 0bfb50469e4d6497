/*
 * Reads the URL rewriting rules from SetURL.Config under the physical root, keeps them in the
 * HttpRuntime cache, and returns them as a RewriterRule array.
 */
using System;
using System.Collections;
using System.Xml;
using System.Web;
using System.Web.Caching;

namespace DorraRo.Components
{
	/// <summary>
	/// 写入XmlConfig的相关类
	/// </summary>
	public class XmlConfig
	{
		/// <summary>
		/// 初始化XmlConfig
		/// </summary>
		public XmlConfig()
		{   
		}

		/// <summary>
		/// 设置文件
		/// </summary>
		/// <returns>读出的设置</returns>
		public static RewriterRule[] Config()
		{
			string key = "SetURL_Config";
			if (HttpRuntime.Cache[key] == null)
			{
				string path = Globals.Physical + "SetURL.Config";
				CacheDependency cd = new CacheDependency(path);
				ArrayList al = new ArrayList();
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(path);
				foreach (XmlNode node in doc.SelectNodes("RewriterConfig/Rules/RewriterRule"))
				{
					if (node.NodeType != XmlNodeType.Comment)
						al.Add(new RewriterRule(node));
				}
				// The file dependency evicts the cached list when SetURL.Config changes, and
				// DateTime.MaxValue sets no time expiry, so edits are picked up without a restart.
				HttpRuntime.Cache.Insert(key, al, cd, DateTime.MaxValue, TimeSpan.Zero);
			}
            
			return (RewriterRule[])(((ArrayList)HttpRuntime.Cache[key]).ToArray(typeof(RewriterRule)));
		}
	}
}
