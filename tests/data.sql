-- The tests' own rows (on top of schema.sql). Every member's sign-in password is "secret".
-- Company A: TM open for betting, D3 not drawn but closed for betting, no P3 draw. Company B: every game drawn.
INSERT INTO SystemCompany (CoNo, coName) VALUES ('A', '甲公司'), ('B', '乙公司');

INSERT INTO SystemUsers (CoNo, UserId, unpass, MoneyPwd, xynd, xyndyy, UserTel) VALUES
('A', 'dep', '030191180111009102017045076163014252107176110081', '', 1000, 250, '13900000001'),
('A', 'out', '234047155112203043205018083073033138237126161097', '097096111142111054076015096147245126036012088148', 1000, 0, ''),
('A', 'pw', '201036255062234194181188248077149239039251115047', '', 0, 0, ''),
('A', 'pw2', '048178110220005171251007140043147032068182124236', '154114080012166165221161067057043200098014162204', 0, 0, ''),
('A', 'bank', '174247114177194206227204136075044034248167008122', '', 0, 0, ''),
('A', 'rec', '131206220045159236211217025173164195188074250087', '', 0, 0, ''),
('A', 'wager', '236164099135019202018193065079107020192036120167', '', 0, 0, ''),
('B', 'hist', '185051050134184118046004136216036254143190227201', '', 0, 0, '');

INSERT INTO T_MoneyCardCo (CoNo, CardTypeID, CardTypeName, CardID, CardUrl, CardName, CardImage, CardRemark) VALUES
('A', 1, '网上银行', 'ICBC', 'WebMoneyManInOk.aspx', '工商银行网银', 'icbc.gif', '工商银行转账'),
('A', 2, '点卡', 'CARD', 'WebMoneyManInOk.aspx', '充值点卡', 'card.gif', '点卡充值'),
('B', 1, '网上银行', 'BOC', 'WebMoneyManInOk.aspx', '中国银行网银', 'boc.gif', '中国银行转账');

INSERT INTO T_MoneyBankCo (CoNo, BankID, BankName) VALUES ('A', 'ICBC', '中国工商银行'), ('A', 'CCB', '中国建设银行');

INSERT INTO T_MoneyOutInSq (ActionId, CoNo, Userid, OutIn, ActionMoney, ActionDate, ActionOver) VALUES
('R1', 'A', 'rec', 0, 20.25, '2026-11-01 09:00:00', 1),
('R2', 'A', 'rec', 1, -50.5, '2026-11-30 23:00:00', 0),
('R3', 'A', 'rec', 0, 300, '2026-10-31 23:59:59', 0),
('R4', 'A', 'rec', 0, 400, '2026-12-01 00:00:00', 0),
('R5', 'A', 'dep', 0, 600, '2026-11-15 12:00:00', 0);

INSERT INTO tmwinend (CoNo, ChipType, tmDateNo, tmwinname, TmDate, WinState, EndDate) VALUES
('A', 0, 99, '99', '2026-12-13 21:30:00', 0, '2026-12-13 21:00:00'),
('A', 0, 100, '100', '2099-01-01 21:30:00', 1, '2099-01-01 21:00:00'),
('A', 1, 200, '200', '2000-01-01 21:30:00', 1, '2000-01-01 21:00:00'),
('B', 0, 90, '90', '2026-11-03 21:30:00', 0, '2026-11-03 21:00:00'),
('B', 1, 91, '91', '2026-11-04 21:30:00', 0, '2026-11-04 21:00:00');

INSERT INTO tmWin (CoNo, UserId, ChipType, tmDateNo, tmSysNo, TmClassName, TmNoMemo, tmje, TmTypePl, tmjesum, tmfsje, tmwinje, userDate, ManageOver) VALUES
('A', 'wager', 0, 100, 1, '特码', '特码 08', 100, 40, 100, 0, 0, '2026-12-14 10:00:00', 0),
('A', 'wager', 0, 100, 2, '单双', '单', 50.5, 2, 50.5, 0, 0, '2026-12-14 10:01:00', 0),
('A', 'wager', 0, 99, 3, '特码', '特码 09', 70, 40, 70, 0, 0, '2026-12-13 10:00:00', 0),
('A', 'wager', 0, 100, 4, '特码', '特码 10', 80, 40, 80, 0, 0, '2026-12-14 10:02:00', 1),
('A', 'wager', 1, 200, 5, '直选', '直选 123', 10, 900, 10, 0, 0, '2026-12-14 10:03:00', 0),
('B', 'hist', 1, 91, 91, '直选', '直选 456', 5, 900, 5, 0.5, 4495, '2026-11-04 10:00:00', 1);

-- twelve settled TM wagers of draw 90: tmje 1 to 12, tmwinje -1 to -12
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 12)
INSERT INTO tmWin (CoNo, UserId, ChipType, tmDateNo, tmSysNo, TmClassName, TmNoMemo, tmje, TmTypePl, tmjesum, tmfsje, tmwinje, userDate, ManageOver)
SELECT 'B', 'hist', 0, 90, i, '特码', '特码 ' || i, i, 40, i, 0, -i, '2026-11-03 10:00:00', 1 FROM n;
