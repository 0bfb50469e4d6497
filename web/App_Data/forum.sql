-- The forum's database (SQLite, opened by the Jet stand-in in place of the Access .mdb file):
-- the Lv_* tables that 005 reads and writes, and the rows the code expects. Column types follow Jet:
-- INT (Long), BIT (Yes/No), DATETIME, TEXT and BLOB (OLE Object); columns that the code reads by
-- position (SELECT * then GetRows) stand in that order.

CREATE TABLE Lv_SysConfig (
    BBSName TEXT NOT NULL,
    BBSLogo TEXT NOT NULL DEFAULT '',
    Copyright TEXT NOT NULL DEFAULT '',
    IsOpen BIT NOT NULL DEFAULT 1,
    AllTopicCount INT NOT NULL DEFAULT 0,
    AllReplyCount INT NOT NULL DEFAULT 0,
    UserCount INT NOT NULL DEFAULT 0,
    TodayPostCount INT NOT NULL DEFAULT 0,
    MaxOnline INT NOT NULL DEFAULT 0,
    MaxOnlineDate DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    DefaultSkinName TEXT NOT NULL,
    NewUser TEXT NOT NULL DEFAULT '',
    IsToday DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    StringNameValues BLOB NOT NULL DEFAULT X''
);
INSERT INTO Lv_SysConfig (BBSName, DefaultSkinName) VALUES ('论坛', 'default');

CREATE TABLE Lv_Roles (
    RoleID INTEGER PRIMARY KEY AUTOINCREMENT,
    RoleName TEXT NOT NULL,
    Description TEXT NOT NULL DEFAULT '',
    OnlineImg TEXT NOT NULL DEFAULT ''
);
INSERT INTO Lv_Roles (RoleID, RoleName, Description, OnlineImg) VALUES
    (1, 'Administrators', '管理员', 'Admin.gif'),
    (2, 'SuperModerators', '超级版主', 'SuperModerator.gif'),
    (3, 'Moderators', '版主', 'Moderator.gif'),
    (4, 'RegisterUsers', '注册用户', 'User.gif'),
    (5, 'HiddenUsers', '隐身用户', 'Hidden.gif');

CREATE TABLE Lv_UserData (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName TEXT NOT NULL UNIQUE,
    [Password] TEXT,
    Question TEXT NOT NULL DEFAULT '',
    Answer TEXT,
    Email TEXT,
    Sex TEXT NOT NULL DEFAULT '',
    Sign TEXT,
    PostNum INT NOT NULL DEFAULT 0,
    TopicNum INT NOT NULL DEFAULT 0,
    DigestNum INT NOT NULL DEFAULT 0,
    DeleteNum INT NOT NULL DEFAULT 0,
    RoleID INT NOT NULL DEFAULT 4,
    Remark INT NOT NULL DEFAULT 0,
    Charm INT NOT NULL DEFAULT 0,
    Moneys INT NOT NULL DEFAULT 0,
    HeadFile TEXT,
    HeadHeight INT NOT NULL DEFAULT 0,
    HeadWidth INT NOT NULL DEFAULT 0,
    UserStatus INT NOT NULL DEFAULT 0,
    MessageCount INT NOT NULL DEFAULT 0,
    LastLoginTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    LoginCount INT NOT NULL DEFAULT 0,
    StringNameValues BLOB NOT NULL DEFAULT X'',
    LastLoginIP TEXT
);
-- UserID 1 is the anonymous user that deleted users' posts are given to.
INSERT INTO Lv_UserData (UserID, UserName, [Password], Answer, Email, Sign, HeadFile) VALUES (1, '匿名', '', '', '', '', '');

CREATE TABLE Lv_Board (
    BoardID INT PRIMARY KEY,
    ParentID INT NOT NULL DEFAULT 0,
    RootID INT NOT NULL DEFAULT 0,
    BoardName TEXT NOT NULL,
    Introduce TEXT NOT NULL DEFAULT '',
    BoardImg TEXT NOT NULL DEFAULT '',
    Child INT NOT NULL DEFAULT 0,
    Depth INT NOT NULL DEFAULT 0,
    Orders INT NOT NULL DEFAULT 0,
    BoardType INT NOT NULL DEFAULT 0,
    IsTest BIT NOT NULL DEFAULT 0,
    IsLock BIT NOT NULL DEFAULT 0,
    TopicCount INT NOT NULL DEFAULT 0,
    ReplyCount INT NOT NULL DEFAULT 0,
    LastPostID INT NOT NULL DEFAULT 0,
    LastPostUserID INT NOT NULL DEFAULT 0,
    LastPostUser TEXT NOT NULL DEFAULT '',
    LastPostTitle TEXT NOT NULL DEFAULT '',
    LastPostTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime'))
);
-- One board group (a board with ParentID 0) holding one board.
INSERT INTO Lv_Board (BoardID, ParentID, RootID, BoardName, Introduce, Child, Depth, Orders) VALUES
    (1, 0, 1, '综合区', '', 1, 0, 1),
    (2, 1, 1, '综合讨论', '畅所欲言', 0, 1, 1);

