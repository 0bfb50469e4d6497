/*
 * Declares recording that a user graded a shop, and asking whether a user has already graded a
 * given shop.
 */
using SiteAPI.Model;
using GalviVex.Models.Model;

namespace GalviVex.Models.Business
{
    /// <summary>
    /// 用户历史数据记录及管理模块
    /// </summary>
    public interface IUserHistoryManager
    {
        void LogGradeShop(User user,ShopHow how);

        bool HasGradeShop(User user, Shop shop);
    }
}
