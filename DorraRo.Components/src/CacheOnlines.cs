/*
 * Holds one page of online entries together with the total row count, so Onlines.GetOnlines(page,
 * size, out total) can cache both under one key.
 */
using System.Web;
using System.Collections;

namespace DorraRo.Components
{
	public  class CacheOnlines
	{
        private ArrayList _OnlineList = new ArrayList();
        public int TotalRecords
        {
            get { return _TotalRecords; }
            set { _TotalRecords = value; }
        }
        public ArrayList OnlineList
        {
            get { return _OnlineList; }
            set { _OnlineList = value; }
        }
        private int _TotalRecords = 0;
		public CacheOnlines()
		{
			
		}
	}
}