CREATE TABLE Lv_BoardPermissions (
    BoardID INT NOT NULL,
    RoleID INT NOT NULL,
    Permissions INT NOT NULL DEFAULT 0,
    PRIMARY KEY (BoardID, RoleID)
);
-- Managers have every permission; users (4) and hidden users (5) view, read, post, reply, edit their
-- own posts, create polls, vote and upload.
INSERT INTO Lv_BoardPermissions (BoardID, RoleID, Permissions)
    SELECT b.BoardID, r.RoleID, CASE WHEN r.RoleID <= 3 THEN 524287 ELSE 1023 END FROM Lv_Board b, Lv_Roles r;

CREATE TABLE Lv_BoardSetting (
    BoardID INT NOT NULL,
    RoleID INT NOT NULL,
    SettingNameValues BLOB NOT NULL DEFAULT X'',
    PRIMARY KEY (BoardID, RoleID)
);

CREATE TABLE Lv_Moderators (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BoardID INT NOT NULL,
    UserName TEXT NOT NULL
);

CREATE TABLE Lv_AttestationUser (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BoardID INT NOT NULL,
    UserName TEXT NOT NULL,
    UserID INT NOT NULL
);

CREATE TABLE Lv_BBSTopic (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BoardID INT NOT NULL,
    UserID INT NOT NULL,
    UserName TEXT NOT NULL,
    Title TEXT NOT NULL,
    PostIcon TEXT,
    PostTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    Hits INT NOT NULL DEFAULT 0,
    Reply INT NOT NULL DEFAULT 0,
    IsTop INT NOT NULL DEFAULT 0,
    TopDate DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    TopicStatus INT NOT NULL DEFAULT 0,
    IsDigest BIT NOT NULL DEFAULT 0,
    IsLocked BIT NOT NULL DEFAULT 0,
    IsPoll BIT NOT NULL DEFAULT 0,
    VoteNum INT NOT NULL DEFAULT 0,
    LastReplyID INT NOT NULL DEFAULT 0,
    LastReplyer TEXT,
    LastReplyTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime'))
);

CREATE TABLE Lv_BBSArticle (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BoardID INT NOT NULL,
    ParentID INT NOT NULL,
    IsFirstPost BIT NOT NULL DEFAULT 0,
    Title TEXT,
    Content TEXT NOT NULL,
    Length INT NOT NULL DEFAULT 0,
    UserID INT NOT NULL,
    UserName TEXT NOT NULL,
    PostTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    IsDigest BIT NOT NULL DEFAULT 0,
    IsShield BIT NOT NULL DEFAULT 0,
    IP TEXT NOT NULL DEFAULT '',
    PostIcon TEXT NOT NULL DEFAULT '',
    IsIndex INT NOT NULL DEFAULT 0
);

CREATE TABLE Lv_BBSVote (
    VoteID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentID INT NOT NULL,
    Title TEXT NOT NULL,
    IsMore BIT NOT NULL DEFAULT 0,
    Num INT NOT NULL DEFAULT 0
);

CREATE TABLE Lv_BBSVoteUser (
    ParentID INT NOT NULL,
    Serail INT NOT NULL,
    UserName TEXT NOT NULL
);

CREATE TABLE Lv_Attachment (
    FileID INTEGER PRIMARY KEY AUTOINCREMENT,
    FileName TEXT NOT NULL,
    FileType TEXT NOT NULL,
    FileSize INT NOT NULL DEFAULT 0,
    TotalDownloads INT NOT NULL DEFAULT 0,
    AddTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    TopicID INT NOT NULL DEFAULT 0,
    BoardID INT NOT NULL DEFAULT 0,
    UserName TEXT NOT NULL,
    UserID INT NOT NULL
);

