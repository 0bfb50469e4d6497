/*
 * Runs forum searches by user name, title or content. All three go through one provider call that
 * takes the SearchType, a board ID, a row cap and paging. Title and content searches first wrap
 * the keyword in % on both sides, while the user-name search passes it unchanged.
 */
using System.Collections;
using System.Web;
using System.Security.Cryptography;

namespace DorraRo.Components
{
    public class Searchs
    {
        public Searchs()
        {

        }

        #region 
        /// <summary>
        /// 根据搜索类型获得搜索结果
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="BoardID"></param>
        /// <param name="RowsMaxReturn"></param>
        /// <param name="PageIndex">页码</param>
        /// <param name="PageSize">页大小</param>
        /// <param name="TotalRecords">总记录数</param>
        /// <returns></returns>
        public static ArrayList GetSearchForUserName(string keyword, int BoardID, int RowsMaxReturn, int PageIndex, int PageSize, out int TotalRecords)
        {
            return GetSearchProvider(keyword, BoardID, RowsMaxReturn, PageIndex, PageSize, out TotalRecords, SearchType.UserName);
        }

        public static ArrayList GetSearchForTitle(string keyword, int BoardID, int RowsMaxReturn, int PageIndex, int PageSize, out int TotalRecords)
        {
            // For example, 'abc' becomes '%abc%'; any % or _ already in the input passes through
            // as typed.
            keyword = "%" + keyword + "%";
            return GetSearchProvider(keyword, BoardID, RowsMaxReturn, PageIndex, PageSize, out TotalRecords, SearchType.Title);
        }

        public static ArrayList GetSearchForContent(string keyword, int BoardID, int RowsMaxReturn, int PageIndex, int PageSize, out int TotalRecords)
        {
            keyword = "%" + keyword + "%";
            return GetSearchProvider(keyword, BoardID, RowsMaxReturn, PageIndex, PageSize, out TotalRecords, SearchType.Content);
        }


        private static ArrayList GetSearchProvider(string keyword, int BoardID, int RowsMaxReturn, int PageIndex, int PageSize, out int TotalRecords, SearchType SType)
        {

            DataProvider dp = DataProvider.Instance();
            // TotalRecords comes straight from the provider; this class adds no caching of
            // results.
            return dp.GetSearch(keyword, BoardID, RowsMaxReturn, PageIndex, PageSize, out TotalRecords, SType);
        }

        #endregion


    }
}
