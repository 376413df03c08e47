/*
 * Opens each guide page, requires HTTP 200 and its expected link, then follows every href that
 * names an existing file in the src tree, and requires each of those to answer 200 too.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    public class GuideTests
    {
        [Theory]
        [InlineData("ProfileGuide.aspx", "ShopsiteManage.aspx")]
        [InlineData("SiteGuide.aspx", "SiteTextAdvManage.aspx")]
        public async Task GuidePageOpensAndItsLinksAnswer(string guide, string expectedLink)
        {
            var site = new WebSite();
            WebPage page = await site.Get(guide);
            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.Contains(expectedLink, page.Html);
            // Goes five levels up from the test output folder to reach the src folder beside the
            // tests folder.
            string srcDir = Path.Combine(AppContext.BaseDirectory, "../../../../../src");
            foreach (Match m in Regex.Matches(page.Html, "href=\"([^\"]+)\""))
            {
                // Hrefs come HTML-encoded, so &amp; is decoded before the path is checked and
                // requested.
                string href = WebUtility.HtmlDecode(m.Groups[1].Value);
                // The query string is stripped before the file check; links to anything that is
                // not a file in src are skipped.
                if (!File.Exists(Path.Combine(srcDir, href.Split('?')[0]))) continue;
                WebPage linked = await site.Get(href);
                Assert.True(linked.Status == HttpStatusCode.OK, href + " answered " + linked.Status);
            }
        }
    }
}
