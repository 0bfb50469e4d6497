using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class Footer:BaseSkin
	{
		private string skinfilename="Utility/Footer.ascx";
		
		public Footer()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{
			// Seconds elapsed since BoardContext.StartTime, printed unformatted.
			TimeSpan timeSpan = DateTime.Now-BoardContext.StartTime;
			
			// A direct cast is used, so a control with this ID that is not a Label throws, while a
			// missing one gives null and is skipped.
			Label EndTime=(Label)skin.FindControl("EndTime");
			if(EndTime!=null) EndTime.Text=timeSpan.TotalSeconds.ToString() ;
			
			Label Version =(Label)skin.FindControl("Version");
			if(Version!=null) Version.Text=DorraRo.Components.Globals.Version;
			
			Label Copyright=(Label)skin.FindControl("Copyright");
			if(Copyright!=null) Copyright.Text=DorraRo.Components.Globals.Copyright ;
			
			Label TotalMemory=(Label)skin.FindControl("TotalMemory");
			// Bytes are divided by 1024 with integer division, giving whole kilobytes; e.g.
			// 3,500,000 bytes gives 3417, shown as "3,417". The "#,#" format prints an empty
			// string for zero.
			if(TotalMemory!=null) TotalMemory.Text=(GC.GetTotalMemory(false)/1024).ToString("#,#") ;
			
			
			Label QueryNum=(Label)skin.FindControl("QueryNum");
			if(QueryNum!=null)QueryNum.Text=BoardContext.QueryNum.ToString();
		}
	}
}
