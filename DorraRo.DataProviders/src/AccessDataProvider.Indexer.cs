/*
 * Supports an indexing pass over posts through the IsIndex flag in Lv_BBSArticle. IndexerGet
 * returns a batch of unindexed posts and reports whether any remain, IndexerUpdate marks one post
 * indexed or resets them all, and IndexerBBSArticlesGet loads posts from a comma-separated list of
 * IDs.
 */
using System.Data;
using System.Data.OleDb;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 取得未索引主题
		/// </summary>
		/// <param name="Top"></param>
		/// <returns></returns>
		public override ArrayList IndexerGet(int Top,out bool HaveUnIndex) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				ArrayList _ret=new ArrayList();
				HaveUnIndex=true;
				OleDbDataReader dr=OleDbHelper.ExecuteReader(conn,"select Top " + Top + " * From Lv_BBSArticle where IsIndex=0");
				while(dr.Read()) {
					BBSArticle b = PopulateBBSArticleIDataReader(dr);
					_ret.Add(b);
				}
				dr.Close();
				// The count runs after the batch is read, but the batch is not flagged here. Its
				// posts still count until IndexerUpdate marks them, so a non-empty batch always
				// comes with HaveUnIndex true.
				int Num=(int)OleDbHelper.ExecuteScalar(conn,"select Count(*) From Lv_BBSArticle where isIndex=0");
				if(Num>0) HaveUnIndex=true;
				else HaveUnIndex=false;
				if(conn.State == ConnectionState.Open) conn.Close();
				return _ret;
			}
		}
		/// <summary>
		/// 更新索引
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="UAll"></param>
		public override void IndexerUpdate(int ID, bool UAll) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				// UAll sets every post back to unindexed; otherwise only post ID is marked
				// indexed.
				if(UAll)
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_BBSArticle Set isIndex=0");
				else 
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_BBSArticle Set isIndex=1 Where ID=" + ID);
				if(conn.State == ConnectionState.Open) conn.Close();
			}
		}
		/// <summary>
		/// 批量得到主题内容
		/// </summary>
		/// <param name="IDS"></param>
		/// <returns></returns>
		public override Hashtable IndexerBBSArticlesGet(string IDS) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				Hashtable _ret=new Hashtable();
				// 每个编号绑定为一个参数
				string[] ids=IDS.Split(',');
				// "4,9" gives placeholders @ID0 and @ID1 bound to 4 and 9. An empty or non-numeric
				// item makes int.Parse throw.
				string[] names=new string[ids.Length];
				OleDbCommand cmd=new OleDbCommand("",conn);
				for(int i=0;i<ids.Length;i++) {
					names[i]="@ID" + i;
					cmd.Parameters.Add(names[i],OleDbType.Integer).Value=int.Parse(ids[i]);
				}
				cmd.CommandText="Select * From Lv_BBSArticle Where ID in (" + string.Join(",",names) + ")";
				cmd.CommandType=CommandType.Text;
				conn.Open();
				OleDbDataReader dr=cmd.ExecuteReader();
				while(dr.Read()) {
					BBSArticle b=PopulateBBSArticleIDataReader(dr);
					// Posts are keyed by ID.
					_ret.Add(b.ID,b);
				}
				dr.Close();
				conn.Close();
				return _ret;
			}
		}
	}
}
