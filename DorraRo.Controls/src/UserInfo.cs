/*
 * Shows a profile for the user named in BoardContext.Current.UserName. The constructor throws
 * DataIsNull when that name is empty or the lookup returns UserID 0, so InitializeSkin always has
 * a loaded user. Fields are written into Literals by ID, and the free-text contact fields are
 * HTML-encoded. Direct casts mean that a missing control ID throws NullReferenceException.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls 
{
	public class UserInfo:BaseSkin
	{
		private User user;
		private string skinfilename="User/UserInfo.ascx";
		
		public UserInfo()
		{
			if	(BoardContext.Current.UserName=="")	throw	new	BoardException(BoardExceptionType.DataIsNull);

			user=Users.GetUser( BoardContext.Current.UserName,false);
			if(user.UserID==0)
				throw	new	BoardException(BoardExceptionType.DataIsNull);
			
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{			
			((Literal)skin.FindControl("Username")).Text =HttpUtility.HtmlEncode(user.UserName);
			((Literal)skin.FindControl("Email")).Text=HttpUtility.HtmlEncode(user.Email);
			((Literal)skin.FindControl("MSN")).Text=HttpUtility.HtmlEncode(user.MSN);
			((Literal)skin.FindControl("OICQ")).Text=HttpUtility.HtmlEncode(user.QQ);
			((Literal)skin.FindControl("HomePage")).Text=HttpUtility.HtmlEncode(user.HomePage);
			((Literal)skin.FindControl("BirthDate")).Text=user.BirthDate.ToShortDateString();
			((Literal)skin.FindControl("From")).Text =HttpUtility.HtmlEncode(user.ComeFrom);

			((Literal)skin.FindControl("TopicNum")).Text=user.TopicNum.ToString();
			((Literal)skin.FindControl("PostNum")).Text=user.PostNum.ToString();
			((Literal)skin.FindControl("DigestNum")).Text=user.DigestNum.ToString();
			((Literal)skin.FindControl("DeleteNum")).Text=user.DeleteNum.ToString();
			((Literal)skin.FindControl("Remark")).Text=user.Remark.ToString();
			((Literal)skin.FindControl("Charm")).Text=user.Charm.ToString();
			((Literal)skin.FindControl("Money")).Text=user.Moneys.ToString();

			// The IsOnline literal receives the word Online or UnOnline, depending on
			// Onlines.IsOnline.
			string stateimg="UnOnline";
			if(Onlines.IsOnline(user.UserID))
				stateimg="Online";	
				
			string userstatus="正常";
			// Normal, Banned and Lockup map to the labels for normal, blocked and locked; any
			// other code shows the abnormal label.
			switch(user.UserStatus)
			{
				case (int)UserStatus.Normal :userstatus="正常";break;
				case (int)UserStatus.Banned :userstatus="屏蔽";break;
				case (int)UserStatus.Lockup :userstatus="锁定";break;
				default:  userstatus="异常";break;
			}
			
			((Literal)skin.FindControl("IsOnline")).Text=stateimg;
		
			((Literal)skin.FindControl("UserStatus")).Text=userstatus;
			((Literal)skin.FindControl("UserRole")).Text=Roles.GetRole(user.RoleID).RoleName;

			((Literal)skin.FindControl("RegestTime")).Text=user.RegTime.ToString();
			((Literal)skin.FindControl("LastLoginTime")).Text=user.LastLoginTime.ToString();
			((Literal)skin.FindControl("PostNum")).Text=user.PostNum.ToString();
			((Literal)skin.FindControl("DigestNum")).Text=user.DigestNum.ToString();
			((Literal)skin.FindControl("Sign")).Text=user.Sign.ToString();
			// The rank icon only receives the whole user object; no other setup happens here.
			RankIcon ri= (RankIcon)skin.FindControl("UserRankIcon");
			ri.User = user ;
		}
	}
}
