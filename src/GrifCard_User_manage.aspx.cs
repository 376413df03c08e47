/*
 * Lists all users' gift card requests with paging, bulk delete and per-row commands. Bind reads
 * the whole table, pages it in memory with a PagedDataSource, and writes the first, previous, next
 * and last links, the page drop-down and the counts. It runs on the first load, after a page or
 * page-size change, and after each successful command. ItemDataBound fills each row's labels and
 * button states from further lookups of the request, its user and its shop card. Rows offer edit,
 * confirm (which deducts the card's points or rebate from the user), exchange and delete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;


public partial class manage_Shop_profile_GrifCard_User_manage : System.Web.UI.Page
{
    B_User buser = new B_User();
    B_GiftCard_shop bgcshop = new B_GiftCard_shop();
    B_GiftCard_User bgcuser = new B_GiftCard_User();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }
    }
    /// <summary>
    /// Rebuilds the page from the full request list on every call; the page number comes from the
    /// posted drop-down when present, else from the query string (page 1 after a page-size
    /// change), and anything zero or below becomes page 1.
    /// </summary>
    private void Bind()
    {
        int CurrentPage;
        int nowpage1 = 0;
        if (Request.Form["DropDownList1"] != null)
        {
            nowpage1 = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            nowpage1 = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        // ViewState "page" is set only by txtPage_TextChanged and is removed once read, so it
        // overrides the posted or linked page for that single call.
        if (ViewState["page"] != null)
        {
            nowpage1 = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }
        CurrentPage = nowpage1;
        if (CurrentPage <= 0)
            CurrentPage = 1;
        // The full table is fetched on every bind; only the rows of the shown page reach the
        // repeater.
        DataTable dt = bgcuser.Select_All();
        PagedDataSource objPds1 = new PagedDataSource();
        objPds1.DataSource = dt.DefaultView;
        objPds1.AllowPaging = true;
        // The page size from a posted form overrides the one in the query string; a value that
        // is not a number above zero keeps the default.
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            objPds1.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objPds1.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        // For example, page 3 with a PageSize of 10 gives index 2, which holds rows 21 to 30.
        objPds1.CurrentPageIndex = CurrentPage - 1;
        // When one page holds every row, the requested page is ignored and page 1 is shown, so a
        // stale page number in the link cannot point past the data; a page past the last one
        // shows the last page.
        if (dt != null && objPds1.PageSize >= dt.Rows.Count)
        {
            objPds1.CurrentPageIndex = 0;
            CurrentPage = 1;
        }
        else if (CurrentPage > objPds1.PageCount)
        {
            // For example, 25 rows at 10 per page make 3 pages, so a request for page 7 shows page
            // 3.
            CurrentPage = objPds1.PageCount;
            objPds1.CurrentPageIndex = CurrentPage - 1;
        }
        repter.DataSource = objPds1;
        repter.DataBind();
        // The count shown is for all rows, not just the current page.
        Allnum.Text = dt.Rows.Count.ToString();
        int pagess = objPds1.PageCount;
        // Downpage holds the next-page link and Nextpage the previous-page link. At page 1
        // backpage becomes 0 and the previous link is disabled; on the last page downpage stays at
        // the last page and the next link is disabled.
        int backpage = CurrentPage - 1;
        int downpage = CurrentPage + 1;
        int myendpage = pagess;
        if (pagess <= CurrentPage)
        {
            downpage = pagess;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }
        if (backpage <= 0)
        {
            backpage = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }

        // The links carry Currentpage, which the case-insensitive QueryString reads as
        // CurrentPage; 0 becomes page 1 in the clamp above. The page size travels with each link
        // so it survives navigation.
        Toppage.Text = "<a href=?Currentpage=0&txtPage=" + objPds1.PageSize + ">首页</a>";
        if (Nextpage.Enabled == true)
        {
            Nextpage.Text = "<a href=?Currentpage=" + backpage + "&txtPage=" + objPds1.PageSize + ">上一页</a>";
        }
        else
        {
            Nextpage.Text = "上一页";
        }
        if (Downpage.Enabled == true)
        {
            Downpage.Text = "<a href=?Currentpage=" + downpage + "&txtPage=" + objPds1.PageSize + ">下一页</a>";
        }
        else
        {
            Downpage.Text = "下一页";
        }

        Endpage.Text = "<a href=?Currentpage=" + myendpage + "&txtPage=" + objPds1.PageSize + ">尾页</a>";
        Nowpage.Text = CurrentPage.ToString();
        PageSize.Text = pagess.ToString();
        txtPage.Text = objPds1.PageSize.ToString();//一页显示几条

        // The drop-down is rebuilt with one item per page and the shown page selected; its posted
        // value is read at the top of the next Bind.
        DropDownList1.Items.Clear();
        for (int i = 1; i <= pagess; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }
        for (int i = 0; i < DropDownList1.Items.Count; i++)
        {
            if (DropDownList1.Items[i].Value == Nowpage.Text)
            {
                DropDownList1.SelectedValue = Nowpage.Text;
                break;
            }
        }
        if (dt != null)
        {
            dt.Dispose();
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // The page resets to 1 when the page size changes, because the old page number may not
        // exist at the new size.
        this.ViewState.Add("page", "1");
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Every row's chkSel is set to match the header checkbox.
        for (int i = 0; i < repter.Items.Count; i++)
        {
            CheckBox ck1 = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (CheckSelectAll.Checked)
            {
                ck1.Checked = true;
            }
            else
            {
                ck1.Checked = false;
            }
        }
    }

    /// <summary>
    /// Deletes each checked row but skips any request that is confirmed and not yet exchanged;
    /// skipped rows do not count as failures, so the success alert still shows. A single failed
    /// delete shows the failure alert and skips the rebind, though earlier deletes in the loop
    /// remain done.
    /// </summary>
    protected void BtnDelete_Click(object sender, EventArgs e)
    {
        int id = 0;
        bool result = true;
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox checkbox = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (checkbox.Checked)
            {
                id = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                M_GiftCard_User model = bgcuser.GetSelect(id);
                if (model != null && model.id > 0)
                {
                    if (model.confirmState == 1 && model.State == 0)
                    {
                        continue;
                    }
                    else
                    {
                        bool flag = bgcuser.DeleteByGroupID(id);
                        if (!flag)
                        {
                            result = false;
                        }
                    }
                }
            }

        }
        if (!result)
        {
            Response.Write("<script>alert('删除失败，请重新选择！')</script>");
            return;
        }
        Response.Write("<script>alert('删除成功!')</script>");
        Bind();
    }



    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // The command checks are separate ifs, and each command name matches only one. The
        // redirect for "Upd" ends the response before the later checks.
        if (e.CommandName == "Upd")
        {
            //修改
            Response.Redirect("GrifCard_User_Edit.aspx?id=" + e.CommandArgument);
        }
        //确认
        if (e.CommandName == "Confirm")
        {
            // The update refuses a request already confirmed, so it is charged once. The request is
            // marked confirmed before the charge; if the card or user lookup then fails, it stays
            // confirmed with nothing deducted and no message shown.
            bool flag = bgcuser.GetUpdate(DataConverter.CLng(e.CommandArgument), 1, System.DateTime.Now);
            if (flag)
            {
                // The request is read again after confirming, to find its shop card and user.
                M_GiftCard_User model = bgcuser.GetSelect(DataConverter.CLng(e.CommandArgument));
                if (model != null && model.id > 0)
                {
                    //查询出所需要扣除的积分或余额
                    M_GiftCard_shop models = bgcshop.GetSelect(model.ShopCardId);
                    if (models != null && models.id > 0)
                    {
                        //查询出该用户的积分或 余额
                        M_UserInfo modelu = buser.GetUserByUserID(model.UserId);
                        if (modelu != null && modelu.UserID > 0)
                        {
                            if (model.CardType == 1)
                            {
                                modelu.UserExp = modelu.UserExp - models.Points;
                                buser.UpdateUserExp(modelu.UserExp, modelu.UserID, modelu.GroupID);

                            }
                            else
                            {
                                modelu.RebatesBalance = modelu.RebatesBalance - models.rebateVal;
                                buser.UpdateRebatesBalance(modelu.UserID, modelu.RebatesBalance);
                            }
                            // The success alert and the rebind happen only when both the card and
                            // the user are found.
                            Response.Write("<script>alert('确认成功！')</script>");
                            Bind();
                        }
                    }
                }
            }
            else
            {
                Response.Write("<script>alert('确认失败！')</script>");
            }

        }
        //兑换
        if (e.CommandName == "ExChange")
        {
            // This two-argument GetUpdate is the exchange write, and its result alone picks the
            // alert. The button is reachable only when ItemDataBound left it enabled, that is, for
            // confirmed requests.
            bool flag = bgcuser.GetUpdate(DataConverter.CLng(e.CommandArgument), 1);
            if (flag)
            {
                Response.Write("<script>alert('兑换成功！')</script>");
                Bind();
            }
            else
            {
                Response.Write("<script>alert('兑换失败！')</script>");
            }
        }
        //删除
        if (e.CommandName == "Del")
        {
            // This row delete does not skip confirmed, unexchanged requests as the bulk delete
            // does; for those rows btnDel is disabled in ItemDataBound.
            bool flag = bgcuser.DeleteByGroupID(DataConverter.CLng(e.CommandArgument));
            if (flag)
            {
                Response.Write("<script>alert('删除成功！')</script>");
                Bind();
            }
            else
            {
                Response.Write("<script>alert('删除失败！')</script>");
            }
        }
    }
    /// <summary>
    /// Fills each data row from fresh lookups keyed by the hidden id, which means one request, one
    /// user and one shop card read per row.
    /// </summary>
    protected void repter_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            HiddenField hfId = e.Item.FindControl("hfId") as HiddenField;
            Label lblUserid = e.Item.FindControl("lblUserid") as Label;
            Label lblCardType = e.Item.FindControl("lblCardType") as Label;
            Label lblCardinfo = e.Item.FindControl("lblCardinfo") as Label;
            Label lblRemark = e.Item.FindControl("lblRemark") as Label;
            Label lblConfirmData = e.Item.FindControl("lblConfirmData") as Label;
            Label lblState = e.Item.FindControl("lblState") as Label;
            LinkButton btnConfirm = e.Item.FindControl("btnAudit") as LinkButton;
            LinkButton btnExChange = e.Item.FindControl("btnExChange") as LinkButton;
            LinkButton btnDel = e.Item.FindControl("btnDel") as LinkButton;
            M_GiftCard_User model = bgcuser.GetSelect(DataConverter.CLng(hfId.Value));
            if (model != null && model.id > 0)
            {
                M_UserInfo modelu = buser.GetUserByUserID(model.UserId);
                if (modelu != null && modelu.UserID > 0)
                {
                    lblUserid.Text = modelu.UserName;
                }
                // A CardType other than 1 or 2 leaves the label with its markup text.
                if (model.CardType == 1)
                {
                    lblCardType.Text = "用积分兑换";
                }
                if (model.CardType == 2)
                {
                    lblCardType.Text = "用返利兑换";
                }
                M_GiftCard_shop models = bgcshop.GetSelect(model.ShopCardId);
                if (models != null && models.id > 0)
                {
                    lblCardinfo.Text = models.Cardinfo;
                }
                // Remarks longer than 50 characters are cut to 50 before encoding, so no encoded
                // entity is split.
                lblRemark.Text = HttpUtility.HtmlEncode(model.Remark.Length > 50 ? model.Remark.Substring(0, 50) : model.Remark);
                lblConfirmData.Text = model.confirmData.ToShortDateString();
                lblState.Text = model.State == 0 ? "未兑换" : "已兑换";
                // A request that is confirmed but not exchanged cannot be deleted, an unconfirmed
                // one cannot be exchanged, and a confirmed one cannot be confirmed again. Each
                // title attribute shows the reason as a tooltip.
                if (model.confirmState == 1 && model.State == 0)
                {
                    btnDel.Enabled = false;
                    btnDel.Attributes.Add("title", "还未兑换,无法删除");
                }
                if (model.confirmState == 0)
                {
                    btnExChange.Enabled = false;
                    btnExChange.Attributes.Add("title", "还未确认申请,无法兑换");
                }
                if (model.confirmState == 1)
                {
                    btnConfirm.Enabled = false;
                    btnConfirm.Attributes.Add("title", "已确认");
                }
            }
        }
    }
}
