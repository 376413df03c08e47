/*
 * Checks the admin pages for shop gift cards and for members' gift card requests by seeding rows
 * straight into the database, then driving the pages through WebSite. Each card comes with its own
 * new shop, and each request comes with its own new member, so every test finds its rows by unique
 * tags and ids. Rows are located in the rendered repeater through their hidden hfId field. Row,
 * Ctl and Check all derive control names from that row prefix, so buttons and checkboxes can be
 * posted as the page itself would.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>商家礼品卡与会员礼品卡申请的列表和编辑页</summary>
    public class GiftCardTests
    {
        /// <summary>
        /// A page size of 1000 puts every seeded row on the first page, which Row and Ctl rely on
        /// when they look rows up by id.
        /// </summary>
        const string ShopList = "GrifCard_Shop_manage.aspx?txtPage=1000", UserList = "GrifCard_User_manage.aspx?txtPage=1000";
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test starts with its own
        /// WebSite.
        /// </summary>
        readonly WebSite site = new WebSite();

        /// <summary>
        /// Eight hex characters from a new GUID keep shop, card and member names unique across runs
        /// sharing one database.
        /// </summary>
        static string Tag() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>新商城“商城tag”及其礼品卡“卡tag”（返利 30，积分 40，天数 7）</summary>
        static int Card(string tag, DateTime period, int num = 5)
        {
            // Both inserts run in one statement: the CTE creates the shop and the card takes its
            // id, so the card's shop always exists. Num is the card stock, and 0 makes a sold-out
            // card.
            return Db.Id("WITH s AS (INSERT INTO shopsite (sname) VALUES ('商城' || @p0) RETURNING id) INSERT INTO giftcard_shop"
                + " (cardinfo, rebateval, points, num, period, days, shopid, remark) SELECT '卡' || @p0, 30, 40, @p1, @p2, 7, id, '备注' FROM s RETURNING id", tag, num, period);
        }

        /// <summary>新会员“会员tag”（返利余额 100，积分 500）的申请，备注“申请”</summary>
        static int Request(string tag, int card, int cardType, int confirmState = 0)
        {
            // The member starts with userexp 500 and rebatesbalance 100, the baseline that Member
            // readings are compared against after a confirmation.
            return Db.Id("WITH u AS (INSERT INTO users (username, groupid, rebatesbalance, userexp) VALUES ('会员' || @p0, 1, 100, 500) RETURNING userid)"
                + " INSERT INTO giftcard_user (userid, shopcardid, cardtype, remark, confirmstate) SELECT userid, @p1, @p2, '申请', @p3 FROM u RETURNING id", tag, card, cardType, confirmState);
        }

        /// <summary>
        /// Returns "userexp|rebatesbalance" of the member behind the request, for example "500|100"
        /// before any deduction.
        /// </summary>
        static object Member(int req) { return Db.Scalar("SELECT userexp || '|' || rebatesbalance FROM users u JOIN giftcard_user g ON g.userid = u.userid WHERE g.id = @p0", req); }
        /// <summary>
        /// Gives 0 or 1, used to prove a delete happened or was refused; the table name is
        /// concatenated and callers pass only constant names.
        /// </summary>
        static int Rows(string table, int id) { return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM " + table + " WHERE id = @p0", id)); }

        /// <summary>行前缀 "repter$ctlNN$"，由 hfId 找到</summary>
        static string Row(WebPage page, int id)
        {
            // Captures the naming-container prefix of the row whose hidden id matches, for example
            // "repter$ctl03$". Asserting here makes a missing row fail at the lookup instead of at
            // a later, less clear step.
            Match m = Regex.Match(page.Html, "name=\"(repter\\$ctl\\d+\\$)hfId\" value=\"" + id + "\"");
            Assert.True(m.Success);
            return m.Groups[1].Value;
        }

        /// <summary>行内控件的开始标签及其文字</summary>
        static string Ctl(WebPage page, int id, string ctl)
        {
            // Client ids replace $ with _, so the prefix becomes for example "repter_ctl03_" plus
            // the control name. The match runs from the opening tag up to the next "<", so it
            // covers attributes such as title and href plus any label text. It yields an empty
            // string when the control is absent.
            return Regex.Match(page.Html, "<\\w+ id=\"" + Row(page, id).Replace("$", "_") + ctl + "\"[^>]*>[^<]*").Value;
        }

        static Dictionary<string, string> F(string name, string value) { return new Dictionary<string, string> { { name, value } }; }
        /// <summary>
        /// Posting "on" under each row's chkSel name ticks those rows, as a browser would for
        /// checked boxes.
        /// </summary>
        static Dictionary<string, string> Check(WebPage page, params int[] ids) { return ids.ToDictionary(id => Row(page, id) + "chkSel", id => "on"); }

        [Fact]
        public async Task ShopList_ShowsCardsWithShopAndDisablesEditAndDelete()
        {
            string tag = Tag();
            // A card still valid for 30 days but with stock 0 is sold out, so both its edit and
            // delete buttons must be disabled.
            int gone = Card(tag, DateTime.Now.AddDays(30), num: 0);
            // An expired card with stock keeps working href links for both edit and delete.
            int expired = Card(Tag(), DateTime.Now.AddDays(-1));

            WebPage page = await site.Get(ShopList);
            // The nocontent placeholder is rendered only for an empty list, so its absence shows
            // rows were bound.
            Assert.DoesNotContain("id=\"nocontent\"", page.Html);
            // The card text cell must be followed directly by its shop's name cell.
            Assert.Matches("<td>卡" + tag + "</td>\\s*<td>商城" + tag + "</td>", page.Html);
            Assert.Contains("已送完，不能修改", Ctl(page, gone, "btnUpdate"));
            Assert.Contains("礼品卡还有效,无法删除", Ctl(page, gone, "btnDel"));
            Assert.Contains("href=", Ctl(page, expired, "btnUpdate"));
            Assert.Contains("href=", Ctl(page, expired, "btnDel"));
        }

        [Fact]
        public async Task ShopList_Pages()
        {
            // At least three cards exist, so with one row per page a third page is always
            // reachable.
            for (int i = 0; i < 3; i++) Card(Tag(), DateTime.Now.AddDays(5));
            object total = Db.Scalar("SELECT COUNT(*) FROM giftcard_shop");

            WebPage page = await site.Get("GrifCard_Shop_manage.aspx?txtPage=1&CurrentPage=2");
            Assert.Contains("<span id=\"Nowpage\">2</span>", page.Html);
            // With one row per page, the PageSize span (the page count) equals the row count.
            Assert.Contains("<span id=\"PageSize\">" + total + "</span>", page.Html);
            Assert.Single(Regex.Matches(page.Html, "hfId\" value="));

            // Choosing 3 in the page drop-down and posting its change event moves the list to page
            // 3.
            page = await site.Post(page, "target:DropDownList1", F("DropDownList1", "3"));
            Assert.Contains("<span id=\"Nowpage\">3</span>", page.Html);
            // Appending "0" multiplies the count by ten as text (42 becomes "420"), a page past
            // the end, which the list clamps to the last page.
            page = await site.Get("GrifCard_Shop_manage.aspx?txtPage=1&CurrentPage=" + total + "0");
            Assert.Contains("<span id=\"Nowpage\">" + total + "</span>", page.Html);
        }

        [Fact]
        public async Task ShopList_DeletesOneAndOnlyTheCheckedExpiredOnes()
        {
            int one = Card(Tag(), DateTime.Now.AddDays(-2));
            int expired = Card(Tag(), DateTime.Now.AddDays(-2));
            int valid = Card(Tag(), DateTime.Now.AddDays(2));

            WebPage page = await site.Get(ShopList);
            // Posting the row's btnDel as event target deletes that one card.
            page = await site.Post(page, "target:" + Row(page, one) + "btnDel");
            Assert.Contains("alert('删除成功!')", page.Html);
            Assert.Equal(0, Rows("giftcard_shop", one));

            // Both boxes are ticked, but only the expired card may go; the still-valid card must
            // survive, even though the success alert is shown.
            page = await site.Post(page, "BtnDelete", Check(page, expired, valid));
            Assert.Contains("alert('删除成功!')", page.Html);
            Assert.Equal(0, Rows("giftcard_shop", expired));
            Assert.Equal(1, Rows("giftcard_shop", valid));
        }

        [Fact]
        public async Task ShopEdit_AddsCardOnlyWithValidityAfterNow()
        {
            string info = "新卡" + Tag();
            // The shop id is posted as the ddshop value, and the saved card must carry it.
            int shop = Db.Id("INSERT INTO shopsite (sname) VALUES (@p0) RETURNING id", "商城" + Tag());
            WebPage page = await site.Get("GrifCard_Shop_Edit.aspx?menu=add");
            Assert.Contains("添加商家礼品卡", page.Html);
            var form = new Dictionary<string, string> { { "txtCardinfo", info }, { "txtproVal", "12.5" }, { "txtPoint", "80" }, { "txtNum", "4" },
                { "txtProdata", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") }, { "ddday", "15" }, { "ddshop", shop.ToString() }, { "txt_logos", "/p.png" } };

            // A validity date of yesterday is refused, and no card with that text may be stored.
            Assert.Contains("alert('有效期不能早于当前时间!')", (await site.Post(page, "EBtnSubmit", form)).Html);
            Assert.Null(Db.Scalar("SELECT id FROM giftcard_shop WHERE cardinfo = @p0", info));

            // Far enough ahead to stay a future date, so the second post is accepted.
            form["txtProdata"] = "2031-06-30";
            Assert.Contains("alert('添加成功!')", (await site.Post(page, "EBtnSubmit", form)).Html);
            // concat_ws joins the stored rebate, points, stock, date, days, shop and picture in
            // the form's order, for example "12.5|80|4|2031-06-30|15|<shop>|/p.png".
            Assert.Equal("12.5|80|4|2031-06-30|15|" + shop + "|/p.png", Db.Scalar("SELECT concat_ws('|', rebateval, points, num,"
                + " to_char(period, 'YYYY-MM-DD'), days, shopid, picurl) FROM giftcard_shop WHERE cardinfo = @p0", info));
        }

        [Fact]
        public async Task ShopEdit_UpdatesCardKeepingItsValidity()
        {
            // A fixed validity date lets the test see it survive an update that does not post it.
            int card = Card(Tag(), new DateTime(2030, 12, 31));
            string info = "改" + Tag();

            WebPage page = await site.Get("GrifCard_Shop_Edit.aspx?menu=updata&id=" + card);
            Assert.Contains("修改商家礼品卡", page.Html);
            // The edit page must preselect the card's 7 days and its shop in the drop-downs.
            Assert.Equal("7", page.Fields["ddday"]);
            Assert.Equal(Db.Scalar("SELECT shopid::text FROM giftcard_shop WHERE id = @p0", card), page.Fields["ddshop"]);
            // Only the text and stock are posted; the validity date and the "备注" remark must
            // remain as seeded.
            page = await site.Post(page, "EBtnSubmit", new Dictionary<string, string> { { "txtCardinfo", info }, { "txtNum", "9" } });
            Assert.Contains("alert('修改成功!')", page.Html);
            Assert.Equal(info + "|9|2030-12-31|备注", Db.Scalar("SELECT concat_ws('|', cardinfo, num, to_char(period, 'YYYY-MM-DD'), remark) FROM giftcard_shop WHERE id = @p0", card));
        }

        [Fact]
        public async Task UserList_ShowsRequestsAndSelectAllChecksThem()
        {
            string tag = Tag();
            // The request under test uses card type 1, shown as an exchange by points. The two
            // extra type-2 requests add rows for the select-all step.
            int card = Card(tag, DateTime.Now.AddDays(9)), req = Request(tag, card, 1);
            Request(Tag(), card, 2);
            Request(Tag(), card, 2);
            // A "<" in the remark checks that the label HTML-encodes it as &lt;.
            Db.Scalar("UPDATE giftcard_user SET remark = '价格<100元' WHERE id = @p0", req);

            WebPage page = await site.Get(UserList);
            Assert.EndsWith(">价格&lt;100元", Ctl(page, req, "lblRemark"));
            Assert.EndsWith(">会员" + tag, Ctl(page, req, "lblUserid"));
            Assert.EndsWith(">用积分兑换", Ctl(page, req, "lblCardType"));
            Assert.EndsWith(">卡" + tag, Ctl(page, req, "lblCardinfo"));
            Assert.EndsWith(">未兑换", Ctl(page, req, "lblState"));
            // An unconfirmed request's exchange button is disabled with a tooltip.
            Assert.Contains("还未确认申请,无法兑换", Ctl(page, req, "btnExChange"));

            page = await site.Post(page, "target:CheckSelectAll", F("CheckSelectAll", "on"));
            // Select-all is correct when the number of chkSel fields the page would submit equals
            // the number of chkSel inputs in its HTML.
            Assert.Equal(Regex.Matches(page.Html, "\\$chkSel\"").Count, page.Fields.Keys.Count(k => k.EndsWith("$chkSel")));
            Assert.True(page.Fields.ContainsKey(Row(page, req) + "chkSel"));

            // 页码超过末页时显示末页；在末页改大每页条数后回到第 1 页
            object total = Db.Scalar("SELECT COUNT(*) FROM giftcard_user");
            // As on the shop list, total followed by "0" is ten times the last page.
            page = await site.Get("GrifCard_User_manage.aspx?txtPage=1&CurrentPage=" + total + "0");
            Assert.Contains("<span id=\"Nowpage\">" + total + "</span>", page.Html);
            // There are at least three requests, so total - 1 is a page size of at least 2, which
            // changes the paging and returns the list to page 1.
            page = await site.Post(page, "target:txtPage", F("txtPage", (Convert.ToInt32(total) - 1).ToString()));
            Assert.Contains("<span id=\"Nowpage\">1</span>", page.Html);
        }

        [Theory]
        [InlineData(1, "460|100")]
        [InlineData(2, "500|70")]
        public async Task UserList_ConfirmTakesPointsOrRebateByCardType(int cardType, string member)
        {
            string tag = Tag();
            // The card costs 30 rebate and 40 points. Type 1 takes points (500 - 40 = 460, rebate
            // stays 100); type 2 takes rebate (100 - 30 = 70, points stay 500).
            int req = Request(tag, Card(tag, DateTime.Now.AddDays(9)), cardType);

            WebPage list = await site.Get(UserList);
            // The original list page is kept, so the repeat below can post the same form state
            // again.
            WebPage page = await site.Post(list, "target:" + Row(list, req) + "btnAudit");
            Assert.Contains("alert('确认成功！')", page.Html);
            Assert.Equal(member, Member(req));
            // 同一表单再提交一次（如连点）不再扣除
            Assert.Contains("alert('确认失败！')", (await site.Post(list, "target:" + Row(list, req) + "btnAudit")).Html);
            Assert.Equal(member, Member(req));
            // The confirmation is stored once, as confirmstate 1, and the confirm button then
            // shows the confirmed title.
            Assert.Equal(1, Db.Scalar("SELECT confirmstate FROM giftcard_user WHERE id = @p0", req));
            Assert.Contains("title=\"已确认\"", Ctl(page, req, "btnAudit"));
        }

        [Fact]
        public async Task UserList_ExchangeAfterConfirmAndDeleteRules()
        {
            int card = Card(Tag(), DateTime.Now.AddDays(9));
            // A request seeded as confirmed but not yet exchanged cannot be deleted.
            int confirmed = Request(Tag(), card, 1, confirmState: 1);
            int open = Request(Tag(), card, 1);

            WebPage page = await site.Get(UserList);
            Assert.Contains("还未兑换,无法删除", Ctl(page, confirmed, "btnDel"));
            // Both boxes are ticked, yet only the unconfirmed request is removed.
            page = await site.Post(page, "BtnDelete", Check(page, confirmed, open));
            Assert.Contains("alert('删除成功!')", page.Html);
            Assert.Equal(0, Rows("giftcard_user", open));
            Assert.Equal(1, Rows("giftcard_user", confirmed));

            // Exchanging is allowed once the request is confirmed; it sets state to 1 and the
            // label shows it as exchanged.
            page = await site.Post(page, "target:" + Row(page, confirmed) + "btnExChange");
            Assert.Contains("alert('兑换成功！')", page.Html);
            Assert.Equal(1, Db.Scalar("SELECT state FROM giftcard_user WHERE id = @p0", confirmed));
            Assert.EndsWith(">已兑换", Ctl(page, confirmed, "lblState"));

            // After the exchange, the same row's delete succeeds; this alert uses a full-width
            // exclamation mark, unlike the batch delete.
            page = await site.Post(page, "target:" + Row(page, confirmed) + "btnDel");
            Assert.Contains("alert('删除成功！')", page.Html);
            Assert.Equal(0, Rows("giftcard_user", confirmed));
        }

        [Fact]
        public async Task UserEdit_SavesRemarkAndConfirmsOnlyOnce()
        {
            string tag = Tag();
            // A type-2 request, shown on the edit page as an exchange by rebate.
            int req = Request(tag, Card(tag, DateTime.Now.AddDays(9)), 2);

            WebPage page = await site.Get("GrifCard_User_Edit.aspx?id=" + req);
            Assert.Contains("会员" + tag, page.Html);
            Assert.Contains("用返利兑换", page.Html);
            // Saving the remark also confirms the request, taking the card's 30 rebate (100 to
            // 70).
            page = await site.Post(page, "EBtnSubmit", F("txtRemark", "已寄出"));
            Assert.Contains("alert('修改成功!')", page.Html);
            Assert.Equal("已寄出|1", Db.Scalar("SELECT remark || '|' || confirmstate FROM giftcard_user WHERE id = @p0", req));
            Assert.Equal("500|70", Member(req));

            // A second save changes only the remark; confirmstate is already 1, so the balance
            // stays at "500|70".
            await site.Post(page, "EBtnSubmit", F("txtRemark", "再改"));
            Assert.Equal("再改", Db.Scalar("SELECT remark FROM giftcard_user WHERE id = @p0", req));
            Assert.Equal("500|70", Member(req));
        }
    }
}
