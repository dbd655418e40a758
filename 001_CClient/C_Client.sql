-- Template of the client's settings database C_Client.sdf, which HApp.StartupApplication copies to
-- a new .cdf1 file on first use. The build turns this script into the file with sqlite3: the
-- database is SQLite, read through the SQL Server Compact stand-in (stubs/System.Data.SqlServerCe).
-- Tables and columns follow the client's own entity classes (table = class name without "Entity",
-- column = property name). ByteField row 1 is the database version (ProgramSettings.DBVersion);
-- at version 5, DBConnection.TryUpgradeDatabase adds MoveOperation and CreateOperation.
CREATE TABLE [BooleanField] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] BIT NOT NULL);
CREATE TABLE [ByteField] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] TINYINT NOT NULL);
CREATE TABLE [IntegerField] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] INT NOT NULL);
CREATE TABLE [SingleField] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] REAL NOT NULL);
CREATE TABLE [DateTimeField] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] DATETIME NULL);
CREATE TABLE [StringField] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] NVARCHAR(4000) NULL);

CREATE TABLE [Subject] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderNo] SMALLINT NOT NULL,
    [Name] NVARCHAR(50) NOT NULL,
    [DefaultLocalFolderPath] NVARCHAR(260) NULL,
    [DefaultRemoteFolderPath] NVARCHAR(260) NULL,
    CONSTRAINT [UN_Subject_Name] UNIQUE ([Name])
);

CREATE TABLE [FilePair] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderNo] SMALLINT NOT NULL,
    [LocalPath] NVARCHAR(255) NOT NULL,
    [RemotePath] NVARCHAR(255) NOT NULL,
    [SubjectId] INT NOT NULL REFERENCES [Subject] ([Id])
);

CREATE TABLE [FavoriteDirectory] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderNo] SMALLINT NOT NULL,
    [Title] NVARCHAR(50) NOT NULL,
    [Path] NVARCHAR(500) NOT NULL,
    [Local_Remote] BIT NOT NULL
);

INSERT INTO [ByteField] ([Id], [Value]) VALUES (1, 5);
