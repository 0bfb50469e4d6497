/*
 * Serves a GIF progress bar of used against total space: the Used and Total query values go to
 * ImageProgressBar, whose Image is written straight to the response and then disposed.
 */
using System;
using System.Drawing.Imaging;
using System.Web;

namespace DorraRo.Controls
{
	/// <summary>
	/// 短信空间使用情况图片（AvailableSpace_{已用}_{总数}.aspx，由SetURL.Config转到此处）
	/// </summary>
	public class AvailableSpaceImage : IHttpHandler
	{
		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			// Convert.ToInt32 gives 0 for a missing value and throws FormatException for text that
			// is not a number.
			int used = Convert.ToInt32(context.Request.QueryString["Used"]);
			int total = Convert.ToInt32(context.Request.QueryString["Total"]);
			ImageProgressBar bar = new ImageProgressBar("已用空间", "", used, total);
			context.Response.ContentType = "image/gif";
			bar.Image.Save(context.Response.OutputStream, ImageFormat.Gif);
			bar.Dispose();
		}
	}
}
