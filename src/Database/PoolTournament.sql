-- PoolTournament2 database for SQL Server: the tables and columns that src/Data maps, their
-- foreign keys, the rows the program needs before anything can be entered, and the stored
-- procedure of the national league export.
--
-- Run it once on an empty database, for example:
--   sqlcmd -S .\SQLEXPRESS -d PoolTournament -i PoolTournament.sql
--
-- Column types are the ones LINQ to SQL reads for the C# member type: long = bigint,
-- int = int, short = smallint, bool = bit, double = float, decimal = decimal(18,4),
-- DateTime = datetime, string = nvarchar. Keys that the mapping marks IsDbGenerated are
-- bigint IDENTITY. Names that are T-SQL reserved words ([Table], [Right], [group], [from],
-- [to]) must stay bracketed.
--
-- The administrator login is admin with the password admin: change it after the first login.

CREATE TABLE [Country] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Country] PRIMARY KEY,
    [code] nvarchar(10) NOT NULL,
    [description] nvarchar(100) NOT NULL
);

CREATE TABLE [Hall] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Hall] PRIMARY KEY,
    [countryid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [nationalleagueallowed] bit NOT NULL,
    [showonweb] bit NOT NULL,
    [currency] nvarchar(10) NOT NULL
);

CREATE TABLE [Account] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Account] PRIMARY KEY,
    [login] nvarchar(50) NOT NULL,
    [name] nvarchar(100) NOT NULL,
    [surname] nvarchar(100) NOT NULL,
    [password] nvarchar(64) NOT NULL,
    [isadmin] bit NOT NULL
);

CREATE TABLE [Right] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Right] PRIMARY KEY,
    [hallid] bigint NOT NULL,
    [accountid] bigint NOT NULL
);

CREATE TABLE [WebMessage] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_WebMessage] PRIMARY KEY,
    [accountid] bigint NOT NULL,
    [header] nvarchar(200) NOT NULL,
    [message] nvarchar(max) NOT NULL,
    [dtcr] datetime NOT NULL
);

CREATE TABLE [Language] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Language] PRIMARY KEY,
    [code] nvarchar(10) NOT NULL,
    [description] nvarchar(100) NULL
);

CREATE TABLE [StringCode] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_StringCode] PRIMARY KEY,
    [code] nvarchar(20) NOT NULL,
    [defaultstring] nvarchar(max) NULL
);

CREATE TABLE [LanguageString] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_LanguageString] PRIMARY KEY,
    [languageid] bigint NOT NULL,
    [stringcodeid] bigint NOT NULL,
    [translation] nvarchar(max) NOT NULL
);

CREATE TABLE [Version] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Version] PRIMARY KEY,
    [number] nvarchar(50) NOT NULL,
    [mandatory] bit NOT NULL
);

CREATE TABLE [Status] (
    [id] bigint NOT NULL CONSTRAINT [PK_Status] PRIMARY KEY, -- not IDENTITY: the mapping is not IsDbGenerated, the seed gives the ids
    [code] nvarchar(5) NOT NULL,
    [name] nvarchar(50) NOT NULL
);

CREATE TABLE [System] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_System] PRIMARY KEY,
    [name] nvarchar(100) NOT NULL,
    [code] nvarchar(20) NOT NULL,
    [classname] nvarchar(200) NOT NULL,
    [minplayers] int NULL,
    [maxplayers] int NULL,
    [parentsystemid] bigint NULL,
    [selectable] bit NOT NULL,
    [translationstring] nvarchar(20) NOT NULL
);

CREATE TABLE [Discipline] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Discipline] PRIMARY KEY,
    [name] nvarchar(50) NULL,
    [description] nvarchar(200) NULL,
    [translationstring] nvarchar(20) NOT NULL
);

CREATE TABLE [Season] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Season] PRIMARY KEY,
    [name] nvarchar(100) NOT NULL
);

CREATE TABLE [Serie] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Serie] PRIMARY KEY,
    [name] nvarchar(200) NOT NULL,
    [besttournaments] int NULL,
    [hallid] bigint NOT NULL,
    [countunfinished] bit NOT NULL
);

CREATE TABLE [Table] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Table] PRIMARY KEY,
    [name] nvarchar(100) NOT NULL,
    [number] int NOT NULL,
    [enabled] bit NOT NULL,
    [password] nvarchar(50) NOT NULL,
    [hallid] bigint NOT NULL,
    [livestreamurl] nvarchar(500) NULL
);

CREATE TABLE [Club] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Club] PRIMARY KEY,
    [countryid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL
);

CREATE TABLE [Player] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Player] PRIMARY KEY,
    [clubid] bigint NOT NULL,
    [name] nvarchar(100) NOT NULL,
    [surname] nvarchar(100) NOT NULL
);

CREATE TABLE [Team] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Team] PRIMARY KEY,
    [name] nvarchar(200) NOT NULL,
    [countryid] bigint NOT NULL
);

CREATE TABLE [TeamList] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TeamList] PRIMARY KEY,
    [teamid] bigint NOT NULL,
    [active] bit NOT NULL
);

CREATE TABLE [TeamListMember] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TeamListMember] PRIMARY KEY,
    [teamlistid] bigint NOT NULL,
    [playerid] bigint NOT NULL
);

CREATE TABLE [Template] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Template] PRIMARY KEY,
    [name] nvarchar(200) NOT NULL,
    [hallid] bigint NOT NULL
);

CREATE TABLE [TemplatePayment] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TemplatePayment] PRIMARY KEY,
    [templateid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [amount] int NOT NULL
);

