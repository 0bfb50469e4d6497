-- The shop and resource site's database (SQLite): tables and the rows the code expects.
-- Guids are stored as text, dates as 'yyyy-MM-dd HH:mm:ss', booleans as 0/1.

CREATE TABLE Roles (
    RoleId TEXT PRIMARY KEY,
    RoleName TEXT NOT NULL UNIQUE,
    RoleMemo TEXT
);
INSERT INTO Roles (RoleId, RoleName, RoleMemo) VALUES
    ('00000000-0000-0000-0000-000000000000', 'Guest', '游客'),
    ('6f2bd7a4-5c0e-4d43-9d84-5e1a5a7c0001', 'Member', '会员'),
    ('6f2bd7a4-5c0e-4d43-9d84-5e1a5a7c0002', 'Admin', '管理员'),
    ('6f2bd7a4-5c0e-4d43-9d84-5e1a5a7c0003', 'SuperAdmin', '超级管理员');

CREATE TABLE Users (
    UserId TEXT PRIMARY KEY,
    UserName TEXT NOT NULL UNIQUE,
    Email TEXT UNIQUE,
    LastActivityDate TEXT
);

CREATE TABLE UserProfile (
    UserId TEXT PRIMARY KEY,
    Password TEXT,
    Salt TEXT,
    IsApproved INTEGER NOT NULL DEFAULT 0,
    IsLockedOut INTEGER NOT NULL DEFAULT 0,
    IsMale INTEGER NOT NULL DEFAULT 0,
    LastLoginDate TEXT,
    LastLockoutDate TEXT,
    LastPasswordChangedDate TEXT,
    CreateDate TEXT,
    Longitude INTEGER NOT NULL DEFAULT 0,
    Latitude INTEGER NOT NULL DEFAULT 0,
    Compellation TEXT,
    Address TEXT,
    FondTags TEXT,
    Birthday TEXT,
    FondTheme TEXT,
    Phone TEXT,
    MobilePhone TEXT,
    Rank INTEGER NOT NULL DEFAULT 0,
    AvatarUrl TEXT,
    StringNameValues BLOB
);

CREATE TABLE UsersInRoles (
    UserId TEXT NOT NULL,
    RoleId TEXT NOT NULL,
    PRIMARY KEY (UserId, RoleId)
);

CREATE TABLE SecurityAreas (
    SecurityAreaId INTEGER PRIMARY KEY AUTOINCREMENT,
    Area TEXT NOT NULL UNIQUE
);

CREATE TABLE RolesInAreas (
    SecurityAreaId INTEGER NOT NULL,
    RoleId TEXT NOT NULL,
    Allow INTEGER NOT NULL,
    PRIMARY KEY (SecurityAreaId, RoleId)
);

CREATE TABLE Logs (
    LogId INTEGER PRIMARY KEY AUTOINCREMENT,
    Message TEXT,
    UserId TEXT,
    UserName TEXT,
    LogAt TEXT
);

-- Categories and the resources in them.
CREATE TABLE FenLei (
    FenLeiId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT NOT NULL
);
INSERT INTO FenLei (Name) VALUES ('资源');

CREATE TABLE ZiYuan (
    ZiYuanId INTEGER PRIMARY KEY AUTOINCREMENT,
    LeiXing TEXT,
    Name TEXT NOT NULL,
    Memo TEXT,
    Price INTEGER NOT NULL DEFAULT 0,
    Area TEXT,
    MianJi INTEGER NOT NULL DEFAULT 0,
    ZhongJie INTEGER NOT NULL DEFAULT 0,
    CreaterUserId TEXT,
    CreaterName TEXT,
    CreateAt TEXT,
    FenLeiId INTEGER NOT NULL
);

CREATE TABLE Bulletin (
    BulletinId INTEGER PRIMARY KEY AUTOINCREMENT,
    Title TEXT,
    FormatContent TEXT,
    Content TEXT,
    CreatorUserId TEXT,
    CreateTime TEXT
);

-- News: NewsType is the column (Cid) a news item belongs to.
CREATE TABLE News (
    NewsId INTEGER PRIMARY KEY AUTOINCREMENT,
    NewsTitle TEXT,
    NewsType INTEGER NOT NULL DEFAULT 0,
    NewsSource TEXT,
    NewsContent TEXT,
    GetTitle TEXT,
    GetUrl TEXT,
    NewsCreated TEXT
);

