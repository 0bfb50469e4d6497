/*
 * Shows why the forum is stopped, using the message ID in the current BoardContext. The title, the
 * message and a body are chosen by the exception type. The body is a note, the blocked IP or the
 * hourly open/closed schedule. Super moderators and administrators also see the link to the admin
 * login.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls
{
	public class StopRun : BaseSkin
	{
		private BoardContext bc=BoardContext.Current;
		private BoardExceptionType exceptionType;
		private string skinfilename="StopRun.ascx";
		private string msg;

		public StopRun()
		{
			if(SkinFilename == null){
				this.SkinFilename=skinfilename;
			}
			
			// The message ID is read in the constructor, so it must be set in BoardContext before
			// this control is created.
			exceptionType = (BoardExceptionType)bc.MessageID;
			msg = ResourceManager.GetMessage(exceptionType);
		}

		protected override void InitializeSkin(Control skin)
		{

			bool lockip=false;
			bool showReadme=false;
			bool otherReadMe=false;
			string imgUrl="Error.gif";
			Literal showMessage;
			Literal ShowTitle;
			Literal ErrTitle;
			HyperLink GoLink;

			Image ShowImg=skin.FindControl("ShowImg") as Image;
			ShowImg.ImageUrl=Globals.SkinPath+"/Images/"+imgUrl;
			
			ErrTitle=(Literal) skin.FindControl("ErrTitle");
			string etitle = ResourceManager.GetString("StopRun_Stop");
			// Any type not listed keeps the StopRun_Stop title. ReadOnlyForTime changes only the
			// title and still gets the schedule body.
			switch(exceptionType){
				case BoardExceptionType.ReadOnlyForTime:
					etitle = ResourceManager.GetString("StopRun_OnlyRead");
					break;
				case BoardExceptionType.IPLocked:
					lockip = true;
					etitle = ResourceManager.GetString("StopRun_LockIP");
					break;
				case BoardExceptionType.StopOpenForTime:
					showReadme = true;
					break;
				case BoardExceptionType.OtherError:
					otherReadMe = true;
					break;
			}

			ErrTitle.Text = etitle;

			ShowTitle = (Literal)skin.FindControl("ShowTitle");
			if(ShowTitle!=null) ShowTitle.Text = msg;

			// The opening <ul> is kept only on the schedule path; the other branches replace it.
			string DoTime = "<ul>" ;
			if(otherReadMe)
				DoTime = "";
			else if(showReadme)
				DoTime = Globals.SysConfig().StopReadme ;
			else if(lockip)
				DoTime = Globals.IPAddress + "&nbsp; 此IP禁止方问论坛";
			else
			{
				// Each character is one hour, starting at hour 0. A '0' means open and anything
				// else means closed. Every sixth hour starts a new <li>, so a 24-character string
				// gives four groups, and hours below 10 get a leading zero, as in 05.
				char[] times = SysConfigs.SysConfigData().Times.ToCharArray() ;
				for (int hour =0 ;hour < times.Length ;hour++)
				{
					if( hour % 6 ==0) DoTime += "<li>" ;
					if(hour<10)  DoTime +="0" ;
					DoTime += hour.ToString()+"点：";
					if(times[hour] == '0')
						DoTime +="开放&nbsp;&nbsp;" ;
					else
						DoTime +="<font color=#FF0000>关闭</font>&nbsp;&nbsp;" ;
				}
				DoTime += "</ul>";
			}
			showMessage = (Literal)skin.FindControl("ShowMessage") ;
			if(showMessage!=null) showMessage.Text = DoTime;

			// ShowLink has no null check, so the skin must contain it. ShowTitle, ShowMessage and
			// GoLink are optional.
			if(Users.GetUser().IsSuperModerator || Users.GetUser().IsAdministrator)
			{
				skin.FindControl("ShowLink").Visible = true ;
			}

			GoLink = (HyperLink)skin.FindControl("GoLink");
			if(GoLink!=null){
				GoLink.Text= "管理论坛"; 
				GoLink.NavigateUrl = Globals.Path + "/admin/login.aspx"; 
			}
		}
	}
}
