/*
 * Names the error conditions that the board reports by throwing BoardException, as SysConfigs does
 * with SystemClose, StopOpenForTime, ReadOnlyForTime and IPLocked. Every member has an explicit
 * value and the values are not contiguous, so a new member needs a number that no other member
 * already uses.
 */
namespace DorraRo.Components
{
    public enum BoardExceptionType
    {
        #region 错误信息FileName
        DataProvider = 0,
        PollEmpty = 1,
        PollCount = 2,
        BoardNotFind = 3,
        TopicNotFind = 4,
        DuplicateUsername = 5,
        DuplicateEmailAddress = 6,
        UserBanned = 7,
        UserLock = 8,
        InvalidCredentials = 9,
        UserNotFound = 10,
        NoSaveFavorite = 11,//不保存为最爱
        InputKeyword = 12,
        ErrorAnswer = 13,
        HasVoted = 14,
        IsTestBoard = 15,
        IsLockBoard = 16,
        HasUnRegWords = 17,
        UnRegister = 18,
        ErrUserNameLength = 19,
        #endregion

        #region 权限错误页面 FileURL

        //用户权限错误
        #region BoardException
        NotePermission = 20,
        /// <summary>
        /// The members from NotView (21) to NotShield (38) follow the order of the Permission
        /// flags, and each trailing comment is the flag 2^(value − 21): NotDigest is 36, and 2^15
        /// gives 32768, the Digest flag.
        /// </summary>
        NotView = 21,//1
        NotRead = 22,//2
        NotViewDigest = 23,//4
        NotPost = 24,//8
        NotReply = 25,//16
        NotReplySelf = 26,//32
        NotEditSelf = 27,//64
        NotCreatePoll = 28,//128
        NotVote = 29,//256
        NotUpfile = 30,//512
        NotDelete = 31,//1024
        NotEdit = 32,//2048
        NotMove = 33,//4096
        NotTop = 34,//8192
        NotGlobalsTop = 35,//16384
        NotDigest = 36,//32,768
        NotLock = 37,//65536
        NotShield = 38,//131,072
        #endregion


        #region UserException

        MinPostNum = 50,
        MinMoney = 51,
        MinCharm = 52,
        MinRemark = 53,
        MinDigestNum = 54,
        MaxDeleteNum = 55,
        MinRegTimeForMinutes = 56,
        #endregion




        #region TopicException

        EmptyTitle = 68,
        EmptyContent = 69,
        FileExtension = 70,//附件后缀
        FileSizeMax = 71,
        NotImageFile = 72,
        NotHeadFile = 73,

        #endregion



        /// <summary>
        /// These two values come after 96–98 in declaration order but not in number; C# takes each
        /// value from its explicit assignment, so the order of declaration changes nothing.
        /// </summary>
        DeleteLog = 116,
        AuthTicketNoFound = 117,

        EmailTemplateNoFound = 96,
        EmailUnableToSend = 97,
        NotEditQuestString = 98,//提问区不能修改标题
        #endregion


        CompareChkCode = 99,//验证出错
        StopOpenForTime = 100,
        ReadOnlyForTime = 101,

        /// <summary>
        /// Thrown by CheckIPLock when the client address matches a blocked pattern.
        /// </summary>
        IPLocked = 102,

        SystemClose = 103,

        ErrorInToken = 105,//缺少或错误的参数
        ResourceNotFound = 106,
        OperateObjectNotExist = 107,
        ErrorInSessionOrCookie = 108,
        DataIsNull = 109,
        UserUnLogin = 110,
        UploadImageError = 111,
        UploadAttachmentError = 112,
        AttachmentWatermarkError = 113,
        PageNotFound = 114,
        OtherError = 115,
        /// <summary>
        /// An int cast to this enum that matches no member still converts without error; it simply
        /// has no name.
        /// </summary>
        UnknownError = 999
    }
}
