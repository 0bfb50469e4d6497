/*
 * Posts a quick reply to the topic whose ID is in the current context. InitializeSkin wires the
 * post button, sets the text box's support folder and selects icon "0". On click, permission,
 * lock, read-only and empty-content checks may throw BoardException. The reply is then saved, and
 * the author's remark, money, charm and post count are raised by the board and role settings.
 * Finally caches are cleared and the browser is redirected to the new ID.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class QuickReply:BaseSkin
	{
	
		protected UBBTextBox Content;
		protected NewButton PostButton;	
		protected PostIconRadioButtonList PostIconList ;
		
		private string skinfilename="Utility/QuickReply.ascx";
		
		public QuickReply()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{
			PostButton=skin.FindControl("PostButton") as NewButton;
			PostButton.Click += new System.EventHandler(this.PostButton_Click);
			this.Content=skin.FindControl("Content") as UBBTextBox;
			this.Content.SupportFolder=DorraRo.Components.Globals.Path;//支持文件夹
			PostIconList =skin.FindControl("PICR") as PostIconRadioButtonList;
			PostIconList.SelectedValue = "0";
		}
		
		/// <summary>
		/// True for null, for whitespace-only text, or for text made only of spaces and CRLF pairs;
		/// e.g. " \r\n " returns true.
		/// </summary>
		private bool IsNullEmpty( string text)//字符串为空
		{
			return  (text == null  || text.Trim() == "" || text.Trim() == string.Empty || text.Replace(" ","").Replace("\r\n","") == "");
		}
		
		private void PostButton_Click(object sender, EventArgs e)
		{
			BBSTopic topic=BBSTopics.GetBBSTopic(BoardContext.Current.ID) ;
			BoardPermissions.AccessCheck(Permission.Post,topic.BoardID);
			            
            Board board = DorraRo.Components.Boards.GetBoard(topic.BoardID);
			// On a locked board only administrators, super moderators, or moderators listed for
			// this board may reply; anyone else gets IsLockBoard. Unlocked boards go through the
			// read-only check instead.
			if(board.IsLock)
			{
				if(!(Users.GetUser().IsAdministrator || Users.GetUser().IsSuperModerator ||(Users.GetUser().IsModerator && Moderators.CheckModerator(topic.BoardID, Users.GetUser().UserName))))
				throw	new	BoardException(BoardExceptionType.IsLockBoard);		
			}else
			{
				SysConfigs.CheckReadOnly();
			}
						
			if(Formatter.IsEmpty(this.Content.Text))
				throw	new	BoardException(BoardExceptionType.EmptyContent);	
			
			//支持主题锁定用户不受限制
			if( topic.UserName==Users.GetUser().UserName)
				BoardPermissions.AccessCheck(Permission.ReplySelf,topic.BoardID);
										
			BBSArticle reply=new BBSArticle();
			reply.BoardID=topic.BoardID ;			
			reply.ParentID=BoardContext.Current.ID; 
			reply.IsFirstPost=false;
			reply.IsPoll=false;
			reply.PostIcon =PostIconList.SelectedValue;
			reply.Title="Re:" + topic.Title ;			
			reply.Content=Formatter.FormatPost(this.Content.Text);
			reply.UserName=Users.GetUser().UserName;
			reply.UserID=Users.GetUser().UserID ;
			// Length is the raw input length, taken before FormatPost changes the text.
			reply.Length=this.Content.Text.Length;
			reply.IP=DorraRo.Components.Globals.IPAddress;
			int topicid=BBSArticles.CreateBBSArticle(reply) ;

		    User u=Users.GetUser();
			BoardSetting bs = BoardSettings.GetBoardSetting( reply.BoardID, u.RoleID );
			// With no setting for this board and role, all rewards are zero, so the user only
			// gains PostNum + 1.
			if(bs==null){
				bs = new BoardSetting();
				bs.TopicCharm = 0;
				bs.PostCharm = 0;
				bs.PostMoney = 0;
				bs.TopicMoney = 0;
				bs.PostRemark = 0;
				bs.TopicRemark = 0;
			}

			u.Remark+=bs.PostRemark;
			u.Moneys+=bs.PostMoney;
			u.Charm+=bs.PostCharm;
			u.PostNum+=1;
			Users.UpdateUser(u);			
			// After the update, the user's cache, the cache for this board's parent and the system
			// config cache are cleared.
			Users.ClearUserCache(u);
            Boards.RemoveCache(Boards.GetBoard(topic.BoardID).ParentID);
            SysConfigs.RemoveCache();
            // Response.Redirect ends the response, so nothing after it runs.
            BoardContext.Current.Context.Response.Redirect("BBSDisp.aspx?ID=" + topicid.ToString()); 
		}
	}
}
