/*
 * Logs a user in through the shared user manager, brings the forum's own user row in line, then
 * signs in to the forum with forms authentication. InitializeSkin wires the buttons and sets
 * validator messages only for the validators the skin has. The register button just redirects to
 * Rules.aspx. After login the user goes to the return URL, or to Index.aspx when there is none.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
using SiteAPI;

namespace DorraRo.Controls
{	
	public class Login: BaseSkin
	{
		private string skinfilename = "Login.ascx";
		
		public Login() 
		{
			if (this.SkinFilename == null) this.SkinFilename = this.skinfilename;
		}
		protected  TextBox UserName;
		protected  TextBox Password;
		protected NewButton LoginButton;
		protected NewButton RegButton;

		protected CheckBox Hidden;
		protected CheckBox SaveCookie;
		
		protected RequiredFieldValidator usernameValidator;
		protected RequiredFieldValidator passwordValidator;
		protected RegularExpressionValidator usernameRegExValidator;
		protected override void InitializeSkin(Control skin)
		{	
			this.UserName = skin.FindControl("UserName") as TextBox;
			this.Password = skin.FindControl("Password") as TextBox;
			this.LoginButton = skin.FindControl("LoginButton") as NewButton;
			this.RegButton = skin.FindControl("RegButton") as NewButton;
			this.LoginButton.Click+=new EventHandler(this.LoginButton_Click);
			this.RegButton.Click+=new EventHandler(this.RegButton_Click);
			
			this.Hidden = skin.FindControl("Hidden") as CheckBox;
			this.SaveCookie = skin.FindControl("SaveCookie") as CheckBox;
			this.usernameValidator = ((RequiredFieldValidator)skin.FindControl("usernameValidator"));
			if (this.usernameValidator != null)
				this.usernameValidator.ErrorMessage = "用户名必需填写！";

			this.usernameRegExValidator = ((RegularExpressionValidator)skin.FindControl("usernameRegExValidator"));
			if (this.usernameRegExValidator != null)
				this.usernameRegExValidator.ErrorMessage = "用户名不能包含[.$^{}[](|)*+?\\~!@#%&_=`;:'<>/,\"\"]与空格 等字符在只能在3-12个之间";

			this.passwordValidator = ((RequiredFieldValidator)skin.FindControl("passwordValidator"));
			if (this.passwordValidator != null)
				this.passwordValidator.ErrorMessage = "密码必需填写！";
		}

		
		private void RegButton_Click(object sender, EventArgs e)
		{
			BoardContext.Current.Context.Response.Redirect(Globals.Path+"/Rules.aspx");
		}
		
		private void LoginButton_Click(object sender, EventArgs e)
		{
			User user = new User();
			user.UserName = UserName.Text;
			user.Password = Password.Text;
			user.LastLoginIP = DorraRo.Components.Globals.IPAddress;
			SiteAPI.Security.IUserManager userManager = SiteAPI.IocContainer.Instance.Resolve(typeof(SiteAPI.Security.IUserManager)) as SiteAPI.Security.IUserManager;
			// Any exception from LoginUserByUsername, whatever its type, becomes
			// InvalidCredentials.
			try
			{
				userManager.LoginUserByUsername(user.UserName, user.Password);
			}
			catch (Exception)
			{
				throw new BoardException(BoardExceptionType.InvalidCredentials);
			}

			// The shared user becomes the current site user and is saved to a cookie.
			SiteAPI.Model.User suser = userManager.GetUserByUsername(user.UserName);
			SiteAPI.SiteContext.Current.User = suser;
			SiteAPI.SiteContext.Current.SaveUserToCookie(true);

			// The forum's row follows the shared user store: a user of the shop site gets one, as
			// Register makes it, and the row takes the password that just logged in.
			User forumUser = Users.GetUser(suser.UserName, false);
			// The forum keeps passwords encrypted, so the typed password is encrypted before it is
			// compared or stored.
			string password = Formatter.Encrypt(user.Password);
			if (forumUser.UserID == 0)
			{
				forumUser.UserName = suser.UserName;
				forumUser.Password = password;
				forumUser.Email = Formatter.HtmlEncode(suser.Email);
				forumUser.Sex = "";
				forumUser.Sign = "";
				forumUser.HeadFile = "";
				forumUser.LoginCount = 1;
				Users.CreateUser(forumUser, false);
				// The config cache is dropped once a new forum user row exists.
				SysConfigs.RemoveCache();
			}
			else if (forumUser.Password != password)
			{
				forumUser.Password = password;
				Users.UpdateUser(forumUser);
				Users.ClearUserCache(forumUser);
			}

			bool saveCookie = SaveCookie.Checked;
			bool hidden = Hidden.Checked;
			
			int roleId = DorraRo.Components.Users.GetUser(UserName.Text).RoleID;
			string userGroup = DorraRo.Components.Roles.GetRole(roleId).RoleName;
			BoardContext context = BoardContext.Current;	
			// Removes the online entry keyed by the session ID before signing in.
			Onlines.DeleteOnline(context.Context.Session.SessionID);
				
			// The cookie is persistent only when SaveCookie is checked, and its expiry is then set
			// to 30 days from now.
			FormsAuthentication.SetAuthCookie(user.UserName, saveCookie);
			if (saveCookie) 
			{
				context.Context.Response.Cookies[FormsAuthentication.FormsCookieName].Expires = DateTime.Now.AddDays(30);
			}
			
			// The hidden-login choice lives in the session for later requests.
			context.Context.Session["IsHide"] = hidden;
			context.Context.Session["UrlFile"] = null;
			string refer = context.ReturnUrl;
			// An empty ReturnUrl sends the user to Index.aspx.
			if (refer == "") 
			{
				context.Context.Response.Redirect(DorraRo.Components.Globals.Path+"/Index.aspx");
			} 
			else 
			{
				context.Context.Response.Redirect(refer);
			}
		}
		
	}
}
