/*
 * Each request stores a fresh code from Globals.GetRandomCode in the session and draws it in black
 * on a 60×22 white bitmap, sent as an uncached GIF.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.SessionState;
using DorraRo.Components;

namespace DorraRo.Controls
{
	/// <summary>
	/// 验证码图片：生成随机验证码存入Session["CaptchaImageText"]，并输出为图片
	/// （注册、找回密码、修改密码时核对）
	/// </summary>
	public class CaptchaImage : IHttpHandler, IRequiresSessionState
	{
		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			string code = Globals.GetRandomCode(4);
			// IRequiresSessionState is what makes context.Session available here; the stored value
			// is replaced on every image request, so only the most recently served image matches
			// it.
			context.Session["CaptchaImageText"] = code;

			using (Bitmap image = new Bitmap(60, 22))
			using (Graphics g = Graphics.FromImage(image))
			using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
			{
				g.Clear(Color.White);
				g.DrawString(code, font, Brushes.Black, 4, 2);
				context.Response.ContentType = "image/gif";
				context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
				image.Save(context.Response.OutputStream, ImageFormat.Gif);
			}
		}
	}
}
