/*
 * Shows an error page for the error code in the request context. The constructor turns
 * bc.MessageID into a BoardExceptionType and looks up its message text. InitializeSkin then fills
 * the skin's image, title, message and back link; all but the image are optional.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
    [System.Diagnostics.DebuggerStepThrough()]
    public class Message : BaseSkin
    {
        private string skinfilename = "Message.ascx";
        /// <summary>
        /// The context is read when the control is constructed.
        /// </summary>
        private BoardContext bc = BoardContext.Current;
        private BoardExceptionType exceptionType;
        private string msg;

        public Message()
        {
            if (SkinFilename == null)
                SkinFilename = skinfilename;

            // MessageID is cast straight to the enum without a range check.
            exceptionType = (BoardExceptionType)bc.MessageID;
            msg = ResourceManager.GetMessage(exceptionType);
        }

        protected override void InitializeSkin(Control skin)
        {
          
            Image ShowImg;
            Literal ShowMessage, ShowTitle;
            HyperLink GoLink;

            // The image path is SkinPath + "/Images/Error.gif"; ShowImg has no null check, so the
            // skin must contain it.
            const string IMGNAME = "Error.gif";

            ShowImg = skin.FindControl("ShowImg") as Image;
            ShowImg.ImageUrl = Globals.SkinPath + "/Images/" + IMGNAME;

            ShowTitle = (Literal)skin.FindControl("ShowTitle");
            if (ShowTitle != null)
                ShowTitle.Text = "错误信息" ;

            ShowMessage = (Literal)skin.FindControl("ShowMessage");
            if (ShowMessage != null)
                ShowMessage.Text = msg;

            GoLink = (HyperLink)skin.FindControl("GoLink");
            if (GoLink != null)
            {
                GoLink.Text = "返回上一页";
                // The link goes one step back in the browser's history instead of to a fixed
                // address.
                GoLink.NavigateUrl = "javascript:history.go(-1);";
            }
        }

    }
}
