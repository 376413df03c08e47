/*
 * Lists alliance records in a repeater with manual paging and supports single and bulk deletion.
 * Bind reads all rows, takes the page number and page size from the posted form or the query
 * string, and builds first, previous, next and last links plus a page drop-down. Those links carry
 * the page size and the filter values along. Page-size and page-drop-down changes, deletions and
 * row commands all call Bind again to refresh the view.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;

public partial class manage_Shop_profile_AllianceManage : System.Web.UI.Page
{
    B_Allianceinfo balli = new B_Allianceinfo();
    
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }
    }

    private void Bind()
    {
        // **********************总记录**********************
        DataTable dt = balli.Select_All();
        // With no rows, the "no content" element is shown and the repeater is hidden.
        if (dt != null && dt.Rows.Count > 0)
        {
            this.nocontent.Style["display"] = "none";
            this.repter.Visible = true;
        }
        else
        {
            this.nocontent.Style["display"] = "";
            this.repter.Visible = false;
        }
        // **********************分页程序数据源从数据库取得数据区*************
        int NowPageIndex;
        // A page chosen in the posted drop-down takes precedence over the CurrentPage query value.
        // Missing or invalid input becomes 0, which is then raised to page 1.
        if (Request.Form["DropDownList1"] != null)
        {
            NowPageIndex = DataConverter.CLng(Request.Form["DropDownList1"]);

        }
        else
        {
            NowPageIndex = DataConverter.CLng(Request.QueryString["CurrentPage"]);

        }
        int c = NowPageIndex;

        if (c <= 0)
        {
            c = 1;
        }

        PagedDataSource objpds = new PagedDataSource();
        objpds.DataSource = dt.DefaultView;
  
        //您每到页需要显示的记录个数 
        if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
        {
            // The query-string size is applied first, and a posted txtPage value overrides it.
            // With neither, PagedDataSource keeps its default of 10.
            objpds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
        {
            objpds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);

        }
        objpds.AllowPaging = true;
        objpds.CurrentPageIndex = c - 1; // 显示的页码 （重要的地方） 
        if (dt != null)
        {
            // When everything fits on one page, the requested page is ignored and page 1 is shown.
            if (objpds.PageSize >= dt.Rows.Count)
            {
                objpds.CurrentPageIndex = 0;
                c = 1;
            }

        }
        repter.DataSource = objpds;
        repter.DataBind();
       
        //**********页码算法开始***********  
        if (dt != null && dt.Rows.Count > 0)
        {
            this.Allnum.Text = dt.Rows.Count.ToString();
        }
        else
        {
            Allnum.Text = "0";
        }
        // Example: 25 rows, size 10, current page 3 gives PageCount 3, pre 2 and next 4. Since 3
        // <= 3, next becomes 3 and the next link is disabled.
        int pi = objpds.PageCount;

        int pre = c - 1;
        int next = c + 1;
        int ci = pi;
        if (pi <= c)
        {
            next = pi;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }

        // Nextpage holds the previous-page link. It is disabled on page 1, and its target stays 0,
        // which Bind raises to page 1.
        if (pre <= 0)
        {
            pre = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }


        this.txtPage.Text = objpds.PageSize.ToString();
        // Filter values are URL-encoded so they survive inside the generated page links.
        string qName = HttpUtility.UrlEncode(Request.QueryString["txtName"]);
        string qEndTime = HttpUtility.UrlEncode(Request.QueryString["txtEndTime"]);
        string qCreateTime = HttpUtility.UrlEncode(Request.QueryString["txtCreateTime"]);
        this.Toppage.Text = "<a href=?txtPage=" + objpds.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime + "&txtCreateTime=" + qCreateTime + "&Currentpage=0>首页</a>";
        this.Nextpage.Text = "<a href=?txtPage=" + objpds.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime + "&txtCreateTime=" + qCreateTime + "&Currentpage=" + pre.ToString() + ">上一页</a>";
        this.Downpage.Text = "<a href=?txtPage=" + objpds.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime + "&txtCreateTime=" + qCreateTime + "&Currentpage=" + next.ToString() + ">下一页</a>";
        this.Endpage.Text = "<a href=?txtPage=" + objpds.PageSize + "&txtName=" + qName + "&txtEndTime=" + qEndTime + "&txtCreateTime=" + qCreateTime + "&Currentpage=" + ci.ToString() + ">尾页</a>";
         
        this.PageSize.Text = pi.ToString();
        this.Nowpage.Text = c.ToString();
        this.DropDownList1.Items.Clear();
        for (int i = 1; i <= pi; i++)
        {
            this.DropDownList1.Items.Add(i.ToString());
        }
        // The drop-down selects the current page only if such an item exists, so an empty list
        // leaves nothing selected.
        for (int j = 0; j < DropDownList1.Items.Count; j++)
        {
            if (DropDownList1.Items[j].Value == Nowpage.Text)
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
        ViewState["page"] = "1";
        // Rebinding picks up the new size from the posted txtPage field.
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < this.repter.Items.Count; i++)
        {
            CheckBox stcbox = (CheckBox)this.repter.Items[i].FindControl("chkSel");
            if (this.CheckSelectAll.Checked)
            {
                stcbox.Checked = true;
            }
            else
            {
                stcbox.Checked = false;
            }


        }
    }
    /// <summary>
    /// Every checked row is deleted by the id stored in its hidden field. A single failure turns
    /// the message into an error, but rows already deleted stay deleted, and the list is rebound
    /// only when all deletions succeed.
    /// </summary>
    protected void BtnDelete_Click(object sender, EventArgs e)
    {
        int id = 0;
        
        bool flag = true;
        for (int i = 0; i <= (this.repter.Items.Count - 1); i++)
        {
            CheckBox cb = (CheckBox)this.repter.Items[i].FindControl("chkSel");
            if (cb.Checked == true)
            {
                id = DataConverter.CLng((this.repter.Items[i].FindControl("hfId") as HiddenField).Value);
                
                bool flag1 = this.balli.DeleteByGroupID(id);
                if (!flag1)
                {
                    flag = false;
                }
            }
        }

    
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

    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "Upd")
        {
            // The edit page receives menu=updata and the row's id from the command argument.
            Response.Redirect("AllianceEdit.aspx?menu=updata&id=" + e.CommandArgument);
        }
        if (e.CommandName == "Del")
        {
            bool flag = balli.DeleteByGroupID(DataConverter.CLng(e.CommandArgument));
            if (flag)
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
