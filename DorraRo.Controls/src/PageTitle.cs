/*
 * Writes the page's title tag plus keywords and description meta tags from the system
 * configuration. When DisplayTitle is on, the current board name and topic title are appended with
 * hyphens, for example a site name, board and topic giving "Site-Board-Topic". A board or topic ID
 * in the context that finds nothing throws a ResourceNotFound BoardException.
 */
using System.Web;
using System.Web.UI;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class PageTitle : LiteralControl
	{
		private string title;
		/// <summary>
		/// Captured once when the control is constructed.
		/// </summary>
		private BoardContext BContext = BoardContext.Current;
		private bool displayTitle=true;

		public PageTitle(){

		}

		protected override void Render(HtmlTextWriter writer)
		{
			string keyword="dorraro";
			string description="dorraro";

			keyword		= Globals.SysConfig().Keyword; 
			description = Globals.SysConfig().Description;
			// Title is reset from the configuration on every render, so a value assigned
			// beforehand is replaced.
			Title		= Globals.SysConfig().BBSName;

			if(DisplayTitle)
			{
				if ( BContext.BoardID >0 )
				{
					Board board = Boards.GetBoard(BContext.BoardID);
					if(board==null)
						throw new BoardException(BoardExceptionType.ResourceNotFound);
					// The board name is HTML-encoded here; the topic title below is appended as
					// returned.
					Title = Title +"-" + HttpUtility.HtmlEncode(Boards.GetBoard(BContext.BoardID).BoardName);
				}
				
				if ( BContext.ID >0 )
				{
					BBSTopic tmpTopic = BBSTopics.GetBBSTopic(BContext.ID);
					if(tmpTopic==null)
						throw new BoardException(BoardExceptionType.ResourceNotFound);
					Title = Title +"-" + BBSTopics.GetBBSTopic(BContext.ID).Title;
				}
			}
			// Text is rebuilt in full just before base rendering writes it out.
			Text = "<title>" + Title + "</title>\n";
			Text +="<meta name=\"keywords\" content=\"" + keyword +"\">\n" ;	
			Text +="<meta name=\"description\" content=\""+ description +"\">"; 
			base.Render (writer);

		}

		public	 string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public	 bool DisplayTitle
		{
			get
			{
				return displayTitle;

			}
			set
			{

				displayTitle = value;

			}
		}
		


	}
}
