/*
 * Shows the posts of the topic named by BoardContext.Current.ID. DataBind loads the topic and runs
 * its read, board-setting, test-board and digest checks. It then fills the title and counters and
 * shows the poll only on the first page. When a PostID is also present, repeater1 shows just that
 * post while repeater2 lists the page of posts as short excerpts; otherwise repeater1 shows the
 * page. repeater1's ItemCreated fills the floor number, avatar, formatted content with shield
 * handling, and a manage menu built from the "ManagePost" configuration.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	/// <summary>
	/// BBSDisp 的摘要说明。
	/// </summary>
	public class BBSDisp :BaseSkin
	{
		// 模板控件

		protected Repeater repeater1;
		protected Repeater repeater2;		
		protected Pager pager;
		protected CurrentPage CurrentPage;
		protected UBBTextBox Content ;
		protected PostVote PostVote1;
		protected System.Web.UI.WebControls.Literal Topic ;

		protected System.Web.UI.WebControls.LinkButton SaveFavBtn;		
		User user;
		protected Prompts ShowMessage;
		protected Literal ReplyNum;
		protected Literal HitNum;

		string skinfilename="BBSDisp.ascx";
		
		public BBSDisp()
		{
			if (SkinFilename==null)
				SkinFilename=skinfilename;
			// The user is fetched once here and later used for quick-reply visibility and adding
			// favorites.
			user=Users.GetUser();
		}
		protected override void InitializeSkin(Control skin)
		{
			// SoList is optional in the skin and shown only when a single post is selected.
			if (skin.FindControl("SoList") != null)
			{
				if (BoardContext.Current.PostID > 0)
				{
					skin.FindControl("SoList").Visible=true;
				}
				else
				{
					skin.FindControl("SoList").Visible=false;
				}
			}
			ShowMessage=(Prompts) skin.FindControl("ShowMessage");

			SaveFavBtn=(LinkButton) skin.FindControl("SaveFavBtn");
			if (SaveFavBtn != null)
			{
				SaveFavBtn.Text="收藏本主题";
				SaveFavBtn.Click += new EventHandler(SaveFavBtn_Click);
			}
			pager=(Pager) skin.FindControl("Pager1");
			CurrentPage=(CurrentPage) skin.FindControl("Currentpage");
			// Set before the first bind; GetLayer also uses it to number floors on later pages.
			pager.PageSize=10;

			Topic=(Literal) skin.FindControl("Topic");
			ReplyNum=(Literal) skin.FindControl("ReplyNum");
			HitNum=(Literal) skin.FindControl("HitNum");
			repeater1=(Repeater) skin.FindControl("Repeater1");
			repeater1.ItemCreated +=new RepeaterItemEventHandler(repeater1_ItemCreated);
			repeater2=(Repeater) skin.FindControl("Repeater2");
			// repeater2 is optional, so its handler is attached only when the skin contains it.
			if (repeater2 != null)
			{
				repeater2.ItemCreated +=new RepeaterItemEventHandler(repeater2_ItemCreated);
			}
			pager.IndexChanged+=new EventHandler(pager_IndexChanged);
			PostVote1=(PostVote)skin.FindControl("PostVote1");
			QuickReply uqr = skin.FindControl("UserQuickReply") as QuickReply;
			if (uqr != null)
			{
				// Guests do not see the quick reply box.
				uqr.Visible = !user.IsGuest;
			}
			
			DataBind();

		}

		private void ShowMsg(string Title,string Message,bool Success)
		{
			ShowMessage.Title=Title;
			ShowMessage.Message=Message;
			ShowMessage.Success=Success;
			ShowMessage.Visible=true;
		}

		private void repeater2_ItemCreated(object sender, RepeaterItemEventArgs e)  
		{
			// Only data rows carry a DataItem; header, footer and separator items are skipped.
			if (e.Item.ItemType == ListItemType.Item  || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				int boardid,topicid;
				BBSArticle articleinfo=(BBSArticle) e.Item.DataItem;

				boardid=BoardContext.Current.ID ;
				topicid=articleinfo.ID ;

				Literal SoContent =(Literal) e.Item.FindControl("SoContent");
				// Tags are stripped before Formatter.Left takes the first 80 characters.
				string content = 	Formatter.Left(Formatter.StripHtmlXmlTags(articleinfo.Content),80);
				// The excerpt matching the selected PostID is shown in red.
				if (topicid==BoardContext.Current.PostID) 
					SoContent.Text = "<font color=red>"+content+"</font>";
				else
					SoContent.Text = content;
			}
		}

		/// <summary>
		/// Incremented for each created data row and reset to 1 in DataBind so numbering restarts
		/// on every bind.
		/// </summary>
		private int floor=1;
		private void repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)  { 
			if (e.Item.ItemType == ListItemType.Item  || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Literal Layer=(Literal) e.Item.FindControl("Layer");
				Layer.Text = GetLayer(floor++);
				DivLayerMenu DLMenu=(DivLayerMenu) e.Item.FindControl("DLMenu");
				Literal Content=(Literal) e.Item.FindControl("Content");
				DorraRo.Components.MenuItem[] mis=MenuProvider.XmlConfig("ManagePost");
				BBSArticle articleinfo=(BBSArticle) e.Item.DataItem;
	
				Image UserPhoto=(Image)e.Item.FindControl("UserPhoto");
				if (UserPhoto != null)
				{
					string userimg=Globals.SkinPath+"/Images/Misc_NoPhoto.gif";
					// An empty HeadFile keeps the default no-photo image and leaves the size
					// unset.
					if (articleinfo.User.HeadFile != "")
					{
						UserPhoto.Width = articleinfo.User.HeadWidth;
						UserPhoto.Height = articleinfo.User.HeadHeight;
						userimg=articleinfo.User.HeadFile;
					}
					UserPhoto.ImageUrl = userimg;
				}
				int boardid,topicid;
				boardid=BoardContext.Current.ID ;
				topicid=articleinfo.ID ;
				Content.Text = Formatter.PostUBB(articleinfo.Content);
				// For shielded posts or banned authors, administrators and moderators see the
				// content followed by the notice, and everyone else sees only the notice; the else
				// belongs to the inner if.
				if (articleinfo.IsShield || articleinfo.User.IsBanned)
					if (Users.GetUser().IsAdministrator || Users.GetUser().IsModerator || Users.GetUser().IsSuperModerator)
						Content.Text += ResourceManager.GetString("BBSDisp_ShieldContent");
					else
						Content.Text = ResourceManager.GetString("BBSDisp_ShieldContent");

				if (DLMenu != null)
				{
					DLMenu.Items.Clear();
					foreach(DorraRo.Components.MenuItem  mi in mis)
					{
						string qpath = "";
						string titlec = mi.Text;
						if (mi.URL != "")
						{
							// Menu URLs starting with "/" are prefixed with Globals.Path.
							if (mi.URL.StartsWith("/"))
								qpath = Globals.Path + mi.URL;
							else qpath = mi.URL;
							titlec = "<a href="+qpath+" class=SmallTxt>"+titlec+"</a>";
						}
						// The menu text is a format string: {0} receives BoardContext.Current.ID
						// and {1} the article ID, e.g. "t={1}" becomes "t=57".
						string menuStr=string.Format(titlec ,boardid,topicid);
						DLMenu.Items.Add(new ListItem(menuStr,mi.ItemType));
					}
				}

			}
		}
		private void SaveFavBtn_Click(object sender, EventArgs e)
		{
			// Guests are stopped before any favorite is created.
			if (user.IsGuest) throw new BoardException(BoardExceptionType.UserUnLogin);
			Favorite fav=new Favorite();
			fav.TopicID=BoardContext.Current.ID ;
			fav.UserName=user.UserName ;
			Favorites.CreateFavorite(fav);
			ShowMsg("收藏此主题","您选择的主题已成功加入[收藏夹]",true) ;
		}


		private void pager_IndexChanged(object sender, EventArgs e)
		{
			// Hides a message left from an earlier action when the page changes.
			if (ShowMessage != null)
				ShowMessage.Visible=false;
			DataBind();
		}

		public override void DataBind()
		{
			//检查是否有被查看权限
			int total=0;
			floor=1;
			BBSTopic topicinfo=BBSTopics.GetBBSTopic(BoardContext.Current.ID,true);
			BoardPermissions.AccessCheck(Permission.Read,topicinfo.BoardID);
			BoardSettings.AccessCheck(topicinfo.BoardID);
			//内部测试贴的权限访问
			if (Boards.GetBoard(topicinfo.BoardID).IsTest) AttestationUsers.Check(topicinfo.BoardID);
			//检查是否有本区分贴权限
			if (topicinfo.IsDigest) BoardPermissions.AccessCheck(Permission.ViewDigest,topicinfo.BoardID);
			Topic.Text=topicinfo.Title ;
			ReplyNum.Text = topicinfo.Reply.ToString() ;
			HitNum.Text = topicinfo.Hits.ToString() ;
			// The poll is shown only when the page index is below 2.
			if (pager.PageIndex< 2 && topicinfo.IsPoll)
				PostVote1.Visible=true;
			else
				PostVote1.Visible=false;
			// Single-post mode needs both PostID and ID above zero; without repeater2 in this
			// mode, total stays 0.
			if (BoardContext.Current.PostID > 0 && BoardContext.Current.ID > 0)
			{
				ArrayList postlist=new ArrayList();
				postlist.Add(BBSArticles.GetBBSArticle(BoardContext.Current.PostID));
				repeater1.DataSource = postlist;
				if (repeater2 != null)
				{
					repeater2.DataSource=BBSArticles.GetBBSArticles(BoardContext.Current.ID ,pager.PageIndex,pager.PageSize,out total);
					repeater2.DataBind();
				}
			}
			else
				repeater1.DataSource=BBSArticles.GetBBSArticles(BoardContext.Current.ID ,pager.PageIndex,pager.PageSize,out total);
			repeater1.DataBind();
			pager.TotalRecords=total;
			
			CurrentPage.TotalRecords = pager.TotalRecords;
			CurrentPage.PageIndex = pager.PageIndex;
			CurrentPage.TotalPages = pager.CalculateTotalPages();
		}

		/// <summary>
		/// Page 1 returns i; later pages add (page - 1) * PageSize, e.g. page 3 with size 10 and i
		/// = 4 gives "24".
		/// </summary>
		public string GetLayer(int i)
		{
			//获取当前楼层
			int start = 0;
			int curpageindex=pager.PageIndex;
			if (curpageindex > 1)
			{
				start = i+(curpageindex-1)*pager.PageSize;
			}
			else
			{
				if (i==1)
					return "1";
				start =  i;
			}
			return start.ToString();
		}

	}
}
