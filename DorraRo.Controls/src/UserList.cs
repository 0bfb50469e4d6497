/*
 * Lists members 20 per page, with an optional name keyword. The keyword is kept in ViewState so it
 * survives pager postbacks. Search stores it and rebinds, and the pager rebinds at its new index.
 * DataBind reads the keyword, queries one page and pushes the total to the pager and page display.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;
namespace DorraRo.Controls 
{
	public class UserList:BaseSkin
	{
		protected Repeater RepUserList;
		protected NewButton SearchBtn;
		protected Pager pager ;
		protected TextBox UserName;
		protected CurrentPage CurrentPage;
		private string skinfilename="User/UserList.ascx";
		
		public UserList()
		{
			if(SkinFilename==null) SkinFilename=skinfilename;	
		}
	
		protected override void InitializeSkin(Control skin)
		{
			UserName=skin.FindControl("UserName") as TextBox;
			SearchBtn=skin.FindControl("SearchBtn") as NewButton;
			SearchBtn.Click += new System.EventHandler(this.SearchBtn_Click);
			pager = (Pager)skin.FindControl("Pager1");	
			CurrentPage = (CurrentPage)skin.FindControl("Currentpage") ;
			pager.PageSize=20 ;	
			RepUserList=(Repeater)skin.FindControl("RepUserList");
			pager.IndexChanged += new EventHandler(this.pager_IndexChanged);					
			DataBind();
		}

		private void SearchBtn_Click(object sender, EventArgs e)
		{			
			// Because the stored value is used, paging keeps the last searched keyword even if the
			// text box is edited without searching.
			ViewState["Keyword"]=UserName.Text;
			DataBind();
		}
	
		private void pager_IndexChanged(object sender, System.EventArgs e)
		{
			DataBind();
		}
	
		public override void DataBind( )
		{
			int TotalRecords=0 ; 
			string keyword="";
			// With no search yet, GetUsers receives an empty keyword.
			if(ViewState["Keyword"]!=null)
				keyword=ViewState["Keyword"].ToString();
			RepUserList.DataSource=Users.GetUsers( keyword,pager.PageIndex,pager.PageSize, out TotalRecords );
			RepUserList.DataBind() ;
			pager.TotalRecords=TotalRecords;		
			CurrentPage.TotalRecords=pager.TotalRecords;
			CurrentPage.PageIndex=pager.PageIndex;
			CurrentPage.TotalPages=pager.CalculateTotalPages();
		}
	}
}