CREATE TABLE [TemplatePrizeMoney] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TemplatePrizeMoney] PRIMARY KEY,
    [templateid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [substractabsolute] bit NOT NULL,
    [prize] bit NOT NULL,
    [value] float NOT NULL,
    [place] int NULL,
    [isjackpot] bit NOT NULL,
    [staysinclub] bit NOT NULL
);

CREATE TABLE [Tournament] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Tournament] PRIMARY KEY,
    [serieid] bigint NOT NULL,
    [seasonid] bigint NOT NULL,
    [systemid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [started] bit NOT NULL,
    [closed] bit NOT NULL,
    [date] datetime NOT NULL,
    [dateto] datetime NOT NULL,
    [hallid] bigint NOT NULL,
    [disciplineid] bigint NULL,
    [usecounters] bit NOT NULL
);

CREATE TABLE [TournamentPart] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TournamentPart] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [description] nvarchar(200) NOT NULL,
    [datefrom] datetime NOT NULL,
    [dateto] datetime NOT NULL
);

CREATE TABLE [TournamentGroup] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TournamentGroup] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [tournamentpartid] bigint NULL,
    [name] nvarchar(100) NOT NULL,
    [number] int NOT NULL,
    [finalgroup] bit NOT NULL
);

CREATE TABLE [TournamentInfo] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TournamentInfo] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [name] nvarchar(50) NOT NULL,
    [value] nvarchar(200) NOT NULL
);

CREATE TABLE [TournamentPayment] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TournamentPayment] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [amount] int NOT NULL
);

CREATE TABLE [TournamentPrizeMoney] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TournamentPrizeMoney] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [substractabsolute] bit NOT NULL,
    [prize] bit NOT NULL,
    [value] float NOT NULL,
    [place] int NULL,
    [isjackpot] bit NOT NULL,
    [staysinclub] bit NOT NULL
);

CREATE TABLE [Attendance] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Attendance] PRIMARY KEY,
    [playerid] bigint NOT NULL,
    [tournamentid] bigint NOT NULL,
    [tournamentpaymentid] bigint NULL, -- NULL or 0 = no payment, so no foreign key
    [draw] int NOT NULL,
    [pause] bit NOT NULL
);

CREATE TABLE [TeamAttendance] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TeamAttendance] PRIMARY KEY,
    [teamlistid] bigint NOT NULL,
    [tournamentid] bigint NOT NULL,
    [tournamentpaymentid] bigint NULL, -- NULL or 0 = no payment, so no foreign key
    [draw] int NOT NULL
);

CREATE TABLE [Match] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Match] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [tableid] bigint NULL,
    [playeroneid] bigint NULL,
    [playertwoid] bigint NULL,
    [playeronefrommatchid] bigint NULL,
    [playertwofrommatchid] bigint NULL,
    [matchnumber] int NOT NULL,
    [playeroneresult] int NULL,
    [playertworesult] int NULL,
    [statusid] bigint NOT NULL,
    [playeronemissing] bit NOT NULL,
    [playertwomissing] bit NOT NULL,
    [playeronewinner] bit NOT NULL,
    [playertwowinner] bit NOT NULL,
    [target] smallint NOT NULL,
    [group] int NOT NULL,
    [draw] bit NOT NULL,
    [drawtarget] bit NOT NULL,
    [accesscode] nvarchar(50) NULL, -- NULL: most match generators leave it unset
    [teammatchid] bigint NULL,
    [disciplineid] bigint NULL,
    [startdate] datetime NULL,
    [loggeddate] datetime NULL,
    [enddate] datetime NULL,
    [tournamentgroupid] bigint NULL
);

CREATE TABLE [DoublesMatch] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_DoublesMatch] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [tableid] bigint NULL,
    [playerone1id] bigint NULL,
    [playerone2id] bigint NULL,
    [playertwo1id] bigint NULL,
    [playertwo2id] bigint NULL,
    [playeronefrommatchid] bigint NULL,
    [playertwofrommatchid] bigint NULL,
    [matchnumber] int NOT NULL,
    [playeroneresult] int NULL,
    [playertworesult] int NULL,
    [statusid] bigint NOT NULL,
    [playeronemissing] bit NOT NULL,
    [playertwomissing] bit NOT NULL,
    [playeronewinner] bit NOT NULL,
    [playertwowinner] bit NOT NULL,
    [target] smallint NOT NULL,
    [group] int NOT NULL,
    [draw] bit NOT NULL,
    [drawtarget] bit NOT NULL,
    [accesscode] nvarchar(50) NULL, -- NULL: Federal never sets it
    [teammatchid] bigint NULL,
    [disciplineid] bigint NULL,
    [startdate] datetime NULL,
    [loggeddate] datetime NULL,
    [enddate] datetime NULL,
    [tournamentgroupid] bigint NULL
);

CREATE TABLE [TeamMatch] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TeamMatch] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [tableid] bigint NULL,
    [teamlistoneid] bigint NULL,
    [teamlisttwoid] bigint NULL,
    [teamlistonefrommatchid] bigint NULL,
    [teamlisttwofrommatchid] bigint NULL,
    [matchnumber] int NOT NULL,
    [teamlistoneresult] int NULL,
    [teamlisttworesult] int NULL,
    [statusid] bigint NOT NULL,
    [teamlistonemissing] bit NOT NULL,
    [teamlisttwomissing] bit NOT NULL,
    [teamlistonewinner] bit NOT NULL,
    [teamlisttwowinner] bit NOT NULL,
    [target] smallint NOT NULL,
    [tournamentgroupid] bigint NULL,
    [group] int NOT NULL,
    [draw] bit NOT NULL,
    [drawtarget] bit NOT NULL,
    [accesscode] nvarchar(50) NULL, -- NULL: Federal never sets it
    [startdate] datetime NULL,
    [loggeddate] datetime NULL,
    [enddate] datetime NULL,
    [hallid] bigint NULL -- NULL until the team match is started
);

