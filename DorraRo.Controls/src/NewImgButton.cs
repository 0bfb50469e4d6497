/*
 * Renders a forum action link as an anchor that wraps a skin image, chosen by ButtonType. The
 * target page is the same post page in each case, with an Action query value and the board, topic
 * or post ID that action needs. Board and topic IDs come from the current BoardContext at render
 * time, and PostID must be set by the host for Quote and Edit. Render writes the whole anchor
 * itself, so the anchor's own href and children are never output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class NewImgButton : HtmlAnchor
	{
		public NewImgButton()
		{
		}

		/// <summary>
		/// Selects both the query Action and the button image in Render.
		/// </summary>
		private BoardButtonType buttonType;
		/// <summary>
		/// Sent only by the Quote and Edit links; it stays 0 unless the host sets it.
		/// </summary>
		private int postid;

		public int PostID
		{
			get
			{
				return postid;
			}
			set
			{
				postid = value;
			}
		}

		public BoardButtonType ButtonType
		{
			get
			{
				return buttonType;
			}
			set
			{
				buttonType = value;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string href = string.Empty;
			string src = string.Empty;
			// The context board ID is used unless a topic is open, in which case the topic's own
			// board is looked up, so a reply page still links to the right board.
			var boardId = BoardContext.Current.BoardID;
			if (BoardContext.Current.ID > 0)
				boardId = BBSTopics.GetBBSTopic(BoardContext.Current.ID).BoardID;

			switch (ButtonType)
			{
				case BoardButtonType.NewTopic:
					href = Globals.Path + "/Post.aspx?Action=NewTopic&BoardID=" + boardId;
					src = Globals.SkinPath+"/Images/Button_NewThread.gif";
					break;
				case BoardButtonType.Reply:
					href = Globals.Path + "/Post.aspx?Action=Reply&ID=" + BoardContext.Current.ID;
					src = Globals.SkinPath+"/Images/Button_PostReply.gif";
					break;
				case BoardButtonType.Poll:
					href = Globals.Path + "/Post.aspx?Action=Poll&BoardID=" + boardId;
					src = Globals.SkinPath+"/Images/Button_NewPoll.gif";
					break;
				case BoardButtonType.Quote:
					href = Globals.Path + "/Post.aspx?Action=Quote&PostID=" + PostID + "&ID=" + BoardContext.Current.ID;
					src = Globals.SkinPath+"/Images/Button_Quote.gif";
					break;
				case BoardButtonType.Edit:
					href = Globals.Path + "/Post.aspx?Action=Edit&PostID=" + PostID + "&ID=" + BoardContext.Current.ID;
					src = Globals.SkinPath+"/Images/Button_EditPost.gif";
					break;
				// Any other type gets the NewTopic link but the poll image.
				default:
					href = Globals.Path + "/Post.aspx?Action=NewTopic&BoardID=" + boardId;
					src = Globals.SkinPath+"/Images/Button_NewPoll.gif";
					break;
			}

			// Attributes must be added before RenderBeginTag, which consumes them, so the href
			// goes on the anchor and src and border go on the image.
			writer.AddAttribute(HtmlTextWriterAttribute.Href, href);
			writer.RenderBeginTag(HtmlTextWriterTag.A);

			writer.AddAttribute(HtmlTextWriterAttribute.Src, src);
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();

			writer.RenderEndTag();
		}
	}
}
