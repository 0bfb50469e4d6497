/*
 * Maintains FenLei categories and the ZiYuan entries filed under them through the mapper. Category
 * methods pass straight through to their statements. ZiYuan writes stamp the current user as
 * creator, and non-admins may update or delete only entries they created, checked against the
 * stored row.
 */
using System.Collections;
using System.Collections.Generic;
using IBatisNet.DataMapper;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI;
using SiteAPI.Security;

namespace GalviVex.Models.Business
{
    [Secure]
    public class XinxiManager
    {
        private SqlMapper _mapper;
        /// <summary>
        /// Used only to test the current user for the admin role.
        /// </summary>
        private IRoleManager _roleManager;

        public XinxiManager(SqlMapper mapper, IRoleManager roleManager)
        {
            this._mapper = mapper;
            this._roleManager = roleManager;
        }

        #region 行规，信息 的增，删，查，改
        public IList SelectFenLei()
        {
            return _mapper.QueryForList("SelectFenLei", null);
        }
        public FenLei SelectFenLeiById(int id)
        {
            return _mapper.QueryForObject("SelectFenLeiById", id) as FenLei;
        }
        public void CreateFenLei(FenLei fl)
        {
            _mapper.Insert("InsertFenLei", fl);
        }
        public void UpdateFenLei(FenLei fl)
        {
            _mapper.Update("UpdateFenLei", fl);
        }
        public void DeleteFenLei( FenLei fl)
        {
            _mapper.Delete("DeleteFenLei",fl);
        }
        public IList SelectZiyuanByFenLei(FenLei fl)
        {
            return _mapper.QueryForList("SelectZiyuanByFenLei", fl);
        }
        public ZiYuan SelectZiyuanById(int id)
        {
            return _mapper.QueryForObject("SelectZiyuanById", id)as ZiYuan;
        }

        public void AddZiYuan(FenLei fl, ZiYuan zy)
        {
            // A category id below 1, such as the 0 of a freshly built FenLei, makes the call
            // return without inserting or reporting anything.
            if (fl.FenLeiId < 1)
            {
                return;
            }
            zy.FenLeiId = fl.FenLeiId;
            zy.CreaterUserId = SiteContext.CurrentUser.UserId;
            zy.CreaterName = SiteContext.CurrentUser.UserName;
            _mapper.Insert("InsertZiYuan", zy);
        }

        public void UpdateZiYuan(ZiYuan zy)
        {
            User user = SiteContext.CurrentUser;
            // Admins skip the ownership check. Others must match the creator of the stored row, so
            // the CreaterUserId carried on zy itself is not what gets checked.
            if (!_roleManager.IsUserHasRole(user, Role.AdminName))
            {
                ZiYuan z = SelectZiyuanById(zy.ZiYuanId);
                if (z == null || z.CreaterUserId != user.UserId)
                {
                    // The refusal is silent: no exception is thrown and nothing is written.
                    return;
                }
            }
            _mapper.Update("UpdateZiYuan", zy);
        }

        public void DeleteZiYuan(ZiYuan zy)
        {
            User user = SiteContext.CurrentUser;
            if (!_roleManager.IsUserHasRole(user, Role.AdminName))
            {
                ZiYuan z = SelectZiyuanById(zy.ZiYuanId);
                if (z == null || z.CreaterUserId != user.UserId)
                {
                    // Same silent refusal as in UpdateZiYuan.
                    return;
                }
            }
            _mapper.Delete("DeleteZiYuan", zy);
        }
        #endregion
    }
}
