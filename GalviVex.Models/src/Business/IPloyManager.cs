/*
 * Declares creating a ploy for the logged-in user, fetching one ploy and listing all ploys as an
 * untyped list.
 */
using GalviVex.Models.Model;
using SiteAPI.Model;
using System.Collections;

namespace GalviVex.Models.Business
{
    public interface IPloyManager
    {
        /// <summary>
        /// 创建攻略
        /// </summary>
        /// <param name="user">当前登录用户</param>
        void CreatePloy(Ploy ploy, User user);

        /// <summary>
        /// Takes a whole Ploy as its lookup argument, not a separate id.
        /// </summary>
        Ploy GetPloyById(Ploy ploy);

        System.Collections.IList ListPloy();
    }
}
