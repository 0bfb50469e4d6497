/*
 * Builds and handles the forum's post form for new topics, replies, quotes, edits and polls,
 * picked by the Action query value. InitializeSkin resolves the board, runs the board-level
 * checks, binds the skin's controls and fills the form for edits and quotes. It also wires
 * PostButton_Click and sets the Action, UploadID and BoardID fields that the click handler reads
 * again. On click the handler builds a BBSArticle and checks the permission for that action. It
 * then creates or updates the article, adds poll options and user rewards for new posts, attaches
 * uploads found under the upload key and redirects to the post.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls
{	
	public class CreateEditPost: BaseSkin
	{
	
		/// <summary>
		/// Default skin name, used only when SkinFilename is still null at construction.
		/// </summary>
		private string skinfilename = "CreateEditPost.ascx";
		
		public CreateEditPost() 
		{
			// Keeps a SkinFilename the base already holds; otherwise falls back to
			// CreateEditPost.ascx.
			if (this.SkinFilename == null) this.SkinFilename = this.skinfilename;
		}
		protected TextBox Title;
		protected TextBox PollTextBox;
		protected TextBox InsertUploadID;
		protected TextBox InsertBoardID;
		protected UBBTextBox Content;
		protected CheckBox More;
		protected NewButton PostButton;
		protected PostIconRadioButtonList  PostIconList;
		protected BreadCrumb Nav;
		protected Label ActionTitle;
		protected Label GoToURL;
		/// <summary>
		/// Query-string Action; it selects both the form layout in InitializeSkin and the branch
		/// taken in PostButton_Click.
		/// </summary>
		private string Action;
		/// <summary>
		/// Fresh GUID per initialization, used as the session key under which this form's uploaded
		/// attachments are kept.
		/// </summary>
		private string UploadID;
		/// <summary>
		/// Board of the request or, when the request names none, the board of the topic given by
		/// BoardContext ID.
		/// </summary>
		private int BoardID;
		
	
		
		/// <summary>
		/// Gates the board before building the form. A test board checks attestation. A locked
		/// board admits only administrators, super moderators and moderators of this board. An
		/// unlocked board checks the site read-only state instead.
		/// </summary>
		protected override void InitializeSkin(Control skin)
		{		
			this.BoardID=BoardContext.Current.BoardID;
			if (this.BoardID == 0) 
			{
				// With neither a board ID nor a topic ID there is nothing to post into, so the
				// request fails with ErrorInToken.
				if (BoardContext.Current.ID == 0) throw new BoardException(BoardExceptionType.ErrorInToken);
				this.BoardID = BBSTopics.GetBBSTopic(BoardContext.Current.ID).BoardID;
			}
			Board board =Boards.GetBoard(BoardID);
			if (board.IsTest) AttestationUsers.Check(BoardID);
			if (board.IsLock) 
			{
				// The empty branch is the allowed path; every other user gets IsLockBoard.
				if (Users.GetUser().IsAdministrator || Users.GetUser().IsSuperModerator || (Users.GetUser().IsModerator && Moderators.CheckModerator(BoardID, Users.GetUser().UserName))) 
				{
                   
				}
				else 
				{
					throw new BoardException(BoardExceptionType.IsLockBoard);
				}
			}
			else 
			{
				SysConfigs.CheckReadOnly();
			}
			
			BoardSettings.AccessCheck(BoardID);
			
			// UpdateAtt reads the upload key back from the InsertUploadID box, not from this
			// field, so the box must carry the GUID with the posted form.
			UploadID = System.Guid.NewGuid().ToString();
			InsertUploadID = skin.FindControl("InsertUploadID") as TextBox;
			InsertUploadID.Text = UploadID;
			
			InsertBoardID = skin.FindControl("InsertBoardID") as TextBox;
			InsertBoardID.Text = BoardID.ToString();

			// Without the Upfile permission on this board, the upload area with the ID Show is
			// hidden.
			if (!BoardPermissions.ReturnCheckForUser(Permission.Upfile, BoardID)) {
				skin.FindControl("Show").Visible = false;
			}
			
			// Action may be null. Only NewTopic, Reply, Poll, Edit and Quote get past the second
			// switch below.
			this.Action = BoardContext.Current.Context.Request.QueryString["Action"];
			
			this.ActionTitle = skin.FindControl("ActionTitle") as Label;	
			this.GoToURL = skin.FindControl("GoToURL") as Label;
			this.Nav = skin.FindControl("Nav") as BreadCrumb;
			this.Title = skin.FindControl("Title") as TextBox;
			this.PollTextBox = skin.FindControl("PollTextBox") as TextBox;	
			this.PostButton = skin.FindControl("PostButton") as NewButton;
			this.Content = skin.FindControl("Content") as UBBTextBox;
			this.Content.SupportFolder=Globals.Path;

			this.PostButton.Click += new EventHandler(this.PostButton_Click);
			
			this.More = skin.FindControl("More") as CheckBox;
			this.PostIconList = skin.FindControl("PICR") as PostIconRadioButtonList;
			this.PostIconList.SelectedValue="0";
			
			// NewTopic is the default heading. Edit and Reply replace it, while Poll and Quote
			// keep it.
			this.Nav.PageName = ResourceManager.GetString("NewTopic");
			this.ActionTitle.Text = ResourceManager.GetString("NewTopic");
			switch (this.Action) 
			{
				case "Edit":
					this.Nav.PageName = ResourceManager.GetString("EditTopic");
					this.ActionTitle.Text = ResourceManager.GetString("EditTopic");
					break;
				case "Reply":
					this.Nav.PageName = ResourceManager.GetString("ReplyTopic");
					this.ActionTitle.Text = ResourceManager.GetString("ReplyTopic");
					break;
			}

			// Any other Action, including a missing one, ends the request with ErrorInToken.
			switch (this.Action) 
			{
				case "NewTopic":
				case "Reply":
					break;
				case "Poll":
					DisplayVote(skin);
					break;
				case "Edit":
				case "Quote":
					this.DisplayInsert();
					break;
				default:
					throw new BoardException(BoardExceptionType.ErrorInToken);
			}


		}
	
		/// <summary>
		/// Loads the post named by PostID into the form. For Edit it also checks who may edit; for
		/// Quote it wraps the decoded content in quote tags.
		/// </summary>
		private void DisplayInsert() 
		{
			BBSArticle bbsArticle = BBSArticles.GetBBSArticle(BoardContext.Current.PostID);
			if (Action == "Edit") 
			{
				User user = Users.GetUser();
				// A guest with UserID 0 never counts as the author. The author needs Post
				// permission on the post's board. Because && binds tighter than ||, only a
				// moderator must moderate that board, while administrators and super moderators
				// qualify anywhere and then need Edit permission.
				if (user.UserID != 0 && user.UserID == bbsArticle.UserID)
					BoardPermissions.AccessCheck(Permission.Post, bbsArticle.BoardID);
				else
					if (user.IsModerator && Moderators.CheckModerator(bbsArticle.BoardID, user.UserName) || user.IsAdministrator || user.IsSuperModerator)
						BoardPermissions.AccessCheck(Permission.Edit, bbsArticle.BoardID);
					else
						throw new BoardException(BoardExceptionType.NotePermission);
				this.Title.Text = Formatter.FormatPostDeCode(bbsArticle.Title);
			}
			else 
				bbsArticle.Content = "[quote]" + Formatter.FormatPostDeCode(bbsArticle.Content) + "[/quote]";

			this.Content.Text = Formatter.FormatPostDeCode(bbsArticle.Content);
		}

		/// <summary>
		/// Shows the Poll panel if the skin has one; a skin without it gets no option input.
		/// </summary>
		private void DisplayVote(Control skin) 
		{
			if (skin.FindControl("Poll") != null)
				skin.FindControl("Poll").Visible = true;
		}
		private void PostButton_Click(object sender, EventArgs e)
		{
		
			string Title = this.Title.Text;
			string Content = this.Content.Text;
			
			// Empty content fails before any action check, even when the Action is invalid.
			if (Formatter.IsEmpty(Content)) throw new BoardException(BoardExceptionType.EmptyContent);
			
			BBSArticle bbsArticle = new BBSArticle();
			
			switch (this.Action) 
			{
				case "NewTopic":
					if (Formatter.IsEmpty(Title)) throw new BoardException(BoardExceptionType.EmptyTitle);
					bbsArticle.BoardID = BoardContext.Current.BoardID;
					BoardPermissions.AccessCheck(Permission.Post, bbsArticle.BoardID);
					bbsArticle.IsFirstPost = true;
					bbsArticle.IsPoll = false;
					break;
				case "Reply":
				case "Quote":
					// For Reply and Quote, BoardContext ID names the topic. That topic's board,
					// not the request's board, decides the Reply permission, and replying to your
					// own topic also needs ReplySelf.
					BBSTopic bbsTopic = BBSTopics.GetBBSTopic(BoardContext.Current.ID);
					bbsArticle.BoardID = bbsTopic.BoardID;
					BoardPermissions.AccessCheck(Permission.Reply, bbsTopic.BoardID);
					if (bbsTopic.UserName == Users.GetUser().UserName) {
						BoardPermissions.AccessCheck(Permission.ReplySelf, bbsTopic.BoardID);
					}
					bbsArticle.ParentID = BoardContext.Current.ID;
					bbsArticle.IsFirstPost = false;
					bbsArticle.IsPoll = false;
					// A blank reply title becomes Re: plus the decoded topic title; for example, a
					// topic titled Hello gives Re:Hello.
					if (Formatter.IsEmpty(Title)) Title = "Re:" + Formatter.FormatPostDeCode(bbsTopic.Title);
					break;
				case "Edit":

					// Edit sets the article ID from PostID, so UpdateBBSArticle targets the
					// existing row.
					BBSTopic editBBSTopic = BBSTopics.GetBBSTopic(BoardContext.Current.ID);
					bbsArticle.BoardID = editBBSTopic.BoardID;
					bbsArticle.ParentID = BoardContext.Current.ID;
					
					bbsArticle.ID = BoardContext.Current.PostID;
					// First-post status comes from the stored post. A topic's opening post must
					// keep a title, while a reply may fall back to Re: plus the topic title.
					bbsArticle.IsFirstPost = BBSArticles.GetBBSArticle(BoardContext.Current.PostID).IsFirstPost;
			
					if (bbsArticle.IsFirstPost) 
					{
						if (Formatter.IsEmpty(Title)) throw new BoardException(BoardExceptionType.EmptyTitle);
					}
					else 
					{
						if (Formatter.IsEmpty(Title)) Title = "Re:" + Formatter.FormatPostDeCode(editBBSTopic.Title);
					}
					break;
				// A poll is a first post with IsPoll set, and its IsMore flag comes from the More
				// box.
				case "Poll":
					if (Formatter.IsEmpty(Title)) throw new BoardException(BoardExceptionType.EmptyTitle);
					
					bbsArticle.BoardID = BoardContext.Current.BoardID;
					BoardPermissions.AccessCheck(Permission.CreatePoll, bbsArticle.BoardID);
					bbsArticle.IsFirstPost = true;
					bbsArticle.IsPoll = true;
					bbsArticle.IsMore = More.Checked;
					break;
				default:
					throw new BoardException(BoardExceptionType.ErrorInToken);
			}
			
			bbsArticle.PostIcon = this.PostIconList.SelectedValue;
			bbsArticle.Title = Formatter.FormatPost(Title);
			bbsArticle.Content = Formatter.FormatPost(Content);
			bbsArticle.UserName = Users.GetUser().UserName;
			bbsArticle.UserID = Users.GetUser().UserID;
			// Length counts the raw editor text before FormatPost changes it.
			bbsArticle.Length = this.Content.Text.Length;
			bbsArticle.IP = Globals.IPAddress;
			
			ArrayList voteOptionCollection = null;
			int newArticleID;
			// Every action except Edit creates a new article. Edit goes to UpdateBBSArticle, whose
			// return value serves as the article ID for attachments and the redirect.
			if (this.Action == "NewTopic" || this.Action == "Reply" || this.Action == "Poll" || this.Action == "Quote") 
			{
				if (bbsArticle.IsPoll) 
				{
					// Spaces and CRLF are stripped only to test for blankness; ToVoteOptions gets
					// the raw text. The count must be 2 to 10, so 3 passes while 1 or 11 fails.
					// All of this runs before CreateBBSArticle, so a bad poll creates nothing.
					if (PollTextBox.Text.Replace(" ", "").Replace("\r\n", "") == "") throw new BoardException(BoardExceptionType.PollEmpty);
					voteOptionCollection = Formatter.ToVoteOptions(PollTextBox.Text);
					if (voteOptionCollection.Count < 2 || voteOptionCollection.Count > 10 ) throw new BoardException(BoardExceptionType.PollCount);
				}
				
				newArticleID = BBSArticles.CreateBBSArticle(bbsArticle);
			
				if (bbsArticle.IsPoll) 
				{
				
					// Each option is stored under the new article's ID with the same IsMore flag
					// as the poll.
					foreach (string voteTitle in voteOptionCollection) 
					{
						BBSVote vote = new BBSVote();
						vote.Title = voteTitle;
						vote.ParentID = newArticleID;	
						vote.IsMore = More.Checked;
						BBSVotes.CreateBBSVote(vote);
					}
				}
				
				User user = Users.GetUser();
				// Rewards come from the board's setting for the user's role. If there is none, an
				// all-zero setting leaves the totals unchanged but the post still counts.
				BoardSetting setting = DorraRo.Components.BoardSettings.GetBoardSetting(bbsArticle.BoardID, user.RoleID);
				if (setting == null) 
				{
					setting = new BoardSetting();
					setting.TopicCharm = 0;
					setting.PostCharm = 0;
					setting.PostMoney = 0;
					setting.TopicMoney = 0;
					setting.PostRemark = 0;
					setting.TopicRemark = 0;
				}
				// A new topic adds the topic rewards and raises PostNum and TopicNum; a reply adds
				// the post rewards and raises PostNum only. For example, TopicMoney 5 on Moneys
				// 100 gives 105.
				if (bbsArticle.IsFirstPost) 
				{
					user.Remark = user.Remark + setting.TopicRemark;
					user.Moneys = user.Moneys + setting.TopicMoney;
					user.Charm = user.Charm + setting.TopicCharm;
					user.PostNum++;
					user.TopicNum++;
				}
				else 
				{
					user.Remark = user.Remark + setting.PostRemark;
					user.Moneys = user.Moneys + setting.PostMoney;
					user.Charm = user.Charm + setting.PostCharm;
					user.PostNum++;
					
				}
				
				Users.UpdateUser(user);
				// Clearing the cache after the update lets later reads see the new totals.
				Users.ClearUserCache(user);
				
				
			}
			else 
			{
				newArticleID = BBSArticles.UpdateBBSArticle(bbsArticle);
			}
							
			// Runs for both create and edit and attaches the session's uploads to newArticleID.
			UpdateAtt(bbsArticle.BoardID, newArticleID);
			
			// A non-empty GoToURL label in the skin replaces the default target. Its {0} receives
			// the article ID, and Globals.Path is put in front of either target.
			string RedirectURL = "BBSDisp.aspx?ID={0}";
			if ( this.GoToURL != null)
			{
				if (this.GoToURL.Text != null && this.GoToURL.Text != "")
					RedirectURL = this.GoToURL.Text;
			}
			//update cache
			int parentId = Boards.GetBoard(BoardID).ParentID;
			// Clears the cache of the parent of the board found in InitializeSkin, plus the site
			// config cache, before the redirect.
			Boards.RemoveCache(parentId);
			SysConfigs.RemoveCache();
			
			// Response.Redirect with the default endResponse ends the request here.
			BoardContext.Current.Context.Response.Redirect(string.Format(Globals.Path + RedirectURL, newArticleID));
		}
		
		
		/// <summary>
		/// Moves each Attachment in the session list under the posted upload key to TopicID. It
		/// then drops the session entry whether or not any uploads existed.
		/// </summary>
		private void UpdateAtt(int BoardID, int TopicID)
		{
			UploadID = InsertUploadID.Text;
			if (BoardContext.Current.Context.Session[UploadID] != null)
			{
				// The session entry must be an ArrayList of Attachment objects; any other type
				// throws InvalidCastException.
				ArrayList uploads = (ArrayList)BoardContext.Current.Context.Session[UploadID];
				foreach (Attachment att in uploads)
				{
					att.TopicID = TopicID;
					Attachments.UpdateAttachment(att);
				}
			}
			BoardContext.Current.Context.Session[UploadID] = null;
			BoardContext.Current.Context.Session.Remove(UploadID);
		}

	}
}
