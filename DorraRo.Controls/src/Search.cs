/*
 * Searches forum posts by user name, title or content and shows the results in pages. The search
 * button stores the keyword, board and type in ViewState and switches from the search form to the
 * result panel. DataBind reads only those ViewState values, so a pager change repeats the same
 * search even when the inputs have been edited since. Each result row highlights the keyword in
 * its title and content.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	/// <summary>
	/// Describes input for the search forum.
	/// </summary>
	public class Search : BaseSkin
	{
		protected SearchTypeRedioButtonList SearchTP; 
		protected TextBox Keyword;
		protected NewButton SearchBtn;
		protected BoardDropDownList BoardList;
		protected Repeater SearchResultList;
		protected Pager pager;
		protected CurrentPage CurrentPage;
		protected Panel SearchModel;
		protected Panel ShowResult;
		protected Literal FindCount;

		private string skinfilename="Search.ascx";

		public Search()
		{
			if(SkinFilename == null){
				this.SkinFilename=skinfilename;
			}
		}

		protected override void InitializeSkin(Control icontainer)
		{
			// Pager and CurrentPage are cast directly and used at once, so the skin must contain
			// them.
			pager = (Pager)icontainer.FindControl("Pager");
			CurrentPage = (CurrentPage)icontainer.FindControl("Currentpage") ;
			pager.PageSize = 10;
			pager.IndexChanged += new EventHandler(pager_IndexChanged);

			this.FindCount = icontainer.FindControl("FindCount") as Literal;
			this.SearchTP = icontainer.FindControl("SearchTP") as SearchTypeRedioButtonList;
			// Type 1 is selected on every InitializeSkin call.
			this.SearchTP.SelectedValue=1;
			this.Keyword = icontainer.FindControl("Keyword") as TextBox;
			this.SearchBtn = icontainer.FindControl("SearchBtn") as NewButton;
			this.SearchBtn.Click += new EventHandler(SearchBtn_Click) ;
			this.BoardList = icontainer.FindControl("BDD") as BoardDropDownList;
            this.SearchResultList = icontainer.FindControl("SearchResultList") as Repeater;
			this.SearchResultList.ItemCreated += new RepeaterItemEventHandler(SearchResultList_ItemCreated);
			this.SearchModel = icontainer.FindControl("SearchModel") as Panel;
            this.ShowResult = icontainer.FindControl("ShowResult") as Panel;
			// The result panel stays hidden until a search is run.
			this.ShowResult.Visible=false;
		}

		private void SearchBtn_Click(object sender,EventArgs e)
		{
			this.SearchModel.Visible=false;
			this.ShowResult.Visible=true;
			
			// The criteria are saved here so later pages reuse them.
			this.ViewState["Keyword"] = Keyword.Text ;
			this.ViewState["BDD"] = this.BoardList.SelectedValue ;
			this.ViewState["SearchTP"] = this.SearchTP.SelectedValue ;
			this.DataBind() ;
		}

		private void pager_IndexChanged(object sender, EventArgs e)
		{
			DataBind();
		}

		public override void DataBind()
		{	
			ArrayList s = new ArrayList();
			int boardid=0;

			// Calling DataBind before any search throws InputKeyword.
			if(this.ViewState["Keyword"] == null)
				throw new BoardException(BoardExceptionType.InputKeyword);

			string keyword = this.ViewState["Keyword"].ToString() ;
			if(this.ViewState["SearchTP"] == null)
				throw new BoardException(BoardExceptionType.OtherError);

			// Without a BDD value the board id stays 0.
			if(this.ViewState["BDD"]!=null) boardid = Convert.ToInt32(this.ViewState["BDD"]);
			int totalrec=0;
			// A type matching no case leaves the list empty and the count at 0. Each query gets
			// the constant 500, the pager's index and size, and returns the total through
			// totalrec.
			switch( (int)this.ViewState["SearchTP"] )
			{
				case (int)SearchType.UserName:
                    s = Searchs.GetSearchForUserName(keyword, boardid, 500, pager.PageIndex, pager.PageSize, out totalrec);
					break;
				case (int)SearchType.Title:
                    s = Searchs.GetSearchForTitle(keyword, boardid, 500, pager.PageIndex, pager.PageSize, out totalrec);
					break;
				case (int)SearchType.Content:
                    s = Searchs.GetSearchForContent(keyword, boardid, 500, pager.PageIndex, pager.PageSize, out totalrec);
					break;
			}
			// The total sets both the shown count and the pager. CurrentPage then copies the
			// pager's records, index and page count.
			this.FindCount.Text = totalrec.ToString();
			this.SearchResultList.DataSource = s;
			this.SearchResultList.DataBind();
			pager.TotalRecords =totalrec ;
			this.CurrentPage.TotalRecords= pager.TotalRecords;
			this.CurrentPage.PageIndex=pager.PageIndex;
			this.CurrentPage.TotalPages=pager.CalculateTotalPages();
		}

		private void SearchResultList_ItemCreated(object sender,RepeaterItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				BBSArticle r=e.Item.DataItem as BBSArticle;
				// DataItem is set only while data binding, so rows rebuilt from view state on
				// postback are skipped.
				if(r != null)
				{
					// The keyword is HTML-encoded inside the highlight span, and the raw keyword
					// is what ReplaceKeyword looks for.
					string highlight = "<span class='SearchHighlight'>"+Formatter.HtmlEncode(this.ViewState["Keyword"].ToString())+"</span>";
					Literal title= (Literal)e.Item.FindControl("Title");
					title.Text = Formatter.ReplaceKeyword(r.Title, this.ViewState["Keyword"].ToString() ,
						highlight ) ;

					Literal boardname=(Literal)e.Item.FindControl("BoardName");
					boardname.Text = Boards.GetBoard(r.BoardID).BoardName;

					Literal content= (Literal)e.Item.FindControl("Content");
					content.Text=Formatter.ReplaceKeyword(r.Content, this.ViewState["Keyword"].ToString() ,
						highlight ) ;
				}
			}
		}
	}
}
