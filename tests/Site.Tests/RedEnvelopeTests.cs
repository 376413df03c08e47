/*
 * Drives the red-envelope admin pages through WebSite and seeds and checks rows directly with Db,
 * so each test inserts its own member and envelopes, loads or posts back a page, then asserts on
 * the returned HTML and on the database. Member and Envelope create the fixtures with fresh ids.
 * Target and Row find an envelope's grid row by the hfId input that carries its id. A LinkButton
 * can only be clicked after a Get of the list, because Post needs that page's fields and Target
 * needs its HTML.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    public class RedEnvelopeTests
    {
        /// <summary>
        /// txtPage sets the rows per page (ShopAllianceTests shows 1 giving two pages for two
        /// shops), so 1000 keeps newly inserted envelopes on the first page; an envelope pushed off
        /// the page makes Target fail and Row return empty.
        /// </summary>
        const string List = "RedEnvlopManage.aspx?txtPage=1000";

        /// <summary>
        /// The user name is red_ plus eight hex digits. With withAccount it also adds an
        /// accountinfo row whose bank name is 银行 plus that user name and whose account is 6222
        /// followed by the user id, so user 57 gets 622257. The list tests search for exactly those
        /// strings, and payid 7 is the payplatid the pay test expects.
        /// </summary>
        static int Member(bool withAccount)
        {
            string name = "red_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int uid = Db.Id("INSERT INTO users (username) VALUES (@p0) RETURNING userid", name);
            if (withAccount)
                Db.Scalar("INSERT INTO accountinfo (userid, bankofdeposit, nameofdeposit, account, cardid, name, payid) VALUES (@p0, @p1, '城西支行', @p2, '110101199001011234', '张三', 7)",
                    uid, "银行" + name, "6222" + uid);
            return uid;
        }

        /// <summary>
        /// The amount is stored as text, so a gift card (type 1) can carry a label instead of a
        /// number, and the deduction fee is always 1.5. The approve test keeps the default adminid
        /// 0, while the pay and mark-paid tests pass adminid 1 before clicking btnUpdate or
        /// btnBeture.
        /// </summary>
        static int Envelope(int uid, string money, int type = 0, int adminid = 0)
        {
            return Db.Id("INSERT INTO red_envelope (userid, redenvelope, deducfee, type, adminid) VALUES (@p0, @p1, 1.5, @p2, @p3) RETURNING id", uid, money, type, adminid);
        }

        /// <summary>列表中某红包所在行的 LinkButton 事件目标</summary>
        static string Target(WebPage page, int id, string button)
        {
            // Grid controls are named with a gvCard$ctlNN$ prefix per row, and the hfId holding
            // this id shows which prefix is this envelope's. The value must match exactly up to
            // the closing quote, so id 3 does not match 30. The result, such as
            // target:gvCard$ctl03$btnadmin, makes Post send it as __EVENTTARGET.
            Match m = Regex.Match(page.Html, "name=\"(gvCard\\$ctl\\d+)\\$hfId\" value=\"" + id + "\"");
            Assert.True(m.Success, "envelope " + id + " not listed");
            return "target:" + m.Groups[1].Value + "$" + button;
        }

        static string Row(WebPage page, int id)
        {
            // Takes the HTML from this envelope's hfId input to the first </tr> after it; the
            // match is non-greedy and Singleline lets it cross line breaks. An id not on the page
            // gives an empty string, so the Contains checks that follow fail.
            return Regex.Match(page.Html, "hfId\" value=\"" + id + "\" />.*?</tr>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public async Task ListMergesOneMembersRowsWithBankDetailsAndDisablesGiftCards()
        {
            int uid = Member(true);
            int first = Envelope(uid, "30"), second = Envelope(uid, "礼品卡", type: 1);
            WebPage page = await new WebSite().Get(List);
            Assert.Equal(HttpStatusCode.OK, page.Status);
            string row1 = Row(page, first), row2 = Row(page, second);
            Assert.Contains("30元", row1);
            // rowspan 2 means the member's bank cells are written once and span both of the
            // member's rows, which is why the account appears in the first row only.
            Assert.Contains("<td rowspan=\"2\">银行red_", row1);
            Assert.Contains("6222" + uid, row1);
            Assert.DoesNotContain("6222" + uid, row2);
            // The gift-card row must show three controls titled 红包为礼品卡 and no postback link, so
            // nothing can be clicked for it.
            Assert.Equal(3, Regex.Matches(row2, "title=\"红包为礼品卡\"").Count);
            Assert.DoesNotContain("__doPostBack", row2);
        }

        [Fact]
        public async Task SearchByMemberAndDatesKeepsBankColumns()
        {
            int uid = Member(true);
            int recent = Envelope(uid, "20"), old = Envelope(uid, "10");
            // Back-dating one envelope lets the date range pick only it. Allnum 1 shows that the
            // member filter and the range together leave one row, and the recent envelope must be
            // absent.
            Db.Scalar("UPDATE red_envelope SET createtime = '2020-05-01' WHERE id = @p0", old);
            var site = new WebSite();
            WebPage page = await site.Post(await site.Get(List), "btnClick", new Dictionary<string, string>
                { { "txtUserid", uid.ToString() }, { "txtData", "2020-04-30" }, { "txtEnddata", "2020-05-01" } });
            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.Contains("<span id=\"Allnum\">1</span>", page.Html);
            Assert.Contains("6222" + uid, Row(page, old));
            Assert.DoesNotContain("hfId\" value=\"" + recent + "\"", page.Html);
        }

        [Fact]
        public async Task ApproveRecordsTheSignedInAdmin()
        {
            int id = Envelope(Member(true), "40");
            var site = new WebSite();
            // Signing in makes the session the admin's, so approving stores that admin's id, which
            // is looked up by name. The row then shows the name, the unpaid state and a btnUpdate
            // pay button.
            await site.SignIn();
            WebPage page = await site.Get(List);
            page = await site.Post(page, Target(page, id, "btnadmin"));
            int adminId = Db.Id("SELECT adminid FROM admin WHERE adminname = 'admin'");
            Assert.Equal(adminId, Db.Id("SELECT adminid FROM red_envelope WHERE id = @p0", id));
            string row = Row(page, id);
            Assert.Contains(">admin</span>", row);
            Assert.Contains("未支付", row);
            Assert.Contains("$btnUpdate", row);
        }

        [Fact]
        public async Task PayWritesAPaymentForTheMembersAccountOrIsRefusedWithoutOne()
        {
            var site = new WebSite();
            int uid = Member(true), id = Envelope(uid, "88", adminid: 1);
            WebPage page = await site.Get(List);
            page = await site.Post(page, Target(page, id, "btnUpdate"));
            // Paying must write a status-1 payment for the member with payplatid 7 from
            // accountinfo and the amount 88. If no row matches, Db.Id yields 0 and the next
            // assertion fails. The page must then open PayOnline with that id, which shows the
            // payment number and 88.00.
            int payId = Db.Id("SELECT id FROM payment WHERE userid = @p0 AND payplatid = 7 AND moneypay = 88 AND status = 1", uid);
            Assert.Contains("/PayOnline/PayOnline.aspx?PayID=" + payId + "'", page.Html);
            WebPage window = await site.Get(WebSite.Host + "/PayOnline/PayOnline.aspx?PayID=" + payId);
            Assert.Contains(">" + Db.Scalar("SELECT paymentnum FROM payment WHERE id = @p0", payId) + "<", window.Html);
            Assert.Contains(">88.00<", window.Html);

            // A member without accountinfo is refused with an alert and no payment row is written;
            // COUNT(*) comes back as a long, hence 0L.
            int bare = Member(false), id2 = Envelope(bare, "66", adminid: 1);
            page = await site.Get(List);
            page = await site.Post(page, Target(page, id2, "btnUpdate"));
            Assert.Contains("alert('帐号信息未填写!')", page.Html);
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM payment WHERE userid = @p0", bare));
        }

        [Fact]
        public async Task MarkPaidSetsStateAndPayDate()
        {
            int id = Envelope(Member(true), "15", adminid: 1);
            var site = new WebSite();
            WebPage page = await site.Get(List);
            page = await site.Post(page, Target(page, id, "btnBeture"));
            // Mark-paid sets orderstate to 1 and paydata to today, and the row shows that date as
            // year/month/day without leading zeros.
            Assert.Equal(1, Db.Id("SELECT orderstate FROM red_envelope WHERE id = @p0", id));
            var paid = (DateTime)Db.Scalar("SELECT paydata FROM red_envelope WHERE id = @p0", id);
            Assert.Equal(DateTime.Now.Date, paid.Date);
            Assert.Contains(paid.ToString("yyyy/M/d"), Row(page, id));
        }

        [Fact]
        public async Task EditShowsThePayoutAndSavesFeeEnvelopeAndRemark()
        {
            int uid = Member(true);
            // The edit page shows the linked honor's money, 123.5, and preloads txtRedEnv with the
            // stored amount.
            int honor = Db.Id("INSERT INTO honor (userid, honormoney) VALUES (@p0, 123.5) RETURNING id", uid);
            int id = Db.Id("INSERT INTO red_envelope (userid, rebateid, redenvelope, adminid) VALUES (@p0, @p1, '120', 1) RETURNING id", uid, honor);
            var site = new WebSite();
            WebPage page = await site.Get("RedEnvlopEdit.aspx?id=" + id);
            Assert.Contains(">123.5</span>", page.Html);
            Assert.Equal("120", page.Fields["txtRedEnv"]);
            page = await site.Post(page, "EBtnSubmit", new Dictionary<string, string>
                { { "txtFee", "3.5" }, { "txtRedEnv", "118" }, { "txtRemark", "已核对" } });
            Assert.Contains("alert('修改成功!');location.href='RedEnvlopManage.aspx'", page.Html);
            // Joining the columns in SQL checks fee, amount, remark and orderstate in one query;
            // orderstate staying 0 shows that saving does not mark the envelope paid.
            Assert.Equal("3.5|118|已核对|0", Db.Scalar("SELECT deducfee || '|' || redenvelope || '|' || remark || '|' || orderstate FROM red_envelope WHERE id = @p0", id));
            // 礼品卡红包修改后仍是礼品卡
            int card = Envelope(uid, "礼品卡", type: 1);
            // Posts the form back as loaded, without changing any field.
            await site.Post(await site.Get("RedEnvlopEdit.aspx?id=" + card), "EBtnSubmit");
            Assert.Equal(1, Db.Id("SELECT type FROM red_envelope WHERE id = @p0", card));
        }

        [Fact]
        public async Task HonorEditSavesThenPaysAndDisablesPay()
        {
            // Honor payouts follow the same flow: saving writes fee, and payinfo from txtRemark,
            // with state left at 0. Button1 then pays and sets state 1, and the page reloaded
            // after that renders Button1 disabled.
            int id = Db.Id("INSERT INTO honor (userid, honormoney, fee) VALUES (@p0, 200, 2) RETURNING id", Member(false));
            var site = new WebSite();
            WebPage page = await site.Get("HonorEdit.aspx?id=" + id);
            Assert.Contains(">200</span>", page.Html);
            page = await site.Post(page, "EBtnSubmit", new Dictionary<string, string> { { "txtFee", "4" }, { "txtRemark", "转帐" } });
            Assert.Contains("alert('修改成功!');location.href='HonorManage.aspx'", page.Html);
            Assert.Equal("4|转帐|0", Db.Scalar("SELECT fee || '|' || payinfo || '|' || state FROM honor WHERE id = @p0", id));

            page = await site.Get("HonorEdit.aspx?id=" + id);
            // [^>]* keeps the disabled check inside the Button1 tag, and only a disabled placed
            // after the name attribute is seen.
            Assert.DoesNotMatch("name=\"Button1\"[^>]*disabled", page.Html);
            page = await site.Post(page, "Button1");
            Assert.Contains("alert('支付成功!')", page.Html);
            Assert.Equal(1, Db.Id("SELECT state FROM honor WHERE id = @p0", id));
            page = await site.Get("HonorEdit.aspx?id=" + id);
            Assert.Matches("name=\"Button1\"[^>]*disabled", page.Html);
        }

        [Fact]
        public async Task HonorManageListsAPayoutAndLinksToItsEdit()
        {
            int id = Db.Id("INSERT INTO honor (userid, honormoney, fee, payinfo) VALUES (@p0, 321, 3, '兑现说明') RETURNING id", Member(false));
            var site = new WebSite();
            WebPage list = await site.Get("HonorManage.aspx");
            // The cells must appear in this order: id, the red_ user name, money, fee, payinfo and
            // the unpaid state. The edit page is then opened from the list's own href.
            Assert.Matches("<td>" + id + "</td><td>red_\\w+</td><td>321</td><td>3</td><td>兑现说明</td><td>未支付</td>", list.Html);
            WebPage edit = await site.Get(Regex.Match(list.Html, "href='(HonorEdit.aspx\\?id=" + id + ")'").Groups[1].Value);
            Assert.Contains(">321</span>", edit.Html);
        }

        [Fact]
        public async Task ConfigPageOpensAndLinksToTheList()
        {
            // Only checks that the settings page renders with its title and links to the list.
            WebPage page = await new WebSite().Get("RedenvelopeConfi.aspx");
            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.Matches("<title>\\s*红包设置\\s*</title>", page.Html);
            Assert.Contains("href=\"RedEnvlopManage.aspx\"", page.Html);
        }
    }
}
