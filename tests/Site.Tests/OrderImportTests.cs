/*
 * Runs the three affiliate order-search pages against network data and checks what they write into
 * rebate_order and users. Accounts gives each page a username, password and order-number prefix.
 * Search logs in with a date range, and Order and Balance read the results back. Each test first
 * deletes or resets the rows under its own prefix and uses upserts for its users, so reruns start
 * from the same state.
 */
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// 三家联盟的订单导入，对着联盟替身；站点须以 AFFILIATE_DATA=tests/Site.Tests/affiliate-data.txt 启动（test.sh 如此）
    /// </summary>
    public class OrderImportTests
    {
        /// <summary>
        /// Per page: username, password, then the prefix that the network's order numbers in the
        /// data begin with.
        /// </summary>
        static readonly Dictionary<string, string[]> Accounts = new Dictionary<string, string[]>
        {
            { "CashBackOrderSearch.aspx", new[] { "t6-lk", "lkpass", "T6L" } },
            { "WeiyiOrderSearch.aspx", new[] { "t6-wy", "wypass", "T6W" } },
            { "YiqifaOrderSearch.aspx", new[] { "t6-yq", "yqpass", "T6Y" } }
        };

        /// <summary>
        /// A new WebSite per call loads the form and posts it. A null password falls back to the
        /// account's own, so only the wrong-password case passes one.
        /// </summary>
        static async Task<string> Search(string page, string from, string to, string password = null)
        {
            var site = new WebSite();
            WebPage form = await site.Get(page);
            // The result is read only from the returned HTML, where success and every refusal
            // appear as an alert.
            WebPage answer = await site.Post(form, "EBtnSubmit", new Dictionary<string, string>
            {
                { "txtName", Accounts[page][0] }, { "txtpass", password ?? Accounts[page][1] }, { "txtAtime", from }, { "txtEtime", to }
            });
            return answer.Html;
        }

        static object Order(string orderNo, string column)
        {
            // The column name is concatenated into the SQL; callers pass only constant column
            // names. The query yields null when no order has that number.
            return Db.Scalar("SELECT " + column + " FROM rebate_order WHERE orderno = @p0", orderNo);
        }

        static double Balance(int userId, string column)
        {
            return Convert.ToDouble(Db.Scalar("SELECT " + column + " FROM users WHERE userid = @p0", userId));
        }

        [Theory]
        [InlineData("CashBackOrderSearch.aspx", "100:0 200:1 210:1 300:2 310:2")]
        [InlineData("WeiyiOrderSearch.aspx", "0:0 1:1 2:2 3:1")]
        [InlineData("YiqifaOrderSearch.aspx", "0:0 1:1 2:2 3:1")]
        public async Task ImportMapsTheNetworkStatesAndUpdatesAKnownOrder(string page, string mapping)
        {
            // For example "T6L-S". The known order is the one from the last pair, such as
            // "T6L-S310".
            string prefix = Accounts[page][2] + "-S";
            string[] pairs = mapping.Split(' ');
            string known = prefix + pairs[pairs.Length - 1].Split(':')[0];
            Db.Scalar("DELETE FROM rebate_order WHERE orderno LIKE @p0", prefix + "%");

            // the first import inserts every order, the second updates them (one was changed in between)
            for (int i = 0; i < 2; i++)
            {
                Assert.Contains("alert('查询成功!');location.href='OrderManage.aspx'", await Search(page, "2030-01-02", "2030-01-04"));
                foreach (string pair in pairs)
                {
                    string orderNo = prefix + pair.Split(':')[0];
                    Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM rebate_order WHERE orderno = @p0", orderNo));
                    // Each pair is "network state:stored state"; for example "200:1" means an
                    // order reported with 200 must be stored with orderstate 1.
                    Assert.Equal(int.Parse(pair.Split(':')[1]), Order(orderNo, "orderstate"));
                }
                // The commission is set to 1 after the first pass, so finding 10 again on the
                // second pass shows the import overwrote the existing row rather than skipping it.
                Assert.Equal(10.0, Order(known, "commision"));
                Db.Scalar("UPDATE rebate_order SET commision = 1 WHERE orderno = @p0", known);
            }
        }

        [Theory]
        [InlineData("CashBackOrderSearch.aspx")]
        [InlineData("WeiyiOrderSearch.aspx")]
        [InlineData("YiqifaOrderSearch.aspx")]
        public async Task ValidOrdersCreditTheMemberThePageOwnerAndItsParentOnce(string page)
        {
            string prefix = Accounts[page][2] + "-C";
            // Member 6101 is in group 61 (rate 0.4) and points through pageid 6101 at a page owned
            // by 6102 with parent 6103. Shop t6-shop pays 0.2 to the owner and 0.1 to the parent,
            // with no rebate rate of its own. Order C2 is pre-inserted as pending, so the import
            // must update it, while C1 is new.
            Db.Scalar("INSERT INTO user_groups (groupid, groupname, rebaterate) VALUES (61, 't6group', 0.4) ON CONFLICT (groupid) DO UPDATE SET rebaterate = 0.4;"
                + " INSERT INTO users (userid, username, groupid, rebatesbalance, siterebatebalance, pageid) VALUES (6101, 't6member', 61, 0, 0, 6101),"
                + " (6102, 't6owner', 1, 0, 0, 0), (6103, 't6parent', 1, 0, 0, 0) ON CONFLICT (userid) DO UPDATE SET groupid = EXCLUDED.groupid,"
                + " rebatesbalance = 0, siterebatebalance = 0, pageid = EXCLUDED.pageid;"
                + " INSERT INTO user_pages (id, userid, parentuserid) VALUES (6101, 6102, 6103) ON CONFLICT (id) DO UPDATE SET userid = 6102, parentuserid = 6103;"
                + " UPDATE shopsite SET pagerebaterate = 0.2, prantpagerebate = 0.1, rebaterate = '' WHERE name = 't6-shop';"
                + " INSERT INTO shopsite (sname, name, pagerebaterate, prantpagerebate) SELECT 't6-shop', 't6-shop', 0.2, 0.1"
                + " WHERE NOT EXISTS (SELECT 1 FROM shopsite WHERE name = 't6-shop');"
                + " DELETE FROM rebate_order WHERE orderno LIKE @p0;"
                + " INSERT INTO rebate_order (orderno, orderstate, userid) VALUES (@p1, 0, '6101')", prefix + "%", prefix + "2");

            // C1 new (commission 10), C2 known and pending (commission 20), both valid now: group rate 0.4,
            // page owner 0.2 and its parent 0.1 of what the member does not get
            for (int i = 0; i < 2; i++)
            {
                Assert.Contains("alert('查询成功!')", await Search(page, "2030-02-02", "2030-02-03"));
                // Worked: 0.4 × (10 + 20) = 12 to the member; 18 is left, so 0.2 × 18 = 3.6 goes
                // to the owner and 0.1 × 18 = 1.8 to the parent. The second pass must leave all
                // three balances unchanged.
                Assert.Equal(12.0, Balance(6101, "rebatesbalance"), 6);
                Assert.Equal(3.6, Balance(6102, "siterebatebalance"), 6);
                Assert.Equal(1.8, Balance(6103, "siterebatebalance"), 6);
            }
            // The owner is recorded in parentuser and the owner's parent in parentpuser. The
            // parent's shares are 0.1 × 6 = 0.6 on C1 and 0.1 × 12 = 1.2 on C2, which add up to
            // 1.8.
            Assert.Equal("6102", Order(prefix + "1", "parentuser"));
            Assert.Equal("6103", Order(prefix + "2", "parentpuser"));
            Assert.Equal(1.8, (double)Order(prefix + "1", "parentprebate") + (double)Order(prefix + "2", "parentprebate"), 6);

            // a member of group 2 at a shop with a rebate rate (0.3) is credited the profit stored with the orders
            Db.Scalar("UPDATE users SET groupid = 2, rebatesbalance = 0 WHERE userid = 6101; UPDATE shopsite SET rebaterate = '0.3' WHERE name = 't6-shop';"
                + " DELETE FROM rebate_order WHERE orderno = @p0; UPDATE rebate_order SET orderstate = 0 WHERE orderno = @p1", prefix + "1", prefix + "2");
            // C1 is deleted and C2 reset to pending, so both count again. With the shop's rate 0.3
            // the member gets 0.3 × (10 + 20) = 9, the same total stored as profilemoney.
            Assert.Contains("alert('查询成功!')", await Search(page, "2030-02-02", "2030-02-03"));
            Assert.Equal(9.0, Balance(6101, "rebatesbalance"), 6);
            Assert.Equal(9.0, Convert.ToDouble(Db.Scalar("SELECT SUM(profilemoney) FROM rebate_order WHERE orderno LIKE @p0", prefix + "%")), 6);
        }

        [Theory]
        [InlineData("CashBackOrderSearch.aspx", "密码错误!", "2030-03-01", "2030-04-02", "订单周期不能超过31天", "您本月无业绩!")]
        [InlineData("WeiyiOrderSearch.aspx", "[error]用户名或密码错误[/error]", "2030-03-01", "2030-04-02", "订单周期不能超过31天", "本段时间您暂无业绩")]
        [InlineData("YiqifaOrderSearch.aspx", "查询失败!", "2030-03-05", "2030-03-13", "一次查询不能超过7天!", "本段时间您无业绩!")]
        public async Task RefusesAWrongPasswordAndTooLongAPeriodAndSaysWhenThereAreNoOrders(string page, string wrongPassword, string from, string to, string tooLong, string none)
        {
            // The order numbered prefix + "-R1" is removed first; none of the refused or empty
            // searches below may store it.
            string refused = Accounts[page][2] + "-R1";
            Db.Scalar("DELETE FROM rebate_order WHERE orderno = @p0", refused);

            // The date range is short enough for every network, so only the wrong password causes
            // the refusal.
            Assert.Contains("alert('" + wrongPassword + "')", await Search(page, "2030-03-08", "2030-03-12", "wrong"));
            // The limit differs by network: more than 31 days for the first two, and more than 7
            // for the third (03-05 to 03-13 spans 8 days).
            Assert.Contains("alert('" + tooLong + "')", await Search(page, from, to));
            Assert.Contains("alert('" + none + "')", await Search(page, "2030-04-01", "2030-04-05"));
            Assert.Null(Order(refused, "id"));
        }
    }
}
