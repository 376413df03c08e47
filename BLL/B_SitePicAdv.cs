/*
 * Stores picture advertisements in site_pic_adv. It can list them raw as a DataTable, fetch one as
 * M_SitePicAdv, and insert, update or delete by id. Insert and update share Params, which carries
 * every column plus @id, so the placeholders in both statements must match its names. GetMaxID
 * derives a number from the current largest id without inserting anything.
 */
using System;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 图片广告
    /// </summary>
    public class B_SitePicAdv
    {
        /// <summary>
        /// Shared by Select_All and GetSelect, so a name missing from the table makes both fail.
        /// </summary>
        private const string Columns = "id, zonename, zonejsname, zoneintro, zonewidth, zoneheight, url, zonetype, pictitle, advpic, advname, defaultsetting, zonesetting, tiknum, advtype, addtime, pheight, pwidth, linktarget";

        public DataTable Select_All()
        {
            // Returns the rows unconverted, so NULLs stay as DBNull for the caller to handle.
            return SqlHelper.ExecuteTable("SELECT " + Columns + " FROM site_pic_adv ORDER BY id");
        }

        /// <summary>
        /// 下一个ID（用于新广告的JS文件名）
        /// </summary>
        public int GetMaxID()
        {
            // COALESCE turns the NULL MAX of an empty table into 0, so an empty table gives 1.
            // With ids 3 and 7 the result is 8.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("SELECT COALESCE(MAX(id), 0) + 1 FROM site_pic_adv"));
        }

        /// <summary>
        /// 按ID取广告，找不到时返回空对象
        /// </summary>
        public M_SitePicAdv GetSelect(int id)
        {
            // Created before the query so that a missing id returns this blank model rather than
            // null.
            M_SitePicAdv model = new M_SitePicAdv();
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM site_pic_adv WHERE id = @id", SqlHelper.Param("@id", id));
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.Id = DataConverter.CLng(dr["id"]);
                model.ZoneName = dr["zonename"] as string ?? "";
                model.ZoneJSName = dr["zonejsname"] as string ?? "";
                model.ZoneIntro = dr["zoneintro"] as string ?? "";
                model.ZoneWidth = DataConverter.CLng(dr["zonewidth"]);
                model.ZoneHeight = DataConverter.CLng(dr["zoneheight"]);
                model.Url = dr["url"] as string ?? "";
                model.ZoneType = DataConverter.CLng(dr["zonetype"]);
                model.picTitle = dr["pictitle"] as string ?? "";
                model.AdvPic = dr["advpic"] as string ?? "";
                model.advName = dr["advname"] as string ?? "";
                // Only a value read as a real boolean survives the as-cast. NULL or any other type
                // becomes false.
                model.DefaultSetting = dr["defaultsetting"] as bool? ?? false;
                model.ZoneSetting = dr["zonesetting"] as string ?? "";
                model.tikNum = DataConverter.CLng(dr["tiknum"]);
                model.advType = DataConverter.CLng(dr["advtype"]);
                // NULL addtime becomes DateTime.MinValue.
                model.addTime = dr["addtime"] as DateTime? ?? DateTime.MinValue;
                // As with defaultsetting, only a value that comes back as double is kept. NULL or
                // another numeric type gives 0.
                model.PHeight = dr["pheight"] as double? ?? 0;
                model.PWidth = dr["pwidth"] as double? ?? 0;
                model.LinkTarget = DataConverter.CLng(dr["linktarget"]);
            }
            return model;
        }

        /// <summary>
        /// 添加广告，返回新ID
        /// </summary>
        public int GetInsert(M_SitePicAdv model)
        {
            // The new key comes back through RETURNING id and is converted by CLng.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("INSERT INTO site_pic_adv (zonename, zonejsname, zoneintro, zonewidth, zoneheight, url, zonetype, pictitle, advpic, advname, defaultsetting, zonesetting, tiknum, advtype, addtime, pheight, pwidth, linktarget) VALUES (@zonename, @zonejsname, @zoneintro, @zonewidth, @zoneheight, @url, @zonetype, @pictitle, @advpic, @advname, @defaultsetting, @zonesetting, @tiknum, @advtype, @addtime, @pheight, @pwidth, @linktarget) RETURNING id", Params(model)));
        }

        public bool GetUpdate(M_SitePicAdv model)
        {
            // True only if a row with model.Id existed. Every column is overwritten, including
            // addtime.
            return SqlHelper.ExecuteNonQuery("UPDATE site_pic_adv SET zonename = @zonename, zonejsname = @zonejsname, zoneintro = @zoneintro, zonewidth = @zonewidth, zoneheight = @zoneheight, url = @url, zonetype = @zonetype, pictitle = @pictitle, advpic = @advpic, advname = @advname, defaultsetting = @defaultsetting, zonesetting = @zonesetting, tiknum = @tiknum, advtype = @advtype, addtime = @addtime, pheight = @pheight, pwidth = @pwidth, linktarget = @linktarget WHERE id = @id", Params(model)) > 0;
        }

        /// <summary>
        /// 按ID删除广告
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            // Deletes the single row whose id equals the argument, and returns false when none
            // matched.
            return SqlHelper.ExecuteNonQuery("DELETE FROM site_pic_adv WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        private static Npgsql.NpgsqlParameter[] Params(M_SitePicAdv model)
        {
            return new Npgsql.NpgsqlParameter[]
            {
                SqlHelper.Param("@zonename", model.ZoneName), SqlHelper.Param("@zonejsname", model.ZoneJSName),
                SqlHelper.Param("@zoneintro", model.ZoneIntro), SqlHelper.Param("@zonewidth", model.ZoneWidth),
                SqlHelper.Param("@zoneheight", model.ZoneHeight), SqlHelper.Param("@url", model.Url),
                SqlHelper.Param("@zonetype", model.ZoneType), SqlHelper.Param("@pictitle", model.picTitle),
                SqlHelper.Param("@advpic", model.AdvPic), SqlHelper.Param("@advname", model.advName),
                SqlHelper.Param("@defaultsetting", model.DefaultSetting), SqlHelper.Param("@zonesetting", model.ZoneSetting),
                SqlHelper.Param("@tiknum", model.tikNum), SqlHelper.Param("@advtype", model.advType),
                SqlHelper.Param("@addtime", model.addTime), SqlHelper.Param("@pheight", model.PHeight),
                SqlHelper.Param("@pwidth", model.PWidth), SqlHelper.Param("@linktarget", model.LinkTarget),
                SqlHelper.Param("@id", model.Id)
            };
        }
    }
}
