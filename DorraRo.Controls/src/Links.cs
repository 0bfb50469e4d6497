/*
 * Binds the board's links from BoardLinks into the skin's Link DataList. InitializeSkin must
 * assign the field before calling DataBind, because DataBind uses it directly.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class Links:BaseSkin
	{
		protected DataList Link;
		private string skinfilename="Utility/Links.ascx";
		
		public Links()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{	
			Link= (DataList)skin.FindControl("Link");		
			DataBind();		    
		}
			
		public override void DataBind()
		{	
			Link.DataSource=DorraRo.Components.BoardLinks.GetBoardLinks();
			Link.DataBind();
		}
	}
}
