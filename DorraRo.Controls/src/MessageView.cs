/*
 * Shows one private message of the signed-in user and offers reply, quote and delete buttons. The
 * constructor loads the user and the message named by BoardContext.Current.ID and throws when the
 * message is missing, so InitializeSkin and the click handlers can rely on message being set.
 * Reply and quote redirect to MessageSend.aspx. Delete first moves the message to a deleted state
 * and removes it only on a second delete.
 */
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
    /// 消息预览控件
    /// </summary>
    public class MessageView : BaseSkin
    {
        #region 声明控件
        /// <summary>
        /// 发送人
        /// </summary>
        protected System.Web.UI.WebControls.Literal SendFrom;
        /// <summary>
        /// 发送时间
        /// </summary>
        protected System.Web.UI.WebControls.Literal SendTime;
        /// <summary>
        /// 消息标题
        /// </summary>
        protected System.Web.UI.WebControls.Literal Title;
        /// <summary>
        /// 消息内容
        /// </summary>
        protected System.Web.UI.WebControls.Literal Content;
        /// <summary>
        /// 发送人角色
        /// </summary>
        protected System.Web.UI.WebControls.Literal UserRole;
        /// <summary>
        /// 消息ID
        /// </summary>
        protected System.Web.UI.WebControls.Literal MsgID;
        /// <summary>
        /// 等级图章
        /// </summary>
        protected RankIcon UserRankIcon;
        /// <summary>
        /// 删除按钮
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton DelMsg;
        /// <summary>
        /// 回复按钮
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton AddReply;
        /// <summary>
        /// 转发按钮
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton Quote;
        #endregion

        /// <summary>
        /// Current user. Its cache is cleared after a message is shown and after a message is
        /// deleted.
        /// </summary>
        private User user;
        /// <summary>
        /// The message that is shown and acted on by all three buttons.
        /// </summary>
        private UserMessage message;
        private string skinfilename = "User/MessageView.ascx";

        /// <summary>
        /// 构析函数，创建界面。
        /// </summary>
        public MessageView()
        {
            if (SkinFilename == null)
                SkinFilename = skinfilename;
            user = Users.GetUser();
            message = Components.UserMessages.GetUserMessage(BoardContext.Current.ID, user.UserName);
            // A message that is gone, or not sent to this user, comes back empty.
            if (message == null || message.ID == 0)
                throw new BoardException(BoardExceptionType.OperateObjectNotExist);
        }

        /// <summary>
        /// 初始化皮肤。
        /// </summary>
        /// <param name="skin">当前皮肤对象</param>
        protected override void InitializeSkin(Control skin)
        {
            SendFrom = skin.FindControl("SendFrom") as System.Web.UI.WebControls.Literal;
            SendTime = skin.FindControl("SendTime") as System.Web.UI.WebControls.Literal;
            Title = skin.FindControl("Title") as System.Web.UI.WebControls.Literal;
            MsgID = skin.FindControl("MsgID") as System.Web.UI.WebControls.Literal;

            Content = skin.FindControl("Content") as System.Web.UI.WebControls.Literal;
            UserRole = skin.FindControl("UserRole") as System.Web.UI.WebControls.Literal;
            UserRankIcon = skin.FindControl("UserRankIcon") as RankIcon;
            AddReply = skin.FindControl("AddReply") as System.Web.UI.WebControls.ImageButton;
            // Button images come from the current skin's images folder.
            AddReply.ImageUrl = Globals.SkinPath + "/images/Button_AddReply.gif";
            AddReply.Click += new ImageClickEventHandler(AddReply_Click);
            Quote = skin.FindControl("Quote") as System.Web.UI.WebControls.ImageButton;
            Quote.ImageUrl = Globals.SkinPath + "/images/Button_Quote.gif";
            Quote.Click += new ImageClickEventHandler(Quote_Click);
            
            DelMsg = skin.FindControl("DelMsg") as System.Web.UI.WebControls.ImageButton;
            DelMsg.ImageUrl = Globals.SkinPath + "/images/Button_DeletePost.gif";
            // A client-side confirm uses the if_DeletePost script variable. Returning false
            // cancels the click before it posts back.
            DelMsg.Attributes.Add("onclick", "return(confirm(if_DeletePost));");
            DelMsg.Click += new ImageClickEventHandler(DelMsg_Click);

            MsgID.Text = message.ID.ToString();
            SendFrom.Text = message.SendFrom;
            SendTime.Text = message.SendTime.ToString();
            Title.Text = message.Title;
            // The content goes through Formatter.SignUBB before it is placed in the Literal.
            Content.Text = Formatter.SignUBB(message.Content);
            // The role and rank shown belong to the sender, taken from message.User, not to the
            // viewer.
            UserRole.Text = DorraRo.Components.Roles.GetRole(message.User.RoleID).RoleName;
            UserRankIcon.User = message.User;
            // Drops the viewer's cached user data after the message has been shown.
            Users.ClearUserCache(user);

        }

        /// <summary>
        /// 回复按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void AddReply_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string URL = Globals.Path + "/User/MessageSend.aspx?UserName={0}";
            // Reply passes only the sender's name, so MessageSend starts with an empty title and
            // content.
            BoardContext.Current.Context.Response.Redirect(string.Format(URL, message.SendFrom));
        }

        /// <summary>
        /// 转发事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void Quote_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string URL = Globals.Path + "/User/MessageSend.aspx?UserName={0}&ID={1}";
            // Quote also passes this message's ID, which MessageSend uses to prefill "Re:" with
            // the original title and content.
            BoardContext.Current.Context.Response.Redirect(string.Format(URL, message.SendFrom, BoardContext.Current.ID));
        }

        /// <summary>
        /// 删除按钮事件
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void DelMsg_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Delete works in two steps. A message not yet flagged is only marked IsDeleted and
            // updated; a message already flagged is removed for good.
            if (message.IsDeleted)
                Components.UserMessages.DeleteUserMessage(message);
            else
            {
                message.IsDeleted = true;
                Components.UserMessages.UpdateUserMessage(message);
            }
            Users.ClearUserCache(user);
            // Redirects to the inbox in both cases.
            BoardContext.Current.Context.Response.Redirect(Globals.Path + "/User/PrivateMessage.aspx?Box=InBox");
        }
    }
}
