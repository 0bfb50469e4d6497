/*
 * Shows a paged list of the current board's topics, 20 per page, with the board's top topics above
 * the list on the first page only. Each bind rechecks view access and board settings, and test
 * boards need an extra attestation check. The page is then fetched and the totals are copied into
 * the CurrentPage display.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	/// <summary>
	/// BBSList 的摘要说明。
	/// </summary>
	public class BBSList :BaseSkin
	{
		// 模板控件
		protected System.Web.UI.WebControls.Repeater GlobalTopicList;
		protected System.Web.UI.WebControls.Repeater TopicList;
		protected Pager pager;
		protected CurrentPage CurrentPage;
		
		private string skinfilename="BBSList.ascx";
		public BBSList()
		{
			if (SkinFilename==null)
				SkinFilename=skinfilename;
		}
		protected override void InitializeSkin(Control skin)
		{
			pager=(Pager) skin.FindControl("Pager1");
			CurrentPage=(CurrentPage) skin.FindControl("Currentpage");
			pager.PageSize=20;
			GlobalTopicList=(System.Web.UI.WebControls.Repeater) skin.FindControl("GlobalTopicList");
			TopicList=(System.Web.UI.WebControls.Repeater) skin.FindControl("TopicList");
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
			if(Boards.GetBoard().IsTest) AttestationUsers.Check();

			// Top topics appear only when the page index is below 2; a null source binds the list
			// empty on later pages.
			if (pager.PageIndex < 2)
				GlobalTopicList.DataSource=BBSTopics.GetTopBBSTopics(BoardContext.Current.BoardID).BBSTopics ;
			else
				GlobalTopicList.DataSource=null;
			GlobalTopicList.DataBind();

			// Regular topics are paged separately, so the totals count only this list.
			BBSTopicSet bs= BBSTopics.GetBBSTopics(BoardContext.Current.BoardID,pager.PageIndex, pager.PageSize);
			TopicList.DataSource=bs.BBSTopics ;
			TopicList.DataBind();
			pager.TotalRecords=bs.TotalRecords;
			CurrentPage.TotalRecords = pager.TotalRecords;
			CurrentPage.PageIndex = pager.PageIndex;
			CurrentPage.TotalPages = pager.CalculateTotalPages();
		}
	}
}
