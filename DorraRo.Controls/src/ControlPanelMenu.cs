/*
 * Loads the control panel menu skin from its default path; InitializeSkin does nothing, so the
 * skin markup supplies all content.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class ControlPanelMenu:BaseSkin
	{
		private string skinfilename="Utility/ControlPanelMenu.ascx";
		
		public ControlPanelMenu()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{
			
			    
		}

	}
}
