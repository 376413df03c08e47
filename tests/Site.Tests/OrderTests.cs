/*
 * Checks the two order list pages by inserting rebate_order rows with unique tags and reading them
 * back from the rendered grid by hidden id. Grid buttons, the search button, the clear button and
 * paging controls are posted like a browser would. Listing, paging and deletion run against both
 * pages through Theory data. Editing, date search, member and alliance search and clearing are
 * checked on the page that has them.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// 返利订单：OrderManage、ProfileManage
    /// </summary>
    public class OrderTests
    {
        /// <summary>
        /// Ten hex characters from a GUID keep order numbers and names unique across runs.
        /// </summary>
        static string Tag() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

        /// <summary>
        /// Dates go in as text cast to timestamp. userid and shopsite are stored as text, so the
        /// shop can be a shopsite id (listed by name) or any merchant text.
        /// </summary>
        static int Order(string orderno, string union, int state, string userid, string shop, string orderdata, string applydata)
        {
            return Db.Id("INSERT INTO rebate_order (orderno, unionid, orderstate, userid, shopsite, orderdata, orderfbackdata)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5::timestamp, @p6::timestamp) RETURNING id", orderno, union, state, userid, shop, orderdata, applydata);
        }

        /// <summary>
        /// Returns the digits in the Allnum span, which hold the row count of the current result,
        /// or an empty string if the span is absent.
        /// </summary>
        static string Allnum(WebPage page) { return Regex.Match(page.Html, "id=\"Allnum\">(\\d*)<").Groups[1].Value; }

        /// <summary>表格里 ID 为 id 的那一行</summary>
        static string Row(WebPage page, int id)
        {
            // Singleline lets ".*?" cross line breaks, and the lazy match stops at that row's own
            // </tr>. An empty string means the id is not on the page.
            return Regex.Match(page.Html, "<tr>\\s*<td><input type=\"hidden\"[^>]*value=\"" + id + "\" />.*?</tr>", RegexOptions.Singleline).Value;
        }

        [Theory]
        [InlineData("OrderManage.aspx")]
        [InlineData("ProfileManage.aspx")]
        public async Task ListShowsStateShopAllianceAndPages(string page)
        {
            string t = Tag();
            int shop = Db.Id("INSERT INTO shopsite (sname, url) VALUES (@p0, 'http://shop.test') RETURNING id", "商城" + t);
            // A numeric shopsite is shown as the shop's name, the other two rows test free
            // merchant text and an empty shop.
            int a = Order("A" + t, "联盟" + t, 0, "2", shop.ToString(), "2023-01-01", "2023-01-02");
            int b = Order("B" + t, "联盟" + t, 1, "2", "merchant" + t, "2023-01-01", "2023-01-02");
            int c = Order("C" + t, "联盟" + t, 2, "2", "", "2023-01-01", "2023-01-02");

            var site = new WebSite();
            WebPage list = await site.Get(page + "?txtPage=1000");
            Assert.Contains("商城" + t, Row(list, a));
            Assert.Contains("联盟" + t, Row(list, a));
            // States 0, 1 and 2 are shown as pending review, valid and invalid, matched by their
            // labels.
            Assert.Contains("未审核", Row(list, a));
            Assert.Contains("merchant" + t, Row(list, b));
            Assert.Contains("有效订单", Row(list, b));
            Assert.Contains("无效订单", Row(list, c));

            // Db.Id is reused here to read COUNT(*) as an int.
            int all = Db.Id("SELECT COUNT(*) FROM rebate_order");
            // One row per page, so the count equals the number of pages and page 2 holds exactly
            // one hfId.
            WebPage second = await site.Get(page + "?CurrentPage=2&txtPage=1");
            Assert.Equal(all.ToString(), Allnum(second));
            Assert.Contains("id=\"Nowpage\">2<", second.Html);
            Assert.Contains("id=\"PageSize\">" + all + "<", second.Html);
            Assert.Single(Regex.Matches(second.Html, "\\$hfId\""));
            // a page past the last shows the last; a typed non-numeric page size keeps the default
            Assert.Contains("id=\"Nowpage\">" + all + "<", (await site.Get(page + "?CurrentPage=" + (all + 1) + "&txtPage=1")).Html);
            Assert.Equal("10", (await site.Post(await site.Get(page), "target:txtPage", new() { { "txtPage", "abc" } })).Fields["txtPage"]);
        }

        [Theory]
        [InlineData("OrderManage.aspx")]
        [InlineData("ProfileManage.aspx")]
        public async Task DeleteRemovesTheOrderAndReportsAMissingOne(string page)
        {
            string t = Tag();
            int id = Order("D" + t, "", 0, "2", "", "2023-01-01", "2023-01-02");
            int gone = Order("E" + t, "", 0, "2", "", "2023-01-01", "2023-01-02");
            var site = new WebSite();
            WebPage list = await site.Get(page + "?txtPage=1000");
            // Builds the row's delete event target from the first list's HTML. It still finds an
            // order deleted afterwards, which is how a stale page posts it.
            string Target(int order) => "target:gvCard$" + Regex.Match(list.Html, "name=\"gvCard\\$(ctl\\d+)\\$hfId\" value=\"" + order + "\"").Groups[1].Value + "$btnDel";

            WebPage done = await site.Post(list, Target(id));
            Assert.Contains("alert('删除成功!')", done.Html);
            Assert.Equal(0, Db.Id("SELECT COUNT(*) FROM rebate_order WHERE id = @p0", id));
            Assert.DoesNotContain("D" + t, done.Html);

            // The order is removed behind the page's back, so posting its button from the earlier
            // list must report a failed delete.
            Db.Scalar("DELETE FROM rebate_order WHERE id = @p0", gone);
            WebPage failed = await site.Post(list, Target(gone));
            Assert.Contains("alert('删除失败!')", failed.Html);

            // deleted from a search result, the order leaves the kept result too
            int found = Order("D" + t, "", 0, "2", "", "2023-01-01", "2023-01-02");
            // A second order with the same number makes the search match two rows before one is
            // deleted.
            Order("D" + t, "", 0, "2", "", "2023-01-01", "2023-01-02");
            list = await site.Post(list, "btnName", new() { { "txtOrderno", "D" + t } });
            list = await site.Post(list, Target(found));
            Assert.Equal("1", Allnum(list));
            // Posting the page drop-down rebinds the list; a count of 1 shows the kept search
            // still applies and the deleted row stays gone.
            Assert.Equal("1", Allnum(await site.Post(list, "target:DropDownList1")));
        }

        [Fact]
        public async Task UpdateOpensTheListedOrderAndSavesItsStateAndShares()
        {
            string t = Tag();
            int shop = Db.Id("INSERT INTO shopsite (sname, url) VALUES (@p0, 'http://shop.test') RETURNING id", "商城" + t);
            // A shopsite id as text, user id 4 and an order time with minutes, all expected back
            // on the edit page.
            int id = Order("U" + t, "联盟" + t, 0, "4", shop.ToString(), "2023-03-04 05:06", "2023-03-05");
            var site = new WebSite();
            WebPage list = await site.Get("OrderManage.aspx?txtPage=1000");
            string row = Regex.Match(list.Html, "name=\"gvCard\\$(ctl\\d+)\\$hfId\" value=\"" + id + "\"").Groups[1].Value;
            // The edit button redirects to ProfileUpdate with the order's id in the query.
            WebPage page = await site.Post(list, "target:gvCard$" + row + "$btnUpd");
            Assert.Contains("ProfileUpdate.aspx?menu=update&id=" + id, page.Url);
            foreach (string text in new[] { "U" + t, "商城" + t, "zhaoliu", "联盟" + t, "2023-03-04 05:06" })
                Assert.Contains(">" + text + "</span>", page.Html);
            // The state drop-down is preselected with the stored state 0.
            Assert.Equal("0", page.Fields["ddState"]);

            page = await site.Post(page, "EBtnSubmit", new() { { "ddState", "1" }, { "txtCommision", "10" }, { "txtProfileMoney", "6" }, { "txtParentRebate", "1.5" }, { "txtParentPRebate", "0.5" } });
            Assert.Contains("alert('修改成功!');location.href='OrderManage.aspx'", page.Html);
            // State, commission, profit and both parent rebates are saved, and the order number is
            // unchanged.
            Assert.Equal("1|10|6|1.5|0.5|U" + t, Db.Scalar("SELECT orderstate || '|' || commision || '|' || profilemoney || '|' || parentrebate || '|' || parentprebate || '|' || orderno FROM rebate_order WHERE id = @p0", id));
        }

        [Fact]
        public async Task OrderManageSearchesByOrderNoAndDateRangesAndKeepsTheSearchWhilePaging()
        {
            string no = "S" + Tag();
            // Both orders share one number and differ only by their order and apply dates, so each
            // date range must pick exactly one.
            int early = Order(no, "", 0, "2", "", "2021-01-10 08:00", "2021-02-10 09:00");
            int late = Order(no, "", 0, "2", "", "2021-01-20 15:00", "2021-02-20 09:00");
            var site = new WebSite();
            WebPage page = await site.Get("OrderManage.aspx?txtPage=1");

            // The upper date includes that whole day: the later order at 2021-01-20 15:00 matches
            // a range ending 2021-01-20.
            WebPage byOrderDate = await site.Post(page, "btnName", new() { { "txtOrderno", no }, { "txtorderdata", "2021-01-15" }, { "txtorderdata2", "2021-01-20" } });
            Assert.Equal("1", Allnum(byOrderDate));
            Assert.NotEmpty(Row(byOrderDate, late));

            // Likewise, the earlier order applied at 2021-02-10 09:00 matches an apply range
            // ending 2021-02-10.
            WebPage byApplyDate = await site.Post(page, "btnName", new() { { "txtOrderno", no }, { "txtapplydata", "2021-02-01" }, { "txtappdata", "2021-02-10" } });
            Assert.Equal("1", Allnum(byApplyDate));
            Assert.NotEmpty(Row(byApplyDate, early));

            WebPage found = await site.Post(page, "btnName", new() { { "txtOrderno", no } });
            Assert.Equal("2", Allnum(found));
            Assert.NotEmpty(Row(found, late));
            // With one row per page, page 1 holds the later order and page 2 the earlier; the
            // count staying 2 shows paging keeps the search.
            WebPage next = await site.Post(found, "target:DropDownList1", new() { { "DropDownList1", "2" } });
            Assert.Equal("2", Allnum(next));
            Assert.NotEmpty(Row(next, early));
        }

        [Fact]
        public async Task ClearButtonsEmptyTheDatesOnOrderManageAndEveryFieldOnProfileManage()
        {
            var dates = new Dictionary<string, string> { { "txtOrderno", "X1" }, { "txtorderdata", "2021-01-01" }, { "txtorderdata2", "2021-01-02" }, { "txtapplydata", "2021-01-03" }, { "txtappdata", "2021-01-04" } };
            var site = new WebSite();
            // On OrderManage, Button1 empties the four date boxes but keeps the order number.
            WebPage order = await site.Post(await site.Get("OrderManage.aspx"), "Button1", dates);
            Assert.Equal("X1", order.Fields["txtOrderno"]);
            Assert.All(new[] { "txtorderdata", "txtorderdata2", "txtapplydata", "txtappdata" }, f => Assert.Equal("", order.Fields[f]));

            int alliance = Db.Id("INSERT INTO allianceinfo (alancename) VALUES (@p0) RETURNING id", "联盟" + Tag());
            WebPage profile = await site.Get("ProfileManage.aspx");
            dates["txtUserId"] = "lisi";
            dates["ddalli"] = alliance.ToString();
            // On ProfileManage, the same button empties every text box, including member and order
            // number, and resets the alliance drop-down to 0.
            profile = await site.Post(profile, "Button1", dates);
            Assert.All(new[] { "txtOrderno", "txtUserId", "txtorderdata", "txtorderdata2", "txtapplydata", "txtappdata" }, f => Assert.Equal("", profile.Fields[f]));
            Assert.Equal("0", profile.Fields["ddalli"]);
        }

        [Fact]
        public async Task ProfileManageSearchesByMemberAndAlliance()
        {
            string t = Tag(), no = "P" + t;
            // The alliance row's name equals the unionid text of the first order, so filtering by
            // this alliance id must return only that order.
            int alliance = Db.Id("INSERT INTO allianceinfo (alancename) VALUES (@p0) RETURNING id", "联盟" + t);
            int ofZhaoliu = Order(no, "联盟" + t, 1, "4", "", "2022-06-01", "2022-06-02");
            int ofLisi = Order(no, "其他联盟", 1, "2", "", "2022-06-01", "2022-06-02");
            var site = new WebSite();
            WebPage page = await site.Get("ProfileManage.aspx?txtPage=1000");

            // Alliance 0 applies no alliance filter, so both orders with this number are listed.
            WebPage any = await site.Post(page, "btnName", new() { { "txtOrderno", no }, { "ddalli", "0" } });
            Assert.Equal("2", Allnum(any));
            Assert.Contains("zhaoliu", Row(any, ofZhaoliu));
            Assert.Contains("lisi", Row(any, ofLisi));

            // The member filter takes a username, which must select the order of user id 4 only.
            WebPage byMember = await site.Post(page, "btnName", new() { { "txtOrderno", no }, { "txtUserId", "zhaoliu" } });
            Assert.Equal("1", Allnum(byMember));
            Assert.NotEmpty(Row(byMember, ofZhaoliu));

            WebPage byAlliance = await site.Post(page, "btnName", new() { { "txtOrderno", no }, { "ddalli", alliance.ToString() } });
            Assert.Equal("1", Allnum(byAlliance));
            Assert.NotEmpty(Row(byAlliance, ofZhaoliu));

            // A name matching no user gives a count of 0 and the no-orders message.
            WebPage unknown = await site.Post(page, "btnName", new() { { "txtUserId", "nobody" + t } });
            Assert.Equal("0", Allnum(unknown));
            Assert.Contains("没有订单", unknown.Html);
        }
    }
}
