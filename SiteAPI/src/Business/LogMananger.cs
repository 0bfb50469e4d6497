/*
 * Stores Log objects and reads them back through the injected iBATIS SqlMapper, using the mapped
 * statements "InsertLog" and "SelectLog".
 */
using System.Collections.Generic;

using IBatisNet.DataMapper;
using SiteAPI.Model;

namespace SiteAPI.Business
{
    public class LogMananger
    {
        private SqlMapper _mapper;

        public LogMananger(SqlMapper mapper)
        {
            _mapper = mapper;
        }
        public void Add(Log log)
        {
            _mapper.Insert("InsertLog", log);
        }
        public System.Collections.IList Select()
        {
            // Passes no parameter object, so the "SelectLog" mapping decides which rows come back.
            return _mapper.QueryForList("SelectLog", null);
        }
    }
}
