/*
 * Shows a topic's vote options and records a ballot. The constructor loads the topic for the
 * current context ID. InitializeSkin wires the repeater and button, adds a disabled attribute when
 * the user lacks view permission or has already voted, and binds the options. Each row shows a
 * checkbox for a multi-choice option or a radio button otherwise; the click handler records every
 * checked box but stops at the first checked radio button.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DorraRo.Components;

namespace DorraRo.Controls 
{
	public class PostVote:BaseSkin
	{		
		protected Repeater ShowVote;
		protected NewButton VoteButton;
		private  BBSTopic topic;
		private string skinfilename="Utility/PostVote.ascx";
		/// <summary>
		/// Filled by DataBind from GetBBSVotes; a returned 0 is raised to 1.
		/// </summary>
		public  int CountNum=1;
        

		public PostVote()
		{
            topic=BBSTopics.GetBBSTopic(BoardContext.Current.ID);
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{
			ShowVote=skin.FindControl("ShowVote") as Repeater ;
			ShowVote.ItemCreated += new RepeaterItemEventHandler(this.ShowVote_ItemCreated);
			
			VoteButton=skin.FindControl("VoteButton") as NewButton ;
			VoteButton.Click +=new EventHandler(this.VoteButton_Click);
			BBSVoteUser bvu =new BBSVoteUser();
			bvu.UserName=Users.GetUser().UserName;
			bvu.ParentID=BoardContext.Current.ID;
			if(!BoardPermissions.ReturnCheckForUser(Permission.View,topic.BoardID) || BBSVoteUsers.CheckVoted(bvu)){
				// In HTML the disabled attribute's presence disables the button whatever its
				// value, so "false" still disables it.
				VoteButton.Attributes.Add("disabled","false");
			}
			DataBind();
		}
				
		//麻烦的对多对少选择
		private void VoteButton_Click(object sender, EventArgs e)
		{
			BBSVote bv =new BBSVote();
			//权限检查 投票暂定为查看权限
            BoardPermissions.AccessCheck(Permission.View, topic.BoardID);
            //检查当前用户是否投票过
			
			BBSVoteUser bvu =new BBSVoteUser();
			bvu.UserName=Users.GetUser().UserName;
			bvu.ParentID=BoardContext.Current.ID;
			// The vote check is repeated on click because the disabled attribute only affects the
			// rendered page, not the postback.
			if(BBSVoteUsers.CheckVoted(bvu))
				throw	new	BoardException(BoardExceptionType.HasVoted);

			// sn is the 1-based row position in ShowVote.Items and is stored as Serail. For
			// example, checking rows 2 and 4 stores 2 and 4. bv and bvu are reused, and only ID
			// and Serail change per row.
			int sn=1;//序号排列 从 1 开始
			foreach(RepeaterItem ri in ShowVote.Items)
			{
				CheckBox chk=ri.FindControl("ChkBox") as CheckBox;
				GroupRadioButton rdo=ri.FindControl("RdoBtn")  as GroupRadioButton;
				TextBox tb=ri.FindControl("VoteID") as TextBox;
				//某一选项是否多选的判断
				if(chk.Visible)
				{
					if(chk.Checked){
						bv.ID=System.Convert.ToInt32(tb.Text);
						BBSVotes.UpdateBBSVote(bv);	
						bvu.Serail=sn;
						BBSVoteUsers.CreateBBSVoteUser(bvu);
					}
				}
				else
				{
					if(rdo.Checked){
						bv.ID=System.Convert.ToInt32(tb.Text);
						BBSVotes.UpdateBBSVote(bv);
						bvu.Serail=sn;
						BBSVoteUsers.CreateBBSVoteUser(bvu);
						break;//选择一个之后直接退出
					}
				}
				sn++;
			}
			DataBind();		
		}

		private void ShowVote_ItemCreated(object sender, RepeaterItemEventArgs e) 
		{			
			if ( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem ) 
			{
				CheckBox chkBox= e.Item.FindControl("ChkBox") as CheckBox;
				GroupRadioButton rdo=e.Item.FindControl("RdoBtn") as GroupRadioButton;
				BBSVote bv= e.Item.DataItem as BBSVote;
				// Items rebuilt from view state have no data item; their visibility comes back with it.
				if (bv != null)
				{
					chkBox.Visible=bv.IsMore;
					rdo.Visible=!bv.IsMore;
				}
				// Every row's radio button gets the same group name.
				rdo.GroupName="VoteOption";
			}
		}

		
		public override void DataBind()
		{
			ShowVote.DataSource=BBSVotes.GetBBSVotes(BoardContext.Current.ID,out CountNum );
			// Raised to 1 when the query reports no options.
			if(CountNum==0)
				CountNum=1;
				
			ShowVote.DataBind();				
		}

	}
}
