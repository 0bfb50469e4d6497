using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	/// <summary>
	/// A radio list of three search fields whose values are "1", "2" and "3", exposed as an
	/// integer.
	/// </summary>
	public class SearchTypeRedioButtonList : RadioButtonList
	{
		public SearchTypeRedioButtonList()
		{
			this.Items.Add(new ListItem("作者","1"));
			this.Items.Add(new ListItem("主题","2"));
			this.Items.Add(new ListItem("内容","3"));
		
		}

		new public int SelectedValue
		{
			get
			{
				// Needs a selected item; with none, the base value is an empty string and
				// int.Parse throws.
				return int.Parse(base.SelectedValue);
			}
			set
			{
				base.SelectedValue=value.ToString();
			}
		}
	}
}
