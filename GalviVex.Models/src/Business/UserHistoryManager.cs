/*
 * Writes and checks user history entries for shop ratings. LogGradeShop stores a row whose InfoUrl
 * is built from ShopUrl and the shop id. HasGradeShop counts rows with the same user and URL, so
 * both methods must keep using the same format.
 */
using System;
using IBatisNet.DataMapper;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI;
using SiteAPI.Business;

namespace GalviVex.Models.Business
{
    public class UserHistoryManager : IUserHistoryManager
    {
        /// <summary>
        /// 历史记录中商家页面的地址
        /// </summary>
        private static readonly string ShopUrl = "/shop/view.rails?shopId={0}";

        public UserHistoryManager(SqlMapper mapper)
        {
            this._mapper = mapper;
        }

        public void LogGradeShop(User user, ShopHow how)
        {
            UserHistory history = new UserHistory();
            history.UserId = user.UserId;
            history.ActiveTime = DateTime.Now;
            history.Info = "为商家评分";
            history.InfoUrl = string.Format(ShopUrl, how.ShopId);
            _mapper.Insert("InsertUserHistory", history);
        }

        public bool HasGradeShop(User user, Shop shop)
        {
            UserHistory history = new UserHistory();
            history.UserId = user.UserId;
            history.InfoUrl = string.Format(ShopUrl, shop.ShopId);
            // Any positive count gives true; two matching rows still give true.
            return (int)_mapper.QueryForObject("CountUserHistory", history) > 0;
        }

        private SqlMapper _mapper;
    }
}
