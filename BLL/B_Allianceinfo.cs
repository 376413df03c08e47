/*
 * Stores alliance records in the allianceinfo table. It can list them, fetch one by id or by name,
 * insert, update and delete, each with a single parameterised statement through SqlHelper.
 * Single-row reads go through ToModel, which returns a default object when no row matches. Insert
 * uses the PostgreSQL RETURNING clause to get the new id back in the same round trip.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 联盟
    /// </summary>
    public class B_Allianceinfo
    {
        /// <summary>
        /// Returns every row, ordered by id, as a raw table.
        /// </summary>
        public DataTable Select_All()
        {
            return SqlHelper.ExecuteTable("SELECT id, alancename, uid, wid, pass FROM allianceinfo ORDER BY id");
        }

        /// <summary>
        /// 按ID取联盟，找不到时返回空对象
        /// </summary>
        public M_Allianceinfo GetSelect(int id)
        {
            return ToModel(SqlHelper.ExecuteTable("SELECT id, alancename, uid, wid, pass FROM allianceinfo WHERE id = @id", SqlHelper.Param("@id", id)));
        }

        /// <summary>
        /// 按联盟主名称取联盟，找不到时返回空对象
        /// </summary>
        public M_Allianceinfo GetSelByname(string name)
        {
            // Names are not assumed unique here, so the row with the lowest id wins.
            return ToModel(SqlHelper.ExecuteTable("SELECT id, alancename, uid, wid, pass FROM allianceinfo WHERE alancename = @name ORDER BY id LIMIT 1", SqlHelper.Param("@name", name)));
        }

        /// <summary>
        /// 添加联盟，返回新ID
        /// </summary>
        public int GetInsert(M_Allianceinfo model)
        {
            // ExecuteScalar reads the id produced by RETURNING, and CLng converts it to int.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("INSERT INTO allianceinfo (alancename, uid, wid, pass) VALUES (@alancename, @uid, @wid, @pass) RETURNING id",
                SqlHelper.Param("@alancename", model.alanceName), SqlHelper.Param("@uid", model.uid),
                SqlHelper.Param("@wid", model.wid), SqlHelper.Param("@pass", model.pass)));
        }

        /// <summary>
        /// Overwrites all four columns by id and returns true only when a row changed.
        /// </summary>
        public bool GetUpdate(M_Allianceinfo model)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE allianceinfo SET alancename = @alancename, uid = @uid, wid = @wid, pass = @pass WHERE id = @id",
                SqlHelper.Param("@alancename", model.alanceName), SqlHelper.Param("@uid", model.uid),
                SqlHelper.Param("@wid", model.wid), SqlHelper.Param("@pass", model.pass), SqlHelper.Param("@id", model.id)) > 0;
        }

        /// <summary>
        /// 按ID删除联盟
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            // Returns true when a row was removed and false when the id did not exist.
            return SqlHelper.ExecuteNonQuery("DELETE FROM allianceinfo WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// A NULL text column becomes an empty string. With no row, id stays at its default.
        /// </summary>
        private static M_Allianceinfo ToModel(DataTable dt)
        {
            M_Allianceinfo model = new M_Allianceinfo();
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.id = DataConverter.CLng(dr["id"]);
                model.alanceName = dr["alancename"] as string ?? "";
                model.uid = dr["uid"] as string ?? "";
                model.wid = dr["wid"] as string ?? "";
                model.pass = dr["pass"] as string ?? "";
            }
            return model;
        }
    }
}
