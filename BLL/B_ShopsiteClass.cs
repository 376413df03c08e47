/*
 * Lists and adds shop categories in shopsite_class, ordered for display by orderid, with id
 * breaking ties between equal orderid values.
 */
using System.Collections.Generic;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 商城分类
    /// </summary>
    public class B_ShopsiteClass
    {
        public List<M_ShopsiteClass> GetSelectAll()
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT id, name, orderid FROM shopsite_class ORDER BY orderid, id");
            List<M_ShopsiteClass> list = new List<M_ShopsiteClass>();
            foreach (DataRow dr in dt.Rows)
            {
                // A NULL name becomes "", and a NULL id or orderid becomes 0 through CLng.
                list.Add(new M_ShopsiteClass(DataConverter.CLng(dr["id"]), dr["name"] as string ?? "", DataConverter.CLng(dr["orderid"])));
            }
            return list;
        }

        /// <summary>
        /// 添加分类，返回新ID
        /// </summary>
        public int GetInsert(M_ShopsiteClass model)
        {
            // RETURNING id hands back the new key, and CLng yields 0 if none came back.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("INSERT INTO shopsite_class (name, orderid) VALUES (@name, @orderid) RETURNING id",
                SqlHelper.Param("@name", model.Name), SqlHelper.Param("@orderid", model.OrderID)));
        }
    }
}
