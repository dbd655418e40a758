-- Template of the service's settings database C_Service.sdf, which DBConnection copies to
-- C_Service.cdf2 on first use. The build turns this script into the file with sqlite3: the
-- database is SQLite, read through the SQL Server Compact stand-in (stubs/System.Data.SqlServerCe).
-- Tables and columns follow the entity classes (table = class name without "Entity", column =
-- property name). ByteField row 1 is the database version the service requires.
CREATE TABLE [UserGroup] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderNo] SMALLINT NOT NULL,
    [Name] NVARCHAR(100) NOT NULL,
    [Whitelist_Blacklist] BIT NOT NULL DEFAULT 0,
    [RowVersion] BLOB,
    CONSTRAINT [UN_UserGroup_Name] UNIQUE ([Name])
);

CREATE TABLE [User] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderNo] SMALLINT NOT NULL,
    [GroupId] INT NOT NULL REFERENCES [UserGroup] ([Id]),
    [Nickname] NVARCHAR(50) NOT NULL,
    [Email] NVARCHAR(100) NOT NULL,
    [PasswordHash] NVARCHAR(200) NOT NULL,
    [MachineCodes] NVARCHAR(1300) NULL,
    [IsAdmin] BIT NOT NULL DEFAULT 0,
    [CanManageIIS] BIT NOT NULL DEFAULT 0,
    [CanManageWS] BIT NOT NULL DEFAULT 0,
    [Whitelist_Blacklist] BIT NOT NULL DEFAULT 0,
    [RowVersion] BLOB,
    CONSTRAINT [UQ_User_Email] UNIQUE ([Email])
);

CREATE TABLE [EntryAuthority] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [PathPart] NVARCHAR(255) NOT NULL,
    [AccessAuthority] TINYINT NOT NULL,
    [ParentId] INT NULL REFERENCES [EntryAuthority] ([Id]),
    [UserGroupId] INT NULL REFERENCES [UserGroup] ([Id]),
    [UserId] INT NULL REFERENCES [User] ([Id]),
    [RowVersion] BLOB
);

CREATE TABLE [BooleanField] ([Id] INT PRIMARY KEY, [Value] BIT NOT NULL);
CREATE TABLE [ByteField] ([Id] INT PRIMARY KEY, [Value] TINYINT NOT NULL);
CREATE TABLE [IntegerField] ([Id] INT PRIMARY KEY, [Value] INT NOT NULL);
CREATE TABLE [SingleField] ([Id] INT PRIMARY KEY, [Value] REAL NOT NULL);
CREATE TABLE [DateTimeField] ([Id] INT PRIMARY KEY, [Value] DATETIME NULL);
CREATE TABLE [StringField] ([Id] INT PRIMARY KEY, [Value] NVARCHAR(4000) NULL);

INSERT INTO [ByteField] ([Id], [Value]) VALUES (1, 3);
