/*
 * Registers a new forum account from the Register.ascx skin. InitializeSkin refuses to run when
 * registration is closed, finds the form controls, gives each validator its message and wires the
 * button. On click, the captcha, name and duplicate checks run before anything is written. The
 * user is then created in the forum store and afterwards in the shared SiteAPI store. Last, either
 * an e-mail is sent or the new user is signed in with a forms cookie, and the success panel
 * replaces the form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls
{
	public class Register : BaseSkin
	{
		protected NewButton RegisterButton;
		protected TextBox UserName;
		protected TextBox Password;
		protected TextBox PasswordChk;
		protected TextBox Email;
		protected SexRedioButtonList Sex;
		protected TextBox ChkCode;
		protected RequiredFieldValidator usernameValidator;
		protected RequiredFieldValidator passwordValidator;
		protected RequiredFieldValidator emailValidator;
		protected RequiredFieldValidator passwordChkValidator;
		protected RegularExpressionValidator usernameRegExValidator;
		protected RegularExpressionValidator emailRegExValidator;
		protected CompareValidator comparePassword;
		protected Control RegSuc;
		protected Literal EmailMsg;
		protected Control RegInfo;
		protected RequiredFieldValidator questionValidator;
		protected RequiredFieldValidator answerValidator;
		protected TextBox Question;
		protected TextBox Answer;
		protected RequiredFieldValidator ChkCodeValidator;
		protected RequiredFieldValidator SexValidator;

		private string skinfilename="Register.ascx";

		/// <summary>
		/// The default skin name is set only when SkinFilename is still null, so a name set
		/// beforehand is kept.
		/// </summary>
		public Register()
		{
			if(SkinFilename == null){
				this.SkinFilename=skinfilename;
			}
		}

		protected override void InitializeSkin(Control skin)
		{
			// This runs before any control lookup, so a closed registration shows no form at all.
			if(!Globals.SysConfig().CanReg) throw new BoardException(BoardExceptionType.UnRegister);
			
			this.UserName = skin.FindControl("UserName")	as TextBox;
			this.Password = skin.FindControl("Password")	as TextBox;
			this.Question = skin.FindControl("Question")	as TextBox;
			this.Answer = skin.FindControl("Answer")	as TextBox;
			this.PasswordChk = skin.FindControl("PasswordChk") as TextBox ;
			this.Email = skin.FindControl("Email") as TextBox;
			this.Sex = skin.FindControl("Sex") as SexRedioButtonList;
			this.ChkCode = skin.FindControl("ChkCode") as TextBox;

			// Validators are fetched with direct casts and used at once, so the skin must contain
			// every one of them; a missing one fails with a null reference here.
			this.usernameValidator = (RequiredFieldValidator)skin.FindControl("usernameValidator");
			this.usernameValidator.ErrorMessage="用户名必需填写！";

			this.usernameRegExValidator = (RegularExpressionValidator)skin.FindControl("usernameRegExValidator");
			this.usernameRegExValidator.ErrorMessage="用户名不能包含[.$^{}[](|)*+?\\~!@#%&=`;:'<>/,\"]与空格 等字符";

			this.passwordValidator = (RequiredFieldValidator)skin.FindControl("passwordValidator");
			this.passwordValidator.ErrorMessage="密码必需填写！";

			this.passwordChkValidator = (RequiredFieldValidator)skin.FindControl("passwordChkValidator");
			this.passwordChkValidator.ErrorMessage="确认密码必需填写！";

			this.questionValidator = (RequiredFieldValidator)skin.FindControl("questionValidator");
			this.questionValidator.ErrorMessage="请认真填写你的密码提示问题，以便密码丢失后可再找回！";
			
			this.answerValidator = (RequiredFieldValidator)skin.FindControl("answerValidator");
			this.answerValidator.ErrorMessage="请认真填写你的密码答案，以便密码丢失后可再找回！";

			this.emailValidator = (RequiredFieldValidator)skin.FindControl("emailValidator");
			this.emailValidator.ErrorMessage="Email必需填写！";
			
			this.emailRegExValidator = (RegularExpressionValidator)skin.FindControl("emailRegExValidator");
			this.emailRegExValidator.ErrorMessage="请正确填写Email格式";

			this.comparePassword = (CompareValidator) skin.FindControl("ComparePassword");
			this.comparePassword.ErrorMessage="两次密码输入的不一样！";

			this.SexValidator=(RequiredFieldValidator)skin.FindControl("SexValidator");
			this.SexValidator.ErrorMessage="请选择性别！";

			this.ChkCodeValidator=(RequiredFieldValidator)skin.FindControl("ChkCodeValidator");
			this.ChkCodeValidator.ErrorMessage="请输入验证码！";

			RegSuc = skin.FindControl("RegSuc");
			RegInfo = skin.FindControl("RegInfo");
			EmailMsg = skin.FindControl("EmailMsg") as Literal;

			
			this.RegisterButton = skin.FindControl("Register") as NewButton ;
			this.RegisterButton.Click += new EventHandler(RegisterButton_Click);

			// When passwords are generated and mailed, the skin's IsEmailPass rows are hidden and
			// their password, question and answer fields are not read on submit.
			if(Globals.SysConfig().EmailPassword && Globals.SysConfig().UseEmail){
				skin.FindControl("IsEmailPass").Visible=false;
				skin.FindControl("IsEmailPass1").Visible=false;
				skin.FindControl("IsEmailPass2").Visible=false;
				skin.FindControl("IsEmailPass3").Visible=false;
			}
		}

		private void RegisterButton_Click(object sender,EventArgs e)
		{
			// A missing session value, as when the session expired or the captcha was already
			// used, fails the same way as a wrong code.
			if(BoardContext.Current.Context.Session["CaptchaImageText"] == null || 
				this.ChkCode.Text.Trim()!=BoardContext.Current.Context.Session["CaptchaImageText"].ToString()
				|| BoardContext.Current.Context.Session["CaptchaImageText"].ToString()==null){
				BoardContext.Current.Context.Session.Remove("CaptchaImageText");
				throw new BoardException(BoardExceptionType.CompareChkCode);
			}
			// A captcha counts once, also when it was right.
			BoardContext.Current.Context.Session.Remove("CaptchaImageText");

			// The name check and the length check both run before any store is queried.
			// Formatter.Length is compared against the configured inclusive minimum and maximum.
			if(Formatter.HasUnRegWords(UserName.Text))
				throw new BoardException(BoardExceptionType.HasUnRegWords);
			int userlen=Formatter.Length(UserName.Text);
			if(userlen<Globals.SysConfig().UserNameMinLength || 
				userlen>Globals.SysConfig().UserNameMaxLength)
				throw new BoardException(BoardExceptionType.ErrUserNameLength);

			User user = new User();
			user.UserName = UserName.Text;
			string oldpass="";
			string oldanswer="";
			
			// Both EmailPassword and UseEmail must be on for the generated values. With either
			// off, the entered values are used.
			if(Globals.SysConfig().EmailPassword && Globals.SysConfig().UseEmail){
				//如果需要通过EMAIL来发送密码=>随机生成
				user.Password = Globals.GetRandomCode(6) ;
				user.Question = Globals.GetRandomCode(6);
				user.Answer = Globals.GetRandomCode(6);
			}else{
				user.Password = Password.Text;
				user.Question = Question.Text;
				user.Answer = Answer.Text;
			}
			// These keep the plain values, because FormatUser encrypts user.Password and
			// user.Answer. The shared store and the e-mail need them unencrypted.
			oldpass=user.Password;
			oldanswer=user.Answer;
			
			user.Email = Email.Text;
			user.Sex = Sex.SelectedValue;

			user.Sign = "";
			user.HeadFile = "";

			user.RegTime = DateTime.Now;
			user.LastLoginIP = Globals.IPAddress;
			user.LoginCount = 1;

			// FormatUser changes the same instance and returns it.
			user = FormatUser(user) ;

			bool pass = Globals.SysConfig().OnlyOneEmail;
			// The shared user store, which Login checks, must not have the name or e-mail either.
			SiteAPI.Security.IUserManager userManager = SiteAPI.IocContainer.Instance.Resolve<SiteAPI.Security.IUserManager>();
			// A name or e-mail already in the shared store throws here, before Users.CreateUser,
			// so no forum account is left without a shared one.
			if (userManager.ExistUserOfUsername(UserName.Text)) throw new BoardException(BoardExceptionType.DuplicateUsername);
			if (userManager.ExistUserOfEmail(Email.Text)) throw new BoardException(BoardExceptionType.DuplicateEmailAddress);
			// OnlyOneEmail is passed as the second argument. Any status other than the three named
			// ones ends in OtherError.
			CreateUserStatus createStatus = Users.CreateUser(user,pass);
			switch (createStatus) 
			{

				case CreateUserStatus.Created:
					break;

				case CreateUserStatus.DuplicateUsername:
					throw new BoardException(BoardExceptionType.DuplicateUsername);

				case CreateUserStatus.DuplicateEmailAddress:
					throw new BoardException(BoardExceptionType.DuplicateEmailAddress);

				default:
					throw new BoardException(BoardExceptionType.OtherError);
			}

			// The shared user store, which Login checks, gets the same name, e-mail and password.
			SiteAPI.Model.User siteUser = new SiteAPI.Model.User();
			siteUser.UserName = UserName.Text;
			siteUser.Email = Email.Text;
			siteUser.Profile = new SiteAPI.Model.UserProfile();
			// The password set here is oldpass, not user.Password, which by now is encrypted.
			siteUser.Profile.Password = oldpass;
			userManager.CreateUser(siteUser, null);
			
			bool sendEmail=false;
			EmailMsg.Visible=false;
			// A mail goes out when either SendRegMsg or EmailPassword is on, and only if UseEmail
			// is also on. In that case the user is not signed in.
			if ((Globals.SysConfig().SendRegMsg || Globals.SysConfig().EmailPassword) && Globals.SysConfig().UseEmail)
			{
				//使用:SMTPMail
				System.Web.Mail.MailMessage msg = Emails.GenericEmail(EmailType.NewUserAccountCreated, user) ;
				// From, Subject and Body are each run through the formatter with the unencrypted
				// password and answer.
				msg.From = Emails.GenericEmailFormatterForPassword(msg.From,user,oldpass,oldanswer);
				msg.Subject = Emails.GenericEmailFormatterForPassword(msg.Subject,user,oldpass,oldanswer);
				msg.Body = Emails.GenericEmailFormatterForPassword(msg.Body,user,oldpass,oldanswer);

				Emails.SendEmail(msg) ;
				sendEmail=true;
			}else{
				// With no e-mail step, the new user is signed in at once. The role is read back
				// from the store by name, because the local User object carries no role.
				bool pp = false;
				int roleid=Users.GetUser(UserName.Text).RoleID;
				string rolename = DorraRo.Components.Roles.GetRole(roleid).RoleName;

				FormsAuthentication.SetAuthCookie(user.UserName, pp);
				// The ticket is non-persistent, lasts 30 minutes and carries the role name as user
				// data. Its cookie uses FormsCookieName and is added after the one from
				// SetAuthCookie.
				FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1,
					user.UserName,
					DateTime.Now,
					DateTime.Now.AddMinutes(30),
					false,rolename);

				string encryptedTicket = FormsAuthentication.Encrypt(ticket);
				HttpCookie userCookie = new HttpCookie(FormsAuthentication.FormsCookieName,encryptedTicket);
				BoardContext bc=BoardContext.Current;
				bc.Context.Response.Cookies.Add(userCookie);
			}
			// This runs on every successful registration, in both branches.
			SysConfigs.RemoveCache();

			// EmailMsg stays hidden unless a mail was actually sent.
			RegSuc.Visible=true;
			RegInfo.Visible=false;
			
			if(sendEmail){
				EmailMsg.Text="注册信息已发送至你的邮箱,请查收<br>";
				EmailMsg.Visible=true;
			}
		}

		/// <summary>
		/// The user name loses HTML/XML tags, while the password and answer are encrypted. The
		/// question is left as is. The profile fields are HTML-encoded and the signature goes
		/// through FormatPost.
		/// </summary>
		private User FormatUser(User user)
		{
			user.UserName = Formatter.StripHtmlXmlTags( user.UserName );
			//对密码加密
			user.Password = Formatter.Encrypt(user.Password);
			//对提示密码答案加密
			user.Answer = Formatter.Encrypt(user.Answer);
			user.Sex = Formatter.HtmlEncode(user.Sex);
			user.ComeFrom = Formatter.HtmlEncode(user.ComeFrom);
			user.Email = Formatter.HtmlEncode(user.Email);
			user.HeadFile = Formatter.HtmlEncode(user.HeadFile);
			user.HomePage = Formatter.HtmlEncode(user.HomePage);
			user.MSN = Formatter.HtmlEncode(user.MSN) ;
			user.QQ = Formatter.HtmlEncode(user.QQ) ;
			user.Blog = Formatter.HtmlEncode(user.Blog) ;
			user.Sign = Formatter.FormatPost(user.Sign) ;
			return user ;
		}
	}
}
