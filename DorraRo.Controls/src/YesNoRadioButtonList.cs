/*
 * A yes/no radio list whose item values are the strings "True" and "False", exposed as a bool.
 */
using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	public class YesNoRadioButtonList : RadioButtonList
	{
		public YesNoRadioButtonList()
		{
			this.Items.Add(new ListItem("是",true.ToString()));
			this.Items.Add(new ListItem("否",false.ToString()));
		
		}

		new public bool SelectedValue
		{
			get
			{
				// Returns false when nothing is selected instead of parsing an empty value.
				return base.SelectedIndex >= 0 && bool.Parse(base.SelectedValue);
			}
			set
			{
				base.SelectedValue=value.ToString();
			}
		}
	}
}
