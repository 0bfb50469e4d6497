/*
 * Maintains the two-level board tree in Lv_Board. ParentID 0 marks a group, and a board under a
 * group has Depth 1. Each row carries RootID (its group), Orders (its position among siblings) and
 * Child (its number of direct sub-boards), and CreateUpdateDeleteBoard keeps these in step as
 * boards are added, moved or removed. GetBoards builds the tree in memory, the two sort methods
 * swap Orders with the neighbouring sibling, and BoardUnite folds one board into another.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.DataProviders
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 建立、更新、删除版块
		/// </summary>
		/// <param name="board"></param>
		/// <param name="Action"></param>
		/// <returns>删除返回为0，更新返回版块ID，新建成功返回值为新版块ID</returns>
		public override int CreateUpdateDeleteBoard(Board board, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();
			int RootID = 0;
			int OrderID = 1;
			int Depth = 0;
			string strSql;

			//创建
			if (Action == DataAction.Create){
				int BoardID=1;
				//取得最大BoardID作为新Board's ID 
				object ObjBoardID = OleDbHelper.ExecuteScalar(conn,"Select Max(BoardID) From Lv_Board");
				// The new ID is the largest BoardID plus 1, or 1 for an empty table; for example,
				// a maximum of 12 gives 13.
				BoardID = (ObjBoardID==DBNull.Value) ? 1 : (int)ObjBoardID + 1;
				
				//得到最大Orders
				strSql="Select Max(Orders) From Lv_Board where ParentID = 0";
				// A group is ordered among the ParentID 0 rows, and a sub-board among its
				// siblings, which also gives it Depth 1.
				if (board.ParentID >0) {
					Depth= 1;
					strSql="Select Max(Orders) From Lv_Board where ParentID = " + board.ParentID;
				}
				object ObjOrders = OleDbHelper.ExecuteScalar(conn,CommandType.Text, strSql);
				// The new board goes last: the largest sibling Orders plus 1, or 1 when it has no
				// siblings.
				OrderID = (ObjOrders==DBNull.Value) ? 1 : (int)ObjOrders + 1;

				
				strSql=" INSERT INTO Lv_Board(BoardID,ParentID,BoardName,Introduce,BoardImg,Child, Depth,IsTest,IsLock) VALUES(@BoardID,@ParentID,@BoardName,@Introduce,@BoardImg,0,@Depth,@IsTest,@IsLock)";
				
				// The array order matches the VALUES placeholders, because OleDb binds by
				// position, not by name.
				OleDbParameter[] parms = {
					new OleDbParameter("@BoardID",OleDbType.Integer),
					new OleDbParameter("@ParentID",OleDbType.Integer),
					new OleDbParameter("@BoardName",OleDbType.VarChar),
					new OleDbParameter("@Introduce",OleDbType.VarChar),
					new OleDbParameter("@BoardImg",OleDbType.VarChar),
					new OleDbParameter("@Depth",OleDbType.Integer),
					new OleDbParameter("@IsTest",OleDbType.Boolean),
					new OleDbParameter("@IsLock",OleDbType.Boolean)
												 };
				parms[0].Value = BoardID;
				parms[1].Value = board.ParentID;
				parms[2].Value = board.BoardName;
				parms[3].Value = board.Introduce;
				parms[4].Value = board.BoardImg;
				parms[5].Value = Depth;
				parms[6].Value = board.IsTest;
				parms[7].Value = board.IsLock;
				// The insert leaves RootID and Orders unset; the update below writes them once
				// RootID is known.
				OleDbHelper.ExecuteNonQuery(conn,CommandType.Text, strSql,parms);
				RootID=0;
				// A group is its own root. A sub-board's root is its parent, and the parent's
				// Child count grows by 1.
				if (board.ParentID == 0) {
					RootID = BoardID;
				}
				else {
					OleDbHelper.ExecuteNonQuery(conn,CommandType.Text,"Update Lv_Board set Child=Child+1 where BoardID=" + board.ParentID);
					RootID = board.ParentID;
				}
				OleDbHelper.ExecuteNonQuery(conn,CommandType.Text,"Update Lv_Board set RootID=" + RootID + ",Orders=" + OrderID+ " where BoardID=" + BoardID);
				if(conn.State == ConnectionState.Open) conn.Close();
				return BoardID;
			}
			else if (Action == DataAction.Update) {//更新
				// RootID and Depth follow the same rules as in Create: a group points at itself
				// with Depth 0, and a sub-board points at its parent with Depth 1.
				RootID =board.ParentID;
				if (board.ParentID ==0) {
					Depth=0;
					RootID = board.BoardID;
				}
				else {
					Depth=1;
				}
				// The current row is read first to learn the old parent and to keep the board's
				// Orders when the parent does not change.
				OleDbDataReader dr = OleDbHelper.ExecuteReader(conn,"Select ParentID,Child,Depth,Orders from Lv_Board where BoardID=" + board.BoardID);
				dr.Read();
				int OldParentID = (int)dr["ParentID"];
				int ChildBoardsTotal = (int)dr["Child"];
				int OldDepth = (int)dr["Depth"];
				OrderID = (int)dr["Orders"];
				dr.Close();
	
				strSql="UPDATE Lv_Board SET BoardName=@BoardName,Introduce=@Introduce,BoardImg=@BoardImg,Depth=@Depth,IsTest=@IsTest,IsLock=@IsLock WHERE BoardID=@BoardID";
				
				OleDbParameter[] parms = {
					new OleDbParameter("@BoardName",OleDbType.VarChar),
					new OleDbParameter("@Introduce",OleDbType.VarChar),
					new OleDbParameter("@BoardImg",OleDbType.VarChar),
					new OleDbParameter("@Depth",OleDbType.Integer),
					new OleDbParameter("@IsTest",OleDbType.Boolean),
					new OleDbParameter("@IsLock",OleDbType.Boolean),
					new OleDbParameter("@BoardID",OleDbType.Integer)
				};
				// The values go in by array index, so assigning parms[2] before parms[1] makes no
				// difference. Only the array order has to match the placeholders.
				parms[0].Value = board.BoardName;
				parms[2].Value = board.BoardImg;
				parms[1].Value = board.Introduce;
				parms[3].Value = Depth;
				parms[4].Value = board.IsTest;
				parms[5].Value = board.IsLock;
				parms[6].Value = board.BoardID;
				OleDbHelper.ExecuteNonQuery(conn,CommandType.Text,strSql,parms);
				// Moving to a new parent puts the board last under it and moves one from the old
				// parent's Child count to the new parent's. If the new parent's highest Orders is
				// 3, the moved board gets 4.
				if (OldParentID != board.ParentID) {
					//计算它的相同父节点的节点总数, 并保存
					strSql="Select Max(Orders) From Lv_Board where ParentID = " + board.ParentID;
					object ObjOrders = OleDbHelper.ExecuteScalar(conn,CommandType.Text, strSql);
					OrderID = (ObjOrders==DBNull.Value) ? 1 : (int)ObjOrders + 1;
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_Board set Child=Child-1 where BoardID=" + OldParentID);
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_Board set Child=Child+1 where BoardID=" + board.ParentID);
				}
				// ParentID, RootID and Orders are written together, after the name and flags.
				OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET ParentID=" + board.ParentID + ",RootID=" + RootID + ",Orders=" + OrderID + " WHERE BoardID=" + board.BoardID);
				if(conn.State == ConnectionState.Open) conn.Close();
				return board.BoardID;
			}
			else {
				// Delete removes the board's topics, permissions, settings and posts, then the
				// board row itself. BoardID 0 deletes nothing.
				if(Action == DataAction.Delete && board.BoardID !=0){
					OleDbHelper.ExecuteNonQuery(conn,"DELETE From Lv_BBSTopic WHERE BoardID=" + board.BoardID);
					OleDbHelper.ExecuteNonQuery(conn,"DElETE From Lv_BoardPermissions Where BoardID=" + board.BoardID);
					OleDbHelper.ExecuteNonQuery(conn,"DElETE From Lv_BoardSetting Where BoardID=" + board.BoardID);
					OleDbHelper.ExecuteNonQuery(conn,"DElETE From Lv_BBSArticle Where BoardID=" + board.BoardID);
					OleDbHelper.ExecuteNonQuery(conn,"DElETE From Lv_Board Where BoardID=" + board.BoardID);
					// The parent's Child is recounted from the remaining sub-boards rather than
					// decreased by 1.
					if (board.ParentID != 0) {
						int ChildBoardsTotal = (int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(*) FROM Lv_Board WHERE ParentID=" + board.ParentID);
						OleDbHelper.ExecuteNonQuery(conn,"Update Lv_Board set Child=" + ChildBoardsTotal + " where BoardID=" + board.ParentID);
					}
				}
				if(conn.State == ConnectionState.Open) conn.Close();
				return 0;
			}
		}
		/// <summary>
		/// 获得论坛版块组
		/// </summary>
		/// <returns></returns>
		public override Hashtable GetBoardGroups() {
			Hashtable BoardGroups=new Hashtable();
			OleDbConnection myConnection = GetOleDbConnection();
			string cmdText="Select * From Lv_Board Where ParentID=0";
			OleDbCommand myCommand = new OleDbCommand (cmdText,myConnection);
			myCommand.CommandType = CommandType.Text;

			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				BoardGroup _boardGroup = PopulateBoardGroupIDataReader(dr);
				// Groups are keyed by BoardGroupID.
				BoardGroups.Add(_boardGroup.BoardGroupID,_boardGroup);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return BoardGroups;
		}
		/// <summary>
		/// 更改版块组排序ID
		/// </summary>
		/// <param name="BoardGroupID"></param>
		/// <param name="MoveUp"></param>
		public override void ChangeBoardGroupSortOrder(int BoardGroupID,bool MoveUp) {
			OleDbConnection conn = GetOleDbConnection();
			// The moved group's Orders is read first; the cast needs the group to exist with
			// ParentID 0.
			int theBoardOrders = (int)OleDbHelper.ExecuteScalar(conn,"SELECT Orders FROM Lv_Board WHERE ParentID=0 AND BoardID = " + BoardGroupID);
			int replaceBoardOrders = 0;
			int replaceBoardGroupID = 0;
			OleDbDataReader dr;
			if (MoveUp) {
				// Moving up picks the group with the largest Orders below this one. The join back
				// to Lv_Board only exposes its Orders and ID under new names.
				dr = OleDbHelper.ExecuteReader(conn,"SELECT Lb.Orders as ReplaceOrders, Lb.BoardID as ReplaceBoardGroupID FROM Lv_Board Lb INNER JOIN (SELECT TOP 1 * FROM Lv_Board WHERE Orders < " + theBoardOrders + " AND ParentID=0 ORDER BY Orders DESC) AS PLb ON PLb.BoardID = Lb.BoardID");
				if (dr.Read()) {
					replaceBoardOrders = (int)dr["ReplaceOrders"];
					replaceBoardGroupID = (int)dr["ReplaceBoardGroupID"];
					dr.Close();
					// The two updates swap Orders values: groups at 3 and 2 end up at 2 and 3.
					// Without a neighbour, nothing changes.
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + theBoardOrders + " WHERE BoardID = " + replaceBoardGroupID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + replaceBoardOrders + " WHERE BoardID = " + BoardGroupID);
				}
			} else {
				// Moving down picks the group with the smallest Orders above this one.
				dr = OleDbHelper.ExecuteReader(conn,"SELECT Lb.Orders as ReplaceOrders, Lb.BoardID as ReplaceBoardGroupID FROM Lv_Board Lb INNER JOIN (SELECT TOP 1 * FROM Lv_Board WHERE Orders > " + theBoardOrders + " AND ParentID=0 ORDER BY Orders ASC) AS PLb ON PLb.BoardID = Lb.BoardID");
				if (dr.Read()) {
					replaceBoardOrders = (int)dr["ReplaceOrders"];
					replaceBoardGroupID = (int)dr["ReplaceBoardGroupID"];
					dr.Close();
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + theBoardOrders + " WHERE BoardID = " + replaceBoardGroupID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + replaceBoardOrders + " WHERE BoardID = " + BoardGroupID);
				}

			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 合并版块
		/// </summary>
		/// <param name="OldBoardID">被合并版块ID</param>
		/// <param name="NewBoardID">合并到版块ID</param>
		public override void BoardUnite(int OldBoardID, int NewBoardID) {
			// Merging moves every topic and post to the new board, deletes the old board row,
			// takes 1 from the old parent's Child count and adds the old board's topic and reply
			// counts to the new board.
			using (OleDbConnection conn = GetOleDbConnection()) {
				OleDbHelper.ExecuteNonQuery(conn,"Update Lv_BBSTopic set BoardID=" + NewBoardID + " Where BoardID=" + OldBoardID);
				OleDbHelper.ExecuteNonQuery(conn,"Update Lv_BBSArticle set BoardID=" + NewBoardID + " Where BoardID=" + OldBoardID);
				// The old board's counts are read after its rows have moved but before its row is
				// deleted.
				OleDbDataReader dr=OleDbHelper.ExecuteReader(conn,"Select ParentID,TopicCount,ReplyCount from Lv_Board where BoardID=" + OldBoardID);
				dr.Read();
				int PID=(int)dr["ParentID"];
				int TC=(int)dr["TopicCount"];
				int RC=(int)dr["ReplyCount"];
				dr.Close();
				OleDbHelper.ExecuteNonQuery(conn,"Delete from Lv_Board where BoardID=" + OldBoardID);
				OleDbHelper.ExecuteNonQuery(conn,"Update Lv_Board set Child=Child-1 where BoardID=" + PID);
				OleDbHelper.ExecuteNonQuery(conn,"Update Lv_Board set TopicCount=TopicCount+" + TC + ",ReplyCount=ReplyCount+" + RC + " where BoardID=" + NewBoardID);

				if(conn.State == ConnectionState.Open) conn.Close();
			}
		}
		/// <summary>
		/// 获得所有版块
		/// </summary>
		/// <param name="BoardGroupID">为0时得到所有版块信息</param>
		/// <returns>版块hashtable</returns>
		public override Hashtable GetBoards(int BoardGroupID) {
			Hashtable Boards=new Hashtable();
			// Filtering on RootID returns the group row itself, since a group's RootID is its own
			// ID, together with its sub-boards. BoardGroupID 0 loads every board. Each board with
			// ParentID above 0 is then added to its parent's Boards list when the parent was
			// loaded too.
			string cmdText="Select * From Lv_Board Where RootID=" + BoardGroupID;
			if (BoardGroupID==0) cmdText="Select * From Lv_Board";
			OleDbConnection conn = GetOleDbConnection();
	
			OleDbCommand myCommand = new OleDbCommand (cmdText,conn );
			myCommand.CommandType = CommandType.Text;
			conn .Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				Board _board = PopulateBoardIDataReader(dr);
				Boards.Add(_board.BoardID,_board);
			}
			//生成一个子版块返回集
			foreach(Board b in Boards.Values) {
				// 父版块已删除的子版块不挂到树上
				if(b.ParentID>0 && Boards[b.ParentID]!=null){
					((Board)Boards[b.ParentID]).Boards.Add(b);
				}
			}
			dr.Close();
			conn.Close();
			BoardContext.QueryNum++;
			return Boards;
		}
		/// <summary>
		/// 更改版块排序ID
		/// </summary>
		/// <param name="BoardID"></param>
		/// <param name="MoveUp"></param>
		public override void ChangeBoardSortOrder(int BoardID,bool MoveUp) {
			OleDbConnection conn = GetOleDbConnection();
			int theBoardOrders,replaceBoardOrders,replaceBoardGroupID,ParentID;
			// Works like ChangeBoardGroupSortOrder, but the swap partner is looked for only among
			// boards with the same ParentID, read here first.
			OleDbDataReader dr = OleDbHelper.ExecuteReader(conn,"SELECT Orders,ParentID FROM Lv_Board WHERE BoardID = " + BoardID);
			dr.Read();
				theBoardOrders = (int)dr["Orders"];
				ParentID = (int)dr["ParentID"];
			dr.Close();
			if (MoveUp) {
				dr = OleDbHelper.ExecuteReader(conn,"SELECT Lb.Orders as ReplaceOrders, Lb.BoardID as ReplaceBoardID FROM Lv_Board Lb INNER JOIN (SELECT TOP 1 * FROM Lv_Board WHERE Orders < " + theBoardOrders + " AND ParentID=" +ParentID + " ORDER BY Orders DESC) AS PLb ON PLb.BoardID = Lb.BoardID");
				if (dr.Read()) {
					replaceBoardOrders = (int)dr["ReplaceOrders"];
					replaceBoardGroupID = (int)dr["ReplaceBoardID"];
					dr.Close();
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + theBoardOrders + " WHERE BoardID = " +  replaceBoardGroupID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + replaceBoardOrders + " WHERE BoardID = " + BoardID);
				}
			} else {
				dr = OleDbHelper.ExecuteReader(conn,"SELECT Lb.Orders as ReplaceOrders, Lb.BoardID as ReplaceBoardGroupID FROM Lv_Board Lb INNER JOIN (SELECT TOP 1 * FROM Lv_Board WHERE Orders > " + theBoardOrders + " AND ParentID=" +ParentID + " ORDER BY Orders ASC) AS PLb ON PLb.BoardID = Lb.BoardID");
				if (dr.Read()) {
					replaceBoardOrders = (int)dr["ReplaceOrders"];
					replaceBoardGroupID = (int)dr["ReplaceBoardGroupID"];
					dr.Close();
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + theBoardOrders + " WHERE BoardID = " + replaceBoardGroupID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET Orders = " + replaceBoardOrders + " WHERE BoardID = " + BoardID);
				}
			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
	}
}
