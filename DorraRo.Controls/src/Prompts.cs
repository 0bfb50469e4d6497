/*
 * Displays a titled message with a success or error icon. Callers set Success, Title and Message
 * before the skin initializes, and InitializeSkin copies them into the skin's controls. Success
 * defaults to true.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls 
{
	public class Prompts:BaseSkin
	{
		protected Literal ShowTitle ;
		protected Literal ShowMessage ;		
		private  bool	_IsSuccess=true;
		private string _Title;
		private string _Message;
		private Image ShowImg;
		
		public bool Success
		{
			set {_IsSuccess=value;}
			get {return _IsSuccess;}
		}
		public string Title
		{
			set {_Title=value;}
			get {return _Title;}
		}
		public string Message
		{
			set {_Message=value;}
			get {return _Message;}
		}

		private string skinfilename="Utility/Prompts.ascx";
		public Prompts()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;			
		}
	
		protected override void InitializeSkin(Control skin)
		{
			string img="Success.gif";
			ShowImg=skin.FindControl("ShowImg") as Image ;
			ShowTitle=skin.FindControl("ShowTitle") as Literal;
			ShowMessage=skin.FindControl("ShowMessage") as Literal;
			// The icon is Success.gif unless Success was set to false, in which case it is
			// Error.gif; both come from the skin's Images folder.
			if(!Success) img="Error.gif";
			
			ShowImg.ImageUrl=DorraRo.Components.Globals.SkinPath + "/Images/" + img;
			// Title and Message are written as Literal text without HTML encoding; a null value
			// renders as empty.
			ShowTitle.Text=Title;
			ShowMessage.Text=Message;
		}
	}
}
