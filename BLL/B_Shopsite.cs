/*
 * Reads and writes rows of the shopsite table as M_Shopsite objects through SqlHelper, with one
 * short-lived database call per method. Every SELECT uses the shared Columns list so that ToModel
 * can read each column by name. Lookups by id or name return a blank model instead of null when
 * nothing matches. Insert and update both take their parameters from Params, so a new column must
 * be added to Columns, both SQL statements, Params and ToModel together.
 */
using System.Collections.Generic;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 商城
    /// </summary>
    public class B_Shopsite
    {
        /// <summary>
        /// ToModel reads by name, so the order here does not matter, but every name must exist in
        /// shopsite or each query using it fails.
        /// </summary>
        private const string Columns = "id, sname, url, name, unionno, aid, aurl, toparaname, lablename, cid, rebaterate, pagerebaterate, prantpagerebate";

        /// <summary>
        /// 按ID取商城，找不到时返回空对象
        /// </summary>
        public M_Shopsite GetSelectById(int id)
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM shopsite WHERE id = @id", SqlHelper.Param("@id", id));
            // Callers get a fresh M_Shopsite rather than null, so they must check its fields to
            // tell a miss from a hit.
            return dt.Rows.Count > 0 ? ToModel(dt.Rows[0]) : new M_Shopsite();
        }

        /// <summary>
        /// 按商城名称或商城标识取商城，找不到时返回空对象
        /// </summary>
        public M_Shopsite GetSelByName(string name)
        {
            // The one value is matched against both sname and name. If several rows match, ORDER
            // BY id LIMIT 1 keeps the one with the lowest id.
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM shopsite WHERE sname = @name OR name = @name ORDER BY id LIMIT 1", SqlHelper.Param("@name", name));
            return dt.Rows.Count > 0 ? ToModel(dt.Rows[0]) : new M_Shopsite();
        }

        public List<M_Shopsite> GetSelectAll()
        {
            return ToList(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM shopsite ORDER BY id"));
        }

        /// <summary>
        /// 按名称、URL 模糊查询，空条件不限
        /// </summary>
        public List<M_Shopsite> GetSelectByCond(string name, string url)
        {
            // An empty parameter makes its whole condition true, so an empty name and url return
            // every row. ILIKE with % on both sides is a case-insensitive substring match: name
            // "abc" finds sname "xABCx". A % or _ in the input acts as a wildcard.
            string sql = "SELECT " + Columns + " FROM shopsite WHERE (@name = '' OR sname ILIKE '%' || @name || '%')"
                + " AND (@url = '' OR url ILIKE '%' || @url || '%') ORDER BY id";
            // Null is turned into an empty string here, so the SQL test @name = '' applies and
            // null also means no filter.
            return ToList(SqlHelper.ExecuteTable(sql, SqlHelper.Param("@name", name ?? ""), SqlHelper.Param("@url", url ?? "")));
        }

        /// <summary>
        /// 添加商城，返回新ID
        /// </summary>
        public int GetInsert(M_Shopsite model)
        {
            string sql = "INSERT INTO shopsite (sname, url, name, unionno, aid, aurl, toparaname, lablename, cid, rebaterate, pagerebaterate, prantpagerebate)"
                + " VALUES (@sname, @url, @name, @unionno, @aid, @aurl, @toparaname, @lablename, @cid, @rebaterate, @pagerebaterate, @prantpagerebate) RETURNING id";
            // RETURNING id makes the INSERT yield the generated key as a scalar, which CLng turns
            // into an int, or 0 if nothing came back.
            return DataConverter.CLng(SqlHelper.ExecuteScalar(sql, Params(model)));
        }

        public bool GetUpdate(M_Shopsite model)
        {
            string sql = "UPDATE shopsite SET sname = @sname, url = @url, name = @name, unionno = @unionno, aid = @aid, aurl = @aurl,"
                + " toparaname = @toparaname, lablename = @lablename, cid = @cid, rebaterate = @rebaterate,"
                + " pagerebaterate = @pagerebaterate, prantpagerebate = @prantpagerebate WHERE id = @id";
            // True only when a row with model.id existed and was changed.
            return SqlHelper.ExecuteNonQuery(sql, Params(model)) > 0;
        }

        public bool GetDelete(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM shopsite WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        private static Npgsql.NpgsqlParameter[] Params(M_Shopsite model)
        {
            return new Npgsql.NpgsqlParameter[]
            {
                SqlHelper.Param("@id", model.id),
                SqlHelper.Param("@sname", model.Sname),
                SqlHelper.Param("@url", model.url),
                SqlHelper.Param("@name", model.name),
                SqlHelper.Param("@unionno", model.UnionNo),
                SqlHelper.Param("@aid", model.aid),
                SqlHelper.Param("@aurl", model.aurl),
                SqlHelper.Param("@toparaname", model.ToParaname),
                SqlHelper.Param("@lablename", model.lablename),
                SqlHelper.Param("@cid", model.cid),
                SqlHelper.Param("@rebaterate", model.RebateRate),
                SqlHelper.Param("@pagerebaterate", model.PageRebateRate),
                SqlHelper.Param("@prantpagerebate", model.PrantPageRebate)
            };
        }

        private static List<M_Shopsite> ToList(DataTable dt)
        {
            List<M_Shopsite> list = new List<M_Shopsite>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(ToModel(dr));
            }
            return list;
        }

        private static M_Shopsite ToModel(DataRow dr)
        {
            M_Shopsite model = new M_Shopsite();
            // Integer and double columns go through DataConverter, so NULL or unparseable values
            // become 0, and NULL text columns become "". RebateRate is kept as text while the two
            // page rates are doubles.
            model.id = DataConverter.CLng(dr["id"]);
            model.Sname = dr["sname"] as string ?? "";
            model.url = dr["url"] as string ?? "";
            model.name = dr["name"] as string ?? "";
            model.UnionNo = dr["unionno"] as string ?? "";
            model.aid = DataConverter.CLng(dr["aid"]);
            model.aurl = dr["aurl"] as string ?? "";
            model.ToParaname = dr["toparaname"] as string ?? "";
            model.lablename = dr["lablename"] as string ?? "";
            model.cid = DataConverter.CLng(dr["cid"]);
            model.RebateRate = dr["rebaterate"] as string ?? "";
            model.PageRebateRate = DataConverter.CDouble(dr["pagerebaterate"]);
            model.PrantPageRebate = DataConverter.CDouble(dr["prantpagerebate"]);
            return model;
        }
    }
}
