/*
 * Stores and reads member accounts in Lv_UserData. CreateUpdateDeleteUser checks for duplicates on
 * create, writes every profile field through one parameter list for both create and update, and
 * keeps NewUser and UserCount in Lv_SysConfig in step. ValidateUser checks a login by updating the
 * matching row. The other methods read one user, the roles, user names for bulk messages, and
 * pages of users with a total.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.DataProviders {
	public partial class AccessDataProvider : DataProvider {
		/// <summary>
		/// 创建修改或删除用户
		/// </summary>
		/// <param name="user"></param>
		/// <param name="dataAction"></param>
		/// <param name="CheckEmail"></param>
		/// <returns></returns>
		public override CreateUserStatus CreateUpdateDeleteUser(User user,DataAction dataAction,bool CheckEmail) {
			string strSql="";
			int Num =0;
			OleDbConnection conn = GetOleDbConnection();
			switch (dataAction) {
				case DataAction.Create :
					// The name is checked first and the email only when CheckEmail is set. Either
					// duplicate returns its status without writing anything.
					Num= (int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(UserID) FROM Lv_UserData WHERE UserName = '" + user.UserName.Replace("'","''") + "'");
					if(Num>0) {
						if(conn.State == ConnectionState.Open) conn.Close();
						return CreateUserStatus.DuplicateUsername;
					}
					if(CheckEmail) {
						Num= (int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(UserID) FROM Lv_UserData WHERE Email ='" + user.Email.Replace("'","''") + "'" );
						if (Num>0) {
							if(conn.State == ConnectionState.Open) conn.Close();
							return CreateUserStatus.DuplicateEmailAddress;
						}
					}
					// New members always get RoleID 4, and their LastLoginTime is set to now().
					strSql="INSERT INTO Lv_UserData(UserName,[Password],Question,Answer,Email,Sex,Sign,PostNum,TopicNum ,DigestNum ,DeleteNum ,RoleID,Remark,Charm ,Moneys,HeadFile,HeadHeight ,HeadWidth,UserStatus,LastLoginTime,LoginCount,StringNameValues) VALUES(@UserName,@Password,@Question,@Answer,@Email,@Sex,@Sign,@PostNum,@TopicNum,@DigestNum,@DeleteNum,4,@Remark,@Charm,@Moneys,@HeadFile,@HeadHeight,@HeadWidth,@UserStatus,now(),@LoginCount,@StringNameValues)";
				break;
				case DataAction.Update :
					strSql="UPDATE Lv_UserData SET UserName=@UserName,[Password]=@Password,Question=@Question,Answer=@Answer,Email=@Email,Sex=@Sex,Sign=@Sign,PostNum=@PostNum, TopicNum=@TopicNum , DigestNum=@DigestNum,DeleteNum=@DeleteNum,Remark=@Remark,Charm=@Charm,Moneys=@Moneys,HeadFile=@HeadFile,HeadHeight=@HeadHeight,HeadWidth=@HeadWidth,UserStatus=@UserStatus,LoginCount=@LoginCount,StringNameValues=@StringNameValues WHERE UserID=@UserID";
				break;
				case DataAction.Delete :
					// Delete reassigns posts and topics to UserID 1 under the anonymous name,
					// removes the member and lowers UserCount by 1. It returns Created as its
					// status.
					OleDbHelper.ExecuteNonQuery(conn ,"UPDATE Lv_BBSArticle Set UserID = 1 , UserName = '匿名' WHERE UserName = '" + user.UserName.Replace("'","''") + "'");
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSTopic Set UserName = '匿名',UserID = 1 where UserName = '" + user.UserName.Replace("'","''") + "'");
					OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_UserData  WHERE UserName ='" + user.UserName.Replace("'","''") + "'");
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET UserCount=UserCount-1");
					if(conn.State == ConnectionState.Open) conn.Close();
					return CreateUserStatus.Created;
			}
			// Create and Update share this parameter list because their placeholders appear in the
			// same order. Update adds @UserID last, for its WHERE clause.
			OleDbCommand myCommand=new OleDbCommand (strSql,conn);
			myCommand.Parameters.Add("@UserName",OleDbType.VarChar).Value = user.UserName;
			myCommand.Parameters.Add("@Password",OleDbType.VarChar).Value = user.Password;
			myCommand.Parameters.Add("@Question",OleDbType.VarChar).Value = user.Question;
			myCommand.Parameters.Add("@Answer",OleDbType.VarChar).Value = user.Answer;
			myCommand.Parameters.Add("@Email",OleDbType.VarChar).Value = user.Email;
			myCommand.Parameters.Add("@Sex",OleDbType.VarChar).Value = user.Sex;
			myCommand.Parameters.Add("@Sign",OleDbType.VarChar).Value = user.Sign;
			myCommand.Parameters.Add("@PostNum",OleDbType.Integer).Value = user.PostNum;
			myCommand.Parameters.Add("@TopicNum",OleDbType.Integer).Value = user.TopicNum;
			myCommand.Parameters.Add("@DigestNum",OleDbType.Integer).Value = user.DigestNum;
			myCommand.Parameters.Add("@DeleteNum",OleDbType.Integer).Value = user.DeleteNum;
			myCommand.Parameters.Add("@Remark",OleDbType.Integer).Value = user.Remark;
			myCommand.Parameters.Add("@Charm",OleDbType.Integer).Value = user.Charm;
			myCommand.Parameters.Add("@Moneys",OleDbType.Integer).Value = user.Moneys;
			myCommand.Parameters.Add("@HeadFile",OleDbType.VarChar).Value = user.HeadFile;
			myCommand.Parameters.Add("@HeadHeight",OleDbType.Integer).Value = user.HeadHeight;
			myCommand.Parameters.Add("@HeadWidth",OleDbType.Integer).Value = user.HeadWidth;
			myCommand.Parameters.Add("@UserStatus",OleDbType.Integer).Value = user.UserStatus;
			myCommand.Parameters.Add("@LoginCount",OleDbType.Integer).Value = user.LoginCount;
			myCommand.Parameters.Add("@StringNameValues",OleDbType.Binary).Value = user.SerializeExtendedAttributes() ;
			if (DataAction.Update ==dataAction) {
				myCommand.Parameters.Add("@UserID",OleDbType.Integer).Value = user.UserID;
			}
			myCommand.CommandType = CommandType.Text;
			// The connection is opened only when it is not already open.
			if(conn.State != ConnectionState.Open) conn.Open();
			myCommand.ExecuteNonQuery();
			if (dataAction==DataAction.Create) {
				// A successful Create also records the name as NewUser and adds 1 to UserCount.
				OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET NewUser='" + user.UserName.Replace("'","''") + "',UserCount=UserCount+1");
			}
			conn.Close();
			return CreateUserStatus.Created;
		}
		/// <summary>
		/// 获得用户详细信息
		/// </summary>
		/// <param name="UserName">要取得的UserName</param>
		/// <param name="GetType">获取类型: UserName、UserID、Email</param>
		/// <returns>包含用户所有数据的User</returns>
		public override User GetUser(string UserName,int UserID,string Email,GetUserType GetType) {
			// The user is looked up by name, ID or email according to GetType. When no row
			// matches, an empty User is returned.
			User user = new User();

			string strSql="";
			switch (GetType) {
				case GetUserType.ByUserName :
					strSql="Select * From Lv_UserData Where UserName='" + UserName.Replace("'","''") + "'";
					break;
				case GetUserType.ByUserID :
					strSql="Select * From Lv_UserData Where UserID=" +UserID ;
					break;
				case GetUserType.ByEmail :
					strSql="Select * From Lv_UserData Where Email='" + Email.Replace("'","''") + "'";
					break;
			}
			OleDbConnection myConnection = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand (strSql,myConnection);
			myConnection.Open();
			OleDbDataReader dr=myCommand.ExecuteReader() ;
			if (dr.Read()) {
				user=PopulateUserIDataReader(dr);
			}
			BoardContext.QueryNum++;
			myConnection.Close();
			return user;
		}
		/// <summary>
		/// 获得角色列表
		/// </summary>
		/// <returns></returns>
		public override Hashtable GetRoles() {
			Hashtable _roles=new Hashtable();
			OleDbConnection myConnection = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand ("Select * From Lv_Roles Order By RoleID Desc",myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				Role _role =PopulateRoleIDataReader(dr);
				// Roles are keyed by RoleID.
				_roles.Add(_role.RoleID,_role);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return _roles;
		}
		/// <summary>
		/// 用户信息验证是否有效
		/// </summary>
		/// <param name="user"></param>
		/// <returns></returns>
		public override bool ValidateUser(User user) {
			OleDbConnection conn=GetOleDbConnection();
			OleDbCommand cmd=new OleDbCommand();
			cmd.CommandType=CommandType.Text;
			// Exactly one matching row means the login is valid. The same statement records the IP
			// and time and adds 1 to LoginCount.
			cmd.CommandText="UPDATE Lv_UserData SET LastLoginIP=@LastLoginIP, LoginCount=LoginCount+1,LastLoginTime=now() WHERE UserName = @UserName AND [Password] = @Password";
			cmd.Parameters.Add("@LastLoginIP",OleDbType.VarChar).Value=user.LastLoginIP;
			cmd.Parameters.Add("@UserName",OleDbType.VarChar).Value=user.UserName;
			cmd.Parameters.Add("@Password",OleDbType.VarChar).Value=user.Password;
			cmd.Connection=conn;
			conn.Open();
			int Num=cmd.ExecuteNonQuery();
			conn.Close();
			if(Num==1) return true;
			else return false;
		}
		
		public override ArrayList AdminMessageGetUsers(int UserType) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				ArrayList r = new ArrayList();
				string SQL="";
				// UserType 0 selects every member above UserID 1. -1 selects online sessions whose
				// name is not the guest name 游客. Any other value selects the members with that
				// RoleID.
				switch(UserType) {
					case 0:
						SQL="SELECT UserName From Lv_UserData WHERE UserID>1";
						break;
					case -1:
						SQL="SELECT UserName From Lv_Online WhERE UserName<>'游客'";
						break;
					default:
						SQL="SELECT UserName From Lv_UserData WHERE RoleID=" + UserType;
						break;
				}
				OleDbCommand cmd = new OleDbCommand(SQL,conn);
				conn.Open();
				OleDbDataReader dr=cmd.ExecuteReader();
				while(dr.Read()) r.Add(dr["UserName"]);
				conn.Close();
				return r;
			}
		}

		/// <summary>
		/// Maps one array row by column index: 0 is UserID, 21 LastLoginTime, 23 the
		/// StringNameValues bytes and 24 LastLoginIP. Only the text columns that can be empty are
		/// checked for DBNull.
		/// </summary>
		public static User PopulateUserAccessIDataReader(Array a,int i) {
			User user=new User();
			user.UserID=(int)a.GetValue(0,i);
			user.UserName=(string)a.GetValue(1,i);
			if(a.GetValue(2,i)!=System.DBNull.Value)
				user.Password=(string)a.GetValue(2,i) ;
			user.Question=(string)a.GetValue(3,i);
			if(a.GetValue(4,i)!=System.DBNull.Value)
				user.Answer=(string)a.GetValue(4,i);
			if(a.GetValue(5,i)!=System.DBNull.Value)
				user.Email=(string)a.GetValue(5,i);
			user.Sex=(string)a.GetValue(6,i);
			if(a.GetValue(7,i)!=System.DBNull.Value)
				user.Sign=(string)a.GetValue(7,i);
			user.PostNum=(int)a.GetValue(8,i);
			user.TopicNum=(int)a.GetValue(9,i);
			user.DigestNum=(int)a.GetValue(10,i);
			user.DeleteNum=(int)a.GetValue(11,i);
			user.RoleID=(int)a.GetValue(12,i);
			user.Remark=(int)a.GetValue(13,i);
			user.Charm=(int)a.GetValue(14,i);
			user.Moneys=(int)a.GetValue(15,i);
			if(a.GetValue(16,i)!=System.DBNull.Value)
				user.HeadFile=(string)a.GetValue(16,i);
			user.HeadHeight=(int)a.GetValue(17,i);
			user.HeadWidth=(int)a.GetValue(18,i);
			user.UserStatus=(int)a.GetValue(19,i);
			user.MessageCount=(int)a.GetValue(20,i);
			user.LastLoginTime=(DateTime)a.GetValue(21,i);
			user.LoginCount=(int)a.GetValue(22,i);
			if(a.GetValue(24,i)!=System.DBNull.Value)
				user.LastLoginIP=(string)a.GetValue(24,i);
			user.DeserializeExtendedAttributes((byte[])a.GetValue(23, i));
			return user;
		}

		public override ArrayList GetUsers(string Keyword,int PageIndex,int PageSize,out int TotalRecords) {
			TotalRecords=0;
			ArrayList _users =new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			string strSql="";
			// An empty Keyword lists every member. A null Keyword counts as non-empty and matches
			// every name through like '%%'.
			if ( PageIndex>1) {
				if(Keyword!="") strSql="SELECT * FROM Lv_UserData WHERE UserName like '%" + (Keyword ?? "").Replace("'","''") + "%' Order By UserID Desc";
				else strSql="SELECT * FROM Lv_UserData Order By UserID Desc";
				object oRows=RecordSet(strSql,PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						User _user =new User();
						_user=PopulateUserAccessIDataReader(Arr,i);
						_users.Add(_user);
					}
				}
			}
			else {
				if(Keyword!="")
					strSql="SELECT Top " + PageSize + " * FROM Lv_UserData WHERE UserName like '%" + (Keyword ?? "").Replace("'","''") + "%' Order By UserID Desc";
				else
					strSql="SELECT Top " + PageSize + " * FROM Lv_UserData Order By UserID Desc";
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,strSql);
				while (dr.Read()) {
					User _user =PopulateUserIDataReader(dr);
					_users.Add(_user);
				}
				dr.Close();
			}
			// The total is counted after the page is read, with the same name filter.
			if (Keyword!="") strSql="Select Count(*) From Lv_UserData WHERE UserName like '%" + (Keyword ?? "").Replace("'","''") + "%'";
			else strSql="Select Count(*) From Lv_UserData";
			TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,strSql);
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			return _users;
		}
	}
}
