/*
 * Lists the signed-in user's favorites ten per page and deletes the ones ticked in the list.
 * InitializeSkin wires the delete button and the pager, and binds data on every request. DataBind
 * fetches the current page and copies the counts into the pager and the CurrentPage display.
 * DelFavBtn_Click deletes only the ticked rows whose ID is among the user's favorites on the
 * current page, then binds again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
	/// 用法收藏列表的控件
	/// </summary>
	public class FavoriteList : BaseSkin
	{
        #region 声明控件
        /// <summary>
        /// 消息列表
        /// </summary>
        protected System.Web.UI.WebControls.Repeater FavoritesList;
        /// <summary>
        /// 分页控件
        /// </summary>
        protected Pager pager;
        /// <summary>
        /// 当前控件
        /// </summary>
        protected CurrentPage CurrentPage;
        /// <summary>
        /// 删除按钮
        /// </summary>
        protected NewButton DelFavBtn;
        /// <summary>
        /// 全选按钮
        /// </summary>
        protected SelectCheckBox CheckAll;
        #endregion 

        private string skinfilename = "User/FavoriteList.ascx";
        

        /// <summary>
        /// 构析函数，创建界面。
        /// </summary>
		public FavoriteList()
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
            CheckAll = skin.FindControl("CheckAll") as SelectCheckBox;
            DelFavBtn = skin.FindControl("DelFavBtn") as NewButton;
            DelFavBtn.Click += new EventHandler(DelFavBtn_Click);

            FavoritesList = skin.FindControl("FavoritesList") as System.Web.UI.WebControls.Repeater;
            pager = (Pager)skin.FindControl("Pager");
            // The page size is fixed at ten. DataBind and GetFavoriteIDs both page with this
            // value, so they see the same rows.
            pager.PageSize = 10;
            CurrentPage = (CurrentPage)skin.FindControl("Currentpage");
            pager.IndexChanged += new EventHandler(pager_IndexChanged);
            // Binds on every request, postbacks included. The delete and paging handlers bind
            // again after they change the data or the page.
            DataBind();
            return;
        }

        /// <summary>
        /// 删除按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void DelFavBtn_Click(object sender, EventArgs e)
        {
            // IDs of the current user's favorites on the current page, fetched fresh. A row whose
            // FavID is not in this list is skipped, so a posted ID that is not one of these
            // favorites is never deleted.
            List<int> ownIDs = GetFavoriteIDs();
            foreach (RepeaterItem ri in FavoritesList.Items)
            {
                SelectCheckBox cb = ri.FindControl("FavCheck") as SelectCheckBox;
                if (cb.Checked)
                {
                    TextBox txt = ri.FindControl("FavID") as TextBox;
                    // Convert.ToInt32 throws FormatException when the box holds text that is not a
                    // whole number.
                    int favID = Convert.ToInt32(txt.Text);
                    if (!ownIDs.Contains(favID))
                        continue;
                    // Only the ID is set, so DeleteFavorite receives an otherwise empty Favorite.
                    Favorite favorite = new Favorite();
                    favorite.ID = favID;
                    DorraRo.Components.Favorites.DeleteFavorite(favorite);
                }
            }
            // Unticks the select-all box and binds again so that the deleted rows leave the list.
            CheckAll.Checked = false;
            DataBind();
        }

        /// <summary>
        /// 取得当前用户当前页的收藏ID
        /// </summary>
        /// <returns>收藏ID列表</returns>
        private List<int> GetFavoriteIDs()
        {
            List<int> ids = new List<int>();
            int totalRecords = 0;
            // Uses the same query and paging as DataBind. If the result is not enumerable, the
            // "as" cast gives null, the list stays empty, and nothing is deleted.
            IEnumerable favs = Favorites.GetFavorites(Users.GetUser().UserName, pager.PageIndex, pager.PageSize, out totalRecords) as IEnumerable;
            if (favs != null)
            {
                foreach (object o in favs)
                {
                    Favorite f = o as Favorite;
                    // Items that are not Favorite objects are skipped.
                    if (f != null)
                        ids.Add(f.ID);
                }
            }
            return ids;
        }

        /// <summary>
        /// 分页按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void pager_IndexChanged(object sender, EventArgs e)
        {
            DataBind();
        }

        /// <summary>
        /// 更新控件
        /// </summary>
        public override void DataBind()
        {
            int TotalRecords = 0;
            FavoritesList.DataSource = Favorites.GetFavorites(Users.GetUser().UserName, pager.PageIndex, pager.PageSize, out TotalRecords);
            FavoritesList.DataBind();
            // The total comes back through the out parameter and is given to the pager before
            // CalculateTotalPages is read, so the page count reflects this query.
            pager.TotalRecords = TotalRecords;
            CurrentPage.TotalRecords = pager.TotalRecords;
            CurrentPage.PageIndex = pager.PageIndex;
            CurrentPage.TotalPages = pager.CalculateTotalPages();
        }
    }
}
