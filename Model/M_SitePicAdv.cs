/*
 * Holds one image ad together with the zone that shows it: the zone's name, script file, size,
 * type and settings, plus the picture, link, title, click count and how the link opens.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 图片广告（表 site_pic_adv）
    /// </summary>
    public class M_SitePicAdv
    {
        public int Id { get; set; }
        /// <summary>版位名称</summary>
        public string ZoneName { get; set; } = "";
        /// <summary>版位JS文件名（如 202612/ad3.js）</summary>
        public string ZoneJSName { get; set; } = "";
        /// <summary>版位说明</summary>
        public string ZoneIntro { get; set; } = "";
        /// <summary>
        /// Zone size as whole numbers; PWidth and PHeight further down hold the picture's own size
        /// as doubles, so the two pairs can differ.
        /// </summary>
        public int ZoneWidth { get; set; }
        public int ZoneHeight { get; set; }
        /// <summary>链接地址</summary>
        public string Url { get; set; } = "";
        /// <summary>版位类型（0矩形横幅 ... 6对联广告）</summary>
        public int ZoneType { get; set; }
        /// <summary>图片标题</summary>
        public string picTitle { get; set; } = "";
        /// <summary>图片地址</summary>
        public string AdvPic { get; set; } = "";
        /// <summary>广告名称</summary>
        public string advName { get; set; } = "";
        /// <summary>是否使用默认设置</summary>
        public bool DefaultSetting { get; set; }
        /// <summary>版位设置，逗号分隔</summary>
        public string ZoneSetting { get; set; } = "";
        /// <summary>点击数</summary>
        public int tikNum { get; set; }
        public int advType { get; set; }
        /// <summary>
        /// An unset time stays at DateTime.MinValue rather than null, so code checking for "not
        /// set" must compare against that value.
        /// </summary>
        public DateTime addTime { get; set; } = DateTime.MinValue;
        /// <summary>图片高度</summary>
        public double PHeight { get; set; }
        /// <summary>图片宽度</summary>
        public double PWidth { get; set; }
        /// <summary>打开方式（0新窗口，其他本窗口）</summary>
        public int LinkTarget { get; set; }
    }
}
