/*
 * Lists online users, 20 per page. InitializeSkin binds the repeater right away, and every pager
 * index change rebinds from Onlines.GetOnlines for the new page. The total returned there feeds
 * the pager and the CurrentPage display.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{

	public class WhosOnline : BaseSkin
	{
		protected Repeater WhosOnlineList;
		protected Pager pager;
		protected CurrentPage CurrentPage;

		private string skinfilename="WhosOnline.ascx";

		public WhosOnline()
		{
			if(SkinFilename == null){
				this.SkinFilename=skinfilename;
			}
		}

		protected override void InitializeSkin(Control icontainer)
		{
			this.WhosOnlineList = icontainer.FindControl("WhosOnlineList") as Repeater;
			pager = (Pager)icontainer.FindControl("Pager1");
			CurrentPage = (CurrentPage)icontainer.FindControl("Currentpage") ;
            pager.PageSize = 20;
			pager.IndexChanged += new EventHandler(pager_IndexChanged);
			// The list is bound on every InitializeSkin, whether or not the pager changed, and a
			// later IndexChanged binds it again.
			this.DataBind();
		}

		private void pager_IndexChanged(object sender, EventArgs e)
		{
			DataBind();
		}

		public override void DataBind()
		{
			int totalrec=0;
            this.WhosOnlineList.DataSource = Onlines.GetOnlines(pager.PageIndex, pager.PageSize,out totalrec);
            this.WhosOnlineList.DataBind();

			pager.TotalRecords=totalrec;
			this.CurrentPage.TotalRecords= pager.TotalRecords;
			this.CurrentPage.PageIndex=pager.PageIndex;
			this.CurrentPage.TotalPages=pager.CalculateTotalPages();
		}
	}
}
