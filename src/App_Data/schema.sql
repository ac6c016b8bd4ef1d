-- Tables and views of the member site (SQLite). Amounts are DOUBLE: a value that is not a number is refused.

CREATE TABLE SystemCompany (
    CoNo TEXT PRIMARY KEY,
    coName TEXT NOT NULL
);

CREATE TABLE SystemUsers (
    SysId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId TEXT NOT NULL,
    username TEXT,
    CoNo TEXT NOT NULL,
    IpAddress TEXT,
    homeaddress TEXT,
    Province TEXT,
    unpass TEXT NOT NULL,              -- ClsEncrypt.EncryptToNum(UserId + password, "01234567", "1")
    class_id INTEGER DEFAULT 0,
    AdminId TEXT,
    loginDate TEXT,
    xyndDate TEXT,
    endDate TEXT,
    xynd DOUBLE DEFAULT 0,             -- credit; the balance is xynd - xyndyy
    xyndyy DOUBLE DEFAULT 0,
    UserLevel INTEGER DEFAULT 0,
    D3xynd DOUBLE DEFAULT 0,
    D3UserLevel INTEGER DEFAULT 0,
    P3xynd DOUBLE DEFAULT 0,
    P3UserLevel INTEGER DEFAULT 0,
    TmsysUser INTEGER DEFAULT 0,
    D3sysUser INTEGER DEFAULT 0,
    P3sysUser INTEGER DEFAULT 0,
    UserTel TEXT,
    MoneyPwd TEXT NOT NULL DEFAULT '', -- empty until the member sets it
    UNIQUE (CoNo, UserId)
);

-- deposit methods of a company
CREATE TABLE T_MoneyCardCo (
    sysid INTEGER PRIMARY KEY AUTOINCREMENT,
    CoNo TEXT NOT NULL,
    CardTypeID INTEGER NOT NULL,
    CardTypeName TEXT,
    CardID TEXT NOT NULL,
    CardUrl TEXT DEFAULT '',
    CardName TEXT,
    CardImage TEXT,
    CardRemark TEXT,
    CardMemo TEXT DEFAULT '',
    CardFee DOUBLE DEFAULT 0,
    CardTimeLong TEXT,
    CardMonyeMin DOUBLE,
    CardMonyeMax DOUBLE,
    CardUnit TEXT
);

-- banks a member can withdraw to
CREATE TABLE T_MoneyBankCo (
    sysid INTEGER PRIMARY KEY AUTOINCREMENT,
    CoNo TEXT NOT NULL,
    BankID TEXT NOT NULL,
    BankName TEXT
);

-- a member's bank account
CREATE TABLE t_money_user_info (
    SysId INTEGER PRIMARY KEY AUTOINCREMENT,
    CoNo TEXT NOT NULL,
    Userid TEXT NOT NULL,
    BankID TEXT,
    BankName TEXT,
    BankUserId TEXT,
    BankUserCaption TEXT,
    BankUserTel TEXT,
    IpAddress TEXT,
    ManageId TEXT,
    ManageName TEXT,
    ManageDate TEXT
);

-- deposit (OutIn 0) and withdrawal (OutIn 1, amount negative) requests; ActionOver 0 waiting, 1 approved, 2 refused
CREATE TABLE T_MoneyOutInSq (
    sysid INTEGER PRIMARY KEY AUTOINCREMENT,
    ActionId TEXT NOT NULL,
    BankID TEXT,
    BankName TEXT,
    CoNo TEXT NOT NULL,
    ManageName TEXT,
    ManageDate TEXT,
    IpAddress TEXT,
    OutIn INTEGER NOT NULL,
    ActionMoney DOUBLE NOT NULL CHECK (typeof(ActionMoney) = 'real'),
    ActionMemo TEXT,
    Userid TEXT NOT NULL,
    ActionOver INTEGER NOT NULL DEFAULT 0,
    ActionDate TEXT NOT NULL,
    BankUserCaption TEXT,
    BankUserId TEXT,
    BankUserTel TEXT,
    UserVisible INTEGER NOT NULL DEFAULT 0
);

-- draws of each game (ChipType 0 TM, 1 D3, 2 P3); the newest is the current one.
-- WinState 1: not yet drawn; betting is open while WinState is 1 and EndDate (company time) is ahead.
CREATE TABLE tmwinend (
    sysid INTEGER PRIMARY KEY AUTOINCREMENT,
    CoNo TEXT NOT NULL,
    ChipType INTEGER NOT NULL,
    tmDateNo INTEGER NOT NULL,
    tmwinname TEXT,
    TmDate TEXT NOT NULL,
    WinState INTEGER NOT NULL DEFAULT 1,
    EndDate TEXT NOT NULL
);

-- wagers; ManageOver 1 once settled
CREATE TABLE tmWin (
    sysid INTEGER PRIMARY KEY AUTOINCREMENT,
    CoNo TEXT NOT NULL,
    UserId TEXT NOT NULL,
    username TEXT,
    ChipType INTEGER NOT NULL,
    tmDateNo INTEGER NOT NULL,
    tmSysNo INTEGER,
    TmClassId INTEGER,
    TmClassName TEXT,
    TmTypeId INTEGER,
    TmTypeName TEXT,
    tmno TEXT,
    TmNoMemo TEXT,
    tmnouser INTEGER DEFAULT 0,
    tmje DOUBLE NOT NULL CHECK (typeof(tmje) = 'real'),
    TmTypePl DOUBLE NOT NULL,
    TmTypeFs DOUBLE DEFAULT 0,
    tmfsje DOUBLE DEFAULT 0,
    tmwin INTEGER DEFAULT 0,
    tmjesum DOUBLE DEFAULT 0,
    tmwinje DOUBLE DEFAULT 0,
    userDate TEXT NOT NULL,
    ManageId TEXT,
    ManageDate TEXT,
    ManageOver INTEGER NOT NULL DEFAULT 0,
    ManageDelete INTEGER NOT NULL DEFAULT 0
);

-- unsettled wagers of each game
CREATE VIEW v_tmWin_small AS SELECT * FROM tmWin WHERE ChipType = 0 AND ManageOver = 0;
CREATE VIEW v_d3Win_small AS SELECT * FROM tmWin WHERE ChipType = 1 AND ManageOver = 0;
CREATE VIEW v_p3Win_small AS SELECT * FROM tmWin WHERE ChipType = 2 AND ManageOver = 0;

-- settled wagers with their draw
CREATE VIEW V_ZhWinManage AS
SELECT w.*, d.tmwinname, d.TmDate
FROM tmWin w JOIN tmwinend d ON d.CoNo = w.CoNo AND d.ChipType = w.ChipType AND d.tmDateNo = w.tmDateNo
WHERE w.ManageOver = 1 AND w.ManageDelete = 0;

-- one row per member and settled draw: the sums of that draw's V_ZhWinManage rows
CREATE VIEW V_ZhWinManageSum_User AS
SELECT CoNo, UserId, username, ChipType, tmDateNo, tmwinname, TmDate, max(ManageId) AS Adminname,
       sum(tmje) AS tmje, sum(tmwinje) AS tmwinje, sum(tmjesum) AS tmjesum, sum(tmfsje) AS tmfsje
FROM V_ZhWinManage
GROUP BY CoNo, UserId, ChipType, tmDateNo;
