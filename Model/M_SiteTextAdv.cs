/*
 * Holds one row of either kind selected by Type: a text ad uses title, URL and link target, while
 * a blog promotion also fills Content, ShopId and Rebate.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 文字广告与博客推广（表 site_text_adv）
    /// </summary>
    public class M_SiteTextAdv
    {
        public int Id { get; set; }
        /// <summary>标题</summary>
        public string Title { get; set; } = "";
        /// <summary>链接地址</summary>
        public string Url { get; set; } = "";
        /// <summary>内容（博客推广）</summary>
        public string Content { get; set; } = "";
        /// <summary>商家ID（博客推广）</summary>
        public int ShopId { get; set; }
        /// <summary>返利（博客推广）</summary>
        public string Rebate { get; set; } = "";
        /// <summary>打开方式</summary>
        public int LinkTarget { get; set; }
        /// <summary>添加时间</summary>
        public DateTime AddTime { get; set; } = DateTime.MinValue;
        /// <summary>类型（1文字广告，2博客推广）</summary>
        public int Type { get; set; }
    }
}
