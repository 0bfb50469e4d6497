using System.Web;
using System.Xml;

namespace DorraRo.Components
{
	/// <summary>
	/// Summary description for MenuItem
	/// </summary>
	public class MenuItem
	{
		public MenuItem(){}
		/// <summary>
		/// ItemType and URL attributes are required; a missing one throws when the item is built.
		/// The text comes from the node's inner text.
		/// </summary>
		public MenuItem(XmlNode node) 
		{
			// 菜单项 可能是一个超链接 或者 一个图片链接
			ItemType =node.Attributes["ItemType"].Value ;
			URL=node.Attributes["URL"].Value ;
			Text=node.InnerText ;
		}

		// 菜单项的种类
		private string _ItemType;
		public string ItemType
		{
			get{return _ItemType;}
			set{_ItemType=value;}
		}

		// 要超链接到的地方
		private string _URL;
		public string URL
		{
			get{return _URL; }
			set{_URL=value;}
		}

		// 菜单项说明
		private string _Text;
		public string Text
		{
			get{return _Text;}
			set{_Text=value;}
		}

	}
}
