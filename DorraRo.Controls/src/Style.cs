/*
 * Emits a stylesheet link to the current skin's Style.css, its path fixed when the control is
 * constructed.
 */
using System.Web.UI;
using DorraRo.Components;

namespace DorraRo.Controls
{
	//LvBBS样式
	public class Style : LiteralControl
	{
		public Style()
		{
			Text = "<link rel=\"stylesheet\" href=\""+Globals.SkinPath+@"/images/Style.css"" type=""text/css"" />";
		
		}
	}

}
