/*
 * Creates and reads Ploy records. Creation also writes a UserHistory row that links to the new
 * record's view page, and both inserts go through the same mapper.
 */
using System;
using System.Collections;
using IBatisNet.DataMapper;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI;

namespace GalviVex.Models.Business
{
    public class PloyManager : IPloyManager
    {
        private SqlMapper _mapper;
        private IUserHistoryManager _historyManager;
        public PloyManager(SqlMapper mapper,IUserHistoryManager historyManager)
        {
            this._mapper = mapper;
            this._historyManager = historyManager;
        }

        public void CreatePloy(Ploy ploy, User user)
        {
            // The id is generated here, before the insert, so the history link below can embed it,
            // for example /Ploy/View/{guid}.aspx.
            ploy.PloyId=Guid.NewGuid();
            ploy.CreatorUserId = user.UserId;
            _mapper.Insert("InsertPloy", ploy);
            UserHistory history = new UserHistory();
            history.UserId = user.UserId;
            history.ActiveTime = DateTime.Now;
            history.Info = string.Format("开启了活动：{0}", ploy.Title);
            history.InfoUrl = string.Format("/Ploy/View/{0}.aspx",ploy.PloyId);
            _mapper.Insert("InsertUserHistory", history);
        }

        public Ploy GetPloyById(Ploy ploy)
        {
            // SelectPloy is shared with ListPloy; here the ploy is the parameter and the single
            // result is cast, giving null if it is not a Ploy.
            return _mapper.QueryForObject("SelectPloy", ploy) as Ploy;
        }
        public IList ListPloy()
        {
            return _mapper.QueryForList("SelectPloy", null);
        }
    }
}
