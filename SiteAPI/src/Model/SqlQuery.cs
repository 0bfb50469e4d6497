/*
 * Carries the parameters and results of a query: paging input, total record count, a derived page
 * count, search text and type, a wanted item count, a user id and the result list. It implements
 * IJsonEntity, so JsonHelper writes it through JsonEntityFormatter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SiteAPI.Json;

namespace SiteAPI.Model
{
    /// <summary>
    /// 查詢資料的實體類，當層查詢，pageCount為0。所以必須設定pageContext，讓其為－1
    /// </summary>
    public class SqlQuery : IJsonEntity
    {
        private System.Collections.IList _results;
        
        private int _pageIndex = 0;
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
                // Any value below 1, such as 0, is stored as -1.
                if (value < 1)
                {
                    _pageSize = -1;
                    return;
                }
                _pageSize = value;
            }
        }

        private int _recordCount = 0;
        public int RecordCount
        {
            get { return _recordCount; }
            set { _recordCount = value; }
        }
        public int PageCount
        {
            get
            {
                if (this.RecordCount == 0)
                {
                    return 0;
                }
                // Rounds up: 25 records at 10 per page gives 2 pages plus a remainder of 5, so 3
                // pages. Zero records gives 0 without dividing.
                int PageCount = this.RecordCount / this.PageSize;
                if (this.RecordCount % this.PageSize > 0)
                {
                    PageCount++;
                }
                return PageCount;
            }
        }

        private string _searchKeys = string.Empty;
        public string SearchKeys
        {
            get
            {
                // Trims and strips "%" and "_" and writes the result back into the field, so "
                // 50%_off " becomes "50off" and stays that way even if TrimKey is turned off
                // later.
                if (_trimKey)
                {
                    //移除百分字號和百分號
                    _searchKeys = _searchKeys.Trim().Replace("%", "").Replace("_", "");
                }
                return _searchKeys;
            }
            set { _searchKeys = value; }
        }

        private bool _trimKey = true;
        public bool TrimKey
        {
            get { return _trimKey; }
            set { _trimKey = value; }
        }

        private string _searchTypes = string.Empty;
        public string SearchTypes
        {
            get { return _searchTypes; }
            set { _searchTypes = value; }
        }

        private int _needCount = 10;
        public int NeedCount
        {
            get { return _needCount; }
            set { _needCount = value; }
        }
        private Guid _userId = Guid.Empty;
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        public System.Collections.IList Results
        {
            get { return _results; }
            set { _results = value; }
        }
    }
}
