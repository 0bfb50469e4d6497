/*
 * A Label that renders the page position as plain text in the form page/pages (records), from
 * three properties the caller sets.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	/// <summary>
	/// 显示当前页码、总页数和总记录数
	/// </summary>
	public class CurrentPage : Label
	{
		#region Fields
		private int _TotalRecords;
		private int _PageIndex = 1;
		private int _TotalPages;
		#endregion

		#region Override Label
		/// <summary>
		/// 重写控件输出
		/// </summary>
		/// <param name="writer">输出对象</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Only this text is written, with no span tag. Values below 1 show as 1 for page and
			// pages, but records pass through: 0, 0, 0 gives "1/1 (0)" and 3, 7, 65 gives "3/7
			// (65)".
			writer.Write(string.Format("{0}/{1} ({2})", PageIndex < 1 ? 1 : PageIndex, TotalPages < 1 ? 1 : TotalPages, TotalRecords));
		}
		#endregion

		#region public Attributes
		/// <summary>
		/// 总记录数
		/// </summary>
		public int TotalRecords
		{
			get { return _TotalRecords; }
			set { _TotalRecords = value; }
		}

		/// <summary>
		/// 当前页码
		/// </summary>
		public int PageIndex
		{
			get { return _PageIndex; }
			set { _PageIndex = value; }
		}

		/// <summary>
		/// 总页数
		/// </summary>
		public int TotalPages
		{
			get { return _TotalPages; }
			set { _TotalPages = value; }
		}
		#endregion
	}
}
