-- Sample data for a try-out: company 001, member demo with password demo123 (money password empty).
-- The TM draw is open for betting; D3 and P3 are drawn. To see the history, close TM:
--   sqlite3 src/App_Data/money.db "UPDATE tmwinend SET WinState = 0"

INSERT INTO SystemCompany (CoNo, coName) VALUES ('001', '示范彩票公司');

INSERT INTO SystemUsers (UserId, username, CoNo, unpass, xynd, xyndyy, UserTel)
VALUES ('demo', '示范会员', '001', '228033020230015163021079159050059132086219041016', 5000, 1200, '13800000000');

INSERT INTO T_MoneyCardCo (CoNo, CardTypeID, CardTypeName, CardID, CardUrl, CardName, CardImage, CardRemark, CardMemo, CardFee, CardTimeLong, CardMonyeMin, CardMonyeMax, CardUnit) VALUES
('001', 1, '网上银行', 'ICBC', 'WebMoneyManInOk.aspx', '工商银行网银', 'icbc.gif', '工商银行网上转账', '', 0, '即时', 100, 50000, '￥'),
('001', 1, '网上银行', 'CCB', 'WebMoneyManInOk.aspx', '建设银行网银', 'ccb.gif', '建设银行网上转账', '请注明会员帐号', 0.5, '即时', 100, 50000, '￥'),
('001', 2, '点卡', 'CARD', 'WebMoneyManInOk.aspx', '充值点卡', 'card.gif', '充值点卡', '', 2, '10分钟', 50, 1000, '￥');

INSERT INTO T_MoneyBankCo (CoNo, BankID, BankName) VALUES
('001', 'ICBC', '中国工商银行'),
('001', 'CCB', '中国建设银行');

INSERT INTO tmwinend (CoNo, ChipType, tmDateNo, tmwinname, TmDate, WinState, EndDate) VALUES
('001', 0, 2026144, '2026144', '2026-12-12 21:30:00', 0, '2026-12-12 21:25:00'),
('001', 0, 2026145, '2026145', '2099-12-31 21:30:00', 1, '2099-12-31 21:25:00'),
('001', 1, 2026340, '2026340', '2026-12-13 20:30:00', 0, '2026-12-13 20:00:00'),
('001', 2, 2026340, '2026340', '2026-12-13 20:30:00', 0, '2026-12-13 20:00:00');

INSERT INTO tmWin (CoNo, UserId, username, ChipType, tmDateNo, tmSysNo, TmClassId, TmClassName, TmTypeId, TmTypeName, tmno, TmNoMemo, tmnouser, tmje, TmTypePl, TmTypeFs, tmfsje, tmwin, tmjesum, tmwinje, userDate, ManageOver) VALUES
('001', 'demo', '示范会员', 0, 2026145, 5, 1, '特码', 1, '特码', '08', '特码 08', 0, 100, 41.5, 0, 0, 0, 100, 0, '2026-12-14 10:01:00', 0),
('001', 'demo', '示范会员', 0, 2026145, 6, 2, '单双', 2, '单双', '单', '单', 2, 50, 1.95, 0, 0, 0, 50, 0, '2026-12-14 10:02:00', 0),
('001', 'demo', '示范会员', 0, 2026144, 1, 1, '特码', 1, '特码', '12', '特码 12', 0, 100, 41.5, 0.01, 1, 1, 99, 4051, '2026-12-12 10:00:00', 1),
('001', 'demo', '示范会员', 0, 2026144, 2, 2, '单双', 2, '单双', '双', '双', 0, 200, 1.95, 0.01, 2, 0, 198, -198, '2026-12-12 10:05:00', 1),
('001', 'demo', '示范会员', 1, 2026340, 3, 3, '直选', 3, '直选', '123', '直选 123', 1, 10, 900, 0, 0, 0, 10, -10, '2026-12-13 12:00:00', 1),
('001', 'demo', '示范会员', 2, 2026340, 4, 3, '直选', 3, '直选', '456', '直选 456', 0, 20, 900, 0, 0, 0, 20, -20, '2026-12-13 12:00:00', 1);
