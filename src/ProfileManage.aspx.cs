/*
 * Lists rebate orders in a paged grid, with a search form, a delete command and hand-built pager
 * links. Bind is the single rendering path: Page_Load, the delete handler, the page-size box, the
 * page dropdown and the search button all end in it. Search results are kept in
 * ViewState["orders"], so later postbacks page through the filtered list instead of reloading
 * every order. ViewState["page"] lets a caller force the page shown on the next Bind, after which
 * it is removed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;

public partial class manage_Shop_profile_ProfileManage : System.Web.UI.Page
{
    B_Shopsite bshop = new B_Shopsite();
    B_RebateOrder breb = new B_RebateOrder();
    B_User buser = new B_User();
    B_Allianceinfo ball = new B_Allianceinfo();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind(null);
            GetUnions();
        }

    }
    /// <summary>
    /// Resolves the page number, the data and the page size, binds gvCard, then fills the pager
    /// labels and the dropdown. A null or empty rebates argument means: reuse the cached search
    /// results, or load all orders when there are none.
    /// </summary>
    private void Bind(List<M_RebateOrder> rebates)
    {

        int int_NowCurrpage = 0;//得到当前页     
        int NowCurPage = 0;
        // The dropdown's posted value wins on postbacks from this form. Plain GET requests from
        // the pager links carry the page in the query string instead.
        if (Request.Form["DropDownList1"] != null)
        {
            NowCurPage = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            NowCurPage = (DataConverter.CLng(Request.QueryString["CurrentPage"]));
        }         //判断是否等于空     
        // A one-shot override set by txtPage_TextChanged. Removing it keeps later postbacks from
        // being pinned to the same page.
        if (ViewState["page"] != null)
        {
            NowCurPage = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }
        int_NowCurrpage = NowCurPage;
        // A missing or unparsable page value comes out as 0, and the first-page link sends 0, so
        // both are clamped to page 1.
        if (int_NowCurrpage <= 0)
        {
            int_NowCurrpage = 1;
        }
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

        PagedDataSource objpds = new PagedDataSource();//创建对象
        objpds.DataSource = rebates;
        objpds.AllowPaging = true;
        // Page size comes from the query string of the pager links, and a posted txtPage value
        // overrides it. Zero or negative values keep the PagedDataSource default of 10.
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            objpds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objpds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        objpds.CurrentPageIndex = int_NowCurrpage - 1;
        // When everything fits on one page, the view is forced to page 1; a page beyond the last
        // is pulled back. Example: 25 orders at size 10 give 3 pages, so a request for page 5
        // shows index 2 and reports page 3.
        if (rebates != null && objpds.PageSize >= rebates.Count)
        {
            objpds.CurrentPageIndex = 0;
            int_NowCurrpage = 1;
        }
        else if (int_NowCurrpage > objpds.PageCount)
        {
            objpds.CurrentPageIndex = objpds.PageCount - 1;
            int_NowCurrpage = objpds.PageCount;
        }
        gvCard.DataSource = objpds;         //绑定数据源     
        gvCard.DataBind();//绑定数据         //获取总数     
        Allnum.Text = rebates.Count.ToString();//获取页数         
        int maxPage;
        int int_UpCurrpage;
        int int_Nextpage;
        int int_LastPage;
        int i;
        maxPage = objpds.PageCount;//总页数  
        int int_AllPage = objpds.PageCount;//总页数     
        int_UpCurrpage = int_NowCurrpage - 1;         //上一页     
        int_Nextpage = int_NowCurrpage + 1;         //下一页     
        int_LastPage = int_AllPage;
        // On the last page the next link is disabled and its target is held at the last page.
        if (maxPage <= int_NowCurrpage)
        {
            int_Nextpage = maxPage;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }

        // Nextpage carries the previous-page link, and it is disabled on page 1.
        if (int_UpCurrpage <= 0)
        {
            int_UpCurrpage = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }
        // Every link repeats the current page size, so the size survives navigation through the
        // query string.
        Toppage.Text = "<a href=" + "?Currentpage=0&" + "txtPage=" + objpds.PageSize+">首页</a>";
        if (this.Nextpage.Enabled == true)
        {
            Nextpage.Text = "<a href=" + "?Currentpage=" + int_UpCurrpage.ToString() + "&" + "txtPage=" + objpds.PageSize+ ">上一页</a>";
        }
        else
        {
            Nextpage.Text = "上一页";
        }
        if (this.Downpage.Enabled == true)
        {
            Downpage.Text = "<a href=" + "?Currentpage=" + int_Nextpage.ToString() + "&" + "txtPage=" + objpds.PageSize+ ">下一页</a>";
        }
        else
        {
            Downpage.Text = "下一页";
        }
        Endpage.Text = "<a href=" + "?Currentpage=" + int_LastPage.ToString() + "&" + "txtPage=" + objpds.PageSize+ ">尾页</a>";
        Nowpage.Text = int_NowCurrpage.ToString();
        PageSize.Text = maxPage.ToString();
        txtPage.Text = objpds.PageSize.ToString();
        //分页条开始   下拉列表     
        DropDownList1.Items.Clear();
        // Rebuilds the dropdown with one entry per page, then selects the entry matching the page
        // actually shown after clamping.
        for (i = 1; i <= maxPage; i += 1)      //根据总页数绑定下拉列表数据     
        {
            DropDownList1.Items.Add(i.ToString());
        }
        for (int j = 0; j < DropDownList1.Items.Count; j++)
        {
            if (DropDownList1.Items[j].Value == Nowpage.Text)//指定当前页在DropDownList1中为选中状态       
            {
                DropDownList1.SelectedValue = this.Nowpage.Text;
                return;
            }
        }
 
    }
    /// <summary>
    /// Maps an alliance id to its name, and gives an empty string when the id does not resolve to a
    /// record.
    /// </summary>
    public string GetUnion(string unionID)
    {
        M_Allianceinfo alli = ball.GetSelect(DataConverter.CLng(unionID));
        if (alli != null && alli.id > 0)
        {
            return alli.alanceName;
        }
        return "";
    }
    /// <summary>
    /// Fills the alliance filter with a placeholder of value "0", followed by one item per alliance
    /// row. Button1_Click resets the selection back to that placeholder.
    /// </summary>
    private void GetUnions()
    {
        ddalli.Items.Clear();
        ddalli.Items.Add(new ListItem("--请选择--", "0"));
        DataTable dt = ball.Select_All();
        if (dt != null && dt.Rows.Count > 0)
        {
            ListItem list;
            foreach (DataRow dr in dt.Rows)
            {
                list = new ListItem();
                list.Text = dr["alanceName"].ToString();
                list.Value = dr["id"].ToString();
                ddalli.Items.Add(list);
            }
        }
    
    }
    /// <summary>
    /// Unlike GetUnion, this falls back to returning the raw id text when no shop is found.
    /// </summary>
    public string GetShopsite(string shopid)
    {
        M_Shopsite sp=bshop.GetSelectById(DataConverter.CLng(shopid));
        if (sp != null && sp.id > 0)
        {
            return sp.Sname;
        }
        else
        {
            return shopid;
        }
    }
    /// <summary>
    /// The command argument is the order id for both commands.
    /// </summary>
    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Upd")
        {
            Response.Redirect("ProfileUpdate.aspx?menu=update&id=" + e.CommandArgument);
        }
        if (e.CommandName == "Del")
        {
           bool b= breb.GetDelete(DataConverter.CLng(e.CommandArgument));
           if (b)
           {
               // The deleted order is also removed from the cached search results; otherwise the
               // following Bind would still show it from ViewState.
               if (ViewState["orders"] != null) ((List<M_RebateOrder>)ViewState["orders"]).RemoveAll(m => m.Id == DataConverter.CLng(e.CommandArgument));
               Response.Write("<script>alert('删除成功!')</script>");
               Bind(null);
               
           }
           else
           {

               Response.Write("<script>alert('删除失败!')</script>");
           }
        }
    }
    /// <summary>
    /// A new page size resets the view to page 1 through the ViewState override.
    /// </summary>
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
     
            ViewState["page"] = "1";
            Bind(null);
        
    }
    /// <summary>
    /// Bind reads the newly selected page straight from the posted form value.
    /// </summary>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
       
        
            Bind(null);
        
    }
    /// <summary>
    /// Each data row is looked up again by the id in its hidden field, to show the owning user's
    /// name and the audit state.
    /// </summary>
    protected void gvCard_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            HiddenField hfid = e.Row.FindControl("hfId") as HiddenField;
            Label audit = e.Row.FindControl("lblAudit") as Label;
            Label lbluser = e.Row.FindControl("lblUser") as Label;
            M_RebateOrder m_rebate = breb.GetSelectByid(DataConverter.CLng(hfid.Value));
            if (m_rebate != null && m_rebate.Id > 0)
            {
                M_UserInfo userinfo = buser.GetUserByUserID(DataConverter.CLng(m_rebate.UserId));
                if (userinfo != null && userinfo.UserID > 0)
                {
                    lbluser.Text = userinfo.UserName;
                }
                else
                {
                    lbluser.Text = "未知用户"; 
                }
                // States 0, 1 and 2 map to unaudited, valid and invalid. Any other value leaves
                // the label as declared in markup.
                if (m_rebate.OrderState == 0)
                {
                    audit.Text = "未审核";
                }
                if (m_rebate.OrderState == 1)
                {
                    audit.Text = "有效订单";
                }
                if (m_rebate.OrderState == 2)
                {
                    audit.Text = "无效订单";
                }
            }
        }
    }
    protected void btnName_Click(object sender, EventArgs e)
    {
        string orderno = this.txtOrderno.Text.Trim();
        string time = this.txtorderdata.Text.Trim();
        string time2 = this.txtapplydata.Text.Trim();
        string user = this.txtUserId.Text.Trim();
        // userid becomes -2 when the user box is blank, and stays -1 when a name was typed but
        // matches no user, so the two cases reach the query as different values.
        int userid = -1;
        if (!string.IsNullOrEmpty( user))
        {
            M_UserInfo info_user = buser.GetUserByName(user);
            if (info_user != null && info_user.UserID > 0)
            {
                userid = info_user.UserID;
            }
    
        }
        else
        {
            userid = -2;
        }       
        // The selected item's text, not its value, is passed, so with no alliance chosen the
        // placeholder text is sent.
        string union = this.ddalli.SelectedItem.Text;
        List<M_RebateOrder> rebates = breb.GetSelectByCondi(userid, orderno, time, this.txtorderdata2.Text.Trim(), time2, this.txtappdata.Text.Trim(), union);
        // An empty result stays empty on later binds, because the cached empty list is reused.
        // Only a null result falls back to all orders.
        ViewState["orders"] = rebates;
        Bind(rebates);
    }
    /// <summary>
    /// Clears only the filter inputs. The cached results in ViewState and the grid stay as they are
    /// until the next search.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        this.txtorderdata.Text = "";
        this.txtapplydata.Text = "";
        this.txtorderdata2.Text = "";
        this.txtappdata.Text = "";
        this.txtOrderno.Text = "";
        this.txtUserId.Text = "";
        this.ddalli.SelectedValue = "0";
    }
}
