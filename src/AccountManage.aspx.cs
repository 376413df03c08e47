/*
 * Lists account records in a paged repeater, filtered by user name and bank, and lets the operator
 * edit, unbind or delete them one at a time or in bulk. Bind is the one refresh path. It works out
 * the page number and page size from the posted form, the query string or ViewState, then queries
 * B_Accountinfo. It pages the result with PagedDataSource and rebuilds the pager labels and the
 * jump list. After a successful unbind or delete the handlers call Bind again. The pager links put
 * the filter and page size in the query string, so a plain GET gives the same view.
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
using EvreTix.Model;
using EvreTix.Common;

public partial class manage_Shop_profile_AccountManage : System.Web.UI.Page
{
    /// <summary>
    /// Business-layer objects created with each page instance: buser resolves user names and ids,
    /// and binfo reads, updates and deletes account records.
    /// </summary>
    B_User buser = new B_User();
    B_Accountinfo binfo = new B_Accountinfo();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Bind only on the first GET. On postbacks the repeater items and checkbox states come
        // back from the postback, and the event handler decides whether to rebind.
        if (!IsPostBack)
        {
            Bind();
        }
    }

    public string GetUser(string userid)
    {    
        // DataConverter.CLng turns the string id into a number. A missing user, or one whose
        // UserID is not positive, yields an empty string rather than null.
        M_UserInfo mu = buser.GetUserByUserID(DataConverter.CLng(userid));
        if (mu != null && mu.UserID > 0)
        {
            return mu.UserName;
        }
        else
        {
            return "";
        }
    }

    public string GetLock(string lockid)
    {

        // Only the exact string "0" counts as unbound; any other value, including null or "00",
        // returns the bound label.
        if (lockid == "0")
        {
            return "未绑定";
        }
        else
        {
            return "已绑定";
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void Bind()
    {
        //验证
        int CurrentPage;
        //获取死的页数
        int page = 0;
        // Page number precedence: the posted jump list wins, otherwise the CurrentPage query value
        // is used, and ViewState["page"] below overrides both.
        if (Request.Form["DropDownList1"] != null)
        {
            page = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            page = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        if (ViewState["page"] != null)
        {
            page = DataConverter.CLng(ViewState["page"]);
            // Removed after reading, so the reset set by txtPage_TextChanged applies to one Bind
            // only and later paging is not pinned to page 1.
            ViewState.Remove("page");
        }
        CurrentPage = page;
        // Zero, negative or unparsable input becomes page 1; the first-page link sends
        // Currentpage=0 and relies on this.
        if (CurrentPage <= 0)
        {
            CurrentPage = 1;
        }
        //赋值和页数
        DataTable dt = new DataTable();
        // Filter values come from the query string when present, so the pager links can carry
        // them; otherwise they come from the posted search form.
        string user = (string.IsNullOrEmpty(Request.QueryString["username"]) ? Request.Form["username"] : Request.QueryString["username"]);
        string bank = (string.IsNullOrEmpty(Request.QueryString["bank"]) ? Request.Form["bank"] : Request.QueryString["bank"]);
        M_UserInfo mu = buser.GetUserByName(user);
        // When GetUserByName finds no user, 0 is passed as the user id; the bank filter is passed
        // either way.
        if (mu != null)
        {
            dt = binfo.GetSelectByCondi(mu.UserID, bank);
        }
        else
        {
            dt = binfo.GetSelectByCondi(0,bank);
        }

        PagedDataSource objPds1 = new PagedDataSource();//分页控件
        objPds1.DataSource = dt.DefaultView;
        objPds1.AllowPaging = true;
        // Page size: a positive posted txtPage overrides a positive query value. If neither is
        // positive, the PagedDataSource default of 10 stays.
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            objPds1.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objPds1.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        objPds1.CurrentPageIndex = CurrentPage - 1;
        // Clamp the page: if every row fits on one page, show page 1; otherwise a request past the
        // end shows the last page. Example: 25 rows at size 10 give PageCount 3, so CurrentPage 5
        // becomes 3 with index 2.
        if (dt != null && objPds1.PageSize >= dt.Rows.Count)
        {
            objPds1.CurrentPageIndex = 0;
            CurrentPage = 1;
        }
        else if (CurrentPage > objPds1.PageCount)
        {
            CurrentPage = objPds1.PageCount;
            objPds1.CurrentPageIndex = CurrentPage - 1;
        }
        repter.DataSource = objPds1;     //调用分页数据
        repter.DataBind();
        //设置分页相关列，总记录数等
        Allnum.Text = dt.Rows.Count.ToString();
        int PageCount = objPds1.PageCount;
        // next is the target of the Nextpage link, one page back, and down is the target of the
        // Downpage link, one page forward. Each link is disabled at its end of the range.
        int next = CurrentPage - 1;
        int down = CurrentPage + 1;
        int end = PageCount;
        if (PageCount <= CurrentPage)
        {
            down = PageCount;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }
        if (next <= 0)
        {
            next = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }
        // Encoded so that names or bank values containing &, = or spaces do not break the
        // hand-built query strings below.
        string userParam = HttpUtility.UrlEncode(user);
        string bankParam = HttpUtility.UrlEncode(bank);
        Toppage.Text = "<a href=?Currentpage=0&username=" +userParam+"&bank="+bankParam+"&txtPage=" + objPds1.PageSize + ">" + "首页" + "</a>";
        if (Nextpage.Enabled)
        {
            Nextpage.Text = "<a href=?Currentpage=" + next + "&txtPage=" + objPds1.PageSize + "&username=" + userParam + "&bank=" + bankParam + ">" + "上一页" + "</a>";
        }
        else
        {
            Nextpage.Text = "上一页";
        }
        if (Downpage.Enabled)
        {
            Downpage.Text = "<a href=?Currentpage=" + down + "&username=" + userParam + "&bank=" + bankParam + "&txtPage=" + objPds1.PageSize + ">" + "下一页" + "</a>";
        }
        else
        {
            Downpage.Text = "下一页";
        }
        Endpage.Text = "<a href=?Currentpage=" + end + "&username=" + userParam + "&bank=" + bankParam + "&txtPage=" + objPds1.PageSize + ">" + "尾页" + "</a>";
        //分页转到
        Nowpage.Text = CurrentPage.ToString();
        PageSize.Text = PageCount.ToString();
        txtPage.Text = objPds1.PageSize.ToString();
        //弹出框，转到页面
        DropDownList1.Items.Clear();
        for (int i = 1; i <= PageCount; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }
        // Selects the current page in the jump list, which was just rebuilt from 1 to PageCount.
        for (int i = 0; i < DropDownList1.Items.Count; i++)
        {
            if (DropDownList1.Items[i].Value == Nowpage.Text)
            {
                DropDownList1.SelectedValue = Nowpage.Text;
                break;
            }
        }
       
    }

    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Forces the next Bind to page 1, because the old page number may not exist under the new
        // page size.
        this.ViewState["page"] = "1";
        Bind();
    }

    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        //选中页
        Bind();
    }

    /// <summary>
    /// 全选事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header checkbox state to chkSel in every repeater item, which covers only the
        // rows of the current page.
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
        int id = 0;
        bool flag = true;
        // Each checked row is deleted by its hidden hfId. A failure clears flag but the loop goes
        // on, so the other selected rows are still deleted and one failure alert covers any number
        // of failures.
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox chk = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (chk.Checked)
            {
                id = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                bool flag1 = binfo.DeleteByGroupID(id);
                if (!flag1)
                {
                    flag = false;
                }
            }
        }
        // Both outcomes rebind so that deleted rows disappear; the alert script is written into
        // the response ahead of the page markup.
        if (flag != true)
        {
            Response.Write("<script>alert('删除失败，请重新选择！')</script>");
            Bind();
        }
        else
        {
            Response.Write("<script>alert('删除成功!')</script>");
            Bind();
        }
    }
     /// <summary>
     /// 条件搜索
     /// </summary>
     /// <param name="sender"></param>
     /// <param name="e"></param>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        Bind();
    }
     /// <summary>
     /// 修改，解绑，删除
     /// </summary>
     /// <param name="source"></param>
     /// <param name="e"></param>
    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        //修改
        if (e.CommandName == "Upd")
        {
            // Response.Redirect ends the response here, so the command checks below do not run.
            Response.Redirect("AccountEdit.aspx?id=" + e.CommandArgument);
        }
        //解绑
        if (e.CommandName == "bind")
        {
            // Passes 0 as the second argument. The list is rebound only on success; a failure just
            // shows the alert.
            bool result = binfo.GetUpdate(DataConverter.CLng(e.CommandArgument), 0);
            if (result)
            {
                Response.Write("<script>alert('取消成功!')</script>");
                Bind();
            }
            else
            {
                Response.Write("<script>alert('取消失败!')</script>");
            }
        }
        //删除
        if (e.CommandName == "Del")
        {   
            // Deletes the single row named by the command argument, through the same
            // DeleteByGroupID call as the bulk delete.
            bool result= binfo.DeleteByGroupID(DataConverter.CLng(e.CommandArgument));
            if (result)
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
    /// <summary>
    /// 改变绑定
    /// </summary>
    protected void repter_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
         // Header, footer and separator items have no hfId, so only data items are inspected.
         if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
         {
             HiddenField hfId = e.Item.FindControl("hfId") as HiddenField;
             LinkButton btnAudit = e.Item.FindControl("btnAudit") as LinkButton;
             // One record lookup per displayed row. A Lock of 0 disables btnAudit and adds a
             // tooltip; any other value leaves the button as the markup declares it.
             M_Accountinfo minfo = binfo.GetSelect(DataConverter.CLng(hfId.Value));
             if (minfo != null && minfo.id > 0)
             {
                 if (minfo.Lock == 0)
                 {
                     btnAudit.Enabled = false;
                     btnAudit.Attributes.Add("title", "未绑定");
                 }
             }
         }
    }
}
