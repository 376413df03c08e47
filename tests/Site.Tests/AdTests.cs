/*
 * Exercises the signed-in ad admin pages: text ads (type 1) and blog ads (type 2) in
 * site_text_adv, and picture zones in site_pic_adv. Each ad goes through adding, listing, paging,
 * editing and deleting. Ads carry a unique title so that Row can pick their table row out of a
 * list, and RowTarget turns that row's link button into a postback target. AssertOnItsPage and
 * DeleteFromList check paging at one row per page, using a count query that gives the ad's
 * position in id order. The theory checks that visitors are sent to sign in and that an admin
 * lacking the ad permission is refused.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    public class AdTests
    {
        /// <summary>
        /// Five levels above the test output folder; the picture tests use it to delete the zone
        /// scripts that saving writes under js/test.
        /// </summary>
        static readonly string RepoRoot = Path.Combine(AppContext.BaseDirectory, "../../../../../");

        /// <summary>
        /// Eight characters of a GUID, so titles from different tests and runs do not collide.
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        // 列表中含 marker 的那一行
        static string Row(WebPage list, string marker)
        {
            // Singleline lets the dots cross line breaks, while the tempered (?:(?!</tr>).)* parts
            // cannot pass a </tr>. A match therefore starts at the <tr of the marker's own row,
            // not at an earlier one.
            Match row = Regex.Match(list.Html, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(marker) + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(row.Success, marker + " not in the list");
            return row.Value;
        }

        // 该行里某个 LinkButton 的回发目标
        static string RowTarget(WebPage list, string marker, string button) =>
            "target:" + Regex.Match(Row(list, marker), "id=\"(gvCard_ctl\\d+_" + button + ")\"").Groups[1].Value.Replace('_', '$');

        // 按 id 顺序的第 n 行，每页 1 条时在第 n 页
        static async Task AssertOnItsPage(WebSite site, string list, string sql, int id, string marker)
        {
            // The count of same-kind rows with id at most this one is the ad's 1-based position.
            // With txtPage=1 that position is also its page: a placeholder plus the new ad give
            // n=2, and the ad must show on page 2.
            int n = Db.Id(sql, id);
            WebPage page = await site.Get(list + "?txtPage=1&CurrentPage=" + n);
            Assert.Contains(marker, page.Html);
            Assert.Contains("<span id=\"Nowpage\">" + n + "</span>", page.Html);
        }

        // 每页 1 条时从该行所在的最后一页删除，之后显示新的最后一页
        static async Task DeleteFromList(WebSite site, string list, string sql, string marker, string table, int id)
        {
            // The ad is the newest of its kind, so page n is the last page. Deleting from it
            // leaves n-1 pages, and the list must fall back to page n-1 rather than show an empty
            // page. The placeholder rows keep n at 2 or more, so that page is never 0.
            int n = Db.Id(sql, id);
            WebPage page = await site.Get(list + "?txtPage=1&CurrentPage=" + n);
            WebPage deleted = await site.Post(page, RowTarget(page, marker, "btnDel"));
            Assert.Contains("alert('删除成功!')", deleted.Html);
            Assert.Contains("<span id=\"Nowpage\">" + (n - 1) + "</span>", deleted.Html);
            Assert.Equal(0, Db.Id("SELECT COUNT(*) FROM " + table + " WHERE id=@p0", id));
        }

        [Fact]
        public async Task TextAdIsAddedListedPagedEditedAndDeleted()
        {
            var site = new WebSite();
            await site.SignIn();
            // The position query counts only text ads (type 1), matching what SiteTextAdvManage
            // lists.
            string title = Unique("文字"), sql = "SELECT COUNT(*) FROM site_text_adv WHERE type=1 AND id<=@p0";
            // The placeholder ensures the new ad is at least second, as DeleteFromList needs.
            Db.Scalar("INSERT INTO site_text_adv (title, type) VALUES ('占位', 1)");
            // rdtarget 1 must be saved as linktarget 1.
            WebPage saved = await site.Post(await site.Get("SiteTextAdv.aspx"), "EBtnAdZone", new() { { "txtTitle", title }, { "txturl", "http://a.example/" + title }, { "rdtarget", "1" } });
            Assert.Contains("alert('添加成功!')", saved.Html);
            int id = Db.Id("SELECT id FROM site_text_adv WHERE title=@p0 AND type=1 AND linktarget=1", title);

            await AssertOnItsPage(site, "SiteTextAdvManage.aspx", sql, id, title);
            // A page size of 1000 puts every ad on one page so that Row can find the title.
            WebPage list = await site.Get("SiteTextAdvManage.aspx?txtPage=1000");
            WebPage edit = await site.Post(list, RowTarget(list, title, "btnUpd"));
            // The edit button opens the add page in update mode with the ad's id, and that page is
            // filled from the stored row.
            Assert.Contains("SiteTextAdv.aspx?menu=upd&Id=" + id, edit.Url);
            Assert.Equal(title + "|1", edit.Fields["txtTitle"] + "|" + edit.Fields["rdtarget"]);
            saved = await site.Post(edit, "EBtnAdZone", new() { { "txtTitle", title + "改" }, { "txturl", "http://b.example/" }, { "rdtarget", "0" } });
            Assert.Contains("alert('修改成功!')", saved.Html);
            // linktarget 0 confirms that the radio change was saved, not only the text fields.
            Assert.Equal(1, Db.Id("SELECT COUNT(*) FROM site_text_adv WHERE id=@p0 AND title=@p1 AND url='http://b.example/' AND linktarget=0", id, title + "改"));

            await DeleteFromList(site, "SiteTextAdvManage.aspx", sql, title + "改", "site_text_adv", id);
        }

        [Fact]
        public async Task BlogAdIsAddedWithItsShopListedPagedEditedAndDeleted()
        {
            var site = new WebSite();
            await site.SignIn();
            // Two shops are created so that the edit can move the ad from one shop to the other.
            string shop = Unique("商城"), shop2 = Unique("商城"), title = Unique("博客"), position = "SELECT COUNT(*) FROM site_text_adv WHERE type=2 AND id<=@p0";
            Db.Scalar("INSERT INTO site_text_adv (title, type) VALUES ('占位', 2)");
            string sql = "INSERT INTO shopsite (sname) VALUES (@p0) RETURNING id";
            int shopId = Db.Id(sql, shop), shopId2 = Db.Id(sql, shop2);
            WebPage saved = await site.Post(await site.Get("SiteBolgAdv.aspx"), "EBtnAdZone", new() { { "txtTitle", title }, { "ddlShop", shopId.ToString() }, { "txtrebate", "5%" }, { "txturl", "http://b.example/1" }, { "content", "内容" } });
            Assert.Contains("alert('添加成功!')", saved.Html);
            int id = Db.Id("SELECT id FROM site_text_adv WHERE title=@p0 AND type=2 AND shopid=@p1 AND rebate='5%' AND content='内容'", title, shopId);

            await AssertOnItsPage(site, "SiteBlogManage.aspx", position, id, title);
            WebPage list = await site.Get("SiteBlogManage.aspx?txtPage=1000");
            // The blog list shows the shop's name from shopsite, looked up through shopid.
            Assert.Contains("<td>" + shop + "</td>", Row(list, title));
            WebPage edit = await site.Post(list, RowTarget(list, title, "btnUpd"));
            // The edit page preselects the stored shop in ddlShop and fills content from the row.
            Assert.Equal(shopId + "|内容", edit.Fields["ddlShop"] + "|" + edit.Fields["content"]);
            saved = await site.Post(edit, "EBtnAdZone", new() { { "txtTitle", title + "改" }, { "ddlShop", shopId2.ToString() }, { "txtrebate", "8%" }, { "txturl", "http://b.example/2" }, { "content", "新内容" } });
            Assert.Contains("alert('修改成功!')", saved.Html);
            // A single count check covers every edited column at once, including the new shopid.
            Assert.Equal(1, Db.Id("SELECT COUNT(*) FROM site_text_adv WHERE id=@p0 AND title=@p1 AND shopid=@p2 AND rebate='8%' AND url='http://b.example/2' AND content='新内容'", id, title + "改", shopId2));

            await DeleteFromList(site, "SiteBlogManage.aspx", position, title + "改", "site_text_adv", id);
        }

        static Dictionary<string, string> PicFields(string name, string type, string defaults)
        {
            // A complete add form: the type argument fills radlZonetype, and defaults fills
            // RBLDefaultSetting (1 for default settings, 0 for own ones). TxtZoneJSName under
            // test/ names the script file that saving writes below js.
            return new() { { "TxtZoneName", name }, { "TxtZoneJSName", "test/" + name + ".js" }, { "TxtZoneWidth", "468" }, { "TxtZoneHeight", "60" },
                { "radlZonetype", type }, { "RBLDefaultSetting", defaults }, { "txtName", name }, { "txtpic", "/img/" + name + ".gif" },
                { "txtWidth", "468" }, { "txtHeight", "60" }, { "txturl", "http://s.example/" + name }, { "txtUrlTitle", "看看" } };
        }

        [Fact]
        public async Task PicAdIsAddedListedPagedEditedAndDeleted()
        {
            var site = new WebSite();
            await site.SignIn();
            string name = Unique("图片"), sql = "SELECT COUNT(*) FROM site_pic_adv WHERE id<=@p0";
            // Two placeholders, so the new zone is at least third and a page size of 2 still gives
            // two pages.
            Db.Scalar("INSERT INTO site_pic_adv (zonename) VALUES ('占位'), ('占位')");
            WebPage saved = await site.Post(await site.Get("SitePicAdv.aspx"), "EBtnAdZone", PicFields(name, "2", "1"));
            Assert.Contains("alert('添加成功!')", saved.Html);
            // With default settings on, zonesetting holds a fixed string chosen by zone type; the
            // asserted string is the one for type 2.
            int id = Db.Id("SELECT id FROM site_pic_adv WHERE zonename=@p0 AND zonetype=2 AND defaultsetting AND zonesetting='15,200,0.015,false,#FFFFFF,1' AND zonewidth=468", name);

            await AssertOnItsPage(site, "sitepicManage.aspx", sql, id, name);
            // A page size of 0 still lists rows with their delete buttons.
            Assert.Contains("btnDel", (await site.Get("sitepicManage.aspx?txtPage=0")).Html);
            // Changing the page size to 2 while on page 2 goes back to page 1.
            WebPage resized = await site.Post(await site.Get("sitepicManage.aspx?txtPage=1&CurrentPage=2"), "target:txtPage", new() { { "txtPage", "2" } });
            Assert.Contains("<span id=\"Nowpage\">1</span>", resized.Html);
            WebPage list = await site.Get("sitepicManage.aspx?txtPage=1000");
            // The list shows zone type 2 by its display name, not its number.
            Assert.Contains("<td>随屏移动</td>", Row(list, name));
            WebPage edit = await site.Post(list, RowTarget(list, name, "btnUpd"));
            Assert.Equal("2|1", edit.Fields["radlZonetype"] + "|" + edit.Fields["RBLDefaultSetting"]);
            // Only the changed fields are given. With defaults still on, type 3 stores its own
            // default string, and url must change too.
            saved = await site.Post(edit, "EBtnAdZone", new() { { "radlZonetype", "3" }, { "TxtZoneWidth", "760" }, { "txturl", "http://s.example/new" } });
            Assert.Contains("alert('修改成功!')", saved.Html);
            Assert.Equal(1, Db.Id("SELECT COUNT(*) FROM site_pic_adv WHERE id=@p0 AND zonetype=3 AND zonewidth=760 AND zonesetting='100,100,false,#FFFFFF,1' AND url='http://s.example/new'", id));

            await DeleteFromList(site, "sitepicManage.aspx", sql, name, "site_pic_adv", id);
            // The placeholders and the generated script are removed here because nothing else
            // deletes them.
            Db.Scalar("DELETE FROM site_pic_adv WHERE zonename='占位'");
            File.Delete(Path.Combine(RepoRoot, "js/test/" + name + ".js"));
        }

        [Fact]
        public async Task PicAdOwnSettingsAreStoredAsTheTypesStringAndShownAgain()
        {
            var site = new WebSite();
            await site.SignIn();
            string name = Unique("漂浮");
            var fields = PicFields(name, "4", "0");
            // Own settings for zone type 4, the floating type, entered through its float controls.
            fields["DropFloatType"] = "2"; fields["TxtFloatLeft"] = "30"; fields["TxtFloatTop"] = "40";
            fields["RadlFloatShowCloseAD"] = "true"; fields["TxtFloatCloseFontColor"] = "#000000"; fields["DropFloatPosition"] = "2";
            WebPage saved = await site.Post(await site.Get("SitePicAdv.aspx"), "EBtnAdZone", fields);
            Assert.Contains("alert('添加成功!')", saved.Html);
            // With own settings, the float values are joined by commas in field order: type 2,
            // left 30, top 40, close button true, colour #000000 and position 2 give
            // '2,30,40,true,#000000,2'.
            int id = Db.Id("SELECT id FROM site_pic_adv WHERE zonename=@p0 AND NOT defaultsetting AND zonesetting='2,30,40,true,#000000,2'", name);

            WebPage edit = await site.Get("SitePicAdv.aspx?menu=upd&Id=" + id);
            // Reopening shows the ZoneTypeSetting5 panel (display empty or none) and splits the
            // stored string back into the drop-down lists.
            Assert.Matches("id=\"ZoneTypeSetting5\" style=\"display: ?\"", edit.Html);
            Assert.Equal("0|2|2", edit.Fields["RBLDefaultSetting"] + "|" + edit.Fields["DropFloatType"] + "|" + edit.Fields["DropFloatPosition"]);
            // Switching to type 5 and setting TxtCoupletLeft must round-trip through the stored
            // string, as the reopened page shows.
            await site.Post(edit, "EBtnAdZone", new() { { "radlZonetype", "5" }, { "TxtCoupletLeft", "30" } });
            edit = await site.Get("SitePicAdv.aspx?menu=upd&Id=" + id);
            Assert.Equal("30", edit.Fields["TxtCoupletLeft"]);
            Db.Scalar("DELETE FROM site_pic_adv WHERE id=@p0", id);
            File.Delete(Path.Combine(RepoRoot, "js/test/" + name + ".js"));
        }

        [Fact]
        public async Task PicAdSaveWritesTheZoneScriptShowingThePictureAsALink()
        {
            var site = new WebSite();
            await site.SignIn();
            string name = Unique("脚本"), file = Path.Combine(RepoRoot, "js/test/" + name + ".js");
            // Type 0 with default settings; saving writes the zone script file.
            await site.Post(await site.Get("SitePicAdv.aspx"), "EBtnAdZone", PicFields(name, "0", "1"));
            string js = File.ReadAllText(file);
            // The script wraps the picture in a link that opens in a new window, using the form's
            // url, title, image path and size.
            Assert.Contains("<a href=\"http://s.example/" + name + "\" target=\"_blank\" title=\"看看\"><img src=\"/img/" + name + ".gif\" width=\"468\" height=\"60\"", js);

            WebPage edit = await site.Get("SitePicAdv.aspx?menu=upd&Id=" + Db.Id("SELECT id FROM site_pic_adv WHERE zonename=@p0", name));
            await site.Post(edit, "EBtnAdZone", new() { { "txturl", "http://s.example/changed" } });
            js = File.ReadAllText(file);
            // After an edit that changes only the url, the script is rewritten with the new link.
            // The width and height check shows that the untouched fields kept their loaded values.
            Assert.Contains("<a href=\"http://s.example/changed\" target=\"_blank\"", js);
            Assert.Contains("width=\"468\" height=\"60\"", js);
            Db.Scalar("DELETE FROM site_pic_adv WHERE zonename=@p0", name);
            File.Delete(file);
        }

        [Theory]
        [InlineData("SiteTextAdv.aspx")]
        [InlineData("SiteBolgAdv.aspx")]
        [InlineData("SitePicAdv.aspx")]
        [InlineData("SiteTextAdvManage.aspx")]
        [InlineData("SiteBlogManage.aspx")]
        [InlineData("sitepicManage.aspx")]
        public async Task AdPageSendsVisitorToSignInAndRefusesAdminWithoutADManage(string page)
        {
            var site0 = new WebSite();
            WebPage anonymous = await site0.Get(page);
            // A visitor who is not signed in is sent to the login page.
            Assert.Contains("/stubs/Login.aspx", anonymous.Url);
            WebPage signedIn = await site0.Post(anonymous, "BtnLogin", new Dictionary<string, string> { { "TxtName", "admin" }, { "TxtPass", "admin888" } });
            // Signing in leads to ProfileGuide.aspx, not back to the requested ad page.
            Assert.EndsWith("/src/ProfileGuide.aspx", signedIn.Url);

            string admin = Unique("editor");
            // This admin has only the ShopManage permission, and its password is stored as the
            // database's md5 of the plain text.
            Db.Scalar("INSERT INTO admin (adminname, password, permissions) VALUES (@p0, md5(@p1), 'ShopManage')", admin, "pw123");
            var site = new WebSite();
            await site.SignIn(admin, "pw123");
            WebPage refused = await site.Get(page);
            Assert.Contains("没有权限进行此项操作", refused.Html);
            // The form comes from site0, which may open the page, and the restricted admin posts
            // it. The refusal therefore also holds on a postback, not only on the first load.
            Assert.Contains("没有权限进行此项操作", (await site.Post(await site0.Get(page), "EBtnAdZone")).Html);
        }
    }
}
