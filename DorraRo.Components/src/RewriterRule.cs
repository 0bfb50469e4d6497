using System.Xml;

namespace DorraRo.Components
{
	/// <summary>
	/// 设置规则的类
	/// </summary>
	public class RewriterRule
	{
		private string lookFor;
		private string sendTo;

		/// <summary>
		/// 初始化一个XmlNode的规则类
		/// </summary>
		/// <param name="node">Xml节点</param>
		public RewriterRule(XmlNode node)
		{
			lookFor = node.SelectSingleNode("LookFor").InnerText;
			sendTo = node.SelectSingleNode("SendTo").InnerText;
		}

		/// <summary>
		/// 匹配规则
		/// </summary>
		public string LookFor
		{
			get
			{
				return lookFor;
			}
			set
			{
				lookFor = value;
			}
		}

		/// <summary>
		/// 导向规则
		/// </summary>
		public string SendTo
		{
			get
			{
				return sendTo;
			}
			set
			{
				sendTo = value;
			}
		}
	}
}
