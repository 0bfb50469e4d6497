/*
 * Renders a post's icon image from the skin's PostIcon folder; a null, empty or "0" icon writes
 * nothing, which matches the "[None]" choice offered by PostIconRadioButtonList.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;


namespace DorraRo.Controls
{
	/// <summary>
	/// LvBBS帖子图标.
	/// </summary>
	public class PostIcon : PlaceHolder
	{
		string icon;


		public PostIcon()
		{

		}

		protected override void Render(HtmlTextWriter writer)
		{
			string skinpath=Globals.SkinPath;
			if( Icon == null || Icon == "" || Icon=="0"  )
				writer.Write( "" );
			else
				writer.Write( string.Format("<img src=\"{0}/Images/PostIcon/{1}\" alt=\"{2}\" />" , skinpath, Icon, Icon ));
		}

		public string Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
			}
		}

	}
}
