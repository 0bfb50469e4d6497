/*
 * Runs a two-step password reset. Submit_Click checks a captcha and the user name, then shows the
 * user's stored question. SubmitAnswer_Click checks a second captcha and the answer, sets a new
 * password from GetRandomCode(6), and either mails it or shows it on the page. The user name
 * passes between the steps through the ShowUserName literal, and the panels InputID, InputAnswer
 * and ChangePassOK show one step at a time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls
{	
	public class ForgotPassword: BaseSkin
	{
	
	    protected  TextBox UserName;
		protected TextBox ChkCode;
		protected TextBox ChkCodeAnswer;
		protected TextBox Answer;
		protected NewButton Submit;
		protected NewButton SubmitAnswer;
		protected Panel InputID;
		protected Panel InputAnswer;
		protected Panel ChangePassOK;
		protected Literal ShowUserName;
		protected Literal ShowUserNameOK;
		protected Literal Question;
		protected Literal Password;

		
		private string skinfilename = "ForgotPassword.ascx";
		
		public ForgotPassword() 
		{
			if (this.SkinFilename == null) this.SkinFilename = this.skinfilename;
		}

		
		/// <summary>
		/// Hides the answer and result panels, so the first render shows only the name entry. The
		/// skin must contain every named control, because the handlers use them without null
		/// checks.
		/// </summary>
		protected override void InitializeSkin(Control skin)
		{	
			
			this.Answer = skin.FindControl("Answer") as TextBox;
			this.ChkCode = skin.FindControl("ChkCode") as TextBox;
			this.ChkCodeAnswer = skin.FindControl("ChkCodeAnswer") as TextBox;
			this.UserName = skin.FindControl("UserName") as TextBox;
			this.Submit = skin.FindControl("Submit") as NewButton;
			this.Submit.Click+=new EventHandler(Submit_Click);
			
			this.InputID = skin.FindControl("InputID") as Panel;
			this.InputAnswer = skin.FindControl("InputAnswer") as Panel;
			this.InputAnswer.Visible = false;
			this.ChangePassOK = skin.FindControl("ChangePassOK") as Panel;
			this.ChangePassOK.Visible = false;
			
			this.SubmitAnswer = skin.FindControl("SubmitAnswer") as NewButton;
			this.SubmitAnswer.Click+=new EventHandler(SubmitAnswer_Click);
			
			this.ShowUserName = skin.FindControl("ShowUserName") as Literal;
			this.ShowUserNameOK = skin.FindControl("ShowUserNameOK") as Literal;
			this.Question = skin.FindControl("Question") as Literal;
			this.Password = skin.FindControl("Password") as Literal;

		}
		

		private void SubmitAnswer_Click(object sender, EventArgs e)
		{
			// A missing captcha or a mismatch fails. The comparison uses the trimmed input against
			// the stored text with ordinal, case-sensitive string inequality.
			if (BoardContext.Current.Context.Session["CaptchaImageText"] == null 
				|| this.ChkCodeAnswer.Text.Trim() != BoardContext.Current.Context.Session["CaptchaImageText"].ToString()) 
			{
				BoardContext.Current.Context.Session.Remove("CaptchaImageText");
				throw new BoardException(BoardExceptionType.ErrorInSessionOrCookie);
			}
			// A captcha counts once, also when it was right.
			BoardContext.Current.Context.Session.Remove("CaptchaImageText");
		
			// The user name comes from the literal set by Submit_Click, not from a text box.
			User user = Users.GetUserForForgetPassword(this.ShowUserName.Text);
			if (user.UserID == 0) throw new BoardException(BoardExceptionType.UserNotFound);
			
			// The stored answer is held in encrypted form, so the typed answer is encrypted the
			// same way before the compare.
			if (user.Answer != Formatter.Encrypt(this.Answer.Text)) throw new BoardException(BoardExceptionType.ErrorAnswer);
			string randPassword = Globals.GetRandomCode(6);
			
			bool sendSuccess = false;
			// Mail is sent only when both config flags are on. sendSuccess is set after SendEmail
			// returns, so a send that throws never reaches it.
			if (Globals.SysConfig().EmailPassword && Globals.SysConfig().UseEmail) 
			{
				System.Web.Mail.MailMessage email = Emails.GenericEmail(EmailType.ForgottenPassword, user);
				// From, subject and body are each templates filled with the user and the new
				// password.
				email.From = Emails.GenericEmailFormatterForPassword(email.From, user, randPassword, "");
				email.Subject = Emails.GenericEmailFormatterForPassword(email.Subject, user, randPassword, "");
				email.Body = Emails.GenericEmailFormatterForPassword(email.Body, user, randPassword, "");
			
				Emails.SendEmail(email);
				sendSuccess = true;
			}
			
			
			// Without mail, the new password itself is written to the page.
			if (!sendSuccess) 
			{
				Password.Text = randPassword;
			}
			else 
			{
				Password.Text = "密码已发送到你的邮箱，请查收";
			}
			
			ShowUserNameOK.Text = ShowUserName.Text;
			// The forum row stores the encrypted password, while the plain one goes to the shared
			// store below.
			user.Password = Formatter.Encrypt(randPassword);
			Users.UpdateUser(user);
			Users.ClearUserCache(user);
			// The shared user store, which Login checks, takes the new password too.
			SiteAPI.Security.IUserManager userManager = SiteAPI.IocContainer.Instance.Resolve<SiteAPI.Security.IUserManager>();
			userManager.ResetUserPassword(userManager.GetUserByUsername(user.UserName), randPassword);
			
			this.InputID.Visible = false;
			this.InputAnswer.Visible = false;
			this.ChangePassOK.Visible = true;
			
		}

		/// <summary>
		/// For a known user, swaps to the answer panel and fills in the user's question and name.
		/// </summary>
		private void Submit_Click(object sender, EventArgs e)
		{
			if (BoardContext.Current.Context.Session["CaptchaImageText"] == null 
				|| this.ChkCode.Text.Trim() != BoardContext.Current.Context.Session["CaptchaImageText"].ToString()) 
			{
				BoardContext.Current.Context.Session.Remove("CaptchaImageText");
				throw new BoardException(BoardExceptionType.ErrorInSessionOrCookie);
			}
			// A captcha counts once, also when it was right.
			BoardContext.Current.Context.Session.Remove("CaptchaImageText");
		
			User user = Users.GetUserForForgetPassword(UserName.Text);
			// A UserID of 0 means no user matched the name.
			if (user.UserID == 0) throw new BoardException(BoardExceptionType.UserNotFound);
			
			this.InputID.Visible = false;
			this.InputAnswer.Visible = true;
			this.Question.Text = user.Question;
			this.ShowUserName.Text = user.UserName;
			
		}


	}
}
