/*
 * Links a user ID to a parent user ID.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 会员页面（上级与上上级）
    /// </summary>
    public class M_Page
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int ParentUserID { get; set; }
    }
}
