/*
 * Holds one board notice read from an XML node: the numeric id attribute plus the text of its
 * title and body children. The id is fixed after construction; title and body can still be
 * changed.
 */
using System.Xml;

namespace DorraRo.Components
{
	/// <summary>
	/// 论坛提示信息
	/// </summary>
	public class BoardMessage
	{
		private string title;
		private string body;
		private int messageID = -1;

		public BoardMessage(XmlNode node)
		{
			messageID = int.Parse(node.Attributes["id"].Value);
			title = node.SelectSingleNode("title").InnerText;
			body = node.SelectSingleNode("body").InnerText;
		}

		// 信息编号
		public int MessageID
		{
			get{return messageID;}
		}

		// 信息标题
		public string Title
		{
			get{return title;}
			set{title=value;}
		}

		// 信息内容
		public string Body
		{
			get{return body;}
			set{body=value;}
		}
	}
}
