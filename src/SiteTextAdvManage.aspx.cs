/*
 * Admin list of text advertisements of type 1, paged by hand in the gvCard grid. RepNodeBind picks
 * the page number from the posted dropdown, then the query string, and a ViewState override wins
 * over both. It takes the page size from txtPage in the query or form, clamps the page, and builds
 * first, previous, next and last links plus a page dropdown. Row commands either redirect to the
 * edit page or delete a record and rebind the list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.BLL;
using System.Data;

public partial class manage_Shop_profile_SiteTextAdvManage : System.Web.UI.Page
{
    B_SiteTextAdv bsitetext = new B_SiteTextAdv();
    protected void Page_Load(object sender, EventArgs e)
    {
        B_Admin badmin = new B_Admin();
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

    private void RepNodeBind()
    {

        int pageIndex;
        // A posted page dropdown wins over the CurrentPage query value; query keys match
        // regardless of case, so the links' Currentpage key is read here.
        if (Request.Form["DropDownList1"] != null)
        {
            pageIndex = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            pageIndex = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        // A page number stored in ViewState by txtPage_TextChanged overrides both sources and is
        // removed so that it applies only once.
        if (ViewState["page"] != null)
        {
            pageIndex = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }
        //分页
        if (pageIndex <= 0)
        {
            pageIndex = 1;
        }

        DataTable dt = bsitetext.GetSelectByType(1);
        PagedDataSource objpd = new PagedDataSource();
        objpd.AllowPaging = true;
        objpd.DataSource = dt.DefaultView;
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            // A posted page size overrides the query one; without either, PagedDataSource keeps
            // its default of 10.
            objpd.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objpd.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        //防止出错
        if (dt != null && objpd.PageSize >= dt.Rows.Count)
        {
            objpd.CurrentPageIndex = 0;
            pageIndex = 1;
        }
        else if (pageIndex > objpd.PageCount)
        {
            pageIndex = objpd.PageCount;
        }
        objpd.CurrentPageIndex = pageIndex - 1;
        Allnum.Text = dt.Rows.Count.ToString();//记录总数

        int PageCounts = objpd.PageCount;//获得总页数
        //当前页
        int Currentpage = objpd.CurrentPageIndex;

        //其他
        int Next = pageIndex - 1;
        int Down = pageIndex + 1;
        int end = PageCounts;

        // On the last page, Down stays at the last page and its link is disabled.
        if (PageCounts <= pageIndex)
        {
            Down = PageCounts;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;//否则可以
        }
        if (Next <= 0)
        {
            Next = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }

        gvCard.DataSource = objpd;
        gvCard.DataBind();

        // Each link repeats the page size so the chosen size is kept while moving between pages.
        Toppage.Text = "<a href=?txtPage=" + objpd.PageSize + "&Currentpage=0>首页</a>";
        Nextpage.Text = "<a href=?txtPage=" + objpd.PageSize + "&Currentpage=" + Next.ToString() + ">上一页</a>";
        Downpage.Text = "<a href=?txtPage=" + objpd.PageSize + "&Currentpage=" + Down.ToString() + ">下一页</a>";
        Endpage.Text = "<a href=?txtPage=" + objpd.PageSize + "&Currentpage=" + end.ToString() + ">尾页</a>";
        PageSize.Text = PageCounts.ToString();
        Nowpage.Text = pageIndex.ToString();
        txtPage.Text = objpd.PageSize.ToString();
        DropDownList1.Items.Clear();
        // The dropdown is rebuilt with one entry per page and set to the current page number.
        for (var i = 1; i <= PageCounts; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }
        DropDownList1.SelectedValue = Nowpage.Text;
        if (dt != null)
        {
            dt.Dispose();
        }
    }

    /// <summary>
    /// 行操作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "upd")
        {
            // Edit goes to SiteTextAdv.aspx with the row's id in the query string.
            Response.Redirect("SiteTextAdv.aspx?menu=upd&Id=" + e.CommandArgument + "");
        }
        if (e.CommandName == "del")
        {
            int id = DataConverter.CLng(e.CommandArgument);
            // The row's command argument is the record id; the list is rebound only after a
            // successful delete.
            bool flag = bsitetext.DeleteByGroupID(id);
            if (flag)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(),
                    "script", "<script>alert('删除成功!');</script>");
                RepNodeBind();
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(),
                      "script", "<script>alert('删除失败!');</script>");

            }
        }
    }

    /// <summary>
    /// 文本改变事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // A page-size change always restarts at page 1 through the ViewState override read in
        // RepNodeBind.
        ViewState["page"] = "1";
        RepNodeBind();
    }

    /// <summary>
    /// 选择改变事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The posted dropdown value is read in RepNodeBind as the new page number.
        RepNodeBind();

    }
}
