/*
 * Names one store category with an ordering key.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 商城分类
    /// </summary>
    public class M_ShopsiteClass
    {
        public M_ShopsiteClass(int id, string name, int orderId)
        {
            Id = id;
            // A null name becomes empty, so Name is non-null right after construction.
            Name = name ?? "";
            OrderID = orderId;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int OrderID { get; set; }
    }
}
