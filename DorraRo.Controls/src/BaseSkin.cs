/*
 * Loads an .ascx template from the skin folder and hands it to a subclass: CreateChildControls
 * builds the path from Globals.SkinPath and SkinFilename, calls InitializeSkin on the loaded
 * control, then adds it as the only child. SkinFilename has to be set before child controls are
 * created.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	/// <summary>
	/// 皮肤控件基类：载入皮肤目录下的.ascx模板，由子类在InitializeSkin中取得模板里的控件
	/// </summary>
	public abstract class BaseSkin : WebControl, INamingContainer
	{
		#region Fields
		private string _SkinFilename;
		#endregion

		#region public Attributes
		/// <summary>
		/// 皮肤模板文件名（相对于皮肤目录的Skins目录）
		/// </summary>
		public string SkinFilename
		{
			get
			{
				return _SkinFilename;
			}
			set
			{
				_SkinFilename = value;
			}
		}
		#endregion

		/// <summary>
		/// 取得模板里的控件并绑定数据
		/// </summary>
		/// <param name="skin">载入的模板</param>
		protected abstract void InitializeSkin(Control skin);

		#region Override WebControl
		/// <summary>
		/// 载入模板，初始化后加入子控件
		/// </summary>
		protected override void CreateChildControls()
		{
			Control skin = Page.LoadControl(Globals.SkinPath + "/Skins/" + SkinFilename);
			InitializeSkin(skin);
			Controls.Add(skin);
		}

		/// <summary>
		/// NewButton提交时使用的隐藏字段
		/// </summary>
		protected override void OnPreRender(System.EventArgs e)
		{
			Page.ClientScript.RegisterHiddenField("DorraRo_Button", "");
			base.OnPreRender(e);
		}

		/// <summary>
		/// 只输出模板内容
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// Skipping WebControl.Render leaves out the outer tag, so no wrapping element and none
			// of this control's style attributes reach the page.
			RenderContents(writer);
		}
		#endregion
	}
}
