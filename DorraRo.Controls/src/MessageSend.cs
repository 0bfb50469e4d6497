/*
 * Composes a private message to one or more users named in a comma-separated list. The constructor
 * reads a user name and a message ID from BoardContext. InitializeSkin uses the ID to prefill a
 * "Re:" reply from one of the current user's messages and uses the name to prefill the recipient.
 * SendButton_Click filters the names, calls SendMessage for each one that passes, and then
 * redirects to the private message page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	/// <summary>
	/// 发送消息控件
	/// </summary>
	public class MessageSend : BaseSkin
	{

        #region 声明控件
        /// <summary>
        /// 内容
        /// </summary>
        protected UBBTextBox Content;
        /// <summary>
        /// 标题、接取用户对象
        /// </summary>
        protected System.Web.UI.WebControls.TextBox Title, SendTo;
        /// <summary>
        /// 发送用户按钮
        /// </summary>
        protected NewButton SendButton;
        #endregion

        /// <summary>
        /// Recipient name from BoardContext. It is prefilled into SendTo when it is not empty.
        /// </summary>
        private string UserName;
        /// <summary>
        /// Message ID from BoardContext. A value of 0 means a new message with no quoted text.
        /// </summary>
        private int ID;
        private string skinfilename = "User/MessageSend.ascx";

        /// <summary>
        /// 构析函数，创建界面。
        /// </summary>
		public MessageSend()
		{
            BoardContext bc = BoardContext.Current;
            UserName = bc.UserName;
            ID = bc.ID;
			if (SkinFilename == null)
				SkinFilename = skinfilename;
		}

		/// <summary>
		/// 初始化皮肤。
		/// </summary>
		/// <param name="skin">当前皮肤对象</param>
        protected override void InitializeSkin(Control skin)
        {
            this.Content = skin.FindControl("Content") as UBBTextBox;
            this.Content.SupportFolder = Globals.Path;
            Title = skin.FindControl("Title") as System.Web.UI.WebControls.TextBox;

            UserMessage original = new UserMessage();
            if (ID != 0)
            {
                // Looked up together with the current user's name. A null result leaves the title
                // and content empty.
                original = Components.UserMessages.GetUserMessage(BoardContext.Current.ID, Users.GetUser().UserName);
                if (original != null)
                {
                    // The stored title and content are turned back into editable text with
                    // FormatPostDeCode; SendMessage encodes them again with FormatPost.
                    Title.Text = "Re:" + Formatter.FormatPostDeCode(original.Title);
                    this.Content.Text = Formatter.FormatPostDeCode(original.Content);
                }
            }

            SendTo = skin.FindControl("SendTo") as System.Web.UI.WebControls.TextBox;
            if (UserName != "")
                SendTo.Text = UserName;

            SendButton = skin.FindControl("SendButton") as NewButton;
            SendButton.Click += new EventHandler(SendButton_Click);
        }

        /// <summary>
        /// 发送按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void SendButton_Click(object sender, EventArgs e)
        {
            // An empty box returns without a redirect, so the form stays on screen.
            if (SendTo.Text == "")
                return;
            // This local array hides the Users class inside the method, which is why the calls
            // below use Components.Users.
            string[] Users = SendTo.Text.Split(',');
            int recipientCount = 0;
            foreach (string s in Users)
            {
                // The counter grows for every entry, including blank or refused ones, so at most
                // seven entries are examined. In "a,,b", the empty middle entry still uses up one
                // of the seven.
                if (recipientCount > 6)
                    break;
                // An entry is sent only if it is not blank once spaces are removed, names a user
                // whose UserID is above 0, and that user holds fewer than 51 messages. A name
                // listed twice is sent twice.
                if (s.Replace(" ", "") != "" && Components.Users.GetUser(s, false).UserID>0 
                    && Components.UserMessages.GetUserMessagesCount(s) < 51)
                    SendMessage(s);
                recipientCount++;
            }
            // Redirects even when no entry passed the checks.
            HttpContext.Current.Response.Redirect(Globals.Path + "/User/PrivateMessage.aspx?Send=1");
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="SendToUser">接受消息用户</param>
        private void SendMessage(string SendToUser)
        {
            UserMessage U = new UserMessage();
            U.SendFrom = Components.Users.GetUser().UserName;
            U.SendTo = SendToUser;
            U.Title = Formatter.FormatPost(Title.Text);
            U.Content = Formatter.FormatPost(Content.Text);
            U.IP = Globals.IPAddress;
            // The size is the raw typed length, measured before FormatPost.
            U.MessageSize = Content.Text.Length;
            Components.UserMessages.CreateUserMessage(U);
            // A User carrying only the recipient's name is what ClearUserCache receives here.
            Components.User u = new User();
            u.UserName = SendToUser;
            Users.ClearUserCache(u);
            return;
        }

    }
}