CREATE TABLE [Result] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Result] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [playerid] bigint NOT NULL,
    [points] int NOT NULL,
    [wins] int NOT NULL,
    [loses] int NOT NULL,
    [place] int NULL,
    [matches] int NOT NULL
);

CREATE TABLE [GroupResult] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_GroupResult] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [playerid] bigint NOT NULL,
    [wins] int NOT NULL,
    [winsframes] int NOT NULL,
    [loses] int NOT NULL,
    [losesframes] int NOT NULL,
    [place] int NOT NULL,
    [groupnumber] int NOT NULL
);

CREATE TABLE [TeamResult] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_TeamResult] PRIMARY KEY,
    [tournamentid] bigint NOT NULL,
    [teamlistid] bigint NOT NULL,
    [points] int NOT NULL,
    [wins] int NOT NULL,
    [loses] int NOT NULL,
    [place] int NULL,
    [matches] int NOT NULL,
    [winmatches] int NOT NULL,
    [loosematches] int NOT NULL,
    [winframes] int NOT NULL,
    [looseframes] int NOT NULL
);

CREATE TABLE [NationalLeague] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_NationalLeague] PRIMARY KEY,
    [bestTournaments] bigint NOT NULL,
    [method] nvarchar(128) NOT NULL,
    [countryId] bigint NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [maxTournamentPoints] int NOT NULL
);

CREATE TABLE [NationalLeagueResult] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_NationalLeagueResult] PRIMARY KEY,
    [nationalLeagueId] bigint NOT NULL,
    [playerId] bigint NOT NULL,
    [tournamentId] bigint NOT NULL,
    [value] decimal(18,4) NOT NULL,
    [rating] smallint NOT NULL
);

CREATE TABLE [BoundaryType] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_BoundaryType] PRIMARY KEY,
    [name] nvarchar(100) NULL
);

CREATE TABLE [Boundery] (
    [id] bigint IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Boundery] PRIMARY KEY,
    [from] decimal(18,4) NOT NULL,
    [to] decimal(18,4) NOT NULL,
    [value] decimal(18,4) NOT NULL,
    [boundaryId] bigint NULL,
    [nationalLeagueId] bigint NULL
);
GO

