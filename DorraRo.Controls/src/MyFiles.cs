/*
 * Lists the attachments uploaded by the signed-in user, ten per page. InitializeSkin wires the
 * repeater and pager and binds data once. Each pager index change binds again through DataBind,
 * which queries by the user's ID and copies the totals into the pager and the CurrentPage display.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
    /// <summary>
    /// 文件列表控件
    /// </summary>
    public class MyFiles : BaseSkin
    {
        #region 声明控件
        /// <summary>
        ///  文件列表
        /// </summary>
        protected System.Web.UI.WebControls.Repeater FileList;
        /// <summary>
        /// 分页动态显示分页信息
        /// </summary>
        protected Pager pager;
        /// <summary>
        /// 存储分页的信息的接口，如页数
        /// </summary>
        protected CurrentPage CurrentPage;
        #endregion

        private string skinfilename = "User/MyFiles.ascx";

        /// <summary>
        /// 构析函数，创建界面。
        /// </summary>
        public MyFiles()
        {
            if (SkinFilename == null)
                SkinFilename = skinfilename;
        }

        /// <summary>
        /// 初始化皮肤。
        /// </summary>
        /// <param name="skin">当前皮肤对象</param>
        protected override void InitializeSkin(Control skin)
        {
            FileList = skin.FindControl("FileList") as System.Web.UI.WebControls.Repeater;
            pager = (Pager)skin.FindControl("Pager");
            // Fixed page size of ten, read by DataBind for every query.
            pager.PageSize = 10;
            CurrentPage = (CurrentPage)skin.FindControl("Currentpage");
            pager.IndexChanged += new EventHandler(pager_IndexChanged);
            DataBind();
        }

        /// <summary>
        /// 当前页索引，后退一页，前进一页，或是输入数字改变时，调用分页控件(pager)实现。
        /// </summary>
        /// <param name="sender">事件来源</param>
        /// <param name="e">事件参数</param>
        private void pager_IndexChanged(object sender, EventArgs e)
        {
            DataBind();
        }

        //数据绑定
        public override void DataBind()
        {
            int TotalRecords = 0;
            // Queried by the user's numeric ID and the pager's current index and size.
            // TotalRecords comes back through the out parameter.
            FileList.DataSource = Components.Attachments.GetAttachmentsForUser(Users.GetUser().UserID, pager.PageIndex, pager.PageSize, out TotalRecords);
            FileList.DataBind();
            // The total is set on the pager before CalculateTotalPages is read, so the page count
            // uses this query's count.
            pager.TotalRecords = TotalRecords;
            CurrentPage.TotalRecords = pager.TotalRecords;
            CurrentPage.PageIndex = pager.PageIndex;
            CurrentPage.TotalPages = pager.CalculateTotalPages();
        }
	}
}
