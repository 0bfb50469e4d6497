/*
 * Renders the side login box: on skin load it shows the logged-out panel, and when the current
 * user is not a guest it shows the logged-in panel instead. It then fills that panel with the
 * user's name, role description, charm, topic and reply counts and a photo. The fields are
 * assigned from FindControl lookups in InitializeSkin, so they hold nothing before that runs.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class BoardMain:BaseSkin
	{
		protected Label UserName ;
		protected Label NewUser;
		protected Label UserGrade ;
		protected Label UserCharm;
		protected Label UserTopicNum ;
		protected Label UserReplyNum ;
		protected Label UserCount;
		protected Label AllTopicCount ;
		protected Label AllReplyCount;
		protected Label TodayPostCount ;
		protected TextBox UserNameTB;
		protected TextBox PasswordTB;
		protected Button Log;
		protected Button Reg;
		protected Image UserPhoto ;
		private string skinfilename="Utility/BoardMain.ascx";
		
		public BoardMain()
		{		
			// The default skin path is applied only while SkinFilename is still null at this
			// point, so an earlier value is kept.
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{
			Panel Logoutbox=skin.FindControl("Logout") as Panel;
			Panel Loginedbox=skin.FindControl("Logined") as Panel ;
			// Guest view is the default; only the non-guest branch below swaps the two panels.
			Logoutbox.Visible=true;
			Loginedbox.Visible=false;

			User u=DorraRo.Components.Users.GetUser();
				
			if(!u.IsGuest)
			{
				Logoutbox.Visible=false;
				Loginedbox.Visible=true ;
				
				UserPhoto=skin.FindControl("UserPhoto") as Image ;
				UserName=skin.FindControl("UserName") as Label;
				UserGrade=skin.FindControl("UserGrade") as Label;
				UserCharm=skin.FindControl("UserCharm") as Label ;
				UserTopicNum=skin.FindControl("UserTopicNum") as Label;
				UserReplyNum=skin.FindControl("UserReplyNum") as Label ;
				
				UserName.Text =u.UserName;
				UserGrade.Text =Roles.GetRole(u.RoleID).Description;
				UserCharm.Text=u.Charm.ToString() ;
				UserReplyNum.Text=u.PostNum.ToString();
				UserTopicNum.Text=u.TopicNum.ToString();
		
				// Fallback picture from the skin's image folder. It is replaced when HeadFile is
				// non-empty, and only then are the stored width and height applied, so the
				// fallback keeps whatever size the markup gives it.
				string uimg= Globals.SkinPath + "/Images/Misc_NoPhoto.gif";
				if(u.HeadFile!="")
				{
					UserPhoto.Width =u.HeadWidth ;
					UserPhoto.Height =u.HeadHeight ;
					uimg=u.HeadFile;
				}
			
			UserPhoto.ImageUrl=uimg;
			}
		
		}
	}
}
