/*
 * Shows the current user's private messages as a paged list: the inbox, or the recycle box when
 * the query string Box equals DelBox. The user is fetched once in the constructor. InitializeSkin
 * wires three buttons and the pager, sets the box mode, may show a sent notice, binds the list and
 * draws a usage bar. Each button handler walks the repeater rows and acts on every checked row by
 * the ID in its MsgID text box. It then clears the user cache, unticks CheckAll and rebinds.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class PrivateMessage:BaseSkin
	{
		protected Prompts ShowMessage ;
		protected Pager  pager ;
		protected CurrentPage CurrentPage;
		protected System.Web.UI.WebControls.Repeater MessageList ;

		/// <summary>
		/// True in the recycle box. It picks the query in DataBind and decides whether MoveToDelBox
		/// deletes a message or only flags it. It is reset from the query string on each
		/// InitializeSkin.
		/// </summary>
		private bool  IsDeleted ;
		protected System.Web.UI.WebControls.Literal ShowBox;
		protected System.Web.UI.WebControls.Literal UseSpace;
	
		protected NewButton MakeRead ; 
		protected NewButton Deleted ;
		protected NewButton MoveToDelBox; 
		protected SelectCheckBox CheckAll ;
	
		protected System.Web.UI.WebControls.Image AvailableSpace;
	
		private User user;
		private string skinfilename="User/PrivateMessage.ascx";
		
		public PrivateMessage()
		{		
			if(SkinFilename==null) SkinFilename=skinfilename;			
									
			user=DorraRo.Components.Users.GetUser();
		}
	
		protected override void InitializeSkin(Control skin)
		{
			MakeRead=skin.FindControl("MakeRead") as NewButton;
			Deleted=skin.FindControl("Deleted") as NewButton;
			MoveToDelBox=skin.FindControl("MoveToDelBox") as NewButton;

			MakeRead.Click += new System.EventHandler(this.MakeRead_Click);
			Deleted.Click+= new System.EventHandler(this.Deleted_Click);
			MoveToDelBox.Click += new System.EventHandler(this.MoveToDelBox_Click);
			
			CheckAll=skin.FindControl("CheckAll") as SelectCheckBox;
			ShowBox=skin.FindControl("ShowBox") as Literal;
			UseSpace=skin.FindControl("UseSpace") as Literal;
			AvailableSpace= skin.FindControl("AvailableSpace") as  Image;
			MessageList=skin.FindControl("MessageList") as Repeater;
	
			pager = (Pager)skin.FindControl("Pager");
			// Ten messages per page; DataBind passes PageIndex and PageSize to the message
			// queries.
			pager.PageSize=10 ;

			CurrentPage = (CurrentPage)skin.FindControl("Currentpage") ;
			ShowMessage=skin.FindControl("ShowMessage") as Prompts;

			pager.IndexChanged += new EventHandler(this.pager_IndexChanged);
			BoardContext bt=BoardContext.Current;
			if(bt.Context.Request.QueryString["Box"]=="DelBox"){			
				IsDeleted=true ;
				ShowBox.Text="回收站";
			}
			else{
				IsDeleted=false;
				ShowBox.Text="收件箱";
			}
			// Runs only while ViewState has no show entry, and it sets one, so the prompt is tied
			// to the first pass that sees Send=1.
			if(bt.Context.Request.QueryString["Send"]=="1" &&  this.ViewState["show"]==null)
			{
				this.ViewState["show"]=1;
				ShowMessage.Title="短信成功发送";
				ShowMessage.Message="你发送的短信息已全部成功发送";
				ShowMessage.Visible=true;
			}			
			DataBind();
			UseSpaces();
		
		}

		//短信息网站空间计算方法：
		//设计一个图片，大小为空间总大小，如50M图，50像素x 16像素
		//计算公式。当前用户使用（条数*每条长度）/计算总大小得到一个值X,用X*50得到一个当前显像长度Y,用一个可用空间16像素图盖住 
		//通过以上方法告诉每个用户当前短信息信箱的总空间和已使用百分比
		private void UseSpaces()
		{
			int  UserMessagesCounts =DorraRo.Components.UserMessages.GetUserMessagesCount(user.UserName);	
			float DefaultSpaceSize = 50;
			// The count is divided by a 50-message quota using float division. For example, 20
			// messages gives 20 / 50 = 0.4, which "#.##%" shows as "40%". Zero messages prints
			// just "%".
			float UseSpaceSize=(UserMessagesCounts / DefaultSpaceSize);
			int FinalSpaceSize=50 ;
			UseSpace.Text =UseSpaceSize.ToString("#.##%");
			// {0} is the message count and {1} the fixed 50; e.g. 20 messages gives
			// AvailableSpace_20_50.aspx under Globals.Path.
			string AvailableSpaceUrl = Globals.Path +"/AvailableSpace_{0}_{1}.aspx";
			AvailableSpace.ImageUrl = String.Format(AvailableSpaceUrl,UserMessagesCounts,FinalSpaceSize);		
		}


		/// <summary>
		/// Sets each checked message read and not deleted; SendTo carries the current user's name
		/// with the ID.
		/// </summary>
		private void MakeRead_Click(object sender, EventArgs e)
		{
			foreach(RepeaterItem ri in  MessageList.Items)
			{   
				SelectCheckBox scb= ri.FindControl ("MsgCheck") as SelectCheckBox;
				if (scb.Checked)
				{
					TextBox  tb=ri.FindControl ("MsgID") as TextBox 	;
					UserMessage um=new UserMessage();
					um.ID=Convert.ToInt32(tb.Text);
					um.IsRead=true;
					um.IsDeleted=false;
					um.SendTo=user.UserName;
					DorraRo.Components.UserMessages.UpdateUserMessage(um);
				}
			}
			DorraRo.Components.Users.ClearUserCache(user);
			CheckAll.Checked=false;
			DataBind();		
		}
		private void Deleted_Click(object sender, EventArgs e)
		{
			foreach(RepeaterItem ri in MessageList.Items)
			{   
				SelectCheckBox scb= ri.FindControl ("MsgCheck") as SelectCheckBox;
				if (scb.Checked)
				{
					TextBox tb=ri.FindControl ("MsgID") as TextBox 	;
					UserMessage um=new UserMessage();
					um.ID=Convert.ToInt32(tb.Text);					
					um.SendTo=user.UserName;
					DorraRo.Components.UserMessages.DeleteUserMessage(um);
				}
			}
			DorraRo.Components.Users.ClearUserCache(user);
			CheckAll.Checked=false;
			DataBind();		
		}
		private void MoveToDelBox_Click(object sender, EventArgs e)
		{
			foreach(RepeaterItem ri in  MessageList.Items)
			{   
				SelectCheckBox scb= ri.FindControl ("MsgCheck") as SelectCheckBox;
				if (scb.Checked)
				{
					TextBox tb=ri.FindControl ("MsgID") as TextBox 	;
					UserMessage um=new UserMessage();
					um.ID=Convert.ToInt32(tb.Text);
					// In the inbox a moved message is flagged deleted and unread. In the recycle
					// box the same button removes it outright.
					um.IsRead=false;
					um.IsDeleted=true;
					um.SendTo=user.UserName;
					if(IsDeleted)
						DorraRo.Components.UserMessages.DeleteUserMessage(um);
					else
						DorraRo.Components.UserMessages.UpdateUserMessage(um);
				}
			}
			DorraRo.Components.Users.ClearUserCache(user);
			CheckAll.Checked=false;
			DataBind();		
		}

		
		/// <summary>
		/// Only rebinds; DataBind reads the pager's new PageIndex itself.
		/// </summary>
		private void pager_IndexChanged(object sender, System.EventArgs e)
		{
			DataBind();
		}

		/// <summary>
		/// Queries only the current page. The TotalRecords it returns is passed to both the pager
		/// and CurrentPage, and TotalPages comes from pager.CalculateTotalPages.
		/// </summary>
		public override void DataBind()
		{
			// This empty list is always replaced by whichever query runs below.
			System.Collections.ArrayList al=new System.Collections.ArrayList();
			int TotalRecords=0;
			if(!IsDeleted)
				al=DorraRo.Components.UserMessages.GetUserMessageForInBox(user.UserName,pager.PageIndex,pager.PageSize, out TotalRecords );
			else
				al=DorraRo.Components.UserMessages.GetUserMessageForDeleteBox(user.UserName,pager.PageIndex,pager.PageSize, out TotalRecords );
				
			MessageList.DataSource=al;
			MessageList.DataBind() ;
			pager.TotalRecords=TotalRecords;
			CurrentPage.TotalRecords=pager.TotalRecords;
			CurrentPage.PageIndex=pager.PageIndex;
			CurrentPage.TotalPages=pager.CalculateTotalPages();
		}
	}
}
