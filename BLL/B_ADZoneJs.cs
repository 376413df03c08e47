/*
 * Builds an HTML link around an ad image from a picture-ad model, wraps it in a document.write
 * call and saves it as a UTF-8 script under the site's js folder. A page that includes that script
 * then shows the ad. One method does all of this, and it needs a live HttpContext to map the path.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 广告版位JS文件
    /// </summary>
    public class B_ADZoneJs
    {
        /// <summary>
        /// 写出图片广告的JS文件（~/js/ + ZoneJSName），显示带链接的广告图片
        /// </summary>
        public void CreateSitePicJS(M_SitePicAdv model)
        {
            // LinkTarget 0 opens the link in a new window (_blank), and any other value uses
            // _self. Width and height use the invariant culture, so the numbers never pick up
            // locale separators.
            string html = "<a href=\"" + HttpUtility.HtmlEncode(model.Url) + "\" target=\"" + (model.LinkTarget == 0 ? "_blank" : "_self")
                + "\" title=\"" + HttpUtility.HtmlEncode(model.picTitle) + "\"><img src=\"" + HttpUtility.HtmlEncode(model.AdvPic)
                + "\" width=\"" + model.PWidth.ToString(CultureInfo.InvariantCulture) + "\" height=\"" + model.PHeight.ToString(CultureInfo.InvariantCulture)
                + "\" alt=\"" + HttpUtility.HtmlEncode(model.picTitle) + "\" border=\"0\" /></a>";
            // Backslashes are escaped first, so the backslashes added later for quotes and line
            // breaks are not doubled again. The result stays a valid single-quoted JavaScript
            // string.
            string js = "document.write('" + html.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n") + "');";
            string path = HttpContext.Current.Server.MapPath("~/js/" + model.ZoneJSName);
            // Creates the folder when ZoneJSName includes a subfolder, and does nothing if the
            // folder already exists. WriteAllText then replaces any earlier file at that path.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, js, Encoding.UTF8);
        }
    }
}
