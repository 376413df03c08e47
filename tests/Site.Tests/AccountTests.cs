/*
 * Exercises the member bank account pages: AccountManage.aspx for listing, filtering, paging,
 * unbinding and deleting, and AccountEdit.aspx for editing and binding. Each test seeds
 * accountinfo rows under a bank name unique to that test and always searches by it, so rows from
 * other tests never enter the counts. Row turns a seeded id into the repeater item prefix that
 * names that row's buttons. Field reads one column back from the table to confirm what a postback
 * stored.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    public class AccountTests
    {
        readonly WebSite site = new WebSite();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own eight-character
        /// suffix and Search only ever sees that test's rows.
        /// </summary>
        readonly string bank = "测试银行" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// userid picks the member whose login name the list shows, and the assertions expect
        /// distinct names for members 1 to 4. locked 1 seeds a bound account and 0 an unbound one.
        /// The insert ends in RETURNING id, and the result is used as the new row's id.
        /// </summary>
        int Seed(int userid, int locked, string name = "张三")
        {
            return Db.Id("INSERT INTO accountinfo (userid, bankofdeposit, nameofdeposit, account, cardid, name, lock) VALUES (@p0, @p1, '北京分行', '6222000011112222', '110101199001011234', @p2, @p3) RETURNING id",
                userid, bank, name, locked);
        }

        async Task<WebPage> Search(string username = "", string pageSize = "10")
        {
            // The list is loaded first so that the search post carries its form state. pageSize
            // goes into txtPage, the number of rows per page.
            WebPage list = await site.Get("AccountManage.aspx");
            return await site.Post(list, "btnSearch", new Dictionary<string, string> { { "username", username }, { "bank", bank }, { "txtPage", pageSize } });
        }

        static string Row(WebPage page, int id)
        {
            // Matches the hidden hfId field whose value is the id and keeps the name before $hfId,
            // for example repter$ctl01; appending $btnDel then names that row's delete button. The
            // result is empty when the row is not on the page.
            return Regex.Match(page.Html, "name=\"(repter\\$ctl\\d+)\\$hfId\" value=\"" + id + "\"").Groups[1].Value;
        }

        static object Field(string column, int id)
        {
            // The delete tests expect null here once the row is gone.
            return Db.Scalar("SELECT " + column + " FROM accountinfo WHERE id = @p0", id);
        }

        [Fact]
        public async Task ManageListsAccountsWithMemberAndBoundState()
        {
            // One bound and one unbound account, so both state labels must appear and Allnum must
            // count exactly 2.
            Seed(1, 1);
            Seed(2, 0);
            WebPage page = await Search();
            Assert.Contains("<span id=\"Allnum\">2</span>", page.Html);
            Assert.Contains("<td>zhangsan</td>", page.Html);
            Assert.Contains("<td>lisi</td>", page.Html);
            Assert.Contains("已绑定", page.Html);
            Assert.Contains("未绑定", page.Html);
            // The bank box must echo the filter back.
            Assert.Contains("value=\"" + bank + "\"", page.Html);
        }

        [Fact]
        public async Task ManageFiltersByMemberAndBankAlsoOnThePagingLinks()
        {
            // Two rows for member 3 and one for member 4; with a page size of 1, the two matching
            // rows span two pages.
            Seed(3, 0);
            Seed(3, 0);
            Seed(4, 0);
            WebPage page = await Search("wangwu", "1");
            Assert.Contains("<span id=\"Allnum\">2</span>", page.Html);
            Assert.DoesNotContain("<td>zhaoliu</td>", page.Html);
            Match next = Regex.Match(page.Html, "<span id=\"Downpage\"><a href=([^>]+)>");
            Assert.True(next.Success, "no link to the next page");
            // The href is HTML-encoded in the markup, and decoding it gives the query string. Page
            // 2 still counting 2 rows shows that the link carries both filters.
            WebPage second = await site.Get("AccountManage.aspx" + System.Net.WebUtility.HtmlDecode(next.Groups[1].Value));
            Assert.Contains("<span id=\"Allnum\">2</span>", second.Html);
            Assert.Contains("<span id=\"Nowpage\">2</span>", second.Html);
            Assert.Contains("<td>wangwu</td>", second.Html);
        }

        [Fact]
        public async Task ManagePagesThroughTheDropDown()
        {
            // Two rows at one per page give a page count of 2 in the PageSize label, with first on
            // page 1 and last on page 2.
            int first = Seed(1, 0), last = Seed(1, 0);
            WebPage page = await Search("", "1");
            Assert.Contains("<span id=\"PageSize\">2</span>", page.Html);
            Assert.NotEmpty(Row(page, first));
            WebPage second = await site.Post(page, "target:DropDownList1", new Dictionary<string, string> { { "DropDownList1", "2" } });
            Assert.Contains("<span id=\"Nowpage\">2</span>", second.Html);
            Assert.Empty(Row(second, first));
            Assert.NotEmpty(Row(second, last));
            // A CurrentPage of 9, past both pages, still lists the last row instead of an empty
            // page.
            WebPage past = await site.Get("AccountManage.aspx?txtPage=1&CurrentPage=9&bank=" + Uri.EscapeDataString(bank));
            Assert.NotEmpty(Row(past, last));
        }

        [Fact]
        public async Task ManageUnbindsOnlyBoundAccounts()
        {
            int bound = Seed(1, 1), free = Seed(2, 0);
            WebPage page = await Search();
            // The client id is the row prefix with $ turned into _. The unbound row's unbind
            // button renders disabled and has no postback script, so only bound rows can be
            // unbound.
            Assert.Matches("id=\"" + Row(page, free).Replace("$", "_") + "_btnAudit\" class=\"aspNetDisabled\" title=\"未绑定\"", page.Html);
            Assert.DoesNotContain("__doPostBack(&#39;" + Row(page, free) + "$btnAudit", page.Html);
            WebPage done = await site.Post(page, "target:" + Row(page, bound) + "$btnAudit");
            Assert.Contains("alert('取消成功!')", done.Html);
            // Unbinding clears lock but leaves the name.
            Assert.Equal(0, Field("lock", bound));
            Assert.Equal("张三", Field("name", bound));
        }

        [Fact]
        public async Task ManageEditOpensTheEditPage()
        {
            int id = Seed(1, 0);
            WebPage page = await Search();
            WebPage edit = await site.Post(page, "target:" + Row(page, id) + "$btnUpd");
            // btnUpd lands on the edit page for that id, which shows the stored bank.
            Assert.EndsWith("AccountEdit.aspx?id=" + id, edit.Url);
            Assert.Contains("value=\"" + bank + "\"", edit.Html);
        }

        [Fact]
        public async Task ManageDeletesOne()
        {
            int gone = Seed(1, 0), kept = Seed(2, 0);
            WebPage page = await Search();
            WebPage done = await site.Post(page, "target:" + Row(page, gone) + "$btnDel");
            Assert.Contains("alert('删除成功!')", done.Html);
            Assert.Null(Field("id", gone));
            Assert.NotNull(Field("id", kept));
        }

        [Fact]
        public async Task ManageDeletesTheCheckedOnes()
        {
            // b is bound, which shows that the bulk delete also removes bound rows.
            int a = Seed(1, 0), b = Seed(2, 1);
            WebPage page = await Search();
            // Ticking the select-all box posts back, and the page returns with each row's chkSel
            // checked.
            WebPage all = await site.Post(page, "target:CheckSelectAll", new Dictionary<string, string> { { "CheckSelectAll", "on" } });
            Assert.Equal("on", all.Fields[Row(all, a) + "$chkSel"]);
            WebPage done = await site.Post(all, "BtnDelete");
            Assert.Contains("alert('删除成功!')", done.Html);
            Assert.Null(Field("id", a));
            Assert.Null(Field("id", b));
        }

        [Fact]
        public async Task EditShowsAndSavesEveryField()
        {
            int id = Seed(2, 0, "李四");
            WebPage page = await site.Get("AccountEdit.aspx?id=" + id);
            Assert.Contains("value=\"李四\"", page.Html);
            WebPage done = await site.Post(page, "EBtnSubmit", new Dictionary<string, string> {
                { "txtP", bank + "改" }, { "txtPName", "上海分行" }, { "txtAccount", "6227000033334444" },
                { "txtCardID", "310101199202023456" }, { "txtTrName", "李小四" } });
            Assert.Contains("alert('修改成功!')", done.Html);
            Assert.Equal(bank + "改", Field("bankofdeposit", id));
            Assert.Equal("上海分行", Field("nameofdeposit", id));
            Assert.Equal("6227000033334444", Field("account", id));
            Assert.Equal("310101199202023456", Field("cardid", id));
            Assert.Equal("李小四", Field("name", id));
            // Saving every field leaves lock at 0; only Button1 binds.
            Assert.Equal(0, Field("lock", id));
        }

        [Fact]
        public async Task EditBindLocksTheNameAndTheLockHolds()
        {
            int id = Seed(3, 0, "王五");
            WebPage page = await site.Get("AccountEdit.aspx?id=" + id);
            // Button1 binds the account: it sets lock to 1, stores the typed name and comes back
            // disabled.
            WebPage bound = await site.Post(page, "Button1", new Dictionary<string, string> { { "txtTrName", "王小五" } });
            Assert.Matches("name=\"Button1\"[^>]*disabled=\"disabled\"", bound.Html);
            Assert.Equal(1, Field("lock", id));
            Assert.Equal("王小五", Field("name", id));
            // 姓名框已禁用，浏览器不回发它；保存不得解除绑定或清掉姓名
            WebPage saved = await site.Post(bound, "EBtnSubmit", new Dictionary<string, string> { { "txtTrName", null } });
            Assert.Contains("alert('修改成功!')", saved.Html);
            Assert.Equal(1, Field("lock", id));
            Assert.Equal("王小五", Field("name", id));
            // Reopening still shows Button1 disabled, so the page reads the bound state from the
            // stored lock.
            WebPage reopened = await site.Get("AccountEdit.aspx?id=" + id);
            Assert.Matches("name=\"Button1\"[^>]*disabled=\"disabled\"", reopened.Html);
        }
    }
}
