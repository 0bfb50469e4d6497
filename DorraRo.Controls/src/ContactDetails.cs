/*
 * Edits the current user's home page, e-mail, MSN, QQ and blog fields. InitializeSkin fills the
 * text boxes from the stored user, decoding each value with Formatter.HtmlDecode.
 * UpdateButton_Click copies the typed text back, FormatUser encodes it with Formatter.HtmlEncode,
 * and then the user is saved and its cache cleared. Values are therefore kept encoded in storage
 * and shown decoded in the form.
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
	/// 更改联络信息控件
	/// </summary>
	public class ContactDetails : BaseSkin
	{
        #region 声明控件
        /// <summary>
        /// 文本框控件
        /// </summary>
        protected System.Web.UI.WebControls.TextBox HomePage, Email, MSN, QQ, BLOG;
        /// <summary>
        /// 更新按钮
        /// </summary>
        protected NewButton UpdateButton;
        /// <summary>
        /// 消息提示用户登陆
        /// </summary>
        protected NewButton LoginButton;
        /// <summary>
        /// 提示控件
        /// </summary>
        protected Prompts ShowMessage;
        #endregion

        /// <summary>
        /// Default skin path, applied only when no SkinFilename was set before construction.
        /// </summary>
        private string skinfilename = "User/ContactDetails.ascx";

        /// <summary>
        /// 构造新件，创建界面
        /// </summary>
		public ContactDetails()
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
            // The user is read here only to prefill the boxes. The click handler fetches the user
            // again rather than keeping this copy.
            User u = Users.GetUser();
            ShowMessage = skin.FindControl("ShowMessage") as Prompts;
            HomePage = skin.FindControl("HomePage") as System.Web.UI.WebControls.TextBox;
            Email = skin.FindControl("Email") as System.Web.UI.WebControls.TextBox;
            MSN = skin.FindControl("MSN") as System.Web.UI.WebControls.TextBox;
            QQ = skin.FindControl("QQ") as System.Web.UI.WebControls.TextBox;
            BLOG = skin.FindControl("BLOG") as System.Web.UI.WebControls.TextBox;
            UpdateButton = skin.FindControl("UpdateButton") as NewButton;
            UpdateButton.Click += new EventHandler(UpdateButton_Click);
            // Decoding undoes the HtmlEncode applied by FormatUser on save, so each box shows the
            // text as it was typed.
            HomePage.Text = Formatter.HtmlDecode(u.HomePage);
            Email.Text= Formatter.HtmlDecode(u.Email);
            MSN.Text = Formatter.HtmlDecode(u.MSN);
            QQ.Text = Formatter.HtmlDecode(u.QQ);
            BLOG.Text = Formatter.HtmlDecode(u.Blog);
        }

        /// <summary>
        /// 更新按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void UpdateButton_Click(object sender, EventArgs e)
        {
            // A fresh user object is fetched and only the five contact fields are replaced. All
            // other fields keep their stored values.
            User u = Users.GetUser();
            u.HomePage = HomePage.Text;
            u.Email = Email.Text;
            u.MSN = MSN.Text;
            u.QQ = QQ.Text;
            u.Blog = BLOG.Text;
            // Encoding happens once, after the raw text is copied. Because InitializeSkin always
            // shows the decoded form, a later save does not encode an already encoded value again.
            u = FormatUser(u);
            Users.UpdateUser(u);
            // Cached copies of this user are dropped after the change is stored.
            Users.ClearUserCache(u);
            ShowMsg("修改成功", "你的联络信息已更新", true);
        }

        /// <summary>
        /// 格式化用户对象
        /// </summary>
        /// <param name="user">用户对象</param>
        /// <returns>格式化后的用户对象</returns>
        private User FormatUser(User user)
        {
            // Modifies the same User instance in place and returns it. The returned value is the
            // object that was passed in.
            user.Email = Formatter.HtmlEncode(user.Email);
            user.HomePage = Formatter.HtmlEncode(user.HomePage);
            user.MSN = Formatter.HtmlEncode(user.MSN);
            user.QQ = Formatter.HtmlEncode(user.QQ);
            user.Blog = Formatter.HtmlEncode(user.Blog);
            return user;
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="Title">标题</param>
        /// <param name="Message">消息</param>
        /// <param name="Success">是否成功</param>
        private void ShowMsg(string Title, string Message, bool Success)
        {
            ShowMessage.Title = Title;
            ShowMessage.Message = Message;
            ShowMessage.Success = Success;
            ShowMessage.Visible = true;
        }
    }
}
