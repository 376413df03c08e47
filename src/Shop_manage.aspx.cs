/*
 * Lists gift-card shop groups in a paged repeater, with page links, a page-number dropdown and a
 * page-size box. Bind works out the page and page size from the form, the query string and a
 * one-shot ViewState entry, clamps the page to range and fills the navigation controls. Row
 * binding disables edit and delete for groups that are used up or still valid. Bulk delete and
 * per-row delete both rebind the list after they succeed.
 */
using System;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class manage_Shop_profile_GrifCard_Shop_manage : System.Web.UI.Page
{

    EvreTix.BLL.B_Shopsite bshop = new EvreTix.BLL.B_Shopsite();
    EvreTix.BLL.B_GiftCard_shop bgcshop = new EvreTix.BLL.B_GiftCard_shop();
    EvreTix.BLL.B_GiftCard_User bgcuser = new EvreTix.BLL.B_GiftCard_User();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }
    }
    private void Bind()
    {
        int _CurrentPage;
        int currpage = 0;
        // The page number comes from the posted dropdown if there is one, otherwise from
        // CurrentPage in the query string. The query lookup ignores case, so the generated
        // Currentpage links reach it.
        if (Request.Form["DropDownList1"] != null)
        {
            currpage = EvreTix.Common.DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
           currpage= EvreTix.Common.DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        // ViewState["page"] overrides both sources once and is removed after use.
        // txtPage_TextChanged sets it to send the user back to page 1 when the page size changes.
        if (ViewState["page"] != null)
        {
            currpage = EvreTix.Common.DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }
        _CurrentPage = currpage;
        if (_CurrentPage <= 0)
        {
            _CurrentPage = 1;
        }

        DataTable dt = bgcshop.Select_All();

        PagedDataSource ps = new PagedDataSource();

        if (dt != null && dt.Rows.Count > 0)
        {
            nocontent.Visible = false;
            cont.Visible = true;

            ps.DataSource = dt.DefaultView;
            ps.AllowPaging = true;
            // A posted txtPage value overrides one from the query string. If neither is positive,
            // PagedDataSource keeps its default page size of 10.
            if (EvreTix.Common.DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
            {
                ps.PageSize = EvreTix.Common.DataConverter.CLng(Request.QueryString["txtPage"]);
            }
            if (EvreTix.Common.DataConverter.CLng(Request.Form["txtPage"]) > 0)
            {
                ps.PageSize = EvreTix.Common.DataConverter.CLng(Request.Form["txtPage"]);
            }

            ps.CurrentPageIndex = _CurrentPage - 1;

            // Clamps the page. With 25 rows and a page size of 10 there are 3 pages, so a request
            // for page 5 becomes page 3 at index 2. When the page size is at least the row count,
            // there is only page 1.
            if (dt != null && ps.PageSize >= dt.Rows.Count)
            {
                ps.CurrentPageIndex = 0;
                _CurrentPage = 1;
            }
            else if (_CurrentPage > ps.PageCount)
            {
                _CurrentPage = ps.PageCount;
                ps.CurrentPageIndex = _CurrentPage - 1;
            }



            repter.DataSource = ps;

            repter.DataBind();

            Allnum.Text = dt.Rows.Count.ToString();
            int TotalPage = ps.PageCount;
            int _Previouspage = _CurrentPage - 1;
            int _Nextpage = _CurrentPage + 1;
            int _Endpage = TotalPage;


            if (TotalPage <= _CurrentPage)
            {
                _Nextpage = TotalPage;
                Downpage.Enabled = false;
            }
            else
            {
                Downpage.Enabled = true;
            }
            // Nextpage holds the previous-page link and Downpage the next-page link, and each is
            // shown as plain text when disabled.
            if (_Previouspage <= 0)
            {
                _Previouspage = 0;
                Nextpage.Enabled = false;
            }
            else
            {
                Nextpage.Enabled = true;
            }

            // The first-page link sends Currentpage=0, which the lower clamp above turns into page
            // 1.
            Toppage.Text = "<a href=?Currentpage=0&txtPage=" + ps.PageSize + ">首页</a>";
            if (Nextpage.Enabled)
            {
                Nextpage.Text = "<a href=?Currentpage=" + _Previouspage.ToString() + "&txtPage=" + ps.PageSize + ">上一页</a>";
            }
            else
            {
                Nextpage.Text = "上一页";
            }
            if (Downpage.Enabled)
            {
                Downpage.Text = "<a href=?Currentpage=" + _Nextpage.ToString() + "&txtPage=" + ps.PageSize + ">下一页</a>";
            }
            else
            {
                Downpage.Text = "下一页";
            }
            Endpage.Text = "<a href=?Currentpage=" + _Endpage.ToString() + "&txtPage=" + ps.PageSize + ">尾页</a>";
            Nowpage.Text = _CurrentPage.ToString();
            PageSize.Text = TotalPage.ToString();
            txtPage.Text = ps.PageSize.ToString();

            // Rebuilds the dropdown with pages 1 to TotalPage and selects the current page.
            // Posting it back drives DropDownList1_SelectedIndexChanged.
            DropDownList1.Items.Clear();
            for (int i = 1; i <= TotalPage; i++)
            {

                DropDownList1.Items.Add(i.ToString());

            }
            for (int j = 0; j < DropDownList1.Items.Count; j++)
            {
                if (DropDownList1.Items[j].Value == Nowpage.Text)
                {
                    DropDownList1.SelectedValue = Nowpage.Text;
                    break;
                }
            }
        }
        else
        {

            nocontent.Visible = true;
            cont.Visible = false;
        }

        if (dt != null)
        {
            // The table is not needed after binding, because the repeater has already copied its
            // rows.
            dt.Dispose();
        }
    }

    /// <summary>
    /// Looks up a shop name by id and returns an empty string when no shop is found.
    /// </summary>
    public string GetShop(string shopid)
    {
        EvreTix.Model.M_Shopsite model = bshop.GetSelectById(EvreTix.Common.DataConverter.CLng(shopid));
        if (model != null && model.id > 0)
        {
            return model.Sname;
        }
        else
        {
            return "";
        }
    }

    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        this.ViewState["page"] = "1";
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }

    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header checkbox state to each row's chkSel box.
        for (int i = 0; i < repter.Items.Count; i++)
        {
            CheckBox chkSel = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (CheckSelectAll.Checked)
            {
                chkSel.Checked = true;
            }
            else
            {
                chkSel.Checked = false;
            }

        }
    }

    protected void BtnDelete_Click(object sender, EventArgs e)
    {
        int groupid = 0;
        bool success = true;
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox chkSel = (CheckBox)repter.Items[i].FindControl("chkSel");
            // Only checked rows are handled. A group is deleted only when its Period is now or
            // earlier. Unexpired or missing groups are skipped and still count as success.
            if (chkSel.Checked)
            {
                groupid = EvreTix.Common.DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                EvreTix.Model.M_GiftCard_shop model = bgcshop.GetSelect(groupid);
                if (model != null && model.id > 0 && model.Period <= DateTime.Now)
                {
                    bool ok = bgcshop.DeleteByGroupID(groupid);
                    if (!ok)
                    {
                        success = false;
                    }

                }


            }
        }
        // One failed delete stops the method before Bind, so the list is not refreshed.
        if (!success)
        {
            Response.Write("<script>alert('删除失败，请重新选择！')</script>");
            return;
        }
        Response.Write("<script>alert('删除成功!')</script>");
        Bind();
    }
    protected void repter_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            HiddenField hfId = e.Item.FindControl("hfId") as HiddenField;
            LinkButton btnUpdate = e.Item.FindControl("btnUpdate") as LinkButton;
            LinkButton btnDel = e.Item.FindControl("btnDel") as LinkButton;

            EvreTix.Model.M_GiftCard_shop model = bgcshop.GetSelect(EvreTix.Common.DataConverter.CLng(hfId.Value));
            if (model != null && model.id > 0)
            {
                // Groups with no cards left cannot be edited, and groups whose Period is still
                // ahead cannot be deleted. A tooltip on each disabled button says why.
                if (model.Num <= 0)
                {
                    btnUpdate.Enabled = false;
                    btnUpdate.Attributes.Add("title", "已送完，不能修改");
                }

                if (model.Period > DateTime.Now)
                {
                    btnDel.Enabled = false;
                    btnDel.Attributes.Add("title", "礼品卡还有效,无法删除");
                }

            }

        }

    }
    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "Upd")
        {
            // Response.Redirect ends the response by default, so the Del branch is not reached
            // after it.
            Response.Redirect("GrifCard_Shop_Edit.aspx?menu=updata&id=" + e.CommandArgument);
        }
        if (e.CommandName == "Del")
        {

            // This method does not check Period. Unexpired rows are guarded only by the delete
            // button that repter_ItemDataBound disables.
            bool ok = bgcshop.DeleteByGroupID(EvreTix.Common.DataConverter.CLng(e.CommandArgument));
            if (ok)
            {
                Response.Write("<script>alert('删除成功!')</script>");
                Bind();
            }
            else
            {
                Response.Write("<script>alert('删除失败!')</script>");
            }
        }
    }
}
