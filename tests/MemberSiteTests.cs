/*
 * Drives the member site end to end through a shared SiteFixture. Each test signs in as a member
 * seeded in data.sql and requests a page with GET or POST. It then checks the returned HTML and,
 * through site.Query, the database rows the page wrote. Most tests sign in as a different user, so
 * writes such as deposits stay out of the counts other tests check.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MemberApp.Tests;

// Each job of the member site through nginx and fastcgi-mono-server4; the rows come from data.sql.
public class MemberSiteTests : IClassFixture<SiteFixture>
{
    /// <summary>
    /// One instance is shared by every test in the class through IClassFixture, so its state lasts
    /// for the whole class run.
    /// </summary>
    readonly SiteFixture site;

    public MemberSiteTests(SiteFixture site) => this.site = site;

    /// <summary>
    /// Counts "&lt;tr" openings inside the first tbody with the given id. The lazy .*? stops at the
    /// first closing tag, and Singleline lets the match span lines. A missing tbody gives an empty
    /// match and so 0.
    /// </summary>
    static int Rows(string html, string tbody) =>
        Regex.Matches(Regex.Match(html, "<tbody id=\"" + tbody + "\">.*?</tbody>", RegexOptions.Singleline).Value, "<tr").Count;

    /// <summary>
    /// A wrong password and a real user under another company number must both give the same alert
    /// and leave the visitor on the sign-in page.
    /// </summary>
    [Fact]
    public void SignInOpensTheMemberPagesAndAWrongPasswordStays()
    {
        var member = site.SignIn("A", "dep");
        Assert.EndsWith("/WebMoneyManIn.aspx", member.LastUri!.AbsolutePath);

        foreach (var (coNo, password) in new[] { ("A", "wrong"), ("B", "secret") })
        {
            var stranger = site.Visitor();
            string html = stranger.Post("Login.aspx", ("TxtCoNo", coNo), ("TxtUserId", "dep"), ("TxtPassword", password));
            Assert.Contains("alert('公司编号、帐号或密码错误！')", html);
            Assert.EndsWith("/Login.aspx", stranger.LastUri!.AbsolutePath);
        }
    }

    [Fact]
    public void EveryPageSendsAVisitorWhoHasNotSignedInToTheSignInPage()
    {
        var visitor = site.Visitor();
        // Includes both WebTm pages, so a query string alone never reaches their data without a
        // session.
        foreach (var page in new[] { "WebMoneyManIn.aspx", "WebMoneyManInOk.aspx?CardID=ICBC", "WebMoneyManOut.aspx", "WebMoneyManPW.aspx",
            "WebMoneyManage.aspx", "WebMoneyOutInRecord.aspx", "today_wagers.aspx?GameType=TM", "WebTm/history_data.aspx?GameType=TM",
            "WebTm/history_data_mx.aspx?tmDateNo=90&chiptype=0&GameType=TM" })
        {
            visitor.Get(page);
            Assert.Equal("/Login.aspx", visitor.LastUri!.AbsolutePath);
        }
    }

    [Fact]
    public void DepositMethodsAreListedByCardTypeWithTheirLinks()
    {
        string html = site.SignIn("A", "dep").Get("WebMoneyManIn.aspx");
        // Newlines are removed so one regex can require the online-bank group, its link and then
        // the card group, in that order.
        Assert.Matches("网上银行.*WebMoneyManInOk.aspx\\?CardID=ICBC.*点卡.*WebMoneyManInOk.aspx\\?CardID=CARD", html.Replace("\n", ""));
        Assert.DoesNotContain("CardID=BOC", html);
    }

    [Fact]
    public void DepositRequestIsRecorded()
    {
        var member = site.SignIn("A", "dep");
        string html = member.Get("WebMoneyManInOk.aspx?CardID=ICBC");
        Assert.Contains("value=\"工商银行网银\"", html);
        Assert.Contains("value=\"750\"", html);
        Assert.Contains("value=\"13900000001\"", html);

        html = member.Post("WebMoneyManInOk.aspx?CardID=ICBC", ("TxtMoneyOut", "123.5"));
        Assert.Contains("alert('提交完成！')", html);
        // Expected columns come back joined by |; OutIn 0 marks this deposit, while the withdrawal
        // test expects 1 and a negative amount.
        Assert.Equal("ICBC|工商银行网银|0|123.5|13900000001|0|0",
            site.Query("SELECT BankID, BankName, OutIn, ActionMoney, BankUserTel, ActionOver, UserVisible FROM T_MoneyOutInSq WHERE Userid = 'dep' AND ActionMoney = 123.5"));
    }

    [Fact]
    public void DepositOfAnAmountThatIsNotANumberIsRefused()
    {
        // The non-numeric amount must raise the page's error alert and store no request for that
        // card type.
        string html = site.SignIn("A", "dep").Post("WebMoneyManInOk.aspx?CardID=CARD", ("TxtMoneyOut", "abc"));
        Assert.Contains("alert('提示信息！ ", html);
        Assert.Equal("0", site.Query("SELECT count(*) FROM T_MoneyOutInSq WHERE BankID = 'CARD'"));
    }

    [Fact]
    public void WithdrawalWithTheRightMoneyPasswordIsRecorded()
    {
        var member = site.SignIn("A", "out");
        // The balance shown is 1000, which is why 1000.5 is refused in the next test.
        Assert.Contains("value=\"1000\"", member.Get("WebMoneyManOut.aspx"));
        string html = member.Post("WebMoneyManOut.aspx", ("LstBank", "CCB"), ("TxtBankUserId", "6222"), ("TxtBankUserCaption", "张三"),
            ("TxtMoneyOut", "50.5"), ("TxtPassword", "money1"));
        Assert.Contains("alert('提交完成！')", html);
        Assert.Equal("CCB|中国建设银行|张三|6222|1|-50.5",
            site.Query("SELECT BankID, BankName, BankUserCaption, BankUserId, OutIn, ActionMoney FROM T_MoneyOutInSq WHERE Userid = 'out'"));
    }

    [Fact]
    public void WithdrawalWithAWrongMoneyPasswordOrAmountRecordsNothing()
    {
        var member = site.SignIn("A", "out");
        // The wrong money password is rejected first; then a negative amount and one above the
        // balance are each refused even with the right password.
        string html = member.Post("WebMoneyManOut.aspx", ("LstBank", "ICBC"), ("TxtMoneyOut", "77"), ("TxtPassword", "money2"));
        Assert.Contains("alert('提款密码错误，不能完成提款！')", html);
        foreach (var amount in new[] { "-100", "1000.5" })
            Assert.Contains("alert('提款金额错误，不能完成提款！')",
                member.Post("WebMoneyManOut.aspx", ("LstBank", "ICBC"), ("TxtMoneyOut", amount), ("TxtPassword", "money1")));
        // Nothing may be stored for the bank used only in refused attempts.
        Assert.Equal("0", site.Query("SELECT count(*) FROM T_MoneyOutInSq WHERE Userid = 'out' AND BankID = 'ICBC'"));
    }

    [Fact]
    public void MoneyPasswordIsSetFromEmptyThenChangedWithTheOldOne()
    {
        var member = site.SignIn("A", "pw");
        // With no money password set yet, the old-password field can be left out. The stored value
        // is compared to a fixed string, so any change to how the page encodes passwords breaks
        // these asserts.
        Assert.Contains("alert('密码修改完成！')", member.Post("WebMoneyManPW.aspx", ("TxtPasswordNew", "old123"), ("TxtPasswordNewly", "old123")));
        Assert.Equal("106138011047017249057032131183059188147085093187", site.Query("SELECT MoneyPwd FROM SystemUsers WHERE UserId = 'pw'"));

        // The second change must supply the first password as the old one.
        Assert.Contains("alert('密码修改完成！')", member.Post("WebMoneyManPW.aspx", ("TxtPassword", "old123"), ("TxtPasswordNew", "new456"), ("TxtPasswordNewly", "new456")));
        Assert.Equal("150112127191053116077050061058157067021201103042", site.Query("SELECT MoneyPwd FROM SystemUsers WHERE UserId = 'pw'"));
    }

    [Fact]
    public void WrongOldMoneyPasswordChangesNothing()
    {
        string html = site.SignIn("A", "pw2").Post("WebMoneyManPW.aspx", ("TxtPassword", "old124"), ("TxtPasswordNew", "x"), ("TxtPasswordNewly", "x"));
        Assert.Contains("alert('原密码错误，不能修改！')", html);
        // The stored value must still equal the seeded one exactly.
        Assert.Equal("154114080012166165221161067057043200098014162204", site.Query("SELECT MoneyPwd FROM SystemUsers WHERE UserId = 'pw2'"));
    }

    [Fact]
    public void BankAccountIsInsertedThenUpdated()
    {
        var member = site.SignIn("A", "bank");
        // The first post creates the account row and the second must update it, leaving a single
        // row with only the second post's values.
        member.Post("WebMoneyManage.aspx", ("LstBank", "ICBC"), ("TxtBankUserId", "111"), ("TxtBankUserCaption", "张三"), ("TxtBankUserTel", "1"));
        string html = member.Post("WebMoneyManage.aspx", ("LstBank", "CCB"), ("TxtBankUserId", "222"), ("TxtBankUserCaption", "李四"), ("TxtBankUserTel", "2"));
        Assert.Contains("alert('钱包资料修改完成！')", html);
        Assert.Equal("CCB|中国建设银行|222|李四|2",
            site.Query("SELECT BankID, BankName, BankUserId, BankUserCaption, BankUserTel FROM t_money_user_info WHERE Userid = 'bank'"));

        html = member.Get("WebMoneyManage.aspx");
        // Reloading the page shows the saved bank selected and the saved name filled in.
        Assert.Contains("selected=\"selected\" value=\"CCB\"", html);
        Assert.Contains("value=\"李四\"", html);
    }

    [Fact]
    public void RecordsOfADateRangeAreListedWithTotals()
    {
        string html = site.SignIn("A", "rec").Get("WebMoneyOutInRecord.aspx?date_start=2026-11-01&date_end=2026-11-30&SelOutInType=0");
        Assert.DoesNotContain("alert(", html);
        // Two records fall in the range, one approved and one pending, and deposits and
        // withdrawals are totalled separately.
        Assert.Equal(2, Rows(html, "MyTbody"));
        Assert.Contains("批准", html);
        Assert.Contains("待批", html);
        Assert.Contains("<span id=\"labMoneyIn\">20.25</span>", html);
        Assert.Contains("<span id=\"labMoneyOut\">-50.5</span>", html);
    }

    [Fact]
    public void RecordsFollowTheTypeFilterAndTheEdgesOfTheDateRange()
    {
        var member = site.SignIn("A", "rec");
        // Type 1 keeps only withdrawals and type 2 only deposits; the deposit total reads 0 when
        // none are listed.
        string html = member.Get("WebMoneyOutInRecord.aspx?date_start=2026-11-01&date_end=2026-11-30&SelOutInType=1");
        Assert.Equal(1, Rows(html, "MyTbody"));
        Assert.Contains("<span id=\"labMoneyIn\">0</span>", html);
        Assert.Contains("<span id=\"labMoneyOut\">-50.5</span>", html);

        html = member.Get("WebMoneyOutInRecord.aspx?date_start=2026-11-01&date_end=2026-11-30&SelOutInType=2");
        Assert.Equal(1, Rows(html, "MyTbody"));
        Assert.Contains("<span id=\"labMoneyIn\">20.25</span>", html);

        // Widening the range by one day on each side adds two records, which shows that records
        // just outside the first range are excluded.
        html = member.Get("WebMoneyOutInRecord.aspx?date_start=2026-10-31&date_end=2026-12-01&SelOutInType=0");
        Assert.Equal(4, Rows(html, "MyTbody"));
        Assert.Contains("<span id=\"labMoneyIn\">720.25</span>", html);
    }

    [Fact]
    public void TodaysWagersOfAnOpenGameAreListedWithTotals()
    {
        string html = site.SignIn("A", "wager").Get("today_wagers.aspx?GameType=TM");
        Assert.DoesNotContain("alert(", html);
        // Two open-game wagers are listed; the stake subtotal keeps two decimals and the larger
        // total uses thousand separators.
        Assert.Equal(2, Rows(html, "TabTbody"));
        Assert.Contains("特码 08", html);
        Assert.Contains("<span id=\"labXjXzje\">150.50</span>", html);
        Assert.Contains("<span id=\"labSumCount\">2</span>", html);
        Assert.Contains("<span id=\"labSumKyje\">4,101.00</span>", html);
        Assert.Contains("甲公司", html);
    }

    [Fact]
    public void TodaysWagersLeaveOutAGameClosedForBetting()
    {
        string html = site.SignIn("A", "wager").Get("today_wagers.aspx?GameType=D3");
        // With D3 closed for betting, the table is empty and the count reads 0.
        Assert.Equal(0, Rows(html, "TabTbody"));
        Assert.Contains("<span id=\"labSumCount\">0</span>", html);
    }

    [Fact]
    public void HistoryHasARowPerSettledDrawWithTotals()
    {
        // Member hist of company B has no open game, so the listing runs; each link carries its
        // draw number, chip type and GameType.
        string html = site.SignIn("B", "hist").Get("WebTm/history_data.aspx?GameType=TM");
        Assert.DoesNotContain("alert(", html);
        Assert.Contains("history_data_mx.aspx?tmDateNo=90&chiptype=0&GameType=TM\">主盤 11月03日  星期二", html);
        Assert.Contains("history_data_mx.aspx?tmDateNo=91&chiptype=1&GameType=TM\">福彩 11月04日  星期三", html);
        // Subtotal and total match because all of this member's records fit on the first page, and
        // these cells print their raw values.
        Assert.Matches("小计</td><td colspan=\"2\"[^>]*>83</td><td[^>]*>4417</td>", html);
        Assert.Matches("总计</td><td colspan=\"2\"[^>]*>83</td><td[^>]*>4417</td>", html);
    }

    [Fact]
    public void HistoryIsRefusedWhileAGameIsOpen()
    {
        // Company A has a game open, so the page alerts and stops before adding any detail link.
        string html = site.SignIn("A", "wager").Get("WebTm/history_data.aspx?GameType=TM");
        Assert.Contains("alert('提示信息！ 開盤中,請封盤後查詢! ')", html);
        Assert.DoesNotContain("history_data_mx.aspx?", html);
    }

    [Fact]
    public void DrawDetailListsThePageOfWagersWithSubtotalAndTotal()
    {
        string html = site.SignIn("B", "hist").Get("WebTm/history_data_mx.aspx?tmDateNo=90&chiptype=0&GameType=TM");
        Assert.DoesNotContain("alert(", html);
        // Draw 90 has 12 wagers. The first page holds 10, so the subtotal covers only those, while
        // the total covers all 12 across 2 pages.
        Assert.Equal(10, Regex.Matches(html, "第90期").Count);
        Assert.Contains("特码 12", html);
        Assert.Matches("小计.*?>10<.*?>75<.*总计.*?>12<.*?>78<.*?-78.00", html.Replace("\n", ""));
        Assert.Contains("<span id=\"ContSumPage\">2</span>", html);

        // A draw with no wagers still renders a total of 0 without an error alert.
        html = site.SignIn("B", "hist").Get("WebTm/history_data_mx.aspx?tmDateNo=89&chiptype=0&GameType=TM");
        Assert.DoesNotContain("alert(", html);
        Assert.Matches("总计.*?>0<", html.Replace("\n", ""));
    }

    [Fact]
    public void SecondPageOfADrawDetailHoldsTheRest()
    {
        // Pageid 2 shows the remaining 2 wagers and selects option 2 in the page list.
        string html = site.SignIn("B", "hist").Get("WebTm/history_data_mx.aspx?tmDateNo=90&chiptype=0&GameType=TM&Pageid=2");
        Assert.Equal(2, Regex.Matches(html, "第90期").Count);
        // The trailing space keeps this from matching longer numbers such as 12.
        Assert.Contains("特码 1 ", html);
        Assert.Contains("<option selected=\"selected\" value=\"2\">", html);
        Assert.Matches("小计.*?>2<.*?>3<.*总计.*?>12<.*?>78<", html.Replace("\n", ""));
    }
}
