/*
 * Admin controller for categories (FenLei) and the resources (ZiYuan) filed under them, all served
 * by one injected XinxiManager. Read actions put results in the PropertyBag for the view. Write
 * actions call the manager and then redirect: category actions go back to index, and resource
 * actions go to ZiYuan_List. Category writes catch any exception, render its message as plain text
 * and cancel the view, so a failure never reaches the redirect. Resource redirects pass
 * Request.QueryString along, which carries fid back to the list.
 */
using System;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using GalviVex.Models.Model;
using GalviVex.Models.Business;
using SiteAPI.Security;
using SiteAPI.Helper;

namespace GalviVex.Controllers.Admin
{
    /// <summary>
    /// Views reach the SiteFormatHelper under the name FHelper.
    /// </summary>
    [ControllerDetails("FenLei", Area = "Admin"), Helper(typeof(SiteFormatHelper), "FHelper")]
    [Layout("AdminContent")]
    public class FenLei : SmartDispatcherController
    {
        //属性
        private XinxiManager _manager = null;
        
        #region 构造函数信息
        /// <summary>
        /// The manager is supplied through constructor injection.
        /// </summary>
        public FenLei(XinxiManager manager)
        {
            _manager = manager;
        }
        #endregion 构造函数信息
        #region 资源管理
        public void ZiYuan_List(int fid)
        {
            // The model type needs its full namespace because this controller class is also named
            // FenLei. Only FenLeiId is set before the query.
            GalviVex.Models.Model.FenLei fenLei = new GalviVex.Models.Model.FenLei();
            fenLei.FenLeiId = fid;
            PropertyBag["list"] =_manager.SelectZiyuanByFenLei(fenLei);
            // fid goes back to the view so its links can return to this same category.
            PropertyBag["fid"] = fid;
        }

        public void Add_ZiYuan(int fid, [DataBind("ziyuan")] ZiYuan zy)
        {
            
            GalviVex.Models.Model.FenLei fenLei = new GalviVex.Models.Model.FenLei();
            fenLei.FenLeiId = fid;
            _manager.AddZiYuan(fenLei, zy);
            // Forwarding Request.QueryString keeps fid in the redirect, so ZiYuan_List reopens the
            // same category. There is no try/catch here, so an exception from AddZiYuan
            // propagates.
            RedirectToAction("ZiYuan_List", Request.QueryString);
        }
        #endregion

        public void Index()
        {
            PropertyBag["list"] = _manager.SelectFenLei();
        }

        public void PreModify(int id)
        {
            PropertyBag["fenlei"] = _manager.SelectFenLeiById(id);
        }

        public void PreModify_Ziyuan(int id, int fid)
        {
            PropertyBag["ziyuan"] = _manager.SelectZiyuanById(id);
            // fid is kept so the edit form can send it back in its query string.
            PropertyBag["fid"] = fid;
        }

        public void Add([DataBind("fenlei")] GalviVex.Models.Model.FenLei fl)
        {
            try
            {
                // A null or empty name skips creation, and the action still redirects to index.
                if (fl.Name != null && fl.Name != string.Empty)
                {
                    this._manager.CreateFenLei(fl);
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown as text and CancelView suppresses the view. The
                // return skips the redirect below.
                RenderText("添加分类失败：" + ex.Message);
                CancelView();
                return;
            }
            this.RedirectToAction("index");
        }

        public void Modify([DataBind("fenlei")]GalviVex.Models.Model.FenLei fl)
        {
            try
            {
                // An update needs a non-empty name and an id above zero. Otherwise nothing is
                // written, but the redirect still runs.
                if (fl.Name != null && fl.Name != string.Empty && fl.FenLeiId > 0)
                {
                    _manager.UpdateFenLei(fl);
                }
            }
            catch (Exception ex)
            {
                RenderText("修改分类失败：" + ex.Message);
                CancelView();
                return;
            }
            RedirectToAction("index");
        }


        public void Modify_ZiYuan([DataBind("ziyuan")]ZiYuan zy)
        {
            try
            {
                // This is the same guard as Modify, applied to the resource name and ZiYuanId.
                if (zy.Name != null && zy.Name != string.Empty && zy.ZiYuanId > 0)
                {
                    _manager.UpdateZiYuan(zy);
                }
            }
            catch (Exception ex)
            {
                RenderText("修改资源失败：" + ex.Message);
                CancelView();
                return;
            }
            RedirectToAction("ZiYuan_List", Request.QueryString);
        }

        public void Remove(int id)
        {
            try
            {
                GalviVex.Models.Model.FenLei fenLei = new GalviVex.Models.Model.FenLei();
               fenLei.FenLeiId = id;
                // Ids of zero or below skip the delete, and the redirect to index still happens.
                if (fenLei.FenLeiId > 0)
                {
                    this._manager.DeleteFenLei(fenLei);
                }
            }
            catch (Exception ex)
            {
                RenderText("删除分类失败：" + ex.Message);
                CancelView();
                return;
            }
            RedirectToAction("index");
        }

        public void Remove_Ziyuan(int id)
        {
            ZiYuan ziYuan = new ZiYuan();
            ziYuan.ZiYuanId = id;
            
            // This action has no try/catch, so an exception from DeleteZiYuan is not turned into a
            // text message.
            if (ziYuan.ZiYuanId > 0)
            {
                this._manager.DeleteZiYuan(ziYuan);
            }
            RedirectToAction("ZiYuan_List", Request.QueryString);
           
        }

    }
}
