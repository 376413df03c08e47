/*
 * Handles text advertisements and blog promotions, which share site_text_adv and differ only in
 * the type column. GetSelectByType returns raw rows for lists, and GetSelect maps one row to
 * M_SiteTextAdv. Insert and update both draw their parameters from Params.
 */
using System;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 文字广告与博客推广
    /// </summary>
    public class B_SiteTextAdv
    {
        private const string Columns = "id, title, url, content, shopid, rebate, linktarget, addtime, type";

        /// <summary>
        /// 按类型查询（1文字广告，2博客推广）
        /// </summary>
        public DataTable GetSelectByType(int type)
        {
            // Rows with any other type value are never returned here. Results are unconverted, so
            // NULLs arrive as DBNull.
            return SqlHelper.ExecuteTable("SELECT " + Columns + " FROM site_text_adv WHERE type = @type ORDER BY id", SqlHelper.Param("@type", type));
        }

        /// <summary>
        /// 按ID取广告，找不到时返回空对象
        /// </summary>
        public M_SiteTextAdv GetSelect(int id)
        {
            // A missing id leaves this blank model as the result.
            M_SiteTextAdv model = new M_SiteTextAdv();
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM site_text_adv WHERE id = @id", SqlHelper.Param("@id", id));
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.Id = DataConverter.CLng(dr["id"]);
                model.Title = dr["title"] as string ?? "";
                model.Url = dr["url"] as string ?? "";
                model.Content = dr["content"] as string ?? "";
                model.ShopId = DataConverter.CLng(dr["shopid"]);
                // Rebate is read as text, not a number, so NULL becomes "" rather than 0.
                model.Rebate = dr["rebate"] as string ?? "";
                model.LinkTarget = DataConverter.CLng(dr["linktarget"]);
                // Only a value read as DateTime is kept, and NULL gives DateTime.MinValue.
                model.AddTime = dr["addtime"] as DateTime? ?? DateTime.MinValue;
                model.Type = DataConverter.CLng(dr["type"]);
            }
            return model;
        }

        /// <summary>
        /// 添加广告，返回新ID
        /// </summary>
        public int GetInsert(M_SiteTextAdv model)
        {
            // type is written from the model, so the caller decides whether the row is a text ad
            // or a blog promotion.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("INSERT INTO site_text_adv (title, url, content, shopid, rebate, linktarget, addtime, type) VALUES (@title, @url, @content, @shopid, @rebate, @linktarget, @addtime, @type) RETURNING id", Params(model)));
        }

        public bool GetUpdate(M_SiteTextAdv model)
        {
            // Returns true only when a row with model.Id existed.
            return SqlHelper.ExecuteNonQuery("UPDATE site_text_adv SET title = @title, url = @url, content = @content, shopid = @shopid, rebate = @rebate, linktarget = @linktarget, addtime = @addtime, type = @type WHERE id = @id", Params(model)) > 0;
        }

        /// <summary>
        /// 按ID删除广告
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM site_text_adv WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        private static Npgsql.NpgsqlParameter[] Params(M_SiteTextAdv model)
        {
            // @id is included for the WHERE clause in GetUpdate. The names must match the
            // placeholders in both statements.
            return new Npgsql.NpgsqlParameter[]
            {
                SqlHelper.Param("@title", model.Title), SqlHelper.Param("@url", model.Url),
                SqlHelper.Param("@content", model.Content), SqlHelper.Param("@shopid", model.ShopId),
                SqlHelper.Param("@rebate", model.Rebate), SqlHelper.Param("@linktarget", model.LinkTarget),
                SqlHelper.Param("@addtime", model.AddTime), SqlHelper.Param("@type", model.Type),
                SqlHelper.Param("@id", model.Id)
            };
        }
    }
}
