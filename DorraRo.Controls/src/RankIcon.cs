/*
 * Renders a user's rank icon from the skin's Ranks folder, with the localized "Ranks" label and
 * the rank name below it when ShowRankName is true. The rank comes from Ranks.GetRank for the
 * assigned User; when it returns null, nothing is written.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class RankIcon : PlaceHolder
	{
		#region Fields
		private User user;
		private bool _ShowRankName=true;

		#endregion

		#region Constructos

		/// <summary>
		/// 反回RanKIcon class实例化作用
		/// </summary>
		public RankIcon()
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

			// Placeholder {1} is the icon file and {0} the rank name; the name is only placed when
			// the label line is appended.
			string html="<img src=\""+Globals.SkinPath+@"/images/Ranks/{1}"">";

			if(ShowRankName)
				html += "<br />"+ResourceManager.GetString("Ranks")+": {0}";

			Rank rank=Ranks.GetRank(User);
			if( rank !=null )
				writer.Write( string.Format(html, rank.RankName , rank.RankIconImg) );
		
		}
		#endregion

		#region public Attributes
		/// <summary>
		/// 显示头衔或等级图标
		/// </summary>
		public bool ShowRankName
		{
			get
			{
				return _ShowRankName;
			}
			set
			{
				_ShowRankName = value;
			}
		}

		public User User
		{
			get
			{
				return user;
			}
			set
			{
				user = value;
			}
		}
		#endregion
	}
}
