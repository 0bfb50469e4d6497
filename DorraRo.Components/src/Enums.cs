namespace DorraRo.Components
{
    #region enums
    /// <summary>
    /// 用户状态
    /// </summary>
    public enum UserStatus
    {
        Normal = 0,
        Banned = 1,
        Lockup = 2
    }
    public enum TopicType
    {
        Title = 1,
        Top = 2,
        Digest = 3
    }
    /// <summary>
    /// 用户身份验证类型
    /// </summary>
    public enum LoginUserStatus
    {

        /// <summary>
        /// Returned by ValidUser; InvalidCredentials is 500, so do not assume the values are
        /// consecutive.
        /// </summary>
        Success = 0,
        IsBanned = 1,
        Locking = 2,
        InvalidCredentials = 500,
        UnknownError = 100
    }
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum DataAction
    {
        /// <summary>
        /// Passed to the data provider to choose create, update or delete.
        /// </summary>
        Create = 1,
        Update = 2,
        Delete = 3
    }
    /// <summary>
    /// 创建用户结果
    /// </summary>
    public enum CreateUserStatus
    {
        Created = 1,
        DuplicateUsername = 2,
        DuplicateEmailAddress = 3,
        UnknownError = 4
    }
    /// <summary>
    /// Email类型
    /// </summary>
    public enum EmailType
    {
        NewUserAccountCreated = 1,                  // MailMessageNotice.config random name generated for their account  规定发送密码
        ChangedPassword = 2,                        // MailMessageNotice.Changed Password.config The user changed their password   修改密码
        ForgottenPassword = 3,                      // MailMessageNotice.Forgotten Password.config password reset request made
        RoleEmail = 4                               // MailMessageNotice.RoleEmail.config
    }
    /// <summary>
    /// 获取或删除个人网盘类型
    /// </summary>
    public enum GetAttachmentAction
    {
        UserID = 1,//查询
        BadFile = 2,
        UsedFile = 3,
        All = 4
    }
    /// <summary>
    /// 获取用户类型
    /// </summary>
    public enum GetUserType
    {
        ByUserName = 0,
        ByUserID = 1,
        ByEmail = 2
    }
    /// <summary>
    /// 接口类型
    /// </summary>
    public enum InterfaceType
    {
        All=0,
        CreateUser=1,//创建用新户
        UpdateInfo=2,//修改用户信息
        UpdatePass=3//修改密码
    }
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        Board = 0,
        Admin = 1,
        All = 2
    }
    /// <summary>
    /// 管理主题的类型
    /// </summary>
    public enum ManagePostType
    {
        Top = 1,
        Shield = 2,
        Lock = 3,
        Digest = 4,
        Move = 5,
        Delete = 6
    }
    /// <summary>
    /// Flag values, one bit each, so a permission set is their sum, e.g. View + Read + Post = 11.
    /// </summary>
    public enum Permission
    {
        View = 1,
        Read = 2,
        ViewDigest = 4,
        Post = 8,
        Reply = 16,
        ReplySelf = 32,
        EditSelf = 64,
        CreatePoll = 128,
        Vote = 256,
        Upfile = 512,
        Delete = 1024,//7级
        Edit = 2048,//6级
        Move = 4096, //5级
        Top = 8192,//4级
        GlobalsTop = 16384,
        Digest = 32768,//3级
        Lock = 65536, //2级
        Shield = 131072,//1级
        Merge = 262144
    }

    /// <summary>
    /// 搜索类型
    /// </summary>
    public enum SearchType
    {
        UserName = 1,
        Title = 2,
        Content = 3
    }
    #endregion

    /// <summary>
    /// Admin page rights as bit flags; Main is 0 and so is always present in any mask.
    /// </summary>
    public enum AuthorityType
    {
        Main = 0,//主页权限

        ServerInfo = 1,
        SysConfig = 2,

        SystemLog = 4,
        ReflshData = 8,
        CacheView = 16,

        BoardManage = 32,
        ModeratorView = 64,
        BoardPermissionsView = 128,
        BoardUnite = 256,
        LinkView = 512,//友情连接

        RolesView = 1024,
        RanksView = 2048,
        UserListView = 4096,


        SendMessage = 8192,//发送短信
        Admin = 16384,
        BadWord = 32768,

        LockIP = 65536,
    }

}
