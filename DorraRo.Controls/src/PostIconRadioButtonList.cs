/*
 * A radio list for choosing a post icon: items 1.gif through 11.gif show their image as the item
 * text and keep the file name as the value, followed by a "[None]" item whose value is "0", which
 * PostIcon renders as no image.
 */
using System.Web.UI.WebControls;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class PostIconRadioButtonList : RadioButtonList
	{
		public PostIconRadioButtonList()
		{
			ArrayList images = new ArrayList();
			for (int i=1;i<=11;i++)
			{
				images.Add(i+".gif");
			}
            
			//增加
			this.Items.Clear();

			// The skin path is read once while the control is being constructed.
			string skinpath=Globals.SkinPath;
			foreach(string image in images)
			{
				this.Items.Add(new ListItem(	string.Format("<img src=\"{0}/Images/PostIcon/{1}\" alt=\"{2}\" />" , skinpath, image.ToString(), image.ToString()),
					image.ToString()));
			}
			this.Items.Add(new ListItem("[None]",  "0"));

		}

		public override string SelectedValue
		{
			get
			{
				return base.SelectedValue;
			}
			set
			{
				base.SelectedValue = value;
			}
		}
	}
}
