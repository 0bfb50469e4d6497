/*
 * Base paging and search state for list queries. Callers set the page index and size, RecordCount
 * is set after counting, and PageCount is derived from the two.
 */
using System;
using System.Xml.Serialization;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
    /// <summary>
    /// 查询基类
    /// </summary>
	public class BaseQuery:IJsonEntity
	{
		private int _pageIndex=0;
		public int PageIndex
		{
			get { return _pageIndex; }
			set 
			{
				// Negative values are ignored and the previous index is kept.
				if (value >= 0)
				{
					_pageIndex = value;
				}
			}
		}
        private int _pageSize = 10;
        public int PageSize
		{
			get { return _pageSize; }
			set 
			{ 
				// Zero or negative sizes are ignored, which keeps PageSize above zero for the
				// division in PageCount.
				if (value > 0)
				{
					_pageSize = value;
				}
			}
		}

        private int _recordCount=0;
        public int RecordCount
		{
			get { return _recordCount; }
			set { _recordCount = value; }
		}
        public int PageCount
		{
			get {
                if (RecordCount == 0)
                {
                    return 0;
                }
                else
                {
                    // Rounds up: 25 records at size 10 give 2, plus 1 for the remainder, so 3; 20
                    // records give exactly 2.
                    int pageCount = RecordCount / PageSize;
                    if (RecordCount % PageSize > 0)
                    {
                        pageCount++;
                    }
                    return pageCount;
                }
			}
		}
        private string _searchKeys = string.Empty;
        public string SearchKeys
        {
            get { return _searchKeys; }
            set { _searchKeys = value; }
        }

        /// <summary>
        /// Defaults to 10, independently of PageSize.
        /// </summary>
        private int _needCount = 10;

        public int NeedCount
        {
            get { return _needCount; }
            set { _needCount = value; }
        }

        private Guid _userId=Guid.Empty;

        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
       	public BaseQuery()
		{
		}

	}
}
