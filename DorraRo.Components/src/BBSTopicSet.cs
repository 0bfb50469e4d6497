/*
 * Holds a list of topics in an ArrayList beside a TotalRecords count that is set separately.
 * HasResults looks only at the list, so it is false for an empty list even when TotalRecords is
 * non-zero.
 */
using System;
using System.Collections;

namespace DorraRo.Components
{
	/// <summary>
	/// BBS主题贴集
	/// </summary>
	public class BBSTopicSet
	{
		
		private ArrayList Topics=new ArrayList();		//留言列表
		private int totalRecords = 0;					//总记录

		
		public BBSTopicSet()
		{

		}

	
		/// <value>
		/// 记录总数
		/// </value>
		public int TotalRecords 
		{
			get{return totalRecords;}
			set{totalRecords = value;}
		}
		
		public ArrayList BBSTopics
		{
			get{return Topics;}
			set{Topics = value;}
		}
		
		public Boolean HasResults
		{
			get
			{
				if (Topics.Count>0)
					return true;
				else
					return false;
			}
		}
	}
}
