/*
 * Persists and lists bulletins through the iBATIS mapper, passing the Bulletin object itself as
 * the parameter of each named statement. The class carries Castle's transaction and
 * automatic-session attributes, and each write method asks for a new transaction of its own. The
 * create, update and remove methods all stamp the acting user's id into CreatorUserId before they
 * run their statement.
 */
using System.Collections;
using IBatisNet.DataMapper;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;
using GalviVex.Models.Model;
using SiteAPI;
using SiteAPI.Model;
using SiteAPI.Business;

namespace GalviVex.Models.Business
{
    [Transactional]
    [UsesAutomaticSessionCreation]
    public class BulletinManager : IBulletinManager
    {
        private SqlMapper _mapper;
        public BulletinManager(SqlMapper mapper)
        {
            this._mapper = mapper;
        }
        #region update methods
        /// <summary>
        /// 创建一个新的留言对象到数据库。
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="data">The Bulletin object to persist to the database.</param>
        [Transaction(TransactionMode.RequiresNew)]
        public void CreateBulletin(Bulletin data,User user)
        {
            // Setting CreatorUserId also turns on the bulletin's IsChanged flag when the id
            // differs from the one already held.
            data.CreatorUserId = user.UserId;
            this._mapper.Insert("InsertBulletin", data);
        }
        [Transaction(TransactionMode.RequiresNew)]
        public void UpdateBulletin(Bulletin data,User user)
        {
            data.CreatorUserId = user.UserId;
            this._mapper.Update("UpdateBulletin", data);
        }
        [Transaction(TransactionMode.RequiresNew)]
        public void RemoveBulletin(Bulletin data, User user)
        {
            data.CreatorUserId = user.UserId;
            this._mapper.Delete("DeleteBulletin", data);
        }
        #endregion

        #region selection methods
        public IList ListBulletin()
        {
            return _mapper.QueryForList("SelectBulletin", null);
        }
        #endregion
    }
}
