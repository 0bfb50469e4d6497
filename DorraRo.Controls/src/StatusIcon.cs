/*
 * Renders one status image for a topic, choosing the first match in a fixed order: digest, poll,
 * locked, more than 10 replies, any replies, otherwise new. The image comes from the skin's images
 * folder with a matching Chinese tooltip. IconData must be set before rendering.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class StatusIcon : PlaceHolder
	{
		#region Fields
		private BBSTopic _BBSTopic;

		#endregion

		#region Constructos

		/// <summary>
		/// 返回StatusIcon class的实例化
		/// </summary>
		public StatusIcon()
		{
		}
		#endregion

		#region Override PlaceHolder
		/// <summary>
		/// 重写控件输出
		/// </summary>
		/// <param name="writer">输出对象</param>
		protected override void Render(HtmlTextWriter writer)
		{
			string src,title;
			string htm="<img title=\"{0}\" src=\""+Globals.SkinPath+@"/images/{1}"">";

			if(IconData.IsDigest)
			{
				title="精华";
				src="Topic_Digest.gif";
			}
			else if(IconData.IsPoll)
			{
				title="投票";
				src="Topic_Poll.gif";
			}
			else if(IconData.IsLocked )
			{
				title="锁定";
				src="Topic_Locked.gif";
			}
			else if(IconData.Reply>10)
			{
				title="热贴";
				src="Topic_Hot.gif";
			}
			else if(IconData.Reply >0)
			{
				title="有回复贴";
				src="Topic_OpenReplies.gif";
			}
			else
			{
				title="新贴子";
				src="Topic_Open.gif";
			}
			writer.Write(string.Format(htm,title,src));
		}
		#endregion

		#region public Attributes
		/// <summary>
		/// 设置BBSTopic数据
		/// </summary>
		public BBSTopic IconData
		{
			get 
			{ 
				return _BBSTopic; 
			}
			set
			{
				_BBSTopic = value;
			}
		}

		#endregion

	}
}
