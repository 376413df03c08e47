/*
 * Lists shop sites in a paged grid with a page drop-down, single and bulk delete, select-all and a
 * name and URL search. Bind picks the page the same way as the order list: posted drop-down, then
 * query string, then a one-shot ViewState["page"]. Rows come from the search result cached in
 * ViewState["shops"] and otherwise from every shop. Each successful delete removes the shop from
 * the store, from that cache and from two URL-rewrite rules keyed by its id. The "nocontent"
 * element is shown only when the list is null or empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;
using System.Collections.Generic;

public partial class manage_Shop_profile_ShopsiteManage : System.Web.UI.Page
{
    B_Shopsite bshop = new B_Shopsite();
    B_Allianceinfo balli = new B_Allianceinfo();
    B_URLRewriter brewrite = new B_URLRewriter();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }

    }
    /// <summary>
    /// 获得具体价格
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="val">费率</param>
    /// <returns></returns>
    public string GetMoney(string type, string val)
    {
        // Type "0" formats the rate as a percentage and "1" as an amount in yuan, e.g. ("0", "5")
        // gives "5%"; any other type gives an empty string.
        if (type.Trim() == "0")
        {
            return val + "%";
        }
        else if (type.Trim() == "1")
        {
            return val + "元";
        }
        return "";
    }
    /// <summary>
    /// 绑定
    /// </summary>
    private void Bind()
    {
        int CurrentPage = 0;
        if (Request.Form["DropDownList1"] != null)
        {
            CurrentPage = (DataConverter.CLng(Request.Form["DropDownList1"]));
        }
        else
        {
            CurrentPage = (DataConverter.CLng(Request.QueryString["CurrentPage"]));
        }
        // ViewState["page"] is set by a page-size change and is removed here, so it affects a
        // single bind.
        if (ViewState["page"] != null)
        {
            CurrentPage = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }

        if (CurrentPage <= 0)
        {
            CurrentPage = 1;
        }

        List<M_Shopsite> mshopL = new List<M_Shopsite>();
        // A cached search result takes priority over reloading all shops, so paging keeps the
        // filtered set after btnSea_Click.
        if (this.ViewState["shops"] == null)
        {
            mshopL = (List<M_Shopsite>)bshop.GetSelectAll();
        }
        else
        {
            mshopL = (List<M_Shopsite>)this.ViewState["shops"];
        }
        if (mshopL != null && mshopL.Count > 0)
        {
            nocontent.Style["display"] = "none";

            gvCard.Visible = true;

        }
        else
        {
            nocontent.Style["display"] = "";
            gvCard.Visible = false;
        }
        PagedDataSource objPd = new PagedDataSource();
        objPd.DataSource = mshopL;
        // A posted txtPage overrides the one in the query string.
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            objPd.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objPd.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        objPd.AllowPaging = true;
        objPd.CurrentPageIndex = CurrentPage - 1;
        // The grid's own PageSize is kept equal to the data source's.
        gvCard.PageSize = objPd.PageSize;

        // With all rows on one page the index resets to 0; otherwise a page past the end is pulled
        // back to the last page, e.g. 12 rows at size 5 give 3 pages, so page 4 becomes page 3.
        if (mshopL != null && objPd.PageSize >= mshopL.Count)
        {
            objPd.CurrentPageIndex = 0;
            CurrentPage = 1;
        }
        else if (CurrentPage > objPd.PageCount)
        {
            CurrentPage = objPd.PageCount;
            objPd.CurrentPageIndex = CurrentPage - 1;
        }
        gvCard.DataSource = objPd;
        gvCard.DataBind();

        if (mshopL != null && mshopL.Count > 0)
        {
            Allnum.Text = (mshopL.Count).ToString();
        }
        else
        {
            Allnum.Text = "0";
        }

        int pagecount = objPd.PageCount;

        // On the last page npage stays at the page count and Downpage, the next link, is disabled;
        // on page 1 bpage is 0 and Nextpage, the previous link, is disabled.
        int bpage = CurrentPage - 1;
        int npage = CurrentPage + 1;
        int spage = pagecount;
        if (pagecount <= CurrentPage)
        {
            npage = pagecount;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }
        if (bpage <= 0)
        {
            bpage = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }

        txtPage.Text = objPd.PageSize.ToString();

        // Filter values from the query string are URL-encoded before they go into every paging
        // link, so spaces or ampersands in them do not split the link's query; here all four links
        // are written as anchors whatever the Enabled flags say.
        string qName = HttpUtility.UrlEncode(Request.QueryString["txtName"]);
        string qEndTime = HttpUtility.UrlEncode(Request.QueryString["txtEndTime"]);
        string qCreateTime = HttpUtility.UrlEncode(Request.QueryString["txtCreateTime"]);
        Toppage.Text = "<a href=?txtPage=" + objPd.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime +
                      "&txtCreateTime=" + qCreateTime + "&Currentpage=0>首页</a>";
        Nextpage.Text = "<a href=?txtPage=" + objPd.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime +
                         "&txtCreateTime=" + qCreateTime + "&Currentpage=" + bpage.ToString()
                        + ">上一页</a>";
        Downpage.Text = "<a href=?txtPage=" + objPd.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime +
                         "&txtCreateTime=" + qCreateTime + "&Currentpage=" + npage.ToString()
                        + ">下一页</a>";
        Endpage.Text = "<a href=?txtPage=" + objPd.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime +
                        "&txtCreateTime=" + qCreateTime + "&Currentpage=" + spage.ToString() + ">尾页</a>";
        PageSize.Text = pagecount.ToString();
        Nowpage.Text = CurrentPage.ToString();

        DropDownList1.Items.Clear();
        for (int page = 1; page <= pagecount; page++)
        {
            DropDownList1.Items.Add(page.ToString());
        }
        // Selects the current page in the rebuilt drop-down so that the next postback of
        // DropDownList1 reports it.
        for (int i = 0; i < DropDownList1.Items.Count; i++)
        {
            if (DropDownList1.Items[i].Value == Nowpage.Text)
            {
                DropDownList1.SelectedValue = Nowpage.Text;
                break;

            }
        }
    }
    /// <summary>
    /// 获得商铺联盟名称
    /// </summary>
    /// <param name="aid"></param>
    /// <returns></returns>
    public string GetAlli(string aid)
    {
        // Returns the alliance name when the id resolves to one with a positive id, otherwise an
        // empty string.
        M_Allianceinfo mall = balli.GetSelect(DataConverter.CLng(aid));
        if (mall != null && mall.id > 0)
            return mall.alanceName;
        return "";
    }
    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Upd")
        {
            Response.Redirect("AddShopsite.aspx?menu=update&id=" + e.CommandArgument);
        }
        if (e.CommandName == "Del")
        {
            bool flag = bshop.GetDelete(DataConverter.CLng(e.CommandArgument));
            if (flag)
            {
                // Removing the id from the cached search list stops Bind from showing the deleted
                // shop again.
                if (ViewState["shops"] != null) ((List<M_Shopsite>)ViewState["shops"]).RemoveAll(m => m.id == DataConverter.CLng(e.CommandArgument));
                Response.Write("<script>alert('删除成功!')</script>");
                // The rewrite rules are dropped only after the shop itself was deleted.
                DelUrl(e.CommandArgument.ToString());
                Bind();
            }
            else
            {
                Response.Write("<script>alert('删除失败!')</script>");
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Restarts at page 1 after a page-size change, since the old page number may no longer
        // exist.
        this.ViewState["page"] = "1";
        Bind();
    }
    /// <summary>
    /// 删除URL规则
    /// </summary>
    /// <param name="id"></param>
    private void DelUrl(string id)
    {
        // Each rule key is the fixed prefix joined directly to the id, e.g. id 7 gives
        // "Shopsite-PromotUnionredir7" and "Shopsite-PromotUniongo7".
        brewrite.Deletekey("Shopsite-PromotUnionredir" + id);
        brewrite.Deletekey("Shopsite-PromotUniongo" + id);
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header box's state to the chkSel box of every row currently rendered, which
        // means the current page only.
        for (int i = 0; i < gvCard.Rows.Count; ++i)
        {
            CheckBox ckb = (CheckBox)gvCard.Rows[i].FindControl("chkSel");
            if (CheckSelectAll.Checked)
            {
                ckb.Checked = true;
            }
            else
            {
                ckb.Checked = false;
            }
        }
    }
    protected void BtnDelete_Click(object sender, EventArgs e)
    {
        int id = 0;
        bool flag = true;
        // A failed delete marks the whole run as failed, but the loop goes on, so other checked
        // shops are still deleted and pruned.
        for (int i = 0; i <= gvCard.Rows.Count - 1; ++i)
        {
            CheckBox ckb = (CheckBox)gvCard.Rows[i].FindControl("chkSel");
            if (ckb.Checked)
            {
                id = DataConverter.CLng((gvCard.Rows[i].FindControl("hfId") as HiddenField).Value);
                bool flags = bshop.GetDelete(id);
                if (!flags)
                {
                    flag = false;
                }
                else
                {
                    if (ViewState["shops"] != null) ((List<M_Shopsite>)ViewState["shops"]).RemoveAll(m => m.id == id);
                    DelUrl(id.ToString());
                }
            }
        }
        // The grid is rebound only when every checked delete succeeded.
        if (!flag)
        {
            Response.Write("<script>alert('删除失败，请重新选择！')</script>");
        }
        else
        {
            Response.Write("<script>alert('删除成功!')</script>");
            Bind();
        }
    }
    protected void btnSea_Click(object sender, EventArgs e)
    {
        string name = txtName.Text.Trim();
        string url = txtUrl.Text.Trim();
        // The search result replaces any earlier cached list; the page number still comes from the
        // posted drop-down, so Bind clamps it if the new result has fewer pages.
        List<M_Shopsite> retlist = bshop.GetSelectByCond(name, url);
        this.ViewState["shops"] = retlist;
        Bind();
    }
}
