/*
 * Lists site text adverts of type 2 in a paged grid for administrators who hold the ADManage
 * permission. RepNodeBind does all the paging: it works out the page number and the page size,
 * binds gvCard, then rebuilds the navigation links and the page drop-down. Row commands either
 * redirect to the edit page or delete a group and rebind. Changing the page size sends the user
 * back to page one.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;

public partial class manage_Shop_profile_SiteBlogManage : System.Web.UI.Page
{
    B_SiteTextAdv bsitetext = new B_SiteTextAdv(); 
    protected void Page_Load(object sender, EventArgs e)
    {
        B_Admin badmin = new B_Admin();
        // The login and permission checks run on every request, postbacks included.
        badmin.CheckMulitLogin();
        if (!badmin.ChkPermissions("ADManage"))
        {
            function.WriteErrMsg("没有权限进行此项操作");
        }
        if (!IsPostBack)
        {
            RepNodeBind();
        }
    }

    /// <summary>
    /// Returns the Sname of the shop with the given id, or an empty string when no shop with a
    /// positive id is found.
    /// </summary>
    public string GetShop(string shopid)
    {
        B_Shopsite bshopsite = new B_Shopsite();
        M_Shopsite ms = bshopsite.GetSelectById(DataConverter.CLng(shopid));
        if (ms != null && ms.id > 0)
        {
            return ms.Sname;
        }
        return "";
    }

    private void RepNodeBind() 
    {
        int j;       
        // A posted drop-down value takes priority over the CurrentPage query value. A ViewState
        // page set by txtPage_TextChanged overrides both and is removed after one use.
        if (Page.Request.Form["DropDownList1"] != null)
        {
            j = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            j = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        if (ViewState["page"] != null)
        {
            j = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }
        // Any page number at or below zero becomes page 1, including the 0 carried by the
        // first-page link.
        if (j <= 0)
        {
            j = 1;
        }

        DataTable dt = bsitetext.GetSelectByType(2);
        System.Web.UI.WebControls.PagedDataSource pds=new PagedDataSource();
        pds.AllowPaging=true;
        pds.DataSource = dt.DefaultView;

        // The form value is applied after the query value, so a posted page size wins over the one
        // in the link.
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            pds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            pds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        //判断每页显示数和总条数
        if (dt != null && pds.PageSize >= dt.Rows.Count)
        {
            // When a single page holds every row, the first page is forced; for example 8 rows at
            // 10 per page show page 1.
            pds.CurrentPageIndex = 0;
            j = 1;
        }
        else if (j > pds.PageCount)
        {
            // A page past the end is clamped; for example 25 rows at 10 per page give 3 pages, so
            // a request for page 5 shows page 3.
            j = pds.PageCount;
        }
        pds.CurrentPageIndex = j - 1;
        Allnum.Text = dt.Rows.Count.ToString();
        int pageto = pds.PageCount;
        int PreviousPage = j - 1;//上一页
        int NextPage = j + 1;//下一页
        int LastPage = pageto;//尾页
        // On the last page, the next link points at the last page itself and Downpage is disabled.
        if (pageto <= j)
        {
            NextPage = pageto;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }
        // Nextpage holds the previous-page link and is disabled on the first page.
        if (PreviousPage <= 0)
        {
            PreviousPage = 0; 
            Nextpage.Enabled = false;
        }
        else 
        {
            Nextpage.Enabled = true;
        }
        gvCard.DataSource = pds;
        gvCard.DataBind();
        // Each link carries txtPage and Currentpage, and query keys match CurrentPage without
        // regard to case, so a plain GET brings back the same page size and page.
        Toppage.Text = "<a href=?txtPage=" + pds.PageSize + "&Currentpage=0>首页</a>";
        Nextpage.Text = "<a href=?txtPage=" + pds.PageSize + "&Currentpage=" + PreviousPage.ToString() + ">上一页</a>";
        Downpage.Text = "<a href=?txtPage=" + pds.PageSize + "&Currentpage=" + NextPage.ToString() + ">下一页</a>";
        Endpage.Text = "<a href=?txtPage=" + pds.PageSize + "&Currentpage=" + LastPage.ToString() + ">尾页</a>";
        PageSize.Text = pageto.ToString();
        Nowpage.Text = j.ToString();
        txtPage.Text = pds.PageSize.ToString();  
        // The drop-down is refilled with 1 through the page count on each bind, and the current
        // page is selected.
        DropDownList1.Items.Clear();

        for (int i = 1; i <= pageto; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }
        DropDownList1.SelectedValue = Nowpage.Text;
        if (dt != null) dt.Dispose(); 
    }
    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "upd")
        {
            Response.Redirect("SiteBolgAdv.aspx?menu=upd&Id=" + e.CommandArgument);
        }
        if (e.CommandName == "del")
        {
            int id = DataConverter.CLng(e.CommandArgument);
            // Deletes by the group id taken from the command argument; on success the grid is
            // rebound so the removed rows disappear.
            bool flag= bsitetext.DeleteByGroupID(id);
            if (flag == true)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('删除成功!');</script>");
                RepNodeBind();
            
            }
            else 
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script","<script>alert('删除失败!');</script>");
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Makes the next RepNodeBind start at page 1 once the page size has changed.
        this.ViewState["page"] = "1";
       RepNodeBind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
      RepNodeBind();
    }
}
