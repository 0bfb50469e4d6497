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
