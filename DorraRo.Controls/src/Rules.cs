/*
 * Shows the forum rules. Pressing AgreeButton redirects to Register.aspx under Globals.Path, so
 * registration follows agreement.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls
{
	
	public class Rules : BaseSkin
	{
		protected NewButton AgreeButton;

		private string skinfilename="Rules.ascx";

		public Rules()
		{
			if(SkinFilename == null){
				this.SkinFilename=skinfilename;
			}
		}

		protected override void InitializeSkin(Control skin)
		{
			this.AgreeButton = skin.FindControl("AgreeButton") as NewButton;
			this.AgreeButton.Click += new EventHandler(AgreeButton_Click) ;
		}

		private void AgreeButton_Click(object sender,EventArgs e)
		{
			HttpContext.Current.Response.Redirect(Globals.Path+"/Register.aspx");
		}
	}
}
