/*
 * Lists the board groups. InitializeSkin finds the skin's Repeater1, and DataBind fills it from
 * BoardGroups.GetBoardGroups every time it is called.
 */
using System;
using DorraRo.Components;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	public class Index: DorraRo.Controls.BaseSkin
	{
		
		private string skinfilename = "Index.ascx";
		protected System.Web.UI.WebControls.Repeater repeater;
		public Index() 
		{
			if (this.SkinFilename == null) this.SkinFilename = this.skinfilename;
		}

		
		protected override void InitializeSkin(Control skin)
		{	
			this.repeater =	(Repeater)skin.FindControl("Repeater1");
			this.DataBind();
		}

		/// <summary>
		/// Overrides DataBind, so binding this control rebinds only the repeater.
		/// </summary>
		public override void DataBind()
		{
			this.repeater.DataSource		= BoardGroups.GetBoardGroups();
			this.repeater.DataBind();
		}
		
	}
}
