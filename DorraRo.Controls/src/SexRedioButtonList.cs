/*
 * A two-item radio list whose text and values are the same pair of strings.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	/// <summary>
	///控件：男女单选按钮
	/// </summary>
	public class SexRedioButtonList : RadioButtonList
	{
		public SexRedioButtonList()
		{
			this.Items.Add(new ListItem("男","男"));
			this.Items.Add(new ListItem("女","女"));
		
		}

		new public string SelectedValue
		{
			get
			{
				return base.SelectedValue;
			}
			set
			{
				// A value that matches no item makes the base setter throw, and the first item's
				// value is selected instead.
				try
				{
					base.SelectedValue=value;
				}
				catch
				{
					base.SelectedValue="男";
				}
			}
		}
	}
}
