/*
 * Builds the page header and also runs per-request site checks. It shows the board name, runs
 * SysConfigUpdate when the stored day differs from today, then runs the IP lock and opening-time
 * checks. Finally it shows the visitor's name (or the guest label), the message count and, for
 * administrators only, the admin login link.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls 
{
	public class Header:BaseSkin
	{
		protected Literal UserName;
		protected Literal BBSName;
		protected Literal MessageCount;		
		private string skinfilename="Utility/Header.ascx";
		
		public Header()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{

			BBSName=skin.FindControl("BBSName") as Literal ;
			BBSName.Text =DorraRo.Components.Globals.SysConfig().BBSName;
		
			
			//在线人数统计 
			SysConfig sysConfig=DorraRo.Components.Globals.SysConfig();
			// Only the day of the month is compared, so a stored date exactly one month earlier
			// with the same day number does not trigger the update.
			if(sysConfig.IsToday.Day !=DateTime.Now.Day)
			{
				//每天调用一次清除今天在线的数据
				DorraRo.Components.SysConfigs.SysConfigUpdate();
			}
		
			//IP过滤
			DorraRo.Components.SysConfigs.CheckIPLock();
		
			DorraRo.Components.SysConfigs.CheckOpenTime();
			
			UserName=(Literal)skin.FindControl("UserName");
			MessageCount=(Literal)skin.FindControl("MessageCount");
			User u=DorraRo.Components.Users.GetUser();
			
			// The link is hidden first and shown again at the end only for administrators; a skin
			// without this control throws here.
			skin.FindControl("ShowLoginAdmin").Visible=false;
		
			if(u.IsGuest)
				UserName.Text="游客";
			else
			    UserName.Text =u.UserName;
		
			MessageCount.Text =u.MessageCount.ToString();
			
			if(u.IsAdministrator)
				skin.FindControl("ShowLoginAdmin").Visible=true;
		}
	}
}
