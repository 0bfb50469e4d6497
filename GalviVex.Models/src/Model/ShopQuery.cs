/*
 * Query parameters for shop searches, added to BaseQuery. It also carries a Results list for the
 * output. Every property is a plain field with no validation or tracking.
 */
using System;
using System.Collections;

namespace GalviVex.Models.Model
{
    /// <summary>
    /// 商家查询参数模型
    /// </summary>
    public class ShopQuery : BaseQuery
    {
        /// <summary>
        /// Guid.Empty is the default. This class itself gives it no special meaning.
        /// </summary>
        private Guid _excludeShopId = Guid.Empty;
        private int _customValue = 0;
        private int _wantTo = 0;
        private int _hasTo = 0;
        /// <summary>
        /// Null until a caller assigns it. Readers must handle null before enumerating.
        /// </summary>
        private IList _results = null;


        ///<summary>
        ///exclude shopid
        ///</summary>
        public Guid ExcludeShopId
        {
            get { return _excludeShopId; }
            set { _excludeShopId = value; }
        }

        ///<summary>
        ///hasto
        ///</summary>
        public int HasToCount
        {
            get { return _hasTo; }
            set { _hasTo = value; }
        }

        ///<summary>
        ///want to
        ///</summary>
        public int WantToCount
        {
            get { return _wantTo; }
            set { _wantTo = value; }
        }

        ///<summary>
        ///custom value
        ///</summary>
        public int CustomeValue
        {
            get { return _customValue; }
            set { _customValue = value; }
        }

        ///<summary>
        ///search results
        ///</summary>
        public IList Results
        {
            get { return _results; }
            set { _results = value; }
        }
    }
}
