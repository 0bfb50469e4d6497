/*
 * Lets the signed-in user change the password, the security question and its answer on one skin
 * form. InitializeSkin loads the current user into u, binds the skin's text boxes and wires the
 * Update button. The click handler checks the session captcha, then the old password, and only
 * after both pass does it write the changes back and clear the user's cache. When the site config
 * turns on both e-mail and password mails, a changed password is also mailed. Every outcome is
 * shown through ShowMsg on the ShowMessage prompt.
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
    /// 修改密码控件
    /// </summary>
    public class ChangePassword : BaseSkin
    {
        #region 声明控件
        /// <summary>
        /// 文本框控件
        /// </summary>
        protected System.Web.UI.WebControls.TextBox Password, NewPassword, Question, Answer, CheckCode;
        /// <summary>
        /// 更新按钮
        /// </summary>
        protected NewButton Update;
        /// <summary>
        /// 帐号验证提示登陆消息
        /// </summary>
        protected Prompts ShowMessage;
        #endregion

        /// <summary>
        /// Current user, loaded in InitializeSkin. Update_Click edits and saves this same object,
        /// so InitializeSkin must have run before the click.
        /// </summary>
        private User u;
        /// <summary>
        /// Default skin path. The constructor uses it only when no SkinFilename was set beforehand.
        /// </summary>
        private string skinfilename = "User/ChangePassword.ascx";

        /// <summary>
        /// 构造新件，创建界面
        /// </summary>
        public ChangePassword()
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
            u = DorraRo.Components.Users.GetUser();
            Password = skin.FindControl("Password") as TextBox;
            NewPassword = skin.FindControl("NewPassword") as TextBox;
            Question = skin.FindControl("Question") as TextBox;
            // Prefills the stored question. Update_Click always writes this box back, so a user
            // who only changes the password keeps the existing question.
            Question.Text = u.Question;

            Answer = skin.FindControl("Answer") as TextBox;
            CheckCode = skin.FindControl("CheckCode") as TextBox;
            Update = skin.FindControl("Update") as NewButton;
            Update.Click += new EventHandler(Update_Click);
            ShowMessage = skin.FindControl("ShowMessage") as Prompts;
        }

        /// <summary>
        /// 更新按钮事件处理
        /// </summary>
        /// <param name="sender">事件来源</param>
        /// <param name="e">事件参数</param>
        private void Update_Click(object sender, EventArgs e)
        {
            // Fails when no captcha is in the session or when the trimmed input differs from it.
            // The comparison is an exact, case-sensitive string match.
            if (BoardContext.Current.Context.Session["CaptchaImageText"] == null || CheckCode.Text.Trim() != BoardContext.Current.Context.Session["CaptchaImageText"].ToString() || BoardContext.Current.Context.Session["CaptchaImageText"].ToString() == null)
            {
                // Clearing the captcha on failure means the next try needs a new captcha value.
                BoardContext.Current.Context.Session.Remove("CaptchaImageText");
                ShowMsg("验证码错误", "你输入的验证码不证确", false);
                return;
            }
            // A captcha counts once, also when it was right.
            BoardContext.Current.Context.Session.Remove("CaptchaImageText");

            string pwd = Users.GetUser().Password;
            // The typed old password is run through Formatter.Encrypt and compared with the stored
            // value, so stored passwords are kept in that encrypted form.
            string passwrd = Formatter.Encrypt(Password.Text);
            if (pwd != passwrd)
            {
                ShowMsg("密码错误", "你输入的原密码不证确", false);
                return;
            }

            bool PwdUpdate = false;
            // An empty new-password box leaves the password as it is. PwdUpdate records whether it
            // changed, for the mail step below.
            if (NewPassword.Text != "")
            {
                u.Password = Formatter.Encrypt(NewPassword.Text);
                PwdUpdate = true;
                // The shared user store, which Login checks, takes the new password too.
                SiteAPI.Security.IUserManager userManager = SiteAPI.IocContainer.Instance.Resolve<SiteAPI.Security.IUserManager>();
                // This store is given the plain-text new and old passwords, not the
                // Formatter.Encrypt values.
                userManager.ModifyUserPassword(userManager.GetUserByUsername(u.UserName), NewPassword.Text, Password.Text);
            }

            // The question is always overwritten. The answer changes only when a new one is typed,
            // so an empty box keeps the old encrypted answer.
            u.Question = Question.Text;
            if (Answer.Text != "") u.Answer = Formatter.Encrypt(Answer.Text);
            DorraRo.Components.Users.UpdateUser(u);
            // The cache is cleared after the save so that cached copies of this user are dropped
            // once the change is stored.
            DorraRo.Components.Users.ClearUserCache(u);
            // Mail goes out only when both EmailPassword and UseEmail are on and the password
            // changed in this request.
            if (Globals.SysConfig().EmailPassword && Globals.SysConfig().UseEmail)
            {
                if (PwdUpdate)
                {
                    System.Web.Mail.MailMessage em = Emails.GenericEmail(EmailType.ChangedPassword, u);
                    // The sender, subject and body are each filled in with the user's data and the
                    // new plain-text password.
                    em.From = Emails.GenericEmailFormatterForPassword(em.From, u, NewPassword.Text, "");
                    em.Subject = Emails.GenericEmailFormatterForPassword(em.Subject, u, NewPassword.Text, "");
                    em.Body = Emails.GenericEmailFormatterForPassword(em.Body, u, NewPassword.Text, "");
                    Emails.SendEmail(em);
                }
            }
            ShowMsg("更新成功", "您的密码安全项目已成功更新，请记住你更改的信息", true);
            return;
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
