/*
 * Supplies the HTTP and database plumbing for the tests. Each WebSite keeps one cookie-backed
 * HttpClient, so a sign-in and the session carry across requests made through the same instance.
 * Get and Post pass each response to Read, which collects the page's input, select and textarea
 * values into Fields; Post builds its form from those, so a page must come from a previous Get or
 * Post. Db opens a new Npgsql connection per call. Parallel test runs are disabled for the
 * assembly, since all tests use the same running site and database.
 */
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Site.Tests
{
    /// <summary>
    /// 一个页面的应答：地址、状态、HTML，以及表单里会被回发的字段
    /// </summary>
    public class WebPage
    {
        public string Url;
        public HttpStatusCode Status;
        public string Html;
        /// <summary>
        /// Maps each field name Read found to the value a browser would submit; Post copies it as
        /// the base of the next form.
        /// </summary>
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
    }

    /// <summary>
    /// 像浏览器一样使用运行中的站点：保留 Cookie，回发隐藏字段，用 __EVENTTARGET 触发 LinkButton
    /// </summary>
    public class WebSite
    {
        /// <summary>
        /// SHOP_PORT overrides the port, which defaults to 8080; relative paths given to Get are
        /// resolved under /src/.
        /// </summary>
        public static readonly string Host = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SHOP_PORT") ?? "8080");
        public static readonly string Root = Host + "/src/";
        /// <summary>
        /// The cookie container belongs to this instance, so two WebSite objects never share a
        /// session.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public async Task<WebPage> Get(string path)
        {
            // A path starting with http is used as it is; anything else is appended to Root.
            string url = path.StartsWith("http") ? path : Root + path;
            return await Read(url, await client.GetAsync(url));
        }

        /// <summary>
        /// 回发表单：页面原有字段，加上要改的字段；button 为按钮的 name，或以 "target:" 开头的 LinkButton 事件目标
        /// </summary>
        public async Task<WebPage> Post(WebPage page, string button, Dictionary<string, string> changes = null)
        {
            // Copying leaves page.Fields untouched, so one page can be posted several times, as
            // the tests do.
            var form = new Dictionary<string, string>(page.Fields);
            if (button != null && button.StartsWith("target:"))
            {
                // Drops the seven-character target: prefix, so target:gvCard$ctl02$btnDel sends
                // gvCard$ctl02$btnDel, as a __doPostBack call would.
                form["__EVENTTARGET"] = button.Substring(7);
                form["__EVENTARGUMENT"] = "";
            }
            else if (button != null)
            {
                // ASP.NET Web Forms sees which submit button was clicked from its name being in
                // the form, so any value will do.
                form[button] = "x";
            }
            if (changes != null)
            {
                foreach (var kv in changes)
                {
                    // A null value removes the field, for example to post a checkbox as unticked.
                    if (kv.Value == null) form.Remove(kv.Key); else form[kv.Key] = kv.Value;
                }
            }
            // Posts to the page's final URL, the one reached after any redirects.
            return await Read(page.Url, await client.PostAsync(page.Url, new FormUrlEncodedContent(form)));
        }

        /// <summary>
        /// 用管理员身份登录（登录替身页）
        /// </summary>
        public async Task<WebPage> SignIn(string name = "admin", string password = "admin888")
        {
            // The login page is outside Root, so its full URL is passed.
            WebPage login = await Get(Host + "/stubs/Login.aspx");
            return await Post(login, "BtnLogin", new Dictionary<string, string> { { "TxtName", name }, { "TxtPass", password } });
        }

        static async Task<WebPage> Read(string url, HttpResponseMessage resp)
        {
            // The request message's URI is the address after HttpClient followed redirects, which
            // is why the edit tests can check Url.
            var page = new WebPage { Url = resp.RequestMessage.RequestUri.ToString(), Status = resp.StatusCode, Html = await resp.Content.ReadAsStringAsync() };
            foreach (Match m in Regex.Matches(page.Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = m.Value, name = Attr(tag, "name"), type = Attr(tag, "type") ?? "text";
                // Buttons are left out so that only the one named in Post counts as clicked, and
                // unnamed inputs are not submitted.
                if (name == null || type == "submit" || type == "button" || type == "image") continue;
                // Unticked checkboxes and radios are left out; a ticked checkbox without a value
                // posts on.
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "checked", RegexOptions.IgnoreCase)) continue;
                page.Fields[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(page.Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var options = Regex.Matches(m.Groups[2].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
                // Takes the option marked selected, or else the first one; a select without
                // options adds no field.
                var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
                if (chosen != null) page.Fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(Attr(chosen.Value, "value") ?? "");
            }
            foreach (Match m in Regex.Matches(page.Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                // Leading line breaks are trimmed because HTML drops a newline right after the
                // <textarea> tag.
                page.Fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
            }
            return page;
        }

        static string Attr(string tag, string name)
        {
            // The leading whitespace stops a match inside a longer attribute such as data-name;
            // only double-quoted values are read, and null means the attribute is absent.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }

    /// <summary>
    /// 测试直接读写站点的数据库
    /// </summary>
    public static class Db
    {
        /// <summary>
        /// Connects to a local PostgreSQL server; SHOP_DB overrides the database name.
        /// </summary>
        static readonly string Conn = "Host=127.0.0.1;Port=5432;Username=shopprofile;Password=shopprofile;Database=" + (Environment.GetEnvironmentVariable("SHOP_DB") ?? "shopprofile");

        public static object Scalar(string sql, params object[] args)
        {
            using var conn = new NpgsqlConnection(Conn);
            conn.Open();
            using var cmd = new NpgsqlCommand(sql, conn);
            // Arguments bind by position to @p0, @p1 and so on, so their order must match the
            // numbers in the SQL.
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("p" + i, args[i]);
            // ExecuteScalar returns the first column of the first row, or null when no row comes
            // back.
            return cmd.ExecuteScalar();
        }

        public static int Id(string sql, params object[] args)
        {
            // Convert.ToInt32 turns a null result into 0 and accepts the long that count(*)
            // returns; a value beyond int range throws.
            return Convert.ToInt32(Scalar(sql, args));
        }
    }
}