CREATE TABLE Lv_UserMessage (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SendFrom TEXT NOT NULL,
    SendTo TEXT NOT NULL,
    Title TEXT NOT NULL,
    Content TEXT NOT NULL,
    SendTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    MessageSize INT NOT NULL DEFAULT 0,
    IsRead BIT NOT NULL DEFAULT 0,
    IsDeleted BIT NOT NULL DEFAULT 0,
    IP TEXT NOT NULL DEFAULT ''
);

CREATE TABLE Lv_Favorites (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName TEXT NOT NULL,
    Title TEXT NOT NULL,
    TopicID INT NOT NULL,
    PostTime DATETIME NOT NULL,
    PostUserName TEXT NOT NULL
);

CREATE TABLE Lv_Online (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SessionID TEXT NOT NULL,
    UserName TEXT NOT NULL,
    Browser TEXT NOT NULL DEFAULT '',
    LoginTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    LastRefreshTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    NowAction TEXT NOT NULL DEFAULT '',
    RoleID INT NOT NULL DEFAULT 0,
    BoardID INT NOT NULL DEFAULT 0,
    IsHide BIT NOT NULL DEFAULT 0
);

CREATE TABLE Lv_Log (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BoardID INT NOT NULL DEFAULT 0,
    Content TEXT NOT NULL,
    AddTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    UserName TEXT NOT NULL DEFAULT '',
    ToUserName TEXT NOT NULL DEFAULT '',
    IP TEXT NOT NULL DEFAULT '',
    Type INT NOT NULL DEFAULT 0
);

CREATE TABLE Lv_Ranks (
    RankID INTEGER PRIMARY KEY AUTOINCREMENT,
    RankName TEXT NOT NULL,
    PostCountMin INT NOT NULL,
    PostCountMax INT NOT NULL,
    RankIconImg TEXT NOT NULL DEFAULT ''
);
INSERT INTO Lv_Ranks (RankName, PostCountMin, PostCountMax, RankIconImg) VALUES
    ('新手上路', 0, 49, 'rank1.gif'),
    ('初级会员', 50, 199, 'rank2.gif'),
    ('中级会员', 200, 999, 'rank3.gif'),
    ('高级会员', 1000, 1000000, 'rank4.gif');

CREATE TABLE Lv_Link (
    ID INT PRIMARY KEY,
    Name TEXT NOT NULL,
    URL TEXT NOT NULL,
    Logo TEXT NOT NULL DEFAULT '',
    Introduce TEXT NOT NULL DEFAULT '',
    Type BIT NOT NULL DEFAULT 0
);

CREATE TABLE Lv_Admin (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    AdminName TEXT NOT NULL,
    AdminPass TEXT NOT NULL,
    LastLoginIP TEXT NOT NULL DEFAULT '',
    LastLoginTime DATETIME NOT NULL DEFAULT (datetime('now', 'localtime')),
    Authority INT NOT NULL DEFAULT 0,
    UserName TEXT NOT NULL DEFAULT ''
);

CREATE TABLE Lv_EmailQueue (
    EmailID TEXT PRIMARY KEY,
    EmailTo TEXT,
    EmailCc TEXT,
    EmailBcc TEXT,
    EmailFrom TEXT,
    EmailSubject TEXT,
    EmailBody TEXT,
    EmailPriority INT NOT NULL DEFAULT 0,
    EmailBodyFormat INT NOT NULL DEFAULT 0,
    EmailDate DATETIME NOT NULL DEFAULT (datetime('now', 'localtime'))
);
-- The saved action query Lv_Emails_Enqueue: the stand-in runs a stored procedure as an insert into
-- the view of that name, with its parameters in order.
CREATE VIEW Lv_Emails_Enqueue AS SELECT EmailTo, EmailCc, EmailBcc, EmailFrom, EmailSubject, EmailBody, EmailPriority, EmailBodyFormat FROM Lv_EmailQueue;
CREATE TRIGGER Lv_Emails_Enqueue_Insert INSTEAD OF INSERT ON Lv_Emails_Enqueue
BEGIN
    INSERT INTO Lv_EmailQueue (EmailID, EmailTo, EmailCc, EmailBcc, EmailFrom, EmailSubject, EmailBody, EmailPriority, EmailBodyFormat)
    VALUES (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6))),
        NEW.EmailTo, NEW.EmailCc, NEW.EmailBcc, NEW.EmailFrom, NEW.EmailSubject, NEW.EmailBody, NEW.EmailPriority, NEW.EmailBodyFormat);
END;
