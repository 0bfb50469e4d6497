/*
 * Thin read-only wrapper over three mapped queries: a category id, a news id and a row count are
 * each passed straight to the mapper as the statement parameter, and the list it returns is handed
 * back as is.
 */
using System.Collections;
using System.Collections.Generic;
using IBatisNet.DataMapper;
using GalviVex.Models.Model;
namespace GalviVex.Models.Business
{
   public class NewNoteManager
    {
        private SqlMapper _mapper;
        public NewNoteManager(SqlMapper mapper)
        {
            _mapper = mapper;
        }
        public IList  SelectNewNote(int cid)
        {
            return _mapper.QueryForList("GetNewsByCid", cid);
        }
        public IList SelectNewsId(int NewsId)
        {
            return _mapper.QueryForList("GetNewsById", NewsId);
        }
        public IList SelectLastActivityUsers(int top)
        {
            return _mapper.QueryForList("GetLastActivity6Users", top);
        }
    }
}
