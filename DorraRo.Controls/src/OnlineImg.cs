/*
 * Shows the online-status image of the role given by RoleID, with the role description as its
 * tooltip; if no role is found, nothing is written.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class OnlineImg : PlaceHolder
	{
		
		private int roleid;

		public OnlineImg()
		{


		}
		

		protected override void Render(HtmlTextWriter writer)
		{
			

			// Placeholder {0} takes the role description and {1} the image file name under the
			// skin's OnlineImg folder.
			string htm="<img title=\"{0}\" src=\""+Globals.SkinPath+@"/images/OnlineImg/{1}"">";
			
			Role role=Roles.GetRole(RoleID);

			if( role !=null )
				writer.Write( string.Format(htm , role.Description , role.OnlineImg) );
		
		}
		public int RoleID
		{
			get
			{
				return roleid;
			}
			set
			{
				roleid = value;
			}
		}

	}
}
