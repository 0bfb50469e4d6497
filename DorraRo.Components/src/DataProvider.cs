/*
 * Defines the abstract data-access contract for a bulletin-board system, covering boards, topics,
 * articles, votes, users, roles, messages, attachments, logs and an email queue, and supplies the
 * concrete implementation through Instance. Instance reads the default provider entry from
 * BoardConfiguration and resolves the provider type by reflection. It caches that type's
 * single-string constructor in the application-wide ASP.NET cache under a per-type key, and
 * invokes it with the connection string to create a fresh provider on every call. The static
 * Populate helpers each map the current row of an IDataReader into one entity object. The Set
 * variants combine two helpers on one joined row. Provider holds one configured provider's name,
 * type and remaining XML attributes, and Instance reads its connection string from those
 * attributes.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using System.Web.Mail;
using System.Xml;
namespace DorraRo.Components
{
	/// <summary>
	/// 数据提供者接口(抽象类)
	/// </summary>
	public abstract class DataProvider
	{
		#region DataProvider实例


		/// <summary>
		/// 重载函数
		/// </summary>
		public static DataProvider Instance()
		{
			// Passes null for both arguments, so the type name and the connection string both come
			// from the default provider entry in the board configuration.
			return DataProvider.Instance(null,null);
		}

		/// <summary>
		/// 创建DataProvider实例
		/// </summary>
		/// <param name="providerTypeName"></param>
		/// <param name="ConnectionString"></param>
		/// <returns></returns>
		public static DataProvider Instance(string providerTypeName,string ConnectionString)
		{
			
			// HttpRuntime.Cache is the application-wide ASP.NET cache. The constructor stored
			// below is therefore shared by every request and thread in the application, not kept
			// per call.
			Cache cache = HttpRuntime.Cache;
			// Set only when the constructor has to be looked up on this call. When the cache
			// already holds the entry, this stays null and is never read.
			Type providerType = null; 
		
			// The configuration and its default provider are read on every call, even when the
			// caller supplies both arguments, because this lookup happens before the null checks.
			BoardConfiguration config = BoardConfiguration.GetConfig();
			// DefaultProvider is the key into the Providers collection, and the stored entry must
			// be a Provider as declared at the end of this file, or the cast throws
			// InvalidCastException.
			Provider provider = (Provider) config.Providers[config.DefaultProvider];
			// A caller-supplied connection string wins. Otherwise the value comes from the
			// provider element's connectionString attribute, which the Provider constructor copied
			// into Attributes.
			if(ConnectionString == null) ConnectionString = provider.Attributes["connectionString"];
			// This name goes to Type.GetType. It must be namespace-qualified for a type in the
			// calling assembly or mscorlib, or assembly-qualified for any other assembly, or
			// GetType yields null.
			if(providerTypeName == null)providerTypeName = provider.Type;
			//如果第一次使用该类则加载
			if(cache["DataProvider" + providerTypeName] == null)
			{
				// The cache key is the literal "DataProvider" followed by the type name, so each
				// distinct type name gets its own entry. Only the ConstructorInfo is cached, never
				// a provider object, so every call still builds a new instance. If GetType returns
				// null, the GetConstructor call on it throws NullReferenceException, which the
				// catch below turns into a plain Exception. The type must expose a public
				// constructor taking exactly one string, because the final Invoke passes the
				// connection string as the only argument.
				try
				{
					//反射加载程序集
					providerType = Type.GetType(providerTypeName);
					//获取构造函数
					cache.Insert("DataProvider" + providerTypeName,providerType.GetConstructor(new Type[] {typeof(string)}));
				}
				catch(Exception ex)
				{
					// Any failure while resolving or caching the constructor is rethrown as a
					// plain Exception whose message is the full ToString text of the original,
					// including its type and stack trace. The original is not set as
					// InnerException, so callers can only catch Exception here.
					throw new Exception(ex.ToString());
				}
			}

			//通过缓存的构造函数创建DataProvider实例
			return (DataProvider)((ConstructorInfo)cache["DataProvider" + providerTypeName]).Invoke(new object[] {ConnectionString});
		}
		#endregion

		#region 与数据库相关的函数

		#region 系统配置相关

		/// <summary>
		/// 获取系统配置信息
		/// </summary>
		/// <returns>系统配置</returns>
		public abstract SysConfig GetSysConfigData();

		/// <summary>
		/// 更新系统配置信息
		/// </summary>
		/// <param name="sysConfig">系统配置</param>
		/// <param name="UpdateToday">是否更新IsToday</param>
		/// <returns>无</returns>
		public abstract void UpdateSysConfig(SysConfig sysConfig,bool UpdateToday);


        #endregion
        
        #region 数据更新
        /// <summary>
        /// 更新用户统计信息
        /// </summary>
        /// <param name="Begin">开始ID</param>
        /// <param name="End">结束ID</param>
        /// <param name="Type">更新类型</param>
        /// <returns></returns>
        public abstract int DataUpdateUser(int Begin,int End, int Type);

        /// <summary>
        /// 更新主题统计
        /// </summary>
        /// <returns></returns>
        public abstract System.Collections.ArrayList DataUpdateGetTopicID(int Begin, int End);
        
        /// <summary>
        /// 更新主题统计
        /// </summary>
        /// <param name="ID">主题ID</param>
        /// <param name="UpdateReply">是否更新回复</param>
        /// <returns></returns>
        public abstract bool DataUpdateTopic(int ID,bool UpdateReply);

        /// <summary>
        /// 更新版面文章统计
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="Type">(-1=全部更新)</param>
        /// <returns></returns>
        public abstract int DataUpdateBBSArticleCount(int BoardID, int Type);

        /// <summary>
        /// 版面主题统计
        /// </summary>
        public abstract int DataUpdateBBSTopicCount(int BoardID);

        /// <summary>
        /// 更新系统最新注册用户和用户总数
        /// </summary>
        public abstract string DataUpdateNewUser();

        /// <summary>
        /// 更新用户总数
        /// </summary>
        public abstract int DataUpdateUserCount();

        /// <summary>
        /// 取得指定版面的最后主题和帖子
        /// </summary>
        public abstract void DataUpdateBoardLastData(int BoardID);
        #endregion

        #region Indexer索引更新

        /// <summary>
        /// 取未进行索引的文章
        /// <param name="HaveUnIndex">返回是否有未更新的索引记录</param>
        /// </summary>
        public abstract System.Collections.ArrayList IndexerGet(int Top, out bool HaveUnIndex);

        /// <summary>
        /// 更新索引
        /// </summary>
        public abstract void IndexerUpdate(int ID, bool UAll);

        /// <summary>
        /// 取得指定ID的文章
        /// </summary>
        public abstract System.Collections.Hashtable IndexerBBSArticlesGet(string IDS);

        #endregion

        #region 版面相关
        /// <summary>
        /// 创建/修改/删除
        /// </summary>
        /// <param name="board">名称</param>
        /// <param name="dataAction">数据操作类型</param>
        /// <returns>受影响的行数，如果是创建则返回新ID，否则返回受影响的行数</returns>
        public abstract int CreateUpdateDeleteBoard(Board board,DataAction dataAction);


		/// <summary>
		/// 取得所有分版
		/// </summary>
		/// <returns></returns>
		public abstract Hashtable GetBoardGroups();


		/// <summary>
		/// 改变分版的izeOrder (排序)
		/// </summary>
		/// <returns>无返回值</returns>
		public abstract void ChangeBoardGroupSortOrder(int BoardGroupID,bool MoveUp);


		/// <summary>
		/// 改变版面的izeOrder (排序)
		/// </summary>
		/// <returns>无返回值</returns>
		public abstract void ChangeBoardSortOrder(int BoardID,bool MoveUp);

	    /// <summary>
		/// 取得分版下的所有版面
		/// </summary>
		/// <returns> 返回某分版下面的所有的版面</returns>
		public abstract Hashtable GetBoards(int BoardGroupID);

        #endregion

        #region 链接相关函数

        /// <summary>
        /// 取得链接列表
        /// </summary>
        /// <returns></returns>
        public abstract ArrayList GetBoardLinks();

        /// <summary>
        /// 创建删除链接
        /// </summary>
        public abstract void CreateDeleteBoardLink(BoardLink link,DataAction action);

        #endregion

        #region 版面合并

        /// <summary>
        /// 版面合并
        /// </summary>
        /// <param name="OldBoardID"></param>
        /// <param name="NewBoardID"></param>
        public abstract void BoardUnite(int OldBoardID, int NewBoardID);
        #endregion

        #region 论坛主题


        /// <summary>
        /// 取得指定版面的所有帖子和主题
        /// </summary>
        public abstract BBSTopicSet GetBBSTopics(int BoardID, int PageIndex,int PageSize, TopicType ShowType);

        
        /// <summary>
		/// 取得某帖子的详细信息
		/// </summary>
		/// <param name="ID">帖子ID</param>
		/// <param name="UpdateHits">是否更新点击数量</param>
		/// <returns>某贴子的详细信息</returns>
		public abstract BBSTopic GetBBSTopic(int ID, bool UpdateHits);

        #endregion
        
        #region 文章相关

        /// <summary>
        /// 创建/更新BBSArticle
        /// </summary>
        /// <param name="bbsArticle">要创建或者修改的实体</param>
        /// <param name="Action">执行类型</param>
        /// <returns>新建时为新ID</returns>
        public abstract int CreateUpdateBBSArticle(BBSArticle bbsArticle,DataAction Action);

        /// <summary>
        /// 取得BBSArticle列表
        /// </summary>
        /// <param name="ParentID">ParentID</param>
        /// <param name="PageIndex">页数</param>
        /// <param name="PageSize">每页数量</param>
        /// <param name="TotalRecords">返回记录总数</param>
        /// <returns></returns>
        public abstract ArrayList GetBBSArticles(int ParentID,int PageIndex,int PageSize, out int TotalRecords);


        /// <summary>
		/// 读取回复帖的详细信息
		/// </summary>
		public abstract BBSArticle GetBBSArticle(int ArticleID);
        #endregion

        #region 投票相关

        /// <summary>
        /// 取得投票选项
        /// </summary>
        /// <param name="ParentID"></param>
        /// <param name="CountNum">返回总票数</param>
        /// <returns></returns>
        public abstract ArrayList GetBBSVotes(int ParentID,out int CountNum);

        /// <summary>
        /// 创建/修改/删除BBSVote
        /// </summary>
        /// <param name="bbsVote"></param>
        /// <param name="Action"></param>
        public abstract void CreateUpdateDeleteBBSVote(BBSVote bbsVote,DataAction Action);

        /// <summary>
        /// 创建/删除投票用户
        /// </summary>
        /// <param name="bbsVoteUser"></param>
        /// <param name="Action"></param>
        public abstract void CreateDeleteBBSVoteUser(BBSVoteUser bbsVoteUser,DataAction Action);

        /// <summary>
        /// 获得投票用户
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        public abstract ArrayList GetBBSVoteUsers(int ParentID);

        /// <summary>
        /// 检查是否已经投票
        /// </summary>
        /// <param name="bbsVoteUser"></param>
        /// <returns></returns>
        public abstract bool CheckVoted(BBSVoteUser bbsVoteUser);

        #endregion
        
        #region 用户相关

        /// <summary>
        /// 创建/修改/删除用户
        /// </summary>
        /// <param name="user">用户实体类</param>
        /// <param name="dataAction">操作类型</param>
        /// <param name="CheckEmail">是否检查Email</param>
        /// <returns>CreateUserStatus</returns>
        public abstract CreateUserStatus CreateUpdateDeleteUser(User user,DataAction dataAction, bool CheckEmail);

        /// <summary>
        /// 验证用户密码
        /// </summary>
        /// <param name="user">user</param>
        /// <returns>bool</returns>
        public abstract bool ValidateUser(User user);
        
        /// <summary>
        /// 取得某个用户资料
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Email">Email</param>
        /// <param name="GetType">取得类型</param>
        /// <returns>User</returns>
        public abstract User GetUser(string UserName,int UserID,string Email, GetUserType GetType);

        /// <summary>
        /// 取得用户列表
        /// </summary>
        /// <param name="Keyword">关键字</param>
        /// <param name="PageIndex">页数</param>
        /// <param name="PageSize">每页数量</param>
        /// <param name="TotalRecords">返回记录总数</param>
        /// <returns></returns>
        public abstract ArrayList GetUsers(string Keyword,int PageIndex,int PageSize, out int TotalRecords);

        /// <summary>
        /// 按用户类型取得管理员群发消息的用户列表
        /// </summary>
        /// <param name="UserType">用户类型</param>
        /// <returns></returns>
        public abstract ArrayList AdminMessageGetUsers(int UserType);

        #endregion
        
        #region 系统管理员
        /// <summary>
        /// 创建/修改/删除管理员
        /// </summary>
        /// <param name="admin">实体类</param>
        /// <param name="action">类型</param>
        public abstract int CreateUpdateDeleteAdmin(Admin admin,DataAction action);
       
        /// <summary>
        /// 取得管理员列表
        /// </summary>
        /// <returns></returns>
        public abstract ArrayList GetAdmins();

        /// <summary>
        /// 管理员验证
        /// </summary>
        /// <returns></returns>
        public abstract bool AdminValid(Admin admin);
        #endregion

        #region 用户组

        /// <summary>
        /// 取得全部用户组
        /// </summary>
        /// <returns>返回用户组 </returns>
        public abstract Hashtable GetRoles();

        /// <summary>
        /// 创建,修改和删除用户组
        /// </summary>
        /// <param name="role">用户组实体</param>
        /// <param name="Action">操作类型(枚举)</param>
        /// <returns>成功=属性行的数量,如果是DataAction.Create,返回新插入的ID,否则返回收影响的行数, -1为角色名称重复,-2为角色说明重复</returns>
        public abstract int CreateUpdateDeleteRole(Role role, DataAction Action);

		/// <summary>
		/// 创建,修改和删除权限
		/// </summary>
		/// <param name="boardPermision">BoardPermision实体</param>
		/// <param name="Action">操作类型(枚举)</param>
		public abstract void CreateUpdateDeleteBoardPermission(BoardPermission boardPermision, DataAction Action);

		
		/// <summary>
		/// 取得用户组权限列表
		/// </summary>
		/// <param name="BoardID">版面ID</param>
		/// <returns>BoardPermission实体</returns>
		public abstract Hashtable GetBoardPermissions(int BoardID);


        #endregion
        
        #region 版面设置

        /// <summary>
        /// 创建、修改、删除版面设置
        /// </summary>
        /// <param name="boardSetting">版面设置表实体</param>
        /// <param name="Action">操作类型(枚举)</param>
        public abstract void CreateUpdateDeleteBoardSetting(BoardSetting boardSetting,DataAction Action);

        /// <summary>
        /// 取得版面设置
        /// </summary>
        /// <param name="BoardID">版面ID</param>
        /// <returns></returns>
        public abstract Hashtable GetBoardSettings(int BoardID);

        #endregion

        #region 头衔

        /// <summary>
        /// 创建、修改、删除头衔
        /// </summary>
        /// <param name="rank">头衔表实体</param>
        /// <param name="Action">操作类型(枚举)</param>
        public abstract void CreateUpdateDeleteRank(Rank rank, DataAction Action);

        /// <summary>
        /// 取得所有头衔列表
        /// </summary>
        /// <returns></returns>
        public abstract ArrayList GetRanks();

        #endregion
        
        #region 站内信息

        /// <summary>
        /// 管理员删除用户短信
        /// </summary>
        /// <param name="UserName">发件人或收件人</param>
        /// <param name="SendType">类型(0=收件箱,1=发件箱)</param>
        /// <param name="DelDate">小于DelDate的短信</param>
        /// <param name="NoRead">是否删除未读信息</param>
        /// <param name="KeyType">关键字类型(0=标题,1=内容)</param>
        /// <param name="Keyword">关键字</param>
        /// <param name="Type">消息类型(0=用户消息,1=管理员群发消息)</param>
        /// <returns>删除数</returns>
        public abstract int AdminDelUserMessage(string UserName, int SendType, int DelDate, bool NoRead, int KeyType, string Keyword, int Type);


		/// <summary>
		/// 创建,修改和删除站内信息
		/// </summary>
		/// <param name="userMessage">UserMessage实体</param>
		/// <param name="Action">操作类型(枚举)</param>
		public abstract void CreateUpdateDeleteUserMessage(UserMessage userMessage, DataAction Action);

		/// <summary>
		/// 取得短信短信列表(发件箱和收件箱)
		/// </summary>
		/// <param name="username">用户名</param>
		/// <param name="IsInbox">是否是收件箱</param>
		/// <param name="PageIndex">页数</param>
		/// <param name="PageSize">每页数量</param>
		/// <param name="TotalRecords">返回记录总数</param>
		/// <returns>ArryList</returns>
		public abstract ArrayList GetUserMessages(string username,bool IsInbox,int PageIndex, int PageSize, out int TotalRecords);

		/// <summary>
		/// 取得短信息
		/// </summary>
		/// <param name="ID">记录ID</param>
		/// <param name="UserName">用户名</param>
		/// <returns>UserMessage</returns>
		public abstract UserMessage GetUserMessage(int ID, string UserName);

		/// <summary>
		/// 取得用户消息数量
		/// </summary>
		/// <param name="UserName">用户名</param>
		/// <returns>成功返回记录数</returns>
		public abstract int GetUserMessagesCount(string UserName);

        /// <summary>
        /// 获得新短信列表
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public abstract ArrayList GetNewUserMessages(string UserName);

		#endregion
        
        #region 收藏夹相关

        /// <summary>
        /// 创建/删除 我的收藏夹
        /// </summary>
        /// <param name="favorite"></param>
        /// <param name="Action"></param>
        public abstract void CreateDeleteFavorite(Favorite favorite, DataAction Action);

        /// <summary>
        /// 取得用户收藏夹
        /// </summary>
        /// <param name="username"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="TotalRecords"></param>
        /// <returns></returns>
        public abstract ArrayList GetFavorites(string username,int PageIndex, int PageSize, out int TotalRecords);

        #endregion

        #region 在线用户
        /// <summary>
        /// 创建/修改/删除 在线用户
        /// </summary>
        /// <param name="online"></param>
        public abstract void CreateUpdateDeleteOnline(Online online,int pastMinute, DataAction Action);


        /// <summary>
        /// 取得在线用户列表
        /// </summary>
        public abstract ArrayList GetOnlines(int PageIndex, int PageSize,out int TotalRecords);

        /// <summary>
        /// 取得未刷新的在线用户
        /// </summary>
        /// <returns>返回hashtable格式</returns>
        public abstract Hashtable GetOnlines();
        #endregion
        
        #region 搜索

        /// <summary>
        /// 搜索相关函数
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="BoardID"></param>
        /// <param name="RowsMaxReturn"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="TotalRecords"></param>
        /// <param name="SType"></param>
        /// <returns></returns>
        public abstract ArrayList GetSearch(string keyword,int BoardID, int RowsMaxReturn, int PageIndex, int PageSize, out int TotalRecords, SearchType SType);
        #endregion
        
        #region 附件相关

        /// <summary>
        /// 创建、修改、删除 附件相关
        /// </summary>
        /// <param name="attachment"></param>
        /// <param name="Action"></param>
        public abstract int CreateUpdateDeleteAttachment(Attachment attachment, DataAction Action);

        /// <summary>
        /// 删除所有附件
        /// </summary>
        public abstract int DeleteAllAttachment();
        
        /// <summary>
        /// 取得附件
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="TotalRecords"></param>
        /// <param name="GAA"></param>
        /// <returns></returns>
        public abstract ArrayList GetAttachments(int UserID,int PageIndex, int PageSize, out int TotalRecords, GetAttachmentAction GAA);

        /// <summary>
        /// 获取附件信息
        /// </summary>
        /// <param name="FileID"></param>
        /// <returns></returns>
        public abstract Attachment GetAttachment(int FileID);
        #endregion
        
        #region 版主管理

        /// <summary>
        /// 版主管理
        /// </summary>
        /// <param name="managepost">帖子管理实体</param>
        /// <returns>无返回</returns>
        public abstract void ManagePostUpdate(ManagePostModel managepost);
        #endregion
        
        #region 版主相关

        /// <summary>
        /// 创建 / 删除 版主
        /// </summary>
        public abstract void CreateDeleteModerator(Moderator moderator, DataAction Action);

        /// <summary>
        /// 取得版主列表
        /// </summary>
        public abstract ArrayList GetModerators(int BoardID);

        #endregion
        
        #region VIP蓝衣用户

        /// <summary>
        /// 创建、删除 VIP蓝衣用户
        /// </summary>
        public abstract void CreateDeleteAttestationUser(AttestationUser attestationUser, DataAction Action);
        
        /// <summary>
        /// 取得VIP蓝衣用户
        /// </summary>
        public abstract ArrayList GetAttestationUsers(int BoardID);
        #endregion
        
        #region 其他相关函数

        /// <summary>
        /// 后台用户管理
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="RoleID"></param>
        /// <param name="ManageType"></param>
        public abstract void AdminManageUser(int UserID, int RoleID, int ManageType);
        #endregion

        #region 邮件队列

		/// <summary>
		/// 电子邮件入队
		/// </summary>
		/// <param name="email">Email消息</param>
		public abstract void EmailEnqueue(MailMessage email);

		/// <summary>
		/// 从电子邮件队列中删除多个Email
		/// </summary>
		/// <param name="list">Email消息的ID列表</param>
        public abstract void EmailDelete(ArrayList list);

        #endregion

        #region LOG

        /// <summary>
        /// 添加或删除LOG表
        /// </summary>
        public abstract void CreateDeleteLog(Log log, DataAction action);

        /// <summary>
        /// 清空管理日志
        /// </summary>
        public abstract void DeleteAllLog();

        /// <summary>
        /// 获得管理日志
        /// </summary>
        public abstract ArrayList GetLogs(int BoardID,int PageIndex, int PageSize, LogType Type, out int TotalRecords);

        /// <summary>
        /// 创建/修改/删除接口信息
        /// </summary>
        public abstract void CreateUpdateDeleteInterface(Interface interf, DataAction action);
        #endregion

        #region 转向接口

        /// <summary>
        /// 获取接口信息列表
        /// </summary>
        public abstract ArrayList GetInterfaces(InterfaceType interfaceType);

        /// <summary>
        /// Returns a single Interface by its ID, whereas GetInterfaces returns those of one
        /// InterfaceType. A matching row has the columns PopulateInterfaceFromIDataReader reads.
        /// </summary>
        public abstract Interface GetInterface(int ID);
        
        #endregion
        #endregion

		#region 数据库实体类辅助函数

		/// <summary>
		/// 系统配置
		/// </summary>
		/// <param name="dr">IDataReader</param>
		/// <returns></returns>
		public static SysConfig PopulateSysConfigIDataReader(IDataReader dr)
		{
			// Like every Populate helper below, this reads only the reader's current row. The
			// caller must already have called Read() and had it return true, and the helper
			// neither advances nor closes the reader. Columns read with a bare cast must be
			// non-NULL and hold exactly the cast's CLR type, since unboxing a DBNull, or a long
			// into int, throws InvalidCastException.
			SysConfig sysConfig = new SysConfig();
	
			// IsToday is a DateTime column, not a flag. UpdateSysConfig takes a separate bool that
			// decides whether it is written back.
			sysConfig.IsToday = (DateTime)dr["IsToday"];
			sysConfig.BBSName = (string)dr["BBSName"];
			sysConfig.BBSLogo = (string)dr["BBSLogo"];
			sysConfig.Copyright = (string)dr["Copyright"];
			// The site-wide counters are read as 32-bit ints, so the columns must be int and not
			// bigint for these unboxing casts to succeed.
			sysConfig.AllTopicCount = (int)(dr["AllTopicCount"]);
			sysConfig.AllReplyCount = (int)(dr["AllReplyCount"]);
			sysConfig.DefaultSkinName = (string)dr["DefaultSkinName"];
			// IsOpen is a bit column read straight into a bool, with no NULL fallback.
			sysConfig.IsOpen = (bool)dr["IsOpen"];
			sysConfig.MaxOnline = (int)(dr["MaxOnline"]);
			// The column name is used exactly as written here, with a lower-case first letter,
			// unlike the other columns.
			sysConfig.MaxOnlineDate = (DateTime)dr["maxOnlineDate"];
			sysConfig.TodayPostCount = (int)(dr["TodayPostCount"]);
			sysConfig.UserCount = (int)(dr["UserCount"]);
			sysConfig.NewUser = (string)dr["NewUser"];
			// StringNameValues is a binary column carrying further settings that
			// DeserializeExtendedAttributes unpacks into the object. It must be non-NULL, because
			// casting DBNull to byte[] throws.
			sysConfig.DeserializeExtendedAttributes((byte[])dr["StringNameValues"]);

			return sysConfig;
		}

        /// <summary>
        /// 实例化BBSTopic实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static BBSTopic PopulateBBSTopicIDataReader(IDataReader dr)
        {
            // Only LastReplyer and PostIcon tolerate NULL in a topic row. When either is NULL, the
            // property keeps whatever value a new BBSTopic starts with.
            BBSTopic bbsTopic = new BBSTopic();
            
            bbsTopic.ID = (int)dr["ID"];
            bbsTopic.BoardID = (int)dr["BoardID"];
            bbsTopic.Hits = (int)(dr["Hits"]);
            bbsTopic.IsDigest = (bool)dr["IsDigest"];
            bbsTopic.IsLocked = (bool)dr["IsLocked"];
            // IsTop is read as an int, unlike the bool IsDigest and IsLocked, so it can carry more
            // than two states.
            bbsTopic.IsTop = (int)(dr["IsTop"]);
            if (dr["LastReplyer"] != DBNull.Value) bbsTopic.LastReplyer = (string)dr["LastReplyer"];
            bbsTopic.LastReplyID = (int)(dr["LastReplyID"]);
            // LastReplyTime has no NULL check, so a topic with no replies still needs a stored
            // time in this column.
            bbsTopic.LastReplyTime = (DateTime)dr["LastReplyTime"];
            if (dr["PostIcon"] != DBNull.Value) bbsTopic.PostIcon = (string)dr["PostIcon"];
            bbsTopic.PostTime = (DateTime)dr["PostTime"];
            bbsTopic.Reply = (int)(dr["Reply"]);
            bbsTopic.Title = (string)dr["Title"];
            // TopicStatus is copied as a raw int, and no enum conversion happens here.
            bbsTopic.TopicStatus = (int)(dr["TopicStatus"]);
            bbsTopic.IsPoll = (bool)dr["IsPoll"];
            bbsTopic.UserName = (string)dr["UserName"];
            bbsTopic.UserID = (int)(dr["UserID"]);
            bbsTopic.VoteNum = (int)(dr["VoteNum"]);
            
            return bbsTopic;
        }

        /// <summary>
        /// 实例化BoardGroup实体类
        /// </summary>
        /// <param name="dr">IDataReader</param>
        /// <returns></returns>
        public static BoardGroup PopulateBoardGroupIDataReader(IDataReader dr)
        {
            // A group is mapped from board-style column names. For a row with BoardID 3, BoardName
            // "News" and Orders 1, the result is BoardGroupID 3, BoardGroupName "News" and
            // SortOrder 1.
            BoardGroup boardGroup = new BoardGroup();
            boardGroup.BoardGroupID = (int)dr["BoardID"];
            boardGroup.BoardGroupName = (string)dr["BoardName"];
            // Child is a required int column copied as is.
            boardGroup.Child = (int)dr["Child"];
            boardGroup.SortOrder = (int)dr["Orders"];
            return boardGroup;
        }

        /// <summary>
        /// 实例化Board实体类
        /// </summary>
        /// <param name="dr">IDataReader</param>
        /// <returns></returns>
        public static Board PopulateBoardIDataReader(IDataReader dr)
        {
            // Every column here is a bare cast, including all LastPost* fields. A board that has
            // never had a post must therefore still hold non-NULL values there, or mapping it
            // throws.
            Board board = new Board();
            board.BoardID = (int)dr["BoardID"];
            board.BoardImg = (string)dr["BoardImg"];
            board.BoardName = (string)dr["BoardName"];
            board.BoardType = (int)dr["BoardType"];
            board.Introduce = (string)dr["Introduce"];
            // Reads the same Orders column as the group mapper and stores it as SortOrder.
            board.SortOrder = (int)dr["Orders"];
            board.ParentID = (int)dr["ParentID"];
            board.TopicCount = (int)dr["TopicCount"];
            board.ReplyCount = (int)dr["ReplyCount"];
            // IsLock and IsTest are bit columns read as bools, with no NULL fallback.
            board.IsLock = (bool)dr["IsLock"];
            board.IsTest = (bool)dr["IsTest"];
            board.LastPostID = (int)dr["LastPostID"];
            board.LastPostUserID = (int)dr["LastPostUserID"];
            board.LastPostTime = (DateTime)dr["LastPostTime"];
            board.LastPostUser = (string)dr["LastPostUser"];
            board.LastPostTitle = (string)dr["LastPostTitle"];
            return board;
        }


        /// <summary>
        /// 实例化BoardLink实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static BoardLink PopulateBoardLinkIDataReader(IDataReader dr)
        {
            // All six columns are required. Type is a bool, so a link row distinguishes exactly
            // two kinds.
            BoardLink boardLink = new BoardLink();
            boardLink.ID = (int)dr["ID"];
            boardLink.Name = (string)dr["Name"];
            boardLink.URL = (string)dr["URL"];
            boardLink.Logo = (string)dr["Logo"];
            boardLink.Type = (bool)dr["Type"];
            boardLink.Introduce = (string)dr["Introduce"];
            return boardLink;
        }

        /// <summary>
        /// 实例化BBSArticle实体类
        /// </summary>
        /// <param name="dr">IDataReader</param>
        /// <returns></returns>
        public static BBSArticle PopulateBBSArticleSetIDataReader(IDataReader dr)
        {
            // Builds the article and its author from one joined row, so the reader must expose
            // every article column and every user column. UserID and UserName are read by both
            // helpers, so the same column values land in both the article and its User.
            BBSArticle bbsArticle = PopulateBBSArticleIDataReader(dr);
            // Needs the full user column set, including StringNameValues. A row lacking any of
            // them fails at that column's lookup, which for an IDataReader name lookup is an
            // IndexOutOfRangeException.
            bbsArticle.User = PopulateUserIDataReader(dr);
            return bbsArticle;
        }

        /// <summary>
        /// 实例化BBSArticle实体类
        /// </summary>
        /// <returns></returns>
        public static BBSArticle PopulateBBSArticleIDataReader(IDataReader dr)
        {
            // Unlike the topic mapper, this reads PostIcon without a NULL check, so an article row
            // must carry a non-NULL PostIcon.
            BBSArticle bbsArticle = new BBSArticle();
            bbsArticle.BoardID = (int)dr["BoardID"];
            bbsArticle.Content = (string)dr["Content"];
            bbsArticle.ID = (int)dr["ID"];
            bbsArticle.IP = (string)dr["IP"];
            bbsArticle.IsDigest = (bool)dr["IsDigest"];
            // IsFirstPost is a bool column, read directly like IsDigest.
            bbsArticle.IsFirstPost = (bool)dr["IsFirstPost"];
            // Length is read as an int column, copied without being recomputed from Content.
            bbsArticle.Length = (int)(dr["Length"]);
            bbsArticle.ParentID = (int)(dr["ParentID"]);
            bbsArticle.PostIcon = (string)dr["PostIcon"];
            bbsArticle.PostTime = (DateTime)dr["PostTime"];
            bbsArticle.Title = (string)dr["Title"];
            bbsArticle.UserName = (string)dr["UserName"];
            bbsArticle.UserID = (int)dr["UserID"];
            // IsShield is another required bit column.
            bbsArticle.IsShield = (bool)dr["IsShield"];
            return bbsArticle;
        }


        /// <summary>
        /// 实例化User实体类
        /// </summary>
        /// <returns></returns>
        public static User PopulateUserIDataReader(IDataReader dr)
        {
            // Only Email and LastLoginIP may be NULL in a user row. Every other column, including
            // Password, Question and Answer, is cast directly and must be present and non-NULL.
            User user = new User();
            user.UserID = (int)dr["UserID"];
            user.UserName = (string)dr["UserName"];
            user.Password = (string)dr["Password"];
            user.Question = (string)dr["Question"];
            user.Answer = (string)dr["Answer"];
            // When Email is NULL, the property keeps the default of a new User and is not set to
            // an empty string.
            if (dr["Email"] != DBNull.Value) user.Email = (string)dr["Email"];
            user.Sex = (string)dr["Sex"];
            user.Sign = (string)dr["Sign"];
            user.PostNum = (int)(dr["PostNum"]);
            user.TopicNum = (int)(dr["TopicNum"]);
            user.DigestNum = (int)(dr["DigestNum"]);
            user.DeleteNum = (int)(dr["DeleteNum"]);
            // RoleID is copied as a plain int. The mapper does not check that the role exists.
            user.RoleID = (int)(dr["RoleID"]);
            user.Remark = (int)(dr["Remark"]);
            user.Charm = (int)(dr["Charm"]);
            user.Moneys = (int)(dr["Moneys"]);
            // HeadFile, HeadHeight and HeadWidth are all required, so a row without an avatar
            // still needs a file string and two integers.
            user.HeadFile = (string)dr["HeadFile"];
            user.HeadHeight = (int)(dr["HeadHeight"]);
            user.HeadWidth = (int)(dr["HeadWidth"]);
            user.UserStatus = (int)(dr["UserStatus"]);
            user.MessageCount = (int)(dr["MessageCount"]);
            // LastLoginTime is required, even though the LastLoginIP beside it is optional.
            user.LastLoginTime = (DateTime)dr["LastLoginTime"];
            user.LoginCount = (int)(dr["LoginCount"]);
            if (dr["LastLoginIP"] != DBNull.Value) user.LastLoginIP = (string)dr["LastLoginIP"];            
            // Unpacks the user's extra attributes from the StringNameValues binary column, which
            // must be non-NULL.
            user.DeserializeExtendedAttributes((byte[])dr["StringNameValues"]);
            return user;
        }

        /// <summary>
        /// 实例化BBSVote类
        /// </summary>
        /// <returns></returns>
        public static BBSVote PopulateBBSVoteIDataReader(IDataReader dr)
        {
            // The vote's ID comes from a column named VoteID, not ID, so queries feeding this
            // helper must alias or name it that way.
            BBSVote bbsVote = new BBSVote();
            bbsVote.ID = (int)dr["VoteID"];
            bbsVote.ParentID = (int)dr["ParentID"];
            bbsVote.IsMore = (bool)dr["IsMore"];
            bbsVote.Title = (string)dr["Title"];
            bbsVote.Num = (int)dr["Num"];
            // CountNum is read from each option row. GetBBSVotes separately reports a total
            // through its out parameter.
            bbsVote.CountNum = (int)dr["CountNum"];
            return bbsVote;
        }

        /// <summary>
        /// 实例化BBSVoteUser类
        /// </summary>
        /// <returns></returns>
        public static BBSVoteUser PopulateBBSVoteUserIDataReader(IDataReader dr)
        {
            // A voter row has no ID of its own and is mapped from ParentID, Serail and UserName
            // only. This is the same type that CheckVoted and CreateDeleteBBSVoteUser take.
            BBSVoteUser bbsVoteUser = new BBSVoteUser();
            bbsVoteUser.ParentID = (int)dr["ParentID"];
            bbsVoteUser.Serail = (int)dr["Serail"];
            bbsVoteUser.UserName = (string)dr["UserName"];
            return bbsVoteUser;
        }


        /// <summary>
        /// 实例化Role类
        /// </summary>
        /// <returns></returns>
        public static Role PopulateRoleIDataReader(IDataReader dr)
        {
            // A role row maps four required columns: RoleID, RoleName, Description and OnlineImg.
            Role role = new Role();
            role.RoleID = (int)dr["RoleID"];
            role.RoleName = (string)dr["RoleName"];
            role.Description = (string)dr["Description"];
            role.OnlineImg = (string)dr["OnlineImg"];
            return role;
        }

		/// <summary>
		/// 实例化BoardPermission实体类
		/// </summary>
		/// <param name="dr">IDataReader</param>
		/// <returns></returns>
		public static BoardPermission PopulateBoardPermissionIDataReader(IDataReader dr)
		{
			// The row carries RoleName next to RoleID, so a permission can be shown without a
			// separate role lookup.
			BoardPermission boardPermission = new BoardPermission();
			boardPermission.BoardID = (int)dr["BoardID"];
			// Permissions is one int per board and role pair, copied without interpretation.
			boardPermission.Permissions = (int)(dr["Permissions"]);
			boardPermission.RoleID = (int)dr["RoleID"];
			boardPermission.RoleName = (string)dr["RoleName"];
			return boardPermission;
		}


        /// <summary>
        /// 实例化BoardSetting实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static BoardSetting PopulateBoardSettingIDataReader(IDataReader dr)
        {
            // Settings for one board and role are a serialized byte array in SettingNameValues,
            // not StringNameValues as for SysConfig and User. DeserializeExtendedAttributes
            // unpacks them, and the column must be non-NULL.
            BoardSetting boardSetting = new BoardSetting();
            boardSetting.BoardID = (int)dr["BoardID"];
            boardSetting.RoleID = (int)dr["RoleID"];
            boardSetting.RoleName = (string)dr["RoleName"];
            boardSetting.DeserializeExtendedAttributes((byte[])dr["SettingNameValues"]);
            return boardSetting;
        }

        /// <summary>
        /// 实例化Rank类
        /// </summary>
        /// <returns></returns>
        public static Rank PopulateRankIDataReader(IDataReader dr)
        {
            // PostCountMin and PostCountMax are copied as stored. The mapper does not check that
            // Min is not above Max, or that ranges of different ranks do not overlap.
            Rank rank = new Rank();
            rank.RankID = (int)dr["RankID"];
            rank.RankName = (string)dr["RankName"];
            rank.PostCountMin = (int)dr["PostCountMin"];
            rank.PostCountMax = (int)dr["PostCountMax"];
            rank.RankIconImg = (string)dr["RankIconImg"];
            return rank;
        }
        
		/// <summary>
		/// 实例化UserMessage实体类
		/// </summary>
		/// <param name="dr">IDataReader</param>
		/// <returns></returns>
		public static UserMessage PopulateUserMessageIDataReader(IDataReader dr)
		{
			// Every column is a direct cast, so IP, Title and Content must all be non-NULL in a
			// message row.
			UserMessage userMessage= new UserMessage();
			userMessage.ID = (int)dr["ID"];
			userMessage.SendFrom =  (string)dr["SendFrom"];
			userMessage.SendTo = (string)dr["SendTo"];
			userMessage.Title = (string)dr["Title"];
			userMessage.Content = (string)dr["Content"];
			userMessage.MessageSize = (int)(dr["MessageSize"]);
			// IsRead and IsDeleted are required bit columns.
			userMessage.IsRead = (bool)dr["IsRead"];
			userMessage.IsDeleted = (bool)dr["IsDeleted"];
			userMessage.SendTime = (DateTime)dr["SendTime"];
			userMessage.IP = (string)dr["IP"];
			return userMessage;
		}

        /// <summary>
        /// 实例化UserMessage实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static UserMessage PopulateUserMessageSetIDataReader(IDataReader dr)
        {
            // The message and user helpers read disjoint column names, so one row joining both
            // tables fills both objects without either overwriting the other's values.
            UserMessage userMessage= PopulateUserMessageIDataReader(dr);
            userMessage.User = PopulateUserIDataReader(dr);
            return userMessage;
        }
        
        /// <summary>
        /// 实例化Favorite实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
		public static Favorite PopulateFavoriteIDataReader(IDataReader dr)
		{
			// The row supplies the topic's Title and PostUserName next to TopicID, so a Favorite
			// can be listed without fetching the topic.
			Favorite favorite = new Favorite();
			favorite.ID = (int)dr["ID"];
			favorite.PostTime = (DateTime)dr["PostTime"];
			favorite.PostUserName = (string)dr["PostUserName"];
			favorite.Title = (string)dr["Title"];
			favorite.TopicID = (int)dr["TopicID"];
			favorite.UserName = (string)dr["UserName"];
		    return favorite;
		}

        /// <summary>
        /// 实例化Online实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Online PopulateOnlineIDataReader(IDataReader dr)
        {
            // All ten columns are bare casts and must be non-NULL, including the string columns
            // Browser, NowAction, SessionID and UserName.
            Online online = new Online();
            online.ID = (int)dr["ID"];
            online.BoardID = (int)dr["BoardID"];
            online.Browser = (string)dr["Browser"];
            // IsHide is a required bit column.
            online.IsHide = (bool)dr["IsHide"];
            online.LastRefreshTime = (DateTime)dr["LastRefreshTime"];
            online.LoginTime = (DateTime)dr["LoginTime"];
            online.NowAction = (string)dr["NowAction"];
            online.RoleID = (int)dr["RoleID"];
            online.SessionID = (string)dr["SessionID"];
            online.UserName = (string)dr["UserName"];
            return online;
        }

        /// <summary>
        /// 实例化Moderator实体类
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Moderator PopulateModeratorIDataReader(IDataReader dr)
        {
            // Only BoardID and the name from the column spelled Username are mapped, and no user
            // ID is read.
            Moderator moderator = new Moderator();
            moderator.BoardID = (int)dr["BoardID"];
            moderator.UserName = (string)dr["Username"];
            return moderator;
        }

        /// <summary>
        /// 实例化AttestationUser实体类
        /// </summary>
        /// <returns></returns>
        public static AttestationUser PopulateAttestationUserIDataReader(IDataReader dr)
        {
            // Reads the same Username column spelling as the moderator mapper, and also reads
            // UserID.
            AttestationUser attestationUser = new AttestationUser();
            attestationUser.BoardID = (int)dr["BoardID"];
            attestationUser.UserID = (int)dr["UserID"];
            attestationUser.UserName = (string)dr["Username"];
            return attestationUser;
        }

        /// <summary>
        /// 实例化EmailTemplate实体类
        /// </summary>
        /// <param name="reader">IDataReader</param>
        /// <returns></returns>
        public static EmailTemplate PopulateEmailFromIDataReader(IDataReader reader)
        {
            // EmailID is a Guid column. The priority and format columns must be ints, because they
            // are unboxed to int before the enum cast.
            EmailTemplate email = new EmailTemplate();
            email.EmailID = (Guid)reader["EmailID"];
            // The enum casts do not range-check. A stored 0 gives MailPriority.Normal and
            // MailFormat.Text, and any integer with no named member still becomes an unnamed enum
            // value.
            email.Priority = (MailPriority)(int)reader["emailPriority"];
            email.BodyFormat = (MailFormat)(int)reader["emailBodyFormat"];
            email.Subject = (string)reader["emailSubject"];
            email.To = (string)reader["emailTo"];
            email.From = (string)reader["emailFrom"];
            email.Body = (string)reader["emailBody"];
            // Cc and Bcc are the only optional email columns. When NULL, they keep the default of
            // a new EmailTemplate.
            if (reader["emailCc"] != DBNull.Value) email.Cc =(string)reader["emailCc"];
            if (reader["emailBcc"] != DBNull.Value) email.Bcc =(string)reader["emailBcc"];
            return email;
        }


        /// <summary>
        /// 实例化Admin实体类
        /// </summary>
        /// <param name="reader">IDataReader</param>
        /// <returns></returns>
        public static Admin PopulateAdminFromIDataReader(IDataReader reader)
        {
            // Unlike the user mapper, this reads LastLoginIP without a NULL check, so an admin row
            // must carry a non-NULL IP string.
            Admin admin = new Admin();
            admin.ID = (int)reader["ID"];
            admin.AdminName = (string)reader["AdminName"];
            admin.AdminPass = (string)reader["AdminPass"];
            // Authority is copied as a raw int.
            admin.Authority = (int)reader["Authority"];
            admin.LastLoginIP = (string)reader["LastLoginIP"];
            admin.LastLoginTime = (DateTime)reader["LastLoginTime"];
            admin.UserName = (string)reader["UserName"];
            return admin;
        }

        /// <summary>
        /// 实例化Log实体类
        /// </summary>
        /// <param name="reader">IDataReader</param>
        /// <returns></returns>
        public static Log PopulateLogFromIDataReader(IDataReader reader)
        {
            // All eight columns are required, so ToUserName must be non-NULL even for entries
            // without a target user.
            Log log = new Log();
            log.ID = (int)reader["ID"];
            log.BoardID = (int)reader["BoardID"];
            log.Content = (string)reader["Content"];
            log.AddTime = (DateTime)reader["AddTime"];
            log.UserName = (string)reader["UserName"];
            log.ToUserName = (string)reader["ToUserName"];
            log.IP = (string)reader["IP"];
            // Type stays a plain int on the Log. GetLogs takes a LogType, and this mapper does no
            // conversion.
            log.Type =(int)reader["Type"];
            return log;
        }

        /// <summary>
        /// 实例化Attachment实体类
        /// </summary>
        /// <param name="dr">IDataReader</param>
        /// <returns></returns>
        public static Attachment PopulateAttachmentFromIDataReader(IDataReader dr)
        {
            // FileSize is unboxed as int, so the column must be a 32-bit integer and not bigint.
            Attachment attachment = new Attachment();
            attachment.FileID = (int)dr["FileID"];
            attachment.FileName = (string)dr["FileName"];
            attachment.AddTime = (DateTime)dr["AddTime"];
            attachment.BoardID = (int)dr["BoardID"];
            attachment.FileSize = (int)dr["FileSize"];
            attachment.FileType = (string)dr["FileType"];
            attachment.TopicID = (int)dr["TopicID"];
            // TotalDownloads is copied as stored and is not changed by the mapper.
            attachment.TotalDownloads = (int)dr["TotalDownloads"];
            attachment.UserID = (int)dr["UserID"];
            attachment.UserName = (string)dr["UserName"];
            return attachment;
        }

        /// <summary>
        /// 实例化Interface实体类
        /// </summary>
        /// <param name="dr">IDataReader</param>
        /// <returns></returns>
        public static Interface PopulateInterfaceFromIDataReader(IDataReader dr)
        {
            // RemoteURL, XMLFile and SysKey are all required strings. Type is an int and IsPost a
            // bool.
            Interface inter = new Interface();
            inter.ID = (int)dr["ID"];
            inter.Title = (string)dr["Title"];
            inter.RemoteURL = (string)dr["RemoteURL"];
            inter.XMLFile = (string)dr["XMLFile"];
            inter.SysKey = (string)dr["SysKey"];
            inter.Type = (int)dr["Type"];
            inter.IsPost = (bool)dr["IsPost"];
            return inter;
        }
        #endregion

	}

	/// <summary>
	/// Holds one provider entry built from an XML element's attributes. The name and type
	/// attributes go to fields, and every other attribute, such as connectionString, goes into
	/// Attributes for Instance to read.
	/// </summary>
	public class Provider
	{
		//私有字段
		private string name;
		/// <summary>
		/// This is the type name that Instance hands to Type.GetType when no type name is supplied.
		/// </summary>
		private string providerType;
		/// <summary>
		/// Created when the object is created, so Attributes is never null, even for an element
		/// with only name and type.
		/// </summary>
		private NameValueCollection providerAttributes = new NameValueCollection();

		/// <summary>
		/// 构造函数
		/// </summary>
		public Provider(XmlAttributeCollection attributes)
		{

			// Both name and type are required. If either attribute is missing, the string indexer
			// returns null and reading Value throws NullReferenceException.
			name = attributes["name"].Value;
			providerType = attributes["type"].Value;
			// The comparisons are exact and case-sensitive. An element with name, type and
			// connectionString yields one entry, connectionString, while an attribute spelled Name
			// would be copied as an ordinary entry.
			foreach (XmlAttribute attrib in attributes)
				if (attrib.Name != "name" && attrib.Name != "type")
					providerAttributes.Add(attrib.Name,attrib.Value);
		}
	
		/// <summary>
		/// 公共的只读属性
		/// </summary>
		public string Name
		{
			get{return name;}
		}
		/// <summary>
		/// There is no setter, so name and type are fixed once the constructor has run.
		/// </summary>
		public string Type
		{
			get {return providerType;}
		}
		/// <summary>
		/// Returns the field itself, not a copy, so any change a caller makes to the collection is
		/// seen by every later reader of this Provider.
		/// </summary>
		public NameValueCollection Attributes
		{
			get {return providerAttributes;}
		}

	}
}
