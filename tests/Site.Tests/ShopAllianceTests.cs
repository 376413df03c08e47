/*
 * Runs the shop and alliance admin pages end to end. Helpers insert shopsite and allianceinfo rows
 * whose names include a random eight-character tag, so data from other runs does not match the
 * searches. Tests then search, page, add, edit and delete through WebSite and check the rows with
 * Db. Each shop has two url_rewriter rules keyed by its id, and the add, edit and delete tests
 * check that these are written or removed with it. Row gives a grid row's control-name prefix,
 * which addresses that row's LinkButtons and checkboxes.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>商城（ShopsiteManage、AddShopsite）与联盟（AllianceManage、AllianceEdit）</summary>
    public class ShopAllianceTests
    {
        /// <summary>
        /// The first eight hex digits of a new GUID, making each test's names differ from those of
        /// other runs with high likelihood.
        /// </summary>
        static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>hfId 为 id 的列表行的控件名前缀，如 gvCard$ctl02$</summary>
        static string Row(WebPage page, int id) => Regex.Match(page.Html, "name=\"([^\"]+\\$)hfId\" value=\"" + id + "\"").Groups[1].Value;

        /// <summary>
        /// Writes sname into both sname and name. With rules it also inserts the two rule keys, so
        /// shop 12 gets Shopsite-PromotUnionredir12 and Shopsite-PromotUniongo12, and the delete
        /// test can watch them go.
        /// </summary>
        static int Shop(string sname, string url, bool rules = false)
        {
            int id = Db.Id("INSERT INTO shopsite (sname, url, name) VALUES (@p0, @p1, @p0) RETURNING id", sname, url);
            if (rules) Db.Scalar("INSERT INTO url_rewriter (keyname) VALUES (@p0), (@p1)", "Shopsite-PromotUnionredir" + id, "Shopsite-PromotUniongo" + id);
            return id;
        }

        /// <summary>
        /// Counts how many of the shop's two rule keys exist: 2 once they are written and 0 after a
        /// delete. count(*) arrives as a long and Db.Id converts it.
        /// </summary>
        static int Rules(int shopId) => Db.Id("SELECT count(*) FROM url_rewriter WHERE keyname IN (@p0, @p1)",
            "Shopsite-PromotUnionredir" + shopId, "Shopsite-PromotUniongo" + shopId);

        /// <summary>
        /// uid and wid are fixed; only the name and password vary.
        /// </summary>
        static int Alliance(string name, string pass = "p") =>
            Db.Id("INSERT INTO allianceinfo (alancename, uid, wid, pass) VALUES (@p0, 'acc', 'w', @p1) RETURNING id", name, pass);

        /// <summary>
        /// Pairs alternating key and value arguments into a form: a repeated key keeps its last
        /// value, and an odd count throws on the missing value.
        /// </summary>
        static Dictionary<string, string> Form(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        [Fact]
        public async Task ShopListSearchesByNameAndUrlAndPages()
        {
            string t = Tag(), x = "搜" + t + "甲", y = "搜" + t + "乙";
            Shop(x, $"http://www.a{t}.com");
            Shop(y, $"http://www.b{t}.com");
            var site = new WebSite();
            WebPage page = await site.Get("ShopsiteManage.aspx");
            // Both searches post from the first page, so the name search does not carry over the
            // txtUrl filter of the URL search.
            WebPage found = await site.Post(page, "btnSea", Form("txtUrl", "b" + t));
            Assert.DoesNotContain(x, found.Html);
            Assert.Contains(y, found.Html);
            found = await site.Post(page, "btnSea", Form("txtName", t));
            Assert.Contains(x, found.Html);
            Assert.Contains(y, found.Html);

            // At one row per page the two results make PageSize 2, with the first-inserted shop
            // alone on page one; choosing 2 in DropDownList1 shows the other shop.
            WebPage one = await site.Post(found, "target:txtPage", Form("txtPage", "1"));
            Assert.Contains("<span id=\"PageSize\">2</span>", one.Html);
            Assert.DoesNotContain(y, one.Html);
            WebPage second = await site.Post(one, "target:DropDownList1", Form("DropDownList1", "2"));
            Assert.Contains(y, second.Html);
        }

        [Fact]
        public async Task AddShopFillsListsAddsClassInlineAndWritesRulesUnderItsId()
        {
            string t = Tag();
            // The alliance is inserted first so it appears in the add page's alliance list.
            int aid = Alliance("盟" + t);
            var site = new WebSite();
            WebPage page = await site.Get("AddShopsite.aspx?menu=add");
            Assert.Contains("盟" + t, page.Html);
            // The first btnClass click reveals the txtClass box, an empty name raises an alert,
            // and a real name creates the shopsite_class row and selects it in ddClass.
            page = await site.Post(page, "btnClass");
            Assert.Contains("name=\"txtClass\"", page.Html);
            page = await site.Post(page, "btnClass", Form("txtClass", ""));
            Assert.Contains("alert('请输入分类名称!')", page.Html);
            page = await site.Post(page, "btnClass", Form("txtClass", "类" + t));
            int cid = Db.Id("SELECT id FROM shopsite_class WHERE name = @p0", "类" + t);
            Assert.Equal(cid.ToString(), page.Fields["ddClass"]);

            WebPage done = await site.Post(page, "EBtnSubmit", Form("txtName", "店" + t, "txtUrl", $"http://www.s{t}.com",
                "ddallianceId", aid.ToString(), "txtToPara", "u"));
            Assert.Contains("alert('添加成功!')", done.Html);
            int id = Db.Id("SELECT id FROM shopsite WHERE sname = @p0 AND name = @p1 AND aid = @p2 AND cid = @p3", "店" + t, "s" + t, aid, cid);
            Assert.Equal(2, Rules(id));
        }

        [Fact]
        public async Task AddShopRefusesIncompleteUrlAndTakenName()
        {
            string t = Tag();
            Shop("占" + t, $"http://www.z{t}.com");
            var site = new WebSite();
            WebPage page = await site.Get("AddShopsite.aspx?menu=add");
            WebPage r = await site.Post(page, "EBtnSubmit", Form("txtName", "新" + t, "txtUrl", $"http://n{t}.com"));
            Assert.Contains("alert('请输入完整Url!')", r.Html);
            r = await site.Post(page, "EBtnSubmit", Form("txtName", "新" + t, "txtUrl", $"http://n{t}"));
            Assert.Contains("alert('请输入完整Url!')", r.Html);
            r = await site.Post(page, "EBtnSubmit", Form("txtName", "新" + t, "txtUrl", ""));
            Assert.Contains("alert('请输入完整Url!')", r.Html);
            r = await site.Post(page, "EBtnSubmit", Form("txtName", "占" + t, "txtUrl", $"http://www.y{t}.com"));
            Assert.Contains("alert('该商城已经存在,请重新添加!')", r.Html);
            // A count of 1 means only the existing shop is there, so none of the four attempts
            // inserted a row.
            Assert.Equal(1, Db.Id("SELECT count(*) FROM shopsite WHERE sname IN (@p0, @p1)", "新" + t, "占" + t));
        }

        [Fact]
        public async Task EditLinkOpensShopAndSaveUpdatesItAndItsRules()
        {
            string t = Tag();
            int id = Shop("改" + t, $"http://www.g{t}.com");
            var site = new WebSite();
            WebPage list = await site.Post(await site.Get("ShopsiteManage.aspx"), "btnSea", Form("txtName", "改" + t));
            // Clicking the row's btnUpd lands on the add page in update mode for this id, with
            // txtUrl prefilled.
            WebPage edit = await site.Post(list, "target:" + Row(list, id) + "btnUpd");
            Assert.EndsWith("AddShopsite.aspx?menu=update&id=" + id, edit.Url);
            Assert.Equal($"http://www.g{t}.com", edit.Fields["txtUrl"]);
            // The new URL changes the derived name to h plus the tag, and the rebate rate is
            // stored. The shop was created without rules, so a count of 2 shows that saving writes
            // both of them.
            WebPage done = await site.Post(edit, "EBtnSubmit", Form("txtUrl", $"http://www.h{t}.com", "txtPageRebateRate", "0.3"));
            Assert.Contains("alert('修改成功!')", done.Html);
            Assert.Equal("h" + t, Db.Scalar("SELECT name FROM shopsite WHERE id = @p0 AND pagerebaterate = 0.3", id));
            Assert.Equal(2, Rules(id));
        }

        [Fact]
        public async Task DeletingShopsOneOrCheckedDeletesTheirRules()
        {
            string t = Tag();
            var site = new WebSite();
            int a = Shop("删" + t + "一", $"http://www.a{t}.com", true), b = Shop("删" + t + "二", $"http://www.b{t}.com", true),
                c = Shop("删" + t + "三", $"http://www.c{t}.com", true);
            WebPage list = await site.Post(await site.Get("ShopsiteManage.aspx"), "btnSea", Form("txtName", "删" + t));
            // Deleting one row removes the shop and both of its rules, and the returned list no
            // longer has the row, so Row gives an empty prefix.
            WebPage r = await site.Post(list, "target:" + Row(list, a) + "btnDel");
            Assert.Contains("alert('删除成功!')", r.Html);
            Assert.Equal(0, Db.Id("SELECT count(*) FROM shopsite WHERE id = @p0", a) + Rules(a));
            Assert.Equal("", Row(r, a));

            list = await site.Post(await site.Get("ShopsiteManage.aspx"), "btnSea", Form("txtName", "删" + t));
            // Posting CheckSelectAll as the event target makes the server tick every row's box.
            // Read keeps those checked inputs, so BtnDelete deletes the other two shops and their
            // rules.
            WebPage all = await site.Post(list, "target:CheckSelectAll", Form("CheckSelectAll", "on"));
            r = await site.Post(all, "BtnDelete");
            Assert.Contains("alert('删除成功!')", r.Html);
            Assert.Equal(0, Db.Id("SELECT count(*) FROM shopsite WHERE sname LIKE @p0", "删" + t + "%"));
            Assert.Equal("", Row(r, b) + Row(r, c));
            Assert.Equal(0, Rules(b) + Rules(c));
        }

        [Fact]
        public async Task AllianceListPagesAndDeletesOneOrTheChecked()
        {
            string t = Tag();
            int a = Alliance("甲" + t), b = Alliance("乙" + t), c = Alliance("丙" + t);
            var site = new WebSite();
            // pos is b's 1-based place among all alliances by id, which is its page number at one
            // row per page when the list runs in ascending id order.
            int pos = Db.Id("SELECT count(*) FROM allianceinfo WHERE id <= @p0", b);
            WebPage paged = await site.Post(await site.Get("AllianceManage.aspx?txtPage=1"), "target:DropDownList1", Form("DropDownList1", pos.ToString()));
            Assert.Contains("乙" + t, paged.Html);
            Assert.DoesNotContain("甲" + t, paged.Html);

            WebPage list = await site.Get("AllianceManage.aspx?txtPage=1000");
            WebPage r = await site.Post(list, "target:" + Row(list, a) + "btnDel");
            Assert.DoesNotContain("甲" + t, r.Html);
            Assert.Equal(0, Db.Id("SELECT count(*) FROM allianceinfo WHERE id = @p0", a));

            // Each row's checkbox is named by its row prefix plus chkSel; sending b's and c's as
            // on selects exactly those two without the select-all box.
            r = await site.Post(r, "BtnDelete", Form(Row(r, b) + "chkSel", "on", Row(r, c) + "chkSel", "on"));
            Assert.Contains("alert('删除成功!')", r.Html);
            Assert.Equal(0, Db.Id("SELECT count(*) FROM allianceinfo WHERE id IN (@p0, @p1)", b, c));
        }

        [Fact]
        public async Task AddAllianceRefusesEmptyFieldsTakenNameAndUnequalPasswords()
        {
            string t = Tag();
            Alliance("有" + t);
            var site = new WebSite();
            WebPage page = await site.Get("AllianceEdit.aspx?menu=add");
            // The old-password field is absent in add mode.
            Assert.DoesNotContain("txtOldpass", page.Html);
            // f builds a full add form with txtPass fixed to a and pass2 as the confirmation. Each
            // case below breaks one rule: empty name, empty account, empty site number, a taken
            // name, then unequal passwords.
            Func<string, string, string, string, Dictionary<string, string>> f = (name, acc, wid, pass2) =>
                Form("txtName", name, "txtAccount", acc, "txtwid", wid, "txtPass", "a", "txtPassword", pass2);
            string n = "新" + t;
            foreach (var (form, alert) in new[] { (f("", "x", "1", "a"), "请输入联盟主!"), (f(n, "", "1", "a"), "请输入帐号!"),
                (f(n, "x", "", "a"), "请输入网站编号!"), (f("有" + t, "x", "1", "a"), "该联盟主已存在!"), (f(n, "x", "1", "b"), "请正确输入密码!") })
            {
                // Every case posts from the same fresh page and must raise its own alert; the
                // count after the loop shows none inserted a row.
                Assert.Contains("alert('" + alert + "')", (await site.Post(page, "EBtnSubmit", form)).Html);
            }
            Assert.Equal(0, Db.Id("SELECT count(*) FROM allianceinfo WHERE alancename = @p0", n));

            WebPage ok = await site.Post(page, "EBtnSubmit", f(n, "x", "1", "a"));
            Assert.Contains("alert('添加成功!')", ok.Html);
            Assert.Equal(1, Db.Id("SELECT count(*) FROM allianceinfo WHERE alancename = @p0 AND uid = 'x' AND wid = '1' AND pass = 'a'", n));
        }

        [Fact]
        public async Task EditAllianceChangesPasswordOnlyWithTheRightOldOne()
        {
            string t = Tag();
            int id = Alliance("修" + t, "old");
            var site = new WebSite();
            WebPage list = await site.Get("AllianceManage.aspx?txtPage=1000");
            WebPage edit = await site.Post(list, "target:" + Row(list, id) + "btnUpd");
            Assert.EndsWith("AllianceEdit.aspx?menu=updata&id=" + id, edit.Url);
            Assert.Equal("修" + t, edit.Fields["txtName"]);

            // A wrong old password is refused and leaves pass as it was. The right one saves the
            // new password together with the changed site number.
            WebPage r = await site.Post(edit, "EBtnSubmit", Form("txtOldpass", "bad", "txtPass", "new", "txtPassword", "new"));
            Assert.Contains("alert('原密码不正确，请重新输入!')", r.Html);
            Assert.Equal("old", Db.Scalar("SELECT pass FROM allianceinfo WHERE id = @p0", id));

            r = await site.Post(edit, "EBtnSubmit", Form("txtwid", "w9", "txtOldpass", "old", "txtPass", "new", "txtPassword", "new"));
            Assert.Contains("alert('修改成功!')", r.Html);
            Assert.Equal("new", Db.Scalar("SELECT pass FROM allianceinfo WHERE id = @p0 AND wid = 'w9'", id));
        }
    }
}
