/*
 * Shows rebate orders in a paged grid with hand-built first, previous, next and last links and a
 * page-number drop-down. Bind takes the page from the posted drop-down or the query string, and a
 * one-shot ViewState value overrides both. It takes the rows from the list passed in, then from
 * the search result cached in ViewState["orders"], then from the full table. Because the search
 * button fills that cache, later paging, deletes and page-size changes keep showing the filtered
 * set.
 */
using System;
using System.Data;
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

public partial class manage_Shop_profile_OrderManage : System.Web.UI.Page
{
    B_Shopsite bshop = new B_Shopsite();
    B_RebateOrder breb = new B_RebateOrder();
    B_User buser = new B_User();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind(null);
        }
    }

    private void Bind(List<M_RebateOrder> rebates)
    {
        // A posted drop-down value wins over the CurrentPage query value.
        int CurrentPage = 0;
        if (Request.Form["DropDownList1"] != null)
        {
            CurrentPage = (DataConverter.CLng(Request.Form["DropDownList1"]));
        }
        else
        {
            CurrentPage = (DataConverter.CLng(Request.QueryString["CurrentPage"]));
        }
        // ViewState["page"] overrides both sources and is then removed, so it applies to one bind
        // only.
        if (ViewState["page"] != null)
        {
            CurrentPage = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }

        // Zero, negative or unparsable values fall back to page 1; the first-page link sends
        // Currentpage=0 and ends up here.
        if (CurrentPage <= 0)
        {
            CurrentPage = 1;
        }

        // An empty list passed in is treated like null, so a search with no hits still shows the
        // empty list cached in ViewState rather than every order.
        if (rebates == null || rebates.Count <= 0)
        {
            if (this.ViewState["orders"] != null)
            {
                rebates = (List<M_RebateOrder>)this.ViewState["orders"];
            }
            else
            {
                rebates = breb.GetSelectAll();
            }
        }

        PagedDataSource objPd = new PagedDataSource();
        objPd.DataSource = rebates;
        objPd.AllowPaging = true;
        // Page size comes from txtPage in the query string, which the paging links carry, and a
        // posted txtPage overrides it; with neither, PagedDataSource keeps its default size.
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            objPd.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objPd.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }

        objPd.CurrentPageIndex = CurrentPage - 1;

        // When every row fits on one page the index is forced to 0; otherwise a page past the end
        // is clamped, e.g. 25 rows at size 10 give 3 pages, so a request for page 5 shows page 3.
        if (rebates != null && objPd.PageSize >= rebates.Count)
        {
            objPd.CurrentPageIndex = 0;
            CurrentPage = 1;
        }
        else if (CurrentPage > objPd.PageCount)
        {
            objPd.CurrentPageIndex = objPd.PageCount - 1;
            CurrentPage = objPd.PageCount;
        }
        gvCard.DataSource = objPd;
        gvCard.DataBind();

        Allnum.Text = (rebates.Count).ToString();

        int pagecount = objPd.PageCount;

        // bpage and npage are the previous and next page numbers, and Downpage holds the next link
        // while Nextpage holds the previous one; on page 1 of 3, bpage is 0 so the previous link
        // is disabled and npage is 2.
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

        Toppage.Text = "<a href=?Currentpage=0&txtPage=" + objPd.PageSize + ">首页</a>";
        // A disabled link is written as plain text so it cannot be followed, and every link
        // carries the page size so that size survives navigation.
        if (Nextpage.Enabled == true)
            Nextpage.Text = "<a href=?Currentpage=" + bpage.ToString() + "&txtPage=" + objPd.PageSize + ">上一页</a>";
        else
            Nextpage.Text = "上一页";
        if (Downpage.Enabled == true)
            Downpage.Text = "<a href=?Currentpage=" + npage.ToString() + "&txtPage=" + objPd.PageSize + ">下一页</a>";
        else
            Downpage.Text = "下一页";
        Endpage.Text = "<a href=?Currentpage=" + spage.ToString() + "&txtPage=" + objPd.PageSize + ">尾页</a>";
        Nowpage.Text = CurrentPage.ToString();
        PageSize.Text = pagecount.ToString();
        txtPage.Text = objPd.PageSize.ToString();

        DropDownList1.Items.Clear();
        for (int page = 1; page <= pagecount; page++)
        {
            DropDownList1.Items.Add(page.ToString());
        }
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
    /// Returns the shop's name when the id resolves to a shop with a positive id, otherwise echoes
    /// the raw id text.
    /// </summary>
    public string GetShopsite(string shopid)
    {
        M_Shopsite mshop = bshop.GetSelectById(DataConverter.CLng(shopid));
        if (mshop != null && mshop.id > 0)
        {
            return mshop.Sname;
        }
        return shopid;
    }

    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Upd")
        {
            Response.Redirect("ProfileUpdate.aspx?menu=update&id=" + e.CommandArgument);
        }
        if (e.CommandName == "Del")
        {
            bool flag = breb.GetDelete(DataConverter.CLng(e.CommandArgument));
            if (flag)
            {
                // Pruning the cached search list keeps the deleted order from reappearing when
                // Bind reuses ViewState["orders"].
                if (this.ViewState["orders"] != null) ((List<M_RebateOrder>)this.ViewState["orders"]).RemoveAll(m => m.Id == DataConverter.CLng(e.CommandArgument));
                Response.Write("<script>alert('删除成功!')</script>");
                Bind(null);
            }
            else
            {
                Response.Write("<script>alert('删除失败!')</script>");
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // A new page size shifts which rows fall on each page, so the next bind starts at page 1.
        this.ViewState["page"] = "1";
        Bind(null);
    }

    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind(null);
    }

    protected void gvCard_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            HiddenField hfId = e.Row.FindControl("hfId") as HiddenField;
            Label lblAudit = e.Row.FindControl("lblAudit") as Label;
            // Runs one lookup per data row; states 0, 1 and 2 map to unreviewed, valid and
            // invalid, and any other state leaves the label as the markup set it.
            M_RebateOrder mrebate = breb.GetSelectByid(DataConverter.CLng(hfId.Value));
            if (mrebate != null && mrebate.Id > 0)
            {
                if (mrebate.OrderState == 0)
                {
                    lblAudit.Text = "未审核";
                }
                if (mrebate.OrderState == 1)
                {
                    lblAudit.Text = "有效订单";
                }
                if (mrebate.OrderState == 2)
                {
                    lblAudit.Text = "无效订单";
                }
            }
        }
    }

    protected void btnName_Click(object sender, EventArgs e)
    {
        string orderno = txtOrderno.Text.Trim();
        string orderdata = txtorderdata.Text.Trim();
        string applydata = txtapplydata.Text.Trim();
        // The result is cached before binding so that paging postbacks, which call Bind(null),
        // keep the filtered list.
        List<M_RebateOrder> rebates = breb.GetSelectByCondi(-2, orderno, orderdata, txtorderdata2.Text.Trim(), applydata, txtappdata.Text.Trim(), "");
        this.ViewState["orders"] = rebates;
        Bind(rebates);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Only the four date boxes are cleared; the order number box and the grid's current rows
        // stay as they are.
        txtorderdata.Text = "";
        txtapplydata.Text = "";
        txtorderdata2.Text = "";
        txtappdata.Text = "";
    }
}
