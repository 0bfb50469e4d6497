/*
 * A numeric pager that posts back through LinkButtons and raises IndexChanged when a page is
 * picked. CreateChildControls builds one button per page plus first, previous, next and last
 * buttons; Render then outputs only the ones needed around the current page. The zero-based
 * current index, page size, record count and window size live in ViewState, so TotalRecords and
 * PageSize should be set before the child controls are built, because page buttons and the last
 * and previous/next arguments are fixed at creation time. A host handles IndexChanged, reads
 * PageIndex and rebinds its data.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class Pager : Label , INamingContainer
	{
		private LinkButton previousButton;
		private LinkButton nextButton;
		private LinkButton firstButton;
		private LinkButton lastButton;
		private LinkButton[] pagingLinkButtons;
		private TextBox gotoPage;
		private LinkButton gotoButton;
		private BoardContext boardContext = BoardContext.Current;
		/// <summary>
		/// When false, no numbered page buttons are created or rendered, only first, previous, next
		/// and last.
		/// </summary>
		private bool _ShowPageings=true;
		public Pager()
		{
		}

		#region Override Control Collection

		public override ControlCollection Controls
		{
			get
			{
				// Forces the buttons to be built whenever the collection is touched, so postback
				// events can find them.
				EnsureChildControls();
				return base.Controls;
			}
		}

		#endregion
		protected override void CreateChildControls()
		{
			//添加控件到容器中
			Controls.Clear();
			if( ShowPageings )
				AddPageButtons();
			//生成上一页下一页按纽
			AddPreviousNextLinkButtons();
			AddFirstLastLinkButtons();
		}
		#region Render Helpers 

		protected override void Render(HtmlTextWriter writer)
		{
			int totalPages = CalculateTotalPages();

			// With no records there are no pages and the pager renders nothing at all.
			if(totalPages <= 0)
				return;
			AddAttributesToRender(writer);

			//写首|上一页
			RenderFirst(writer);
			RenderPrevious(writer);
			
			//页数规则
			if( ShowPageings )
				RenderPagingButtons(writer);

			//写尾|下一页
			RenderNext(writer);
			RenderLast(writer);

		}
		
		private void RenderGotoPage(HtmlTextWriter writer)
		{
			
			if ( CalculateTotalPages() > 5 )
			{
				Literal l = new Literal();
				l.Text = "&nbsp;&nbsp;";
				l.RenderControl(writer);
				gotoPage.RenderControl(writer);
				gotoButton.RenderControl(writer);
				l = new Literal();
				l.Text = "&nbsp;";
				l.RenderControl(writer);
			}
		}

		private void RenderFirst(HtmlTextWriter writer)
		{
			int totalPages = CalculateTotalPages();
			// With the default window of 5, Half is 2 and Last is 3, so the first-page button
			// appears from the fourth page on, when there are more than 5 pages.
			int Half = (ShowPageCount - 1)/2;
			int Last = ShowPageCount - Half;
			if( BakPageIndex >=Last && totalPages > ShowPageCount )
			{
				firstButton.RenderControl(writer);
				writer.Write(" ");
			}
		}
		
		private void RenderLast(HtmlTextWriter writer)
		{
			int totalPages = CalculateTotalPages();
			int Half = (ShowPageCount - 1)/2;
			int Last = ShowPageCount - Half;
			// With 10 pages and a window of 5, the last-page button shows while the index plus 3
			// is below 10, that is up to index 6.
			if( BakPageIndex+Last < totalPages && totalPages > ShowPageCount )
			{
				writer.Write(" ");
				lastButton.RenderControl(writer);
			}
		}
		private void RenderPrevious(HtmlTextWriter writer)
		{
			if (HasPrevious)
			{
				previousButton.RenderControl(writer);
				writer.Write(" ");
			}
		}

		private void RenderNext(HtmlTextWriter writer)
		{
			if (HasNext)
			{
				writer.Write(" ");
				nextButton.RenderControl(writer);
			}
		}

		/// <summary>
		/// End is exclusive; the current page gets the disabled style but is still a rendered link.
		/// </summary>
		private void RenderButtonRange(int start, int end, HtmlTextWriter writer)
		{
			//循环所指的范围
			for(int i=start; i< end; i++)
			{
				//判断当前选择是否等于所导出页
				if(BakPageIndex == i)
				{
					pagingLinkButtons[i].CssClass = "PagingTextDisabled";
					pagingLinkButtons[i].RenderControl(writer);
				}
				else
				{
					pagingLinkButtons[i].CssClass = "PagingText";
					pagingLinkButtons[i].RenderControl(writer);
				}
				if (i < end - 1)
					writer.Write(" ");
			}
		}

		private void RenderPagingButtons(HtmlTextWriter writer)
		{
			int totalPages = CalculateTotalPages();

			//判断是否不超过显示页数
			if(totalPages <= ShowPageCount)
			{
				//直接从0页输出到总页数
				RenderButtonRange(0,totalPages,writer);				
			}
			else
			{
				int Half = (ShowPageCount - 1)/2;
				int Last = ShowPageCount - Half;
				// Window bounds for the middle case: with 10 pages, window 5 and index 4, the
				// range is 2 to 7 exclusive, showing pages 3 to 7.
				int FormIndex = BakPageIndex- Half;
				int EndIndex = BakPageIndex + Last;
				
				// Negative starts are raised to 0; the branches below then pick the window for the
				// first, middle and last positions.
				if ( FormIndex <= 0 )
					FormIndex = 0;			
				//判断当前选择的页数，如果＝0
				if(BakPageIndex == 0)
					RenderButtonRange(0,ShowPageCount,writer);
				//如果=1
				else if (BakPageIndex == 1)
					RenderButtonRange(0,BakPageIndex + ShowPageCount - 1,writer);
				//如果小于总页数-Half
				else if(BakPageIndex < totalPages - Half)
					RenderButtonRange(FormIndex,BakPageIndex + Last,writer);
				//如果=总页数-Half
				else if(BakPageIndex == totalPages - Half)
					RenderButtonRange(totalPages -  ShowPageCount,BakPageIndex + Half,writer);
				//如果=总页数-1
				else if(BakPageIndex == totalPages - 1)
					RenderButtonRange(totalPages -  ShowPageCount,BakPageIndex + 1,writer);
			}
		}

		#endregion 	
		#region AddChildControl
		private void AddGotoButton()
		{
			gotoButton = new LinkButton();
			gotoButton.ID="GoTo";//这里名字要取的与论坛一致
			gotoButton.Text="Go";
			gotoButton.Click+=new EventHandler(BakPageIndex_Click);
			Controls.Add(gotoButton);		
		}

		private void AddGotoPage()
		{
			gotoPage = new TextBox();
			gotoPage.Width = 30;
			gotoPage.ID = "GoToPage";
			gotoPage.TextChanged+= new EventHandler(PageText_Change);
			Controls.Add(gotoPage);
		}

		//页数
		private void AddPageButtons()
		{
			// One button per page, so the array is sized by the record count known at this point;
			// its index equals the zero-based page index used as CommandArgument.
			pagingLinkButtons = new LinkButton[CalculateTotalPages()];
			for (int i = 0; i < pagingLinkButtons.Length; i++)
			{
				pagingLinkButtons[i] = new LinkButton();
				pagingLinkButtons[i].EnableViewState = false;
				pagingLinkButtons[i].Text = (i+1).ToString();
				pagingLinkButtons[i].ID = i.ToString();
				pagingLinkButtons[i].CommandArgument = i.ToString();
				pagingLinkButtons[i].Click += new EventHandler(BakPageIndex_Click);
				Controls.Add(pagingLinkButtons[i]);
			}
		}
		
		private void AddFirstLastLinkButtons()
		{
			firstButton = new LinkButton();
			firstButton.ID = "First";
			firstButton.Text = "&laquo;&laquo;";//"<<";
			firstButton.CssClass = "PagingText";
			firstButton.CommandArgument = "0";
			firstButton.Click += new EventHandler(BakPageIndex_Click);
			Controls.Add(firstButton);

			lastButton = new LinkButton();
			lastButton.ID = "Last";
			lastButton.Text = "&raquo;&raquo;";//">>";
			lastButton.CssClass = "PagingText";
			// Points at the last zero-based page as known when the control tree is built.
			lastButton.CommandArgument = (CalculateTotalPages()-1).ToString();
			lastButton.Click += new EventHandler(BakPageIndex_Click);
			Controls.Add(lastButton);
		}

		private void AddPreviousNextLinkButtons()
		{
			//上一页
			previousButton = new LinkButton();
			previousButton.ID = "Prev";
			previousButton.Text = "&laquo;";//"<";
			previousButton.CssClass = "PagingText";
			// Previous and next arguments are taken from the index at build time; at index 0 the
			// previous argument is -1, but the button is not rendered then.
			previousButton.CommandArgument = (BakPageIndex-1).ToString();
			previousButton.Click += new EventHandler(BakPageIndex_Click);
			Controls.Add(previousButton);

			//下一页
			nextButton = new LinkButton();
			nextButton.ID = "Next";
			nextButton.CssClass = "PagingText";
			nextButton.Text = "&raquo;";//">";
			nextButton.CommandArgument = (BakPageIndex + 1).ToString();
			nextButton.Click += new EventHandler(BakPageIndex_Click);
			Controls.Add(nextButton);
		}
		#endregion
    #region HasXXX

    private bool HasPrevious
		{
			get
			{
				if (BakPageIndex > 0)
					return true;
				else
					return false; 
			}
		}

		private bool HasNext
		{
			get
			{
				if (BakPageIndex + 1 < CalculateTotalPages())
					return true;
				else
					return false;
			}
		}
		#endregion

		#region Custom Events

		public event EventHandler IndexChanged;
		//页数点击事件
		private void BakPageIndex_Click(Object sender, EventArgs e)
		{
			
			BakPageIndex = Convert.ToInt32(((LinkButton)sender).CommandArgument);	
			
			if (IndexChanged != null)
				IndexChanged(sender, e);
		}

		
		//输入事件
		private void PageText_Change(Object sender, EventArgs e)
		{
			int p=1;
			try
			{
				p=Convert.ToInt32(gotoPage.Text.Trim().ToString());
				if(p<1){
					p=1;
					gotoPage.Text = "1";
				}
	
				if ( p>  this.CalculateTotalPages() ){
					p=this.CalculateTotalPages();
					gotoPage.Text = p.ToString();
				}
			}
			catch
			{
				gotoPage.Text="";
				return;
			}
			gotoButton.CommandArgument = (p-1).ToString();
		}

		#endregion

		#region Public Read Only Properties

		/// <summary>
		/// Rounds up: 45 records at 20 per page gives 2 full pages plus a remainder, so 3.
		/// </summary>
		public int CalculateTotalPages()
		{
			//判断是否信息数=0
			if(TotalRecords == 0)
				return 0;
			else
			{
				int pages = this.TotalRecords / PageSize;
				if(this.TotalRecords % PageSize > 0)
					pages++;
				return pages;
			}
		}
		
		public int TotalPages
		{
			get
			{
				return CalculateTotalPages();
			}
		}

		#endregion

		#region Public Read/Write Properties

		/// <summary>
		/// Zero-based current page. On the first request a positive one-based PageIndex from the
		/// board context wins over ViewState; after that ViewState is used, with a missing value
		/// read as 0 and negatives clamped to 0.
		/// </summary>
		private int BakPageIndex
		{
			get
			{
				int _bakPageIndex=0;
				if( !Page.IsPostBack && boardContext.PageIndex>0 )
					_bakPageIndex=boardContext.PageIndex - 1;
				else
					_bakPageIndex=Convert.ToInt32( ViewState["BakPageIndex"] );
				return (_bakPageIndex<0?0:_bakPageIndex);
 			}
			set
			{
				ViewState["BakPageIndex"] = value;
			}
		}

		/// <summary>
		/// One-based view of the stored zero-based index.
		/// </summary>
		public int PageIndex
		{
			get
			{
				return BakPageIndex+1;
			}
			set
			{
				this.BakPageIndex = value-1;
			}
		}

		public int PageSize
		{
			get 
			{ 
				// An unset or zero page size falls back to 20, which also keeps
				// CalculateTotalPages from dividing by zero.
				int pagesize = Convert.ToInt32(ViewState["PageSize"]);
				if( pagesize == 0 )
					pagesize=20;
				return pagesize;
			}
			set 
			{ 
				ViewState["PageSize"]  = value;
			}
		}
		public int TotalRecords
		{
			get
			{
				return Convert.ToInt32(ViewState["TotalRecords"]);
			}
			set 
			{
				ViewState["TotalRecords"]  = value;
			}
		}
		public int ShowPageCount
		{
			get 
			{ 
				// The window size defaults to 5 only when nothing was ever stored, so an explicit
				// 0 is kept.
				int showpagecount = 5;
				if( ViewState["ShowPageCount"] !=null )
					showpagecount = Convert.ToInt32(ViewState["ShowPageCount"]);
				return showpagecount;
			}
			set 
			{ 
				ViewState["ShowPageCount"]  = value;
			}
		}
			
		public  bool ShowPageings
		{
			get
			{
				return _ShowPageings;
			}
			set
			{
				_ShowPageings = value;
			}
		}

		#endregion
	}
}
