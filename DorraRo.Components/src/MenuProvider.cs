/*
 * Loads the menu items listed under one named node of Menu.Config and caches them under a key
 * built from that node name.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Caching;
using System.Xml;


namespace DorraRo.Components
{
	/// <summary>
	/// Summary description for MenuProvider.
	/// </summary>
	public class MenuProvider
	{
		public MenuProvider()
		{
		
		}

		/// <summary>
		/// On a cache miss, reads Globals.Physical + "Menu.Config" and wraps each MenuItem element
		/// under DivLayerMenu/NodeName in a MenuItem. The list is cached with a file dependency, so
		/// editing the file evicts it; it never expires by time. Each call returns a new array
		/// copied from the cached list.
		/// </summary>
		public static MenuItem[] XmlConfig(string NodeName)
		{
			string XmlNodeName = "Menu_Config_"+NodeName;
			if(HttpRuntime.Cache[XmlNodeName] == null)
			{			
				#region Read the Menu.Config and Cache it	

				string configFile = Globals.Physical + "Menu.Config";
				CacheDependency menuConfigDependency = new CacheDependency(configFile);
				ArrayList al =  new ArrayList();	
				XmlDocument doc = new XmlDocument();				
				// With XmlResolver set to null, the loader does not fetch external DTDs or
				// entities while reading the file.
				doc.XmlResolver = null;
				doc.Load(configFile);
				XmlNodeList xnl = doc.SelectNodes("DivLayerMenu/" + NodeName + "/MenuItem");
				foreach(XmlNode xn in xnl)
				{
					if(xn.NodeType == XmlNodeType.Comment)
						continue;					
					al.Add(new MenuItem(xn));
				}		
				HttpRuntime.Cache.Insert(XmlNodeName,al,menuConfigDependency, DateTime.MaxValue, TimeSpan.Zero);
				return (MenuItem[])(al.ToArray(typeof(MenuItem)));
				#endregion	
			}
			else
			{
				return (MenuItem[])(((ArrayList)HttpRuntime.Cache[XmlNodeName]).ToArray(typeof(MenuItem)));
			}	
			
		}
		

	}
}
