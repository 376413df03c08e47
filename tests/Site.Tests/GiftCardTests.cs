using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// 商家礼品卡（GrifCard_Shop_manage / GrifCard_Shop_Edit）与会员礼品卡申请（GrifCard_User_manage / GrifCard_User_Edit）
    /// </summary>
    public class GiftCardTests
    {
        const string ShopList = "GrifCard_Shop_manage.aspx?txtPage=1000";
        const string UserList = "GrifCard_User_manage.aspx?txtPage=1000";
        readonly WebSite site = new WebSite();

        static string Tag() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        static int Shop(string name) { return Db.Id("INSERT INTO shopsite (sname, url, name) VALUES (@p0, 'http://shop.example', @p0) RETURNING id", name); }

        static int Card(string info, int shopId, DateTime period, int num = 5, int points = 40, double rebate = 30)
        {
            return Db.Id("INSERT INTO giftcard_shop (cardinfo, rebateval, points, num, period, days, shopid) VALUES (@p0, @p1, @p2, @p3, @p4, 7, @p5) RETURNING id",
                info, rebate, points, num, period, shopId);
        }

        static int User(string name) { return Db.Id("INSERT INTO users (username, groupid, rebatesbalance, userexp) VALUES (@p0, 1, 100, 500) RETURNING userid", name); }

        static int Request(int userId, int cardId, int cardType, int confirmState = 0, int state = 0)
        {
            return Db.Id("INSERT INTO giftcard_user (userid, shopcardid, cardtype, remark, confirmstate, state) VALUES (@p0, @p1, @p2, '申请', @p3, @p4) RETURNING id",
                userId, cardId, cardType, confirmState, state);
        }

        /// <summary>行内控件名前缀，如 "repter$ctl03$"，由该行 hfId 的值找到</summary>
        static string Row(WebPage page, int id)
        {
            Match m = Regex.Match(page.Html, "name=\"(repter\\$ctl\\d+\\$)hfId\" value=\"" + id + "\"");
            Assert.True(m.Success, "row " + id + " not listed");
            return m.Groups[1].Value;
        }

        /// <summary>行内按钮的 &lt;a&gt; 标签</summary>
        static string Link(WebPage page, string row, string button)
        {
            return Regex.Match(page.Html, "<a id=\"" + row.Replace("$", "_") + button + "\"[^>]*>").Value;
        }

        static int Count(string sql, int id) { return Convert.ToInt32(Db.Scalar(sql, id)); }

        [Fact]
        public async Task ShopList_ShowsCardsWithShopAndDisablesEditAndDelete()
        {
            string tag = Tag();
            int shop = Shop("商城" + tag);
            int gone = Card("送完" + tag, shop, DateTime.Now.AddDays(30), num: 0);
            int expired = Card("过期" + tag, shop, DateTime.Now.AddDays(-1));

            WebPage page = await site.Get(ShopList);
            Assert.DoesNotContain("id=\"nocontent\"", page.Html);
            Assert.Contains("送完" + tag, page.Html);
            Assert.Contains("商城" + tag, page.Html);
            string r = Row(page, gone);
            Assert.Contains("已送完，不能修改", Link(page, r, "btnUpdate"));
            Assert.Contains("礼品卡还有效,无法删除", Link(page, r, "btnDel"));
            r = Row(page, expired);
            Assert.Contains("href=", Link(page, r, "btnUpdate"));
            Assert.Contains("href=", Link(page, r, "btnDel"));
        }

        [Fact]
        public async Task ShopList_Pages()
        {
            int shop = Shop("商城" + Tag());
            for (int i = 0; i < 3; i++) Card("分页" + Tag(), shop, DateTime.Now.AddDays(5));
            int total = Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM giftcard_shop"));

            WebPage page = await site.Get("GrifCard_Shop_manage.aspx?txtPage=1&CurrentPage=2");
            Assert.Contains("<span id=\"Nowpage\">2</span>", page.Html);
            Assert.Contains("<span id=\"PageSize\">" + total + "</span>", page.Html);
            Assert.Single(Regex.Matches(page.Html, "hfId\" value="));

            page = await site.Post(page, "target:DropDownList1", new Dictionary<string, string> { { "DropDownList1", "3" } });
            Assert.Contains("<span id=\"Nowpage\">3</span>", page.Html);
        }

        [Fact]
        public async Task ShopList_DeletesOneAndOnlyTheCheckedExpiredOnes()
        {
            int shop = Shop("商城" + Tag());
            int one = Card("删一" + Tag(), shop, DateTime.Now.AddDays(-2));
            int expired = Card("删二" + Tag(), shop, DateTime.Now.AddDays(-2));
            int valid = Card("有效" + Tag(), shop, DateTime.Now.AddDays(2));

            WebPage page = await site.Get(ShopList);
            page = await site.Post(page, "target:" + Row(page, one) + "btnDel");
            Assert.Contains("alert('删除成功!')", page.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM giftcard_shop WHERE id = @p0", one));

            page = await site.Post(page, "BtnDelete", new Dictionary<string, string> { { Row(page, expired) + "chkSel", "on" }, { Row(page, valid) + "chkSel", "on" } });
            Assert.Contains("alert('删除成功!')", page.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM giftcard_shop WHERE id = @p0", expired));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM giftcard_shop WHERE id = @p0", valid));
        }

        [Fact]
        public async Task ShopEdit_AddsCardOnlyWithValidityAfterNow()
        {
            string info = "新卡" + Tag();
            int shop = Shop("商城" + Tag());
            WebPage page = await site.Get("GrifCard_Shop_Edit.aspx?menu=add");
            Assert.Contains("添加商家礼品卡", page.Html);
            var form = new Dictionary<string, string> { { "txtCardinfo", info }, { "txtproVal", "12.5" }, { "txtPoint", "80" }, { "txtNum", "4" },
                { "txtProdata", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") }, { "ddday", "15" }, { "ddshop", shop.ToString() }, { "txt_logos", "http://pic.example/a.png" } };

            WebPage refused = await site.Post(page, "EBtnSubmit", form);
            Assert.Contains("alert('有效期不能早于当前时间!')", refused.Html);
            Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM giftcard_shop WHERE cardinfo = @p0", info)));

            form["txtProdata"] = "2031-06-30";
            WebPage added = await site.Post(page, "EBtnSubmit", form);
            Assert.Contains("alert('添加成功!')", added.Html);
            Assert.Equal("12.5|80|4|2031-06-30|15|" + shop + "|http://pic.example/a.png", Db.Scalar(
                "SELECT rebateval || '|' || points || '|' || num || '|' || to_char(period, 'YYYY-MM-DD') || '|' || days || '|' || shopid || '|' || picurl FROM giftcard_shop WHERE cardinfo = @p0", info));
        }

        [Fact]
        public async Task ShopEdit_UpdatesCardKeepingItsValidity()
        {
            int shop = Shop("商城" + Tag());
            int card = Card("旧" + Tag(), shop, new DateTime(2030, 12, 31));
            string info = "改" + Tag();

            WebPage page = await site.Get("GrifCard_Shop_Edit.aspx?menu=updata&id=" + card);
            Assert.Contains("修改商家礼品卡", page.Html);
            Assert.Equal("7", page.Fields["ddday"]);
            Assert.Equal(shop.ToString(), page.Fields["ddshop"]);
            page = await site.Post(page, "EBtnSubmit", new Dictionary<string, string> { { "txtCardinfo", info }, { "txtNum", "9" } });
            Assert.Contains("alert('修改成功!')", page.Html);
            Assert.Equal(info + "|9|2030-12-31", Db.Scalar("SELECT cardinfo || '|' || num || '|' || to_char(period, 'YYYY-MM-DD') FROM giftcard_shop WHERE id = @p0", card));
        }

        [Fact]
        public async Task UserList_ShowsMemberCardAndState()
        {
            string tag = Tag();
            int card = Card("卡" + tag, Shop("商城" + tag), DateTime.Now.AddDays(9));
            int req = Request(User("会员" + tag), card, 1);

            WebPage page = await site.Get(UserList);
            string r = Row(page, req).Replace("$", "_");
            foreach (string shown in new[] { "lblUserid\">会员" + tag, "lblCardType\">用积分兑换", "lblCardinfo\">卡" + tag, "lblRemark\">申请", "lblState\">未兑换" })
                Assert.Contains(r + shown, page.Html);
            Assert.Contains("还未确认申请,无法兑换", Link(page, Row(page, req), "btnExChange"));
        }

        [Theory]
        [InlineData(1, 460, 100.0)]
        [InlineData(2, 500, 70.0)]
        public async Task UserList_ConfirmTakesPointsOrRebateByCardType(int cardType, int exp, double balance)
        {
            string tag = Tag();
            int user = User("会员" + tag);
            int req = Request(user, Card("卡" + tag, Shop("商城" + tag), DateTime.Now.AddDays(9)), cardType);

            WebPage page = await site.Get(UserList);
            page = await site.Post(page, "target:" + Row(page, req) + "btnAudit");
            Assert.Contains("alert('确认成功！')", page.Html);
            Assert.Equal(exp + "|" + balance, Db.Scalar("SELECT userexp || '|' || rebatesbalance FROM users WHERE userid = @p0", user));
            Assert.Equal(1, Count("SELECT confirmstate FROM giftcard_user WHERE id = @p0", req));
            Assert.Contains("已确认", Link(page, Row(page, req), "btnAudit"));
        }

        [Fact]
        public async Task UserList_ExchangeAfterConfirmAndDeleteRules()
        {
            string tag = Tag();
            int user = User("会员" + tag);
            int card = Card("卡" + tag, Shop("商城" + tag), DateTime.Now.AddDays(9));
            int confirmed = Request(user, card, 1, confirmState: 1);
            int open = Request(user, card, 1);

            WebPage page = await site.Get(UserList);
            Assert.Contains("还未兑换,无法删除", Link(page, Row(page, confirmed), "btnDel"));
            page = await site.Post(page, "BtnDelete", new Dictionary<string, string> { { Row(page, confirmed) + "chkSel", "on" }, { Row(page, open) + "chkSel", "on" } });
            Assert.Contains("alert('删除成功!')", page.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM giftcard_user WHERE id = @p0", open));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM giftcard_user WHERE id = @p0", confirmed));

            page = await site.Post(page, "target:" + Row(page, confirmed) + "btnExChange");
            Assert.Contains("alert('兑换成功！')", page.Html);
            Assert.Equal(1, Count("SELECT state FROM giftcard_user WHERE id = @p0", confirmed));
            Assert.Contains(Row(page, confirmed).Replace("$", "_") + "lblState\">已兑换", page.Html);

            page = await site.Post(page, "target:" + Row(page, confirmed) + "btnDel");
            Assert.Contains("alert('删除成功！')", page.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM giftcard_user WHERE id = @p0", confirmed));
        }

        [Fact]
        public async Task UserList_SelectAllChecksEveryRow()
        {
            Request(User("会员" + Tag()), 0, 2);
            WebPage page = await site.Get(UserList);
            page = await site.Post(page, "target:CheckSelectAll", new Dictionary<string, string> { { "CheckSelectAll", "on" } });
            int rows = Regex.Matches(page.Html, "name=\"repter\\$ctl\\d+\\$chkSel\"").Count;
            Assert.True(rows > 0);
            Assert.Equal(rows, page.Fields.Keys.Count(k => k.EndsWith("$chkSel")));
        }

        [Fact]
        public async Task UserEdit_SavesRemarkAndConfirmsOnlyOnce()
        {
            string tag = Tag();
            int user = User("会员" + tag);
            int req = Request(user, Card("卡" + tag, Shop("商城" + tag), DateTime.Now.AddDays(9)), 2);

            WebPage page = await site.Get("GrifCard_User_Edit.aspx?id=" + req);
            Assert.Contains("会员" + tag, page.Html);
            Assert.Contains("用返利兑换", page.Html);
            WebPage saved = await site.Post(page, "EBtnSubmit", new Dictionary<string, string> { { "txtRemark", "已寄出" } });
            Assert.Contains("alert('修改成功!')", saved.Html);
            Assert.Equal("已寄出|1", Db.Scalar("SELECT remark || '|' || confirmstate FROM giftcard_user WHERE id = @p0", req));
            Assert.Equal(70.0, Db.Scalar("SELECT rebatesbalance FROM users WHERE userid = @p0", user));

            page = await site.Get("GrifCard_User_Edit.aspx?id=" + req);
            await site.Post(page, "EBtnSubmit", new Dictionary<string, string> { { "txtRemark", "再改" } });
            Assert.Equal(70.0, Db.Scalar("SELECT rebatesbalance FROM users WHERE userid = @p0", user));
        }
    }
}
