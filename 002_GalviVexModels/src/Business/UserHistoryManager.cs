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
        public UserHistoryManager(SqlMapper mapper)
        {
            this._mapper = mapper;
        }

        public void LogGradeShop(User user, ShopHow how)
        {
            
        }

        public bool HasGradeShop(User user, Shop shop)
        {
            return false;
        }

        private SqlMapper _mapper;
    }
}
