/*
 * Manages site picture adverts for administrators who hold the ADManage permission. RepNodeBind
 * loads every advert, resolves the page number and page size, clamps the page to the valid range,
 * binds the grid and builds the paging links and page drop-down. Grid row commands redirect to the
 * edit page or delete a row and rebind. The static getzonetypename turns a numeric zone type into
 * its display label.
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
public partial class manage_Shop_profile_sitepicManage : System.Web.UI.Page
{
    B_SitePicAdv bsitepicadv = new B_SitePicAdv();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Login and the ADManage permission are checked on every request, including postbacks,
        // before any data is bound.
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

    #region 绑定图片
    private void RepNodeBind()
    {
        // **********************总记录**********************
        DataTable dt = bsitepicadv.Select_All();
        // **********************分页程序数据源**********************
        int NowPageIndex;
        // Precedence for the page number is: ViewState page first, then the posted drop-down, then
        // the CurrentPage query value.
        if (Request.Form["DropDownList1"] != null)
        {
            NowPageIndex = DataConverter.CLng(Request.Form["DropDownList1"]);

        }
        else
        {
            NowPageIndex = DataConverter.CLng(Request.QueryString["CurrentPage"]);

        }
        if (ViewState["page"] != null)
        {
            // The ViewState value is removed once read, so only the rebind that follows a
            // page-size change is forced to page 1.
            NowPageIndex = DataConverter.CLng(ViewState["page"]);
            ViewState.Remove("page");
        }
       int c = NowPageIndex;

        if (c <= 0)
        {
            c = 1;
        }

        PagedDataSource objpds = new PagedDataSource();
        objpds.AllowPaging = true;
        objpds.DataSource = dt.DefaultView;
        //您每到页需要显示的记录个数 
        if (DataConverter.CLng(Request.QueryString["txtPage"]) > 0)
        {
            objpds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (DataConverter.CLng(Request.Form["txtPage"]) > 0)
        {
            objpds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);

        }

        // PageSize is set before PageCount is read, so the clamp uses the final size. Example: 25
        // rows, size 10, requested page 5 gives PageCount 3, so page 3 is shown.
        if (dt != null)
        {
            if (objpds.PageSize >= dt.Rows.Count)
            {
                objpds.CurrentPageIndex = 0;
                c = 1;
            }
            else if (c > objpds.PageCount)
            {
                c = objpds.PageCount;
            }

        }
        // The page index is assigned only after clamping, so it always falls within the available
        // pages.
        objpds.CurrentPageIndex = c - 1; // 显示的页码 （重要的地方） 
        Allnum.Text = dt.Rows.Count.ToString();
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

        if (pre <= 0)
        {
            pre = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }

        gvCard.DataSource = objpds;
        gvCard.DataBind();
 
        this.Toppage.Text = "<a href=?txtPage=" + objpds.PageSize + "&Currentpage=0>首页</a>";
        this.Nextpage.Text = "<a href=?txtPage=" + objpds.PageSize + "&Currentpage=" + pre.ToString() + ">上一页</a>";
        this.Downpage.Text = "<a href=?txtPage=" + objpds.PageSize + "&Currentpage=" + next.ToString() + ">下一页</a>";
        this.Endpage.Text = "<a href=?txtPage=" + objpds.PageSize + "&Currentpage=" + ci.ToString() + ">尾页</a>";
        this.PageSize.Text = pi.ToString();
        this.Nowpage.Text = c.ToString();
        this.txtPage.Text = objpds.PageSize.ToString();
        DropDownList1.Items.Clear();
        for (int i = 1; i <= pi; i++)
        {
            this.DropDownList1.Items.Add(i.ToString());
        }
        // Selecting Nowpage.Text relies on the clamp above having kept the current page among the
        // listed page numbers.
        this.DropDownList1.SelectedValue = this.Nowpage.Text;
        if (dt != null)
        {
            dt.Dispose();
        }
     
    }

    #endregion
    /// <summary>
    /// Maps zone type codes 0 to 6 to their Chinese display labels. Any other value, or input
    /// DataConverter turns into an unlisted number, returns an empty string.
    /// </summary>
    public static string getzonetypename(string i)
    {
        int a = DataConverter.CLng(i);
        string ss = "";
        switch (a)
        {
            case 0:
                ss = "矩形横幅";
                break;
            case 1:
                ss = "弹出窗口";
                break;
            case 2:
                ss = "随屏移动";
                break;
            case 3:
                ss = "固定位置";
                break;
            case 4:
                ss = "漂浮移动";
                break;
            case 5:
                ss = "文字代码";
                break;
            case 6:
                ss = "对联广告";
                break;
            default:
                break;
        }

        return ss;
    }
    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "upd")
        {
            Response.Redirect("SitePicAdv.aspx?menu=upd&Id=" + e.CommandArgument);
        }
        // A deleted row is followed by a rebind, so the grid and the paging counts reflect the
        // removal.
        if (e.CommandName == "del")
        {
            int Id = DataConverter.CLng(e.CommandArgument);
            bool flag = bsitepicadv.DeleteByGroupID(Id);
            if (flag)
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('删除成功!');</script>");
                RepNodeBind();
            }
            else
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('删除失败!');</script>");
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // This marks the next RepNodeBind to show page 1 under the new page size.
        ViewState["page"] = "1";
        RepNodeBind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        RepNodeBind();
    }
}
