using System;
using System.Collections;

namespace DorraRo.Components
{
	/// <summary>
	/// 与论坛收藏有关的类（BBS_Favorites）
	/// </summary>
	public class Favorites
	{
		public Favorites()
		{
		}



        #region [注释]得到某用户的某页的收藏信息
        /// <summary>
        /// 得到某用户的某页的收藏信息
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="TotalRecords"></param>
        /// <returns></returns>
        public static ArrayList GetFavorites(string UserName, int PageIndex, int PageSize, out int TotalRecords)
        {
            // TotalRecords is filled by the provider so callers can work out the number of pages.
            return DataProvider.Instance().GetFavorites(UserName,PageIndex,PageSize,out TotalRecords);
        }
        #endregion
        
       



        #region [注释]创建收藏信息
        /// <summary>
        /// 创建收藏信息
        /// </summary>
        /// <param name="favorite"></param>
        public static void CreateFavorite(Favorite favorite)
        {
            CreateDeleteFavorite(favorite,DataAction.Create);
        }
        #endregion

        #region [注释]删除收藏信息
        /// <summary>
        /// 删除收藏信息
        /// </summary>
        /// <param name="favorite"></param>
        public static void DeleteFavorite(Favorite favorite)
        {
            CreateDeleteFavorite(favorite,DataAction.Delete);
        }
        #endregion

        #region [注释]创建或删除收藏信息
        /// <summary>
        /// 创建或删除收藏信息
        /// </summary>
        /// <param name="favorite"></param>
        /// <param name="Action"></param>
        static void CreateDeleteFavorite(Favorite favorite, DataAction Action)
        {
            // Create and delete share one provider entry point; the DataAction value picks the
            // operation.
            DataProvider.Instance().CreateDeleteFavorite(favorite,Action);
        }
        #endregion

    }
}