-- Foreign keys: every child-to-parent link of the mapping, except
--   * Attendance/TeamAttendance.tournamentpaymentid, which hold 0 or NULL for "no payment".
ALTER TABLE [Hall] ADD CONSTRAINT [FK_Hall_countryid] FOREIGN KEY ([countryid]) REFERENCES [Country] ([id]);
ALTER TABLE [Right] ADD CONSTRAINT [FK_Right_hallid] FOREIGN KEY ([hallid]) REFERENCES [Hall] ([id]);
ALTER TABLE [Right] ADD CONSTRAINT [FK_Right_accountid] FOREIGN KEY ([accountid]) REFERENCES [Account] ([id]);
ALTER TABLE [WebMessage] ADD CONSTRAINT [FK_WebMessage_accountid] FOREIGN KEY ([accountid]) REFERENCES [Account] ([id]);
ALTER TABLE [LanguageString] ADD CONSTRAINT [FK_LanguageString_languageid] FOREIGN KEY ([languageid]) REFERENCES [Language] ([id]);
ALTER TABLE [LanguageString] ADD CONSTRAINT [FK_LanguageString_stringcodeid] FOREIGN KEY ([stringcodeid]) REFERENCES [StringCode] ([id]);
ALTER TABLE [System] ADD CONSTRAINT [FK_System_parentsystemid] FOREIGN KEY ([parentsystemid]) REFERENCES [System] ([id]);
ALTER TABLE [Serie] ADD CONSTRAINT [FK_Serie_hallid] FOREIGN KEY ([hallid]) REFERENCES [Hall] ([id]);
ALTER TABLE [Table] ADD CONSTRAINT [FK_Table_hallid] FOREIGN KEY ([hallid]) REFERENCES [Hall] ([id]);
ALTER TABLE [Club] ADD CONSTRAINT [FK_Club_countryid] FOREIGN KEY ([countryid]) REFERENCES [Country] ([id]);
ALTER TABLE [Player] ADD CONSTRAINT [FK_Player_clubid] FOREIGN KEY ([clubid]) REFERENCES [Club] ([id]);
ALTER TABLE [Team] ADD CONSTRAINT [FK_Team_countryid] FOREIGN KEY ([countryid]) REFERENCES [Country] ([id]);
ALTER TABLE [TeamList] ADD CONSTRAINT [FK_TeamList_teamid] FOREIGN KEY ([teamid]) REFERENCES [Team] ([id]);
ALTER TABLE [TeamListMember] ADD CONSTRAINT [FK_TeamListMember_teamlistid] FOREIGN KEY ([teamlistid]) REFERENCES [TeamList] ([id]);
ALTER TABLE [TeamListMember] ADD CONSTRAINT [FK_TeamListMember_playerid] FOREIGN KEY ([playerid]) REFERENCES [Player] ([id]);
ALTER TABLE [Template] ADD CONSTRAINT [FK_Template_hallid] FOREIGN KEY ([hallid]) REFERENCES [Hall] ([id]);
ALTER TABLE [TemplatePayment] ADD CONSTRAINT [FK_TemplatePayment_templateid] FOREIGN KEY ([templateid]) REFERENCES [Template] ([id]);
ALTER TABLE [TemplatePrizeMoney] ADD CONSTRAINT [FK_TemplatePrizeMoney_templateid] FOREIGN KEY ([templateid]) REFERENCES [Template] ([id]);
ALTER TABLE [Tournament] ADD CONSTRAINT [FK_Tournament_serieid] FOREIGN KEY ([serieid]) REFERENCES [Serie] ([id]);
ALTER TABLE [Tournament] ADD CONSTRAINT [FK_Tournament_seasonid] FOREIGN KEY ([seasonid]) REFERENCES [Season] ([id]);
ALTER TABLE [Tournament] ADD CONSTRAINT [FK_Tournament_systemid] FOREIGN KEY ([systemid]) REFERENCES [System] ([id]);
ALTER TABLE [Tournament] ADD CONSTRAINT [FK_Tournament_hallid] FOREIGN KEY ([hallid]) REFERENCES [Hall] ([id]);
ALTER TABLE [Tournament] ADD CONSTRAINT [FK_Tournament_disciplineid] FOREIGN KEY ([disciplineid]) REFERENCES [Discipline] ([id]);
ALTER TABLE [TournamentPart] ADD CONSTRAINT [FK_TournamentPart_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TournamentGroup] ADD CONSTRAINT [FK_TournamentGroup_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TournamentGroup] ADD CONSTRAINT [FK_TournamentGroup_tournamentpartid] FOREIGN KEY ([tournamentpartid]) REFERENCES [TournamentPart] ([id]);
ALTER TABLE [TournamentInfo] ADD CONSTRAINT [FK_TournamentInfo_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TournamentPayment] ADD CONSTRAINT [FK_TournamentPayment_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TournamentPrizeMoney] ADD CONSTRAINT [FK_TournamentPrizeMoney_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [Attendance] ADD CONSTRAINT [FK_Attendance_playerid] FOREIGN KEY ([playerid]) REFERENCES [Player] ([id]);
ALTER TABLE [Attendance] ADD CONSTRAINT [FK_Attendance_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TeamAttendance] ADD CONSTRAINT [FK_TeamAttendance_teamlistid] FOREIGN KEY ([teamlistid]) REFERENCES [TeamList] ([id]);
ALTER TABLE [TeamAttendance] ADD CONSTRAINT [FK_TeamAttendance_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_tableid] FOREIGN KEY ([tableid]) REFERENCES [Table] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_playeroneid] FOREIGN KEY ([playeroneid]) REFERENCES [Player] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_playertwoid] FOREIGN KEY ([playertwoid]) REFERENCES [Player] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_playeronefrommatchid] FOREIGN KEY ([playeronefrommatchid]) REFERENCES [Match] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_playertwofrommatchid] FOREIGN KEY ([playertwofrommatchid]) REFERENCES [Match] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_statusid] FOREIGN KEY ([statusid]) REFERENCES [Status] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_teammatchid] FOREIGN KEY ([teammatchid]) REFERENCES [TeamMatch] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_disciplineid] FOREIGN KEY ([disciplineid]) REFERENCES [Discipline] ([id]);
ALTER TABLE [Match] ADD CONSTRAINT [FK_Match_tournamentgroupid] FOREIGN KEY ([tournamentgroupid]) REFERENCES [TournamentGroup] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_tableid] FOREIGN KEY ([tableid]) REFERENCES [Table] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_playerone1id] FOREIGN KEY ([playerone1id]) REFERENCES [Player] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_playerone2id] FOREIGN KEY ([playerone2id]) REFERENCES [Player] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_playertwo1id] FOREIGN KEY ([playertwo1id]) REFERENCES [Player] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_playertwo2id] FOREIGN KEY ([playertwo2id]) REFERENCES [Player] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_statusid] FOREIGN KEY ([statusid]) REFERENCES [Status] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_disciplineid] FOREIGN KEY ([disciplineid]) REFERENCES [Discipline] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_tournamentgroupid] FOREIGN KEY ([tournamentgroupid]) REFERENCES [TournamentGroup] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_teammatchid] FOREIGN KEY ([teammatchid]) REFERENCES [TeamMatch] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_playeronefrommatchid] FOREIGN KEY ([playeronefrommatchid]) REFERENCES [Match] ([id]);
ALTER TABLE [DoublesMatch] ADD CONSTRAINT [FK_DoublesMatch_playertwofrommatchid] FOREIGN KEY ([playertwofrommatchid]) REFERENCES [Match] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_tableid] FOREIGN KEY ([tableid]) REFERENCES [Table] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_teamlistoneid] FOREIGN KEY ([teamlistoneid]) REFERENCES [TeamList] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_teamlisttwoid] FOREIGN KEY ([teamlisttwoid]) REFERENCES [TeamList] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_teamlistonefrommatchid] FOREIGN KEY ([teamlistonefrommatchid]) REFERENCES [TeamMatch] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_teamlisttwofrommatchid] FOREIGN KEY ([teamlisttwofrommatchid]) REFERENCES [TeamMatch] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_statusid] FOREIGN KEY ([statusid]) REFERENCES [Status] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_tournamentgroupid] FOREIGN KEY ([tournamentgroupid]) REFERENCES [TournamentGroup] ([id]);
ALTER TABLE [TeamMatch] ADD CONSTRAINT [FK_TeamMatch_hallid] FOREIGN KEY ([hallid]) REFERENCES [Hall] ([id]);
ALTER TABLE [Result] ADD CONSTRAINT [FK_Result_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [Result] ADD CONSTRAINT [FK_Result_playerid] FOREIGN KEY ([playerid]) REFERENCES [Player] ([id]);
ALTER TABLE [GroupResult] ADD CONSTRAINT [FK_GroupResult_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [GroupResult] ADD CONSTRAINT [FK_GroupResult_playerid] FOREIGN KEY ([playerid]) REFERENCES [Player] ([id]);
ALTER TABLE [TeamResult] ADD CONSTRAINT [FK_TeamResult_tournamentid] FOREIGN KEY ([tournamentid]) REFERENCES [Tournament] ([id]);
ALTER TABLE [TeamResult] ADD CONSTRAINT [FK_TeamResult_teamlistid] FOREIGN KEY ([teamlistid]) REFERENCES [TeamList] ([id]);
ALTER TABLE [NationalLeague] ADD CONSTRAINT [FK_NationalLeague_countryId] FOREIGN KEY ([countryId]) REFERENCES [Country] ([id]);
ALTER TABLE [NationalLeagueResult] ADD CONSTRAINT [FK_NationalLeagueResult_nationalLeagueId] FOREIGN KEY ([nationalLeagueId]) REFERENCES [NationalLeague] ([id]);
ALTER TABLE [NationalLeagueResult] ADD CONSTRAINT [FK_NationalLeagueResult_playerId] FOREIGN KEY ([playerId]) REFERENCES [Player] ([id]);
ALTER TABLE [NationalLeagueResult] ADD CONSTRAINT [FK_NationalLeagueResult_tournamentId] FOREIGN KEY ([tournamentId]) REFERENCES [Tournament] ([id]);
ALTER TABLE [Boundery] ADD CONSTRAINT [FK_Boundery_boundaryId] FOREIGN KEY ([boundaryId]) REFERENCES [BoundaryType] ([id]);
ALTER TABLE [Boundery] ADD CONSTRAINT [FK_Boundery_nationalLeagueId] FOREIGN KEY ([nationalLeagueId]) REFERENCES [NationalLeague] ([id]);
GO

-- Rows the program needs before anything can be entered.

-- Match states, looked up by code with Single(): W waiting, P playing on a table, D done.
INSERT INTO [Status] ([id], [code], [name]) VALUES
    (1, N'W', N'Waiting'),
    (2, N'P', N'Playing'),
    (3, N'D', N'Done');

INSERT INTO [Country] ([code], [description]) VALUES (N'CZ', N'Czech Republic');

-- The working hall, and the hall Trash with one serie: deleting a tournament moves it there
-- (MainWindow). An empty currency shows the program's default one.
INSERT INTO [Hall] ([countryid], [name], [nationalleagueallowed], [showonweb], [currency])
SELECT [id], N'Main hall', 0, 0, N'' FROM [Country] WHERE [code] = N'CZ';
INSERT INTO [Hall] ([countryid], [name], [nationalleagueallowed], [showonweb], [currency])
SELECT [id], N'Trash', 0, 0, N'' FROM [Country] WHERE [code] = N'CZ';
INSERT INTO [Serie] ([name], [besttournaments], [hallid], [countunfinished])
SELECT N'Trash', NULL, [id], 0 FROM [Hall] WHERE [name] = N'Trash';

-- The administrator. The password is stored as LoginForm computes it: the MD5 of the UTF-8
-- bytes in lowercase hex, here of 'admin'. The Right lets the account log in to the hall.
INSERT INTO [Account] ([login], [name], [surname], [password], [isadmin])
VALUES (N'admin', N'Administrator', N'', N'21232f297a57a5a743894a0e4a801fc3', 1);
INSERT INTO [Right] ([hallid], [accountid])
SELECT h.[id], a.[id] FROM [Hall] h, [Account] a WHERE h.[name] = N'Main hall' AND a.[login] = N'admin';

-- The default language of the login window (App reads EN when the registry has none).
INSERT INTO [Language] ([code], [description]) VALUES (N'EN', N'English');

-- The program's default texts, one row for every string code it uses; the language import
-- (Languages tab) adds their translations. Session.GetString shows the translation of the
-- chosen language and this text where there is none. string.Format fills {0}, {1} and {2}; a
-- literal \n in the version texts becomes a line break.
INSERT INTO [StringCode] ([code], [defaultstring]) VALUES
    (N'ST0000001', N'Final'),
    (N'ST0000002', N'Semifinal'),
    (N'ST0000003', N'Quarterfinal'),
    (N'ST0000004', N'Last 16'),
    (N'ST0000005', N'Last 16'),
    (N'ST0000006', N'Last 32'),
    (N'ST0000007', N'Last 64'),
    (N'ST0000008', N'Last 128'),
    (N'ST0000009', N'The tournament was not found or is not closed yet.'),
    (N'ST0000010', N'The serie has no results in this season.'),
    (N'ST0000012', N'Version {0} can no longer be used: version {1} is required.\nPlease install the newest version, {2}.'),
    (N'ST0000013', N'You are using version {0}.\nA newer version, {2}, is available.'),
    (N'ST0000014', N'Points'),
    (N'ST0000015', N'Losses'),
    (N'ST0000016', N'Wins'),
    (N'ST0000017', N'Matches'),
    (N'ST0000018', N'Frames lost'),
    (N'ST0000019', N'Frames won'),
    (N'ST0000020', N'Games lost'),
    (N'ST0000021', N'Games won'),
    (N'ST0000022', N'Losses'),
    (N'ST0000023', N'Wins'),
    (N'ST0000024', N'Matches'),
    (N'ST0000025', N'Table'),
    (N'ST0000026', N'Version check'),
    (N'ST0000027', N'Login failed'),
    (N'ST0000028', N'Wrong login or password.'),
    (N'ST0000029', N'Login'),
    (N'ST0000030', N'Login:'),
    (N'ST0000031', N'Password:'),
    (N'ST0000032', N'Login'),
    (N'ST0000033', N'Cancel'),
    (N'ST0000034', N'Advance to the KO'),
    (N'ST0000037', N'The language sheet was imported.'),
    (N'ST0000038', N'The language sheet could not be imported'),
    (N'ST0000039', N'Tournaments'),
    (N'ST0000055', N'Serie'),
    (N'ST0000056', N'Season'),
    (N'ST0000057', N'Tournament'),
    (N'ST0000058', N'Surname'),
    (N'ST0000059', N'Name'),
    (N'ST0000060', N'Club'),
    (N'ST0000061', N'Name'),
    (N'ST0000062', N'User'),
    (N'ST0000063', N'Edit table'),
    (N'ST0000064', N'New table'),
    (N'ST0000065', N'Edit serie'),
    (N'ST0000066', N'New serie'),
    (N'ST0000067', N'Edit season'),
    (N'ST0000068', N'New season'),
    (N'ST0000069', N'Edit player'),
    (N'ST0000070', N'New player'),
    (N'ST0000071', N'Opening the tournament'),
    (N'ST0000074', N'Player'),
    (N'ST0000097', N'Do you really want to delete the selected tournament?'),
    (N'ST0000101', N'Configuration'),
    (N'ST0000102', N'Configure'),
    (N'ST0000103', N'Number of groups'),
    (N'ST0000111', N'players'),
    (N'ST0000113', N'Choose a system.'),
    (N'ST0000116', N'Race to'),
    (N'ST0000119', N'Result'),
    (N'ST0000120', N'Language'),
    (N'ST0000123', N'Choose a hall.'),
    (N'ST0000124', N'{0}: each player may be chosen only once.'),
    (N'ST0000125', N'Match'),
    (N'ST0000127', N'Free the table'),
    (N'ST0000128', N'Revert the result'),
    (N'ST0000129', N'Wrong password.'),
    (N'ST0000130', N'This team match is finished. Do you want to open it again?'),
    (N'ST0000144', N'(free)'),
    (N'ST0000154', N'Enter the number of players in a group: a whole number, at least 2.'),
    (N'ST0000155', N'Enter a whole number: at least 1 player to advance, a race of 0 or more.'),
    (N'ST0000156', N'Replace the parts in the list with a part for each day (or half day)?'),
    (N'ST0000157', N'Day'),
    (N'ST0000158', N'morning'),
    (N'ST0000159', N'afternoon'),
    (N'ST0000167', N'Choose a country.'),
    (N'ST0000168', N'Enter the name of the club.'),
    (N'ST0000169', N'This club already exists.'),
    (N'ST0000170', N'Enter the first name.'),
    (N'ST0000171', N'Enter the surname.'),
    (N'ST0000172', N'Choose a club.'),
    (N'ST0000173', N'Select at least one player.'),
    (N'ST0000174', N'Select exactly {0} players.'),
    (N'ST0000176', N'Enter a name.'),
    (N'ST0000185', N'New team'),
    (N'ST0000188', N'Edit template'),
    (N'ST0000189', N'Edit team'),
    (N'ST0000190', N'Delete tournament'),
    (N'ST0000191', N'Select a tournament first.'),
    (N'ST0000199', N'Yes'),
    (N'ST0000200', N'No'),
    (N'ST0000201', N'Check'),
    (N'ST0000202', N'There are no entry fees. Save anyway?'),
    (N'ST0000203', N'There is no prize money. Save anyway?'),
    (N'ST0000207', N'Enter the amount as a whole number.'),
    (N'ST0000212', N'Place'),
    (N'ST0000213', N'Enter the value as a number.'),
    (N'ST0000214', N'Enter the place as a whole number.'),
    (N'ST0000220', N'No template'),
    (N'ST0000221', N'Choose a season.'),
    (N'ST0000222', N'Choose a serie.'),
    (N'ST0000223', N'Choose a discipline.'),
    (N'ST0000224', N'The tournament was not started: its settings were not confirmed.'),
    (N'ST0000225', N'List'),
    (N'ST0000226', N'Results'),
    (N'ST0000227', N'Info'),
    (N'ST0000228', N'KO'),
    (N'ST0000229', N'F'),
    (N'ST0000230', N'SF'),
    (N'ST0000231', N'QF'),
    (N'ST0000232', N'L16'),
    (N'ST0000233', N'L32'),
    (N'ST0000234', N'L64'),
    (N'ST0000235', N'L128'),
    (N'ST0000236', N'Double KO'),
    (N'ST0000237', N'Round 1'),
    (N'ST0000238', N'Table'),
    (N'ST0000239', N'The KO system of the tournament could not be created.'),
    (N'ST0000240', N'Group'),
    (N'ST0000241', N'Team results'),
    (N'ST0000242', N'Number of groups'),
    (N'ST0000243', N'Enter the number of groups:'),
    (N'ST0000244', N'The tournament was not started: no number of groups was entered.'),
    (N'ST0000245', N'R{0}'),
    (N'ST0000246', N'Entry fees and prize money'),
    (N'ST0000247', N'Entry fees in total'),
    (N'ST0000248', N'No prize money; entry fees in total'),
    (N'ST0000249', N'Settings'),
    (N'ST0000250', N'Save'),
    (N'ST0000251', N'Undo the draw'),
    (N'ST0000252', N'Print groups'),
    (N'ST0000253', N'National league'),
    (N'ST0000254', N'Remove results'),
    (N'ST0000255', N'Parts'),
    (N'ST0000256', N'Start a part:'),
    (N'ST0000257', N'Add a group to a part:'),
    (N'ST0000258', N'Advance to the KO:'),
    (N'ST0000259', N'Go'),
    (N'ST0000260', N'Undo the draw? All matches and results of the tournament are deleted.'),
    (N'ST0000261', N'The changes could not be saved'),
    (N'ST0000262', N'The changes were saved.'),
    (N'ST0000263', N'Print'),
    (N'ST0000264', N'The KO has started: no more parts or groups can be added.'),
    (N'ST0000265', N'The players have already advanced to the KO.'),
    (N'ST0000266', N'Not every group match has been played yet.'),
    (N'ST0000267', N'The results were sent to the national league.'),
    (N'ST0000268', N'The national league could not be updated.'),
    (N'ST0000269', N'The results were removed from the national league.'),
    (N'ST0000270', N'The group still has matches to play; it can be printed when they are finished.'),
    (N'ST0000271', N'Ratio'),
    (N'ST0000272', N'This result cannot be reverted, because later matches already depend on it.'),
    (N'ST0000274', N'Bye'),
    (N'ST0000275', N'race to'),
    (N'ST0000316', N'Player 1'),
    (N'ST0000317', N'Player 2'),
    (N'ST0000346', N'Add at least one player to the team.'),
    (N'ST0000347', N'Choose the country of the team.'),
    (N'ST0000353', N'Match'),
    (N'ST0000354', N'Frame'),
    (N'ST0000355', N'Signature'),
    (N'ST0000356', N'Matches'),
    (N'ST0000357', N'Wins'),
    (N'ST0000358', N'Losses'),
    (N'ST0000359', N'Ratio'),
    (N'ST0000360', N'Points'),
    (N'ST0000361', N'Lowest points'),
    (N'ST0000362', N'Points per match'),
    (N'ST0000363', N'Points per tournament'),
    (N'ST0000365', N'standings as of'),
    (N'ST0000420', N'Start'),
    (N'ST0000421', N'Players'),
    (N'ST0000440', N'Change player'),
    (N'ST0000441', N'There are no matches to print.'),
    (N'ST0000500', N'Add'),
    (N'ST0000501', N'Remove'),
    (N'ST0000502', N'Draw'),
    (N'ST0000503', N'Draw by standings'),
    (N'ST0000504', N'Edit tournament'),
    (N'ST0000505', N'Choose an entry fee. A tournament without entry fees takes no entrants; add one with Edit tournament.'),
    (N'ST0000506', N'No system size takes {0} entrants.'),
    (N'ST0000507', N'Choose the dates.');

-- The team systems look up the disciplines named 8, 9 and 10.
INSERT INTO [Discipline] ([name], [description], [translationstring]) VALUES
    (N'8', N'8-ball', N''),
    (N'9', N'9-ball', N''),
    (N'10', N'10-ball', N'');

-- Tournament systems: one row per class in src/Handlers/TournamentSystems, classname the full
-- type name that the program creates with Activator. The tournament dialog offers the
-- selectable rows. The children are not selectable:
--   * Table and KO: TableProperties lists its children; minplayers and maxplayers are the
--     range of players who advance to the KO.
--   * Double KO has no class of its own: at start the tournament window offers its children
--     through SystemSelection; minplayers and maxplayers are the registered players the
--     bracket takes (more than half of it, so that no first-round match is two byes; 32/16
--     and 128/64 at least three quarters, as a draw match closed as a bye hands its player on
--     to no later match).
INSERT INTO [System] ([name], [code], [classname], [minplayers], [maxplayers], [parentsystemid], [selectable], [translationstring]) VALUES
    (N'Round robin', N'RR', N'PoolTournament2.Handlers.TournamentSystems.RoundRobin', NULL, NULL, NULL, 1, N''),
    (N'Table and KO', N'TKO', N'PoolTournament2.Handlers.TournamentSystems.TableAndKo', NULL, NULL, NULL, 1, N''),
    (N'Double KO', N'DKO', N'', NULL, NULL, NULL, 1, N''),
    (N'Big tournament', N'BIG', N'PoolTournament2.Handlers.TournamentSystems.BigTournament', NULL, NULL, NULL, 1, N''),
    (N'Federal', N'FED', N'PoolTournament2.Handlers.TournamentSystems.Federal', NULL, NULL, NULL, 1, N''),
    (N'Team table Altenex', N'ALTENEX', N'PoolTournament2.Handlers.TournamentSystems.TeamTableAltenex', NULL, NULL, NULL, 1, N'');
INSERT INTO [System] ([name], [code], [classname], [minplayers], [maxplayers], [parentsystemid], [selectable], [translationstring])
SELECT c.[name], c.[code], c.[classname], c.[minplayers], c.[maxplayers], p.[id], 0, N''
FROM (VALUES
    (N'TKO', N'Table and KO 16', N'TKO16', N'PoolTournament2.Handlers.TournamentSystems.TableAndKo16', 9, 16),
    (N'TKO', N'Table and KO 32', N'TKO32', N'PoolTournament2.Handlers.TournamentSystems.TableAndKo32', 17, 32),
    (N'DKO', N'Double KO 16/4', N'DKO16_4', N'PoolTournament2.Handlers.TournamentSystems.Dko16_4', 9, 16),
    (N'DKO', N'Double KO 32/4', N'DKO32_4', N'PoolTournament2.Handlers.TournamentSystems.Dko32_4', 17, 32),
    (N'DKO', N'Double KO 32/8', N'DKO32_8', N'PoolTournament2.Handlers.TournamentSystems.Dko32_8', 17, 32),
    (N'DKO', N'Double KO 32/16', N'DKO32_16', N'PoolTournament2.Handlers.TournamentSystems.Dko32_16', 24, 32),
    (N'DKO', N'Double KO 64/8', N'DKO64_8', N'PoolTournament2.Handlers.TournamentSystems.Dko64_8', 33, 64),
    (N'DKO', N'Double KO 64/16', N'DKO64_16', N'PoolTournament2.Handlers.TournamentSystems.Dko64_16', 33, 64),
    (N'DKO', N'Double KO 128/32', N'DKO128_32', N'PoolTournament2.Handlers.TournamentSystems.Dko128_32', 65, 128),
    (N'DKO', N'Double KO 128/64', N'DKO128_64', N'PoolTournament2.Handlers.TournamentSystems.Dko128_64', 96, 128),
    (N'DKO', N'Double KO 192/32', N'DKO192_32', N'PoolTournament2.Handlers.TournamentSystems.Dko192_32', 129, 192),
    (N'DKO', N'Double KO 192/64', N'DKO192_64', N'PoolTournament2.Handlers.TournamentSystems.Dko192_64', 129, 192),
    (N'DKO', N'2 x Double KO 64 + KO 16', N'DKO2X64_16', N'PoolTournament2.Handlers.TournamentSystems.TwoDkoOneSko64_16', 65, 128)
) AS c ([parent], [name], [code], [classname], [minplayers], [maxplayers])
JOIN [System] p ON p.[code] = c.[parent];
GO

-- National league export: the stored procedure that NationalLeague.method names.
-- Its name is NationalLeagueExport, so a league row holds method = N'NationalLeagueExport';
-- its hall needs nationalleagueallowed = 1 for the export box to appear, e.g.
--   INSERT INTO [NationalLeague] ([bestTournaments], [method], [countryId], [name], [maxTournamentPoints])
--   SELECT 8, N'NationalLeagueExport', [id], N'National league', 100 FROM [Country] WHERE [code] = N'CZ';
-- BaseTournamentSystem.Events.cs calls it through CallProcedure, every value as a string:
--   @type = 'WriteResult', @tournamentId, @nationalLeagueId: the tournament must be closed; its
--     Result rows become NationalLeagueResult rows of the league, replacing the ones it had:
--       value  = points * maxTournamentPoints / the best points of the tournament, so the
--                winner gets maxTournamentPoints (0 when nobody scored);
--       rating = the place in the tournament (0 when there is none).
--   @type = 'RemoveTournament', @tournamentId (no league is passed): deletes the tournament's
--     NationalLeagueResult rows, only those of @nationalLeagueId when one is given.
-- bestTournaments is not used here: it says how many tournaments count in the league standing.
CREATE PROCEDURE [NationalLeagueExport]
    @type nvarchar(50),
    @tournamentId bigint,
    @nationalLeagueId bigint = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET XACT_ABORT ON;

    IF @type = N'WriteResult'
    BEGIN
        DECLARE @maxTournamentPoints int;
        DECLARE @bestPoints int;

        SELECT @maxTournamentPoints = [maxTournamentPoints] FROM [NationalLeague] WHERE [id] = @nationalLeagueId;
        IF @maxTournamentPoints IS NULL
        BEGIN
            RAISERROR(N'The national league does not exist.', 16, 1);
            RETURN;
        END
        IF NOT EXISTS (SELECT 1 FROM [Tournament] WHERE [id] = @tournamentId AND [closed] = 1)
        BEGIN
            RAISERROR(N'The tournament does not exist or is not closed.', 16, 1);
            RETURN;
        END

        SELECT @bestPoints = MAX([points]) FROM [Result] WHERE [tournamentid] = @tournamentId;

        BEGIN TRANSACTION;

        DELETE FROM [NationalLeagueResult]
        WHERE [tournamentId] = @tournamentId AND [nationalLeagueId] = @nationalLeagueId;

        INSERT INTO [NationalLeagueResult] ([nationalLeagueId], [playerId], [tournamentId], [value], [rating])
        SELECT @nationalLeagueId, [playerid], [tournamentid],
            CASE WHEN @bestPoints > 0 THEN CAST([points] AS decimal(18,4)) * @maxTournamentPoints / @bestPoints ELSE 0 END,
            ISNULL([place], 0)
        FROM [Result]
        WHERE [tournamentid] = @tournamentId;

        COMMIT TRANSACTION;
    END
    ELSE IF @type = N'RemoveTournament'
    BEGIN
        DELETE FROM [NationalLeagueResult]
        WHERE [tournamentId] = @tournamentId
            AND (@nationalLeagueId IS NULL OR [nationalLeagueId] = @nationalLeagueId);
    END
    ELSE
    BEGIN
        RAISERROR(N'@type must be WriteResult or RemoveTournament.', 16, 1);
    END
END
GO
