/*
 * Shows a summary for the signed-in user: e-mail, post count, rank icon, unread message count,
 * role description, and a repeater bound to the user's new messages. Everything is filled once in
 * InitializeSkin, and the control has no event handlers.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DorraRo.Components;
using System.Web.Mail;

namespace DorraRo.Controls
{
    /// <summary>
    /// 用户控制面板(为登陆用户显示的面板)
    /// </summary>
    public class ControlPanel : BaseSkin
    {
        #region 声明控件
        /// <summary>
        /// 消息列表
        /// </summary>
        protected System.Web.UI.WebControls.Repeater NewMessageList;
        #endregion

        private string skinfilename = "User/ControlPanel.ascx";

        /// <summary>
        /// 构造新件，创建界面
        /// </summary>
        public ControlPanel()
        {
            if (SkinFilename == null)
                SkinFilename = skinfilename;
        }

        /// <summary>
        /// 初始化皮肤。
        /// </summary>
        /// <param name="skin">当前皮肤对象</param>
        protected override void InitializeSkin(Control skin)
        {
            User u = Users.GetUser();
            ((Literal)skin.FindControl("Email")).Text = u.Email;
            ((Literal)skin.FindControl("PostNum")).Text = u.PostNum.ToString();
            ((RankIcon)skin.FindControl("UserRankIcon")).User = u;
            ((Literal)skin.FindControl("NoReadMessage")).Text = DorraRo.Components.Users.GetUser().MessageCount.ToString();
            ((Literal)skin.FindControl("RoleName")).Text = DorraRo.Components.Roles.GetRole(u.RoleID).Description;

            NewMessageList = skin.FindControl("NewMessageList") as System.Web.UI.WebControls.Repeater;
            // New messages are looked up by the user's name, not by the numeric ID.
            NewMessageList.DataSource = UserMessages.GetNewUserMessages(u.UserName);
            NewMessageList.DataBind();
        }
    }
}
