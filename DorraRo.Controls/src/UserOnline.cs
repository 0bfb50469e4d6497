/*
 * Binds the roles list into the UserOnlineImg repeater for rank icons. It binds the current online
 * entries into the DataList whose skin ID is "UserOnline", held in the field UserOnlineLst.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class UserOnline:BaseSkin
	{
		protected DataList UserOnlineLst;
		protected Repeater UserOnlineImg ;		
		private string skinfilename="Utility/UserOnline.ascx";
		
		public UserOnline()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{	
			UserOnlineLst= (DataList)skin.FindControl("UserOnline");
			UserOnlineImg=(Repeater)skin.FindControl("UserOnlineImg");	
		    //显示身份等级的图标
			
			DataBind();		    
		}
			
		public override void DataBind()
		{	
			UserOnlineImg.DataSource=Roles.GetRoles();
			UserOnlineImg.DataBind();
			UserOnlineLst.DataSource=DorraRo.Components.Onlines.GetOnlines();
			UserOnlineLst.DataBind();
		}
	}
}
