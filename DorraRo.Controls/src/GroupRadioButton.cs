/*
 * Renders a bare radio input whose name is the GroupName and whose value is the UniqueID, then
 * reads its checked state back by comparing the posted group value with its own UniqueID.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	/// <summary>
	/// 单选按钮：同一GroupName的按钮即使在Repeater的不同项中也只能选中一个
	/// （RadioButton在命名容器中会得到不同的name）
	/// </summary>
	public class GroupRadioButton : RadioButton
	{
		public GroupRadioButton()
		{
		}

		#region Override RadioButton
		/// <summary>
		/// 以GroupName为name、以UniqueID为value输出
		/// </summary>
		/// <param name="writer">输出对象</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Only id, type, name, value and checked are written; the CssClass, style and
			// AutoPostBack output of the base RadioButton is not rendered.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, GroupName);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, UniqueID);
			if (Checked)
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			if (Text.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.Write(Text);
				writer.RenderEndTag();
			}
		}

		/// <summary>
		/// 每次回发都读取提交的数据
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// The posted key is the GroupName, not this control's UniqueID, and an unchecked radio
			// posts nothing, so the page would not call LoadPostData without this registration.
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// 提交的GroupName值是本按钮的UniqueID时为选中
		/// </summary>
		protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool wasChecked = Checked;
			Checked = postCollection[GroupName] == UniqueID;
			// Returning true when the state flipped lets the page raise the CheckedChanged event
			// afterwards.
			return wasChecked != Checked;
		}
		#endregion
	}
}
