/*
 * Signs the current user out in OnUnload: it drops the user's online entry and cached data, then
 * clears the forms authentication cookie and the shared site cookie. The skin has nothing to set
 * up.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using DorraRo.Components;
namespace DorraRo.Controls
{	
	public class Logout: BaseSkin
	{
		
		private string skinfilename = "Logout.ascx";
		
		public Logout() 
		{
			if (this.SkinFilename == null) this.SkinFilename = this.skinfilename;
		}
	
		
		protected override void InitializeSkin(Control skin)
		{		
		}
		protected override void OnUnload(EventArgs e)
		{
			base.OnUnload(e);
			// Here the online entry is removed by user ID, whereas Login removes it by session ID.
			DorraRo.Components.Onlines.DeleteOnline(DorraRo.Components.Users.GetUser().UserID.ToString());
			DorraRo.Components.Users.ClearUserCache(DorraRo.Components.Users.GetUser());
			
			FormsAuthentication.SignOut();

            SiteAPI.SiteContext.Current.ClearUserCookie();
		}
		

		
			
	}
}
