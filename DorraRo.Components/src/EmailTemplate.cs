/*
 * Builds a System.Web.Mail MailMessage from an XML node and adds an EmailType and a Guid ID to it.
 */
using System;
using System.Xml;
using System.Web.Mail;
using System.Text;

namespace DorraRo.Components
{
	/// <summary>
	/// EmailTemplate 的摘要说明。
	/// </summary>
	public class EmailTemplate:MailMessage
	{
		private EmailType emailType;
		private Guid emailID;

		/// <summary>
		/// 获取邮件类型
		/// </summary>
		public EmailType EmailType
		{
			get
			{
				return emailType;
			}
		}
		/// <summary>
		/// 邮件ID
		/// </summary>
		public Guid EmailID
		{
			get
			{
				return emailID;
			}
			set
			{
				emailID=value;
			}
		}

		public EmailTemplate()
		{
			
		}
		
		/// <summary>
		/// Reads the priority and emailType attributes, parsing each by name into its enum, and the
		/// subject, body and from child elements. A missing attribute or element makes the lookup
		/// return null, and reading InnerText on it throws. An unknown enum name makes Enum.Parse
		/// throw ArgumentException.
		/// </summary>
		public EmailTemplate(XmlNode node)
		{
			this.Priority=(MailPriority)Enum.Parse(this.Priority.GetType(),node.Attributes.GetNamedItem("priority").InnerText);
			this.emailType=(EmailType)Enum.Parse(this.EmailType.GetType(),node.Attributes.GetNamedItem("emailType").InnerText);
			this.Subject=node.SelectSingleNode("subject").InnerText;
			this.Body=node.SelectSingleNode("body").InnerText;
			this.From=node.SelectSingleNode("from").InnerText;
			this.BodyEncoding=System.Text.Encoding.UTF7;
		}
	}
}
