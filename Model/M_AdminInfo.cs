using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 管理员（表 admin）
    /// </summary>
    public class M_AdminInfo
    {
        public int AdminId { get; set; }
        /// <summary>管理员名</summary>
        public string AdminName { get; set; } = "";
        /// <summary>权限代码，逗号分隔（如 ADManage）</summary>
        public string Permissions { get; set; } = "";
    }
}
