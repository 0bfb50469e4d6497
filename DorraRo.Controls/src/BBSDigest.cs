/*
 * Shows a paged list of the current board's digest topics, 20 per page. InitializeSkin finds the
 * pager and list, subscribes to page changes and binds. Each bind rechecks view access and board
 * settings, fetches one page and copies the totals into the CurrentPage display.
 */
using System;
using System.Web.UI;
using DorraRo.Components;
using System.Web.UI.WebControls;
 
namespace DorraRo.Controls
{
	/// <summary>
	/// BBSDigest 的摘要说明。
	/// </summary>
	public class BBSDigest :BaseSkin
	{
		// 模板控件
		protected System.Web.UI.WebControls.Repeater DigestList;
		protected Pager pager;
		protected CurrentPage CurrentPage;
		
		private string skinfilename="BBSDigest.ascx";
		public BBSDigest()
		{
			if (SkinFilename==null)
				SkinFilename=skinfilename;
		}
		protected override void InitializeSkin(Control skin)
		{
			pager=(Pager) skin.FindControl("Pager1");
			CurrentPage=(CurrentPage) skin.FindControl("Currentpage");
			// The page size must be set before the first DataBind because it is passed to the
			// query.
			pager.PageSize=20;
			DigestList=(System.Web.UI.WebControls.Repeater) skin.FindControl("DigestList");
			pager.IndexChanged+=new EventHandler(pager_IndexChanged);
			DataBind();

		}

		private void pager_IndexChanged(object sender, EventArgs e)
		{
			DataBind();
		}

		public override void DataBind()
		{
			//检查版块是否允许访问
			BoardPermissions.AccessCheck(Permission.View);
			BoardSettings.AccessCheck();

			BBSTopicSet bs= BBSTopics.GetDigestBBSTopics(BoardContext.Current.BoardID,pager.PageIndex, pager.PageSize);
			DigestList.DataSource=bs.BBSTopics ;
			DigestList.DataBind();
			// TotalRecords is assigned before CalculateTotalPages, which depends on it.
			pager.TotalRecords=bs.TotalRecords;
			CurrentPage.TotalRecords = pager.TotalRecords;
			CurrentPage.PageIndex = pager.PageIndex;
			CurrentPage.TotalPages = pager.CalculateTotalPages();
		}
	}
}