CREATE TABLE Ploy (
    PloyId TEXT PRIMARY KEY,
    Title TEXT,
    Memo TEXT,
    CreateTime TEXT,
    CreatorUserId TEXT,
    JoinStartTime TEXT,
    JoinEndTime TEXT,
    PloyStartTime TEXT,
    PloyEndTime TEXT,
    IsEnd INTEGER NOT NULL DEFAULT 0,
    Longitude INTEGER NOT NULL DEFAULT 0,
    Latitude INTEGER NOT NULL DEFAULT 0,
    JoinCount INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Shop (
    ShopId TEXT PRIMARY KEY,
    ShopQuanjing TEXT,
    ShopName TEXT NOT NULL,
    TagsString TEXT,
    Area INTEGER NOT NULL DEFAULT 0,
    Address TEXT,
    Phone TEXT,
    Fax TEXT,
    WebHome TEXT,
    Email TEXT,
    OpenTime TEXT,
    CloseTime TEXT,
    BusToHere TEXT,
    Memo TEXT,
    AmbienceType INTEGER NOT NULL DEFAULT 0,
    CustomerType INTEGER NOT NULL DEFAULT 0,
    ShopImage TEXT,
    AcreageType INTEGER NOT NULL DEFAULT 0,
    ExesType INTEGER NOT NULL DEFAULT 0,
    TraitService INTEGER NOT NULL DEFAULT 0,
    Longitude INTEGER NOT NULL DEFAULT 0,
    Latitude INTEGER NOT NULL DEFAULT 0,
    TypeTagId INTEGER NOT NULL DEFAULT 0,
    CreatorUserId TEXT,
    CreateTime TEXT,
    LastModifyTime TEXT,
    LastModifyUserId TEXT,
    Enable INTEGER NOT NULL DEFAULT 1
);

-- A shop's edit waiting for approval: the shop as it will be once verified.
CREATE TABLE ShopVerify AS SELECT * FROM Shop WHERE 0;
CREATE UNIQUE INDEX ShopVerifyShopId ON ShopVerify (ShopId);

CREATE TABLE ShopTag (
    ShopId TEXT NOT NULL,
    Tag TEXT NOT NULL,
    PRIMARY KEY (ShopId, Tag)
);

-- Tag sets.
CREATE TABLE ShopKey (
    ShopKeyId INTEGER PRIMARY KEY AUTOINCREMENT,
    Tag TEXT NOT NULL,
    CreatorUserId TEXT,
    CreateTime TEXT
);

CREATE TABLE ShopImage (
    ShopId TEXT NOT NULL,
    BigImgPath TEXT,
    SmallImgPath TEXT,
    ImgMemo TEXT,
    IsVerify INTEGER NOT NULL DEFAULT 0
);

-- The sums of a shop's grades and how many graded it.
CREATE TABLE ShopHow (
    ShopId TEXT PRIMARY KEY,
    AllGrade INTEGER NOT NULL DEFAULT 0,
    BoonGrade INTEGER NOT NULL DEFAULT 0,
    ServiceGrade INTEGER NOT NULL DEFAULT 0,
    AmbienceGrade INTEGER NOT NULL DEFAULT 0,
    GradeMan INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE ShopAppraise (
    ShopAppraiseId TEXT PRIMARY KEY,
    ShopId TEXT NOT NULL,
    AllGrade INTEGER NOT NULL DEFAULT 0,
    BoonGrade INTEGER NOT NULL DEFAULT 0,
    ServiceGrade INTEGER NOT NULL DEFAULT 0,
    AmbienceGrade INTEGER NOT NULL DEFAULT 0,
    Pyy INTEGER NOT NULL DEFAULT 0,
    Pwy INTEGER NOT NULL DEFAULT 0,
    Content TEXT,
    FormatContent TEXT,
    CreatorUserId TEXT,
    CreateTime TEXT,
    LastModifyTime TEXT,
    CreatorIp INTEGER NOT NULL DEFAULT 0,
    WriteBackCount INTEGER NOT NULL DEFAULT 0,
    DiggCount INTEGER NOT NULL DEFAULT 0,
    Commends TEXT,
    Advices TEXT,
    Enable INTEGER NOT NULL DEFAULT 1
);

-- Users who want to go to a shop (Kind 1) or went there (Kind 2).
CREATE TABLE ShopWantWent (
    ShopId TEXT NOT NULL,
    UserId TEXT NOT NULL,
    Kind INTEGER NOT NULL,
    PRIMARY KEY (ShopId, UserId)
);

CREATE TABLE Strategy (
    StrategyId INTEGER PRIMARY KEY AUTOINCREMENT,
    StrategyName TEXT NOT NULL UNIQUE,
    StrategyContent BLOB
);

CREATE TABLE UserHistory (
    HistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId TEXT,
    ActiveTime TEXT,
    Info TEXT,
    InfoUrl TEXT
);
