/*
 * Shows red envelope records together with each user's bank account details in a paged GridView,
 * and drives their approval and payout. The first GET loads every record, AddDatatable appends the
 * account columns, and the table is kept in ViewState so that Bind, paging and commands reuse it.
 * btnClick_Click replaces that table with a filtered query. For each row, gvCard_RowDataBound
 * re-reads the record to set labels and to decide which of the approve, pay and confirm buttons
 * are enabled. GroupRows then merges cells across consecutive rows with the same user. Type-0
 * records need an approving admin before pay or confirm become available; other types have all
 * three actions disabled.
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

public partial class manage_Shop_profile_RedEnvlopManage : System.Web.UI.Page
{
    /// <summary>
    /// Business-layer objects for red envelopes, users, account info, payments and admins, created
    /// with each page instance.
    /// </summary>
    B_RedEnvelope bredenv = new B_RedEnvelope();
    B_User buser = new B_User();
    B_Accountinfo baccinfo = new B_Accountinfo();
    B_Payment pay = new B_Payment();
    B_Admin badmin = new B_Admin();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //显示红包
            DataTable dt = bredenv.Select_All();
            //存储时候
            DataTable dts = AddDatatable(dt);
            // Caching the enriched table in ViewState lets postbacks page and rebind without
            // calling Select_All and the per-row account lookups again. The table is serialized
            // into the page, so its size grows with the row count.
            this.ViewState["redenv"] = dts;
            Bind();
        }
    }

    /// <summary>
    /// 权限，批准和联动，联动GridView合并行
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCard_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Only data rows hold these controls; header and footer rows are skipped.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            HiddenField hfId = e.Row.FindControl("hfId") as HiddenField;
            Label lblRedEnv = e.Row.FindControl("lblRedEnv") as Label;
            Label lblMoney = e.Row.FindControl("lblMoney") as Label;
            Label lblPayData = e.Row.FindControl("lblPayData") as Label;
            Label lblRemark = e.Row.FindControl("lblRemark") as Label;
            Label lblUser = e.Row.FindControl("lblUser") as Label;
            LinkButton btnadmin = e.Row.FindControl("btnadmin") as LinkButton;
            LinkButton btnUpdate = e.Row.FindControl("btnUpdate") as LinkButton;
            LinkButton btnBeture = e.Row.FindControl("btnBeture") as LinkButton;
            //先查循环里面的
            M_RedEnvelope mrd = bredenv.GetSelect(DataConverter.CLng(hfId.Value));
            // The record is re-read here rather than taken from the cached ViewState table. This
            // keeps the approval and payment state on the buttons current even when the table
            // itself is stale.
            if (mrd != null && mrd.id > 0)
            {
                //如果已有审核人时  lblRemark 备注  lblPayData支付时间 
                if (mrd.type == 0)
                {
                    // Type 0 is paid out as money: the amount goes through DataConverter.CLng
                    // before the unit is appended.
                    lblRedEnv.Text = DataConverter.CLng(mrd.RedEnvelope) + "元";
                    M_AdminInfo mai = B_Admin.GetAdminByAdminId(mrd.Adminid);
                    // An approving admin exists, so approve is locked and pay and confirm open up.
                    // The pay date shows only when OrderState is non-zero; 0 shows the unpaid
                    // label.
                    if (mai != null && mai.AdminId > 0)
                    {
                        lblRemark.Text = mai.AdminName;
                        btnadmin.Enabled = false;//变灰
                        btnUpdate.Enabled = true; //可点击
                        btnBeture.Enabled = true;//可点击
                        if (mrd.OrderState == 0)
                        {
                            lblPayData.Text = "未支付";
                        }
                        else
                        {
                            lblPayData.Text = mrd.PayData.ToShortDateString();
                        }
                        // Browser confirm dialog; returning false on Cancel stops the postback.
                        btnBeture.OnClientClick = "return confirm('确认后无法修改，是否继续?')";
                    }
                    else
                    {
                        // No approver yet, so only approve is possible, guarded by the same
                        // confirm dialog.
                        lblRemark.Text = "暂无";
                        btnUpdate.Enabled = false; //不可点击
                        btnBeture.Enabled = false; //不可点击
                        btnadmin.Enabled = true;//可点击
                        btnadmin.OnClientClick = "return confirm('确认后无法修改，是否继续?')";
                    }
                }
                else
                {
                    // Other types show RedEnvelope as stored and disable all three actions, each
                    // with the same tooltip.
                    lblRedEnv.Text = mrd.RedEnvelope;
                    btnadmin.Enabled = false;
                    btnUpdate.Enabled = false;
                    btnBeture.Enabled = false;
                    btnadmin.Attributes.Add("title", "红包为礼品卡");
                    btnUpdate.Attributes.Add("title", "红包为礼品卡");
                    btnBeture.Attributes.Add("title", "红包为礼品卡");
                }
                // GroupRows compares the user name set here, so it must run only after DataBind
                // has raised this event for every row.
                M_UserInfo mu = buser.GetUserByUserID(mrd.Userid);
                if (mu != null && mu.UserID > 0)
                {
                    lblUser.Text = mu.UserName;
                }
            }
        }
    }
    /// <summary>
    /// GridView 合并cell 
    /// </summary>
    /// <param name="GridView1"></param>
    /// <param name="cellNum"></param>
    private void GroupRows(GridView GridView1, int cellNum)
    {
        //合并单元格相关
        int i = 0;
        // j counts the rows in the current run of equal user names, starting with the anchor row
        // gvr.
        int j = 1;
        // Stops before the last row, which can only be an anchor with nothing after it and so
        // needs no span.
        while (i < GridView1.Rows.Count - 1)
        {
            GridViewRow gvr = GridView1.Rows[i];
            i++;
            // Walks the rows after the anchor. A match hides cells 4 to 8 and extends the run. A
            // mismatch sets RowSpan on the anchor and breaks, leaving i on the mismatching row as
            // the next anchor. Example with users A, A, B: row 1 is hidden, row 2 breaks with j =
            // 2, so row 0 spans two rows and row 2 starts a new run.
            for (; i < GridView1.Rows.Count; i++)
            {
                GridViewRow gvrNext = GridView1.Rows[i];
                if ((gvr.FindControl("lblUser") as Label).Text == (gvrNext.FindControl("lblUser") as Label).Text)
                {
                    gvrNext.Cells[4].Visible = false;
                    gvrNext.Cells[5].Visible = false;
                    gvrNext.Cells[6].Visible = false;
                    gvrNext.Cells[7].Visible = false;
                    gvrNext.Cells[8].Visible = false;
                    j++;
                }
                else
                {
                    gvr.Cells[4].RowSpan = j;
                    gvr.Cells[5].RowSpan = j;
                    gvr.Cells[6].RowSpan = j;
                    gvr.Cells[7].RowSpan = j;
                    gvr.Cells[8].RowSpan = j;
                    j = 1;
                    break;
                }
                // A run that reaches the last row never meets a mismatch, so its span is set here;
                // for users A, A the anchor gets RowSpan 2.
                if (i == GridView1.Rows.Count - 1)
                {
                    gvr.Cells[4].RowSpan = j;
                    gvr.Cells[5].RowSpan = j;
                    gvr.Cells[6].RowSpan = j;
                    gvr.Cells[7].RowSpan = j;
                    gvr.Cells[8].RowSpan = j;
                }
            }
        }
    }

    //添加列
    private DataTable AddDatatable(DataTable dt)
    {
        //给红包表 添加 银行信息
        if (dt != null)
        {
            // DataColumnCollection.Add throws on a duplicate name, so the table must not already
            // have these five columns. The table is changed in place and returned; a null table
            // comes back as null.
            dt.Columns.Add(new DataColumn("BankOfDeposit"));
            dt.Columns.Add(new DataColumn("Account"));
            dt.Columns.Add(new DataColumn("Name"));
            dt.Columns.Add(new DataColumn("NameOfDeposit"));
            dt.Columns.Add(new DataColumn("CardID"));
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // One account lookup per row; rows whose user has no account keep these
                    // columns as DBNull.
                    int userid = DataConverter.CLng(dr["userId"]);
                    M_Accountinfo mai = baccinfo.GetSelectByuserId(userid);
                    if (mai != null && mai.id > 0)
                    {
                        dr["BankOfDeposit"] = mai.BankOfDeposit;
                        dr["Account"] = mai.Account;
                        dr["NameOfDeposit"] = mai.NameOfDeposit;
                        dr["Name"] = mai.Name;
                        dr["CardID"] = mai.CardID;
                    }
                }
            }
        }
        return dt;
    }
    /// <summary>
    /// 批准
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        //这里代码比较繁琐，直接进入支付中心支付
        if (e.CommandName == "Upd")
        {
            // Pay command: builds a payment record already marked paid from the envelope amount
            // and opens the online payment page for it in a popup.
            int id = DataConverter.CLng(e.CommandArgument);
            M_RedEnvelope mre = bredenv.GetSelect(id);
            M_Accountinfo mai = baccinfo.GetSelectByuserId(mre.Userid);
            //判断是否有设置客户端帐号(有)
            if (mai != null && mai.id > 0)
            {
                //写入支付信息
                M_Payment mp = new M_Payment();
                //获取用户信息
                mp.UserID = mre.Userid;
                mp.PayPlatID = mai.PayId; //支付平台ID
                //获取订单号
                string PayNo = "qwertyuiopasdfghjklzxcvbnm";
                // The payment number is the current second (0 to 59) as text, followed by what
                // DataSecurity.MakeRandomString returns for this string and 6. At hh:mm:07 it
                // starts with 7.
                PayNo = DateTime.Now.Second + DataSecurity.MakeRandomString(PayNo, 6);
                mp.PaymentNum = PayNo;     //支付单号
                // Both amounts are the envelope amount converted with DataConverter.CDecimal.
                mp.MoneyPay = DataConverter.CDecimal(mre.RedEnvelope); //支付应付金额
                mp.MoneyTrue = DataConverter.CDecimal(mre.RedEnvelope);//待支付金额
                mp.PayTime = DateTime.Now; //付款时间
                mp.SuccessTime = DateTime.Now; //支付成功时间
                mp.Status = 1; //支付状态{0未支付,1已支付,2退款}
                mp.PlatformInfo = "";
                mp.Remark = "支付兑现:" + PayNo + "费用";
                // Add returns the new payment id, which the popup URL passes on as PayID.
                int payid = pay.Add(mp);
                //支付界面
                this.Page.RegisterClientScriptBlock("script", "<script>window.open('/PayOnline/PayOnline.aspx?PayID=" + payid + "','newwindow','height=300,width=500,top=250,left=400');</script>");
            }
            else
            {
                // If the user has no account info, no payment record is created.
                this.Page.RegisterClientScriptBlock("script", "<script>alert('帐号信息未填写!');</script>");
            }
        }
        //把红包设为已审核(商城权限，财务权限)
        if (e.CommandName == "admin")
        {
            int id = DataConverter.CLng(e.CommandArgument);
            // Approve command: stores the logged-in admin's id on the envelope. Without a valid
            // admin login nothing is written and nothing is rebound.
            M_AdminInfo mai = badmin.GetAdminLogin();
            if (mai != null && mai.AdminId > 0)
            {
                bool result = bredenv.GetUpdataAdmin(id, mai.AdminId);   //执行写入程序
                if (result)
                {
                    Bind();
                }
            }
        }
        //作为已支付(把订单改为已支付)
        if (e.CommandName == "beture")
        {
            int id = DataConverter.CLng(e.CommandArgument);
            // Confirm command: passes the current time and 1 to GetUpdatePaySta, then rebinds on
            // success so that gvCard_RowDataBound shows the new state.
            bool result = bredenv.GetUpdatePaySta(id, DateTime.Now, 1);
            if (result)
            {
                Bind();
            }
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void Bind()
    {
        //验证
        int CurrentPage;
        //获取页数
        int page = 0;
        // The page number comes from the posted jump list if present, otherwise from the
        // CurrentPage query value; zero or invalid values become 1.
        if (Request.Form["DropDownList1"] != null)
        {
            page = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            page = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        CurrentPage = page;
        if (CurrentPage <= 0)
        {
            CurrentPage = 1;
        }
        //赋值和页数
        DataTable dt = new DataTable();
        // Reuses the cached table. Only when ViewState has none is it rebuilt from Select_All and
        // cached again.
        if (this.ViewState["redenv"] != null)
        {
            dt = (DataTable)this.ViewState["redenv"];
        }
        if (this.ViewState["redenv"] == null)
        {
            dt = bredenv.Select_All();
            //添加列
            dt = AddDatatable(dt);
            this.ViewState["redenv"] = dt;
        }
        PagedDataSource objPds1 = new PagedDataSource();//分页控件
        objPds1.DataSource = dt.DefaultView;
        objPds1.AllowPaging = true;
        // A non-empty posted txtPage overrides the query value; when neither is given,
        // PagedDataSource keeps its default of 10.
        if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
        {
            objPds1.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
        }
        if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
        {
            objPds1.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
        }
        objPds1.CurrentPageIndex = CurrentPage - 1;
        // If every row fits on one page, any requested page is shown as page 1.
        if (dt != null && objPds1.PageSize >= dt.Rows.Count)
        {
            objPds1.CurrentPageIndex = 0;
            CurrentPage = 1;
        }
        gvCard.DataSource = objPds1;      //调用分页数据
        gvCard.DataBind();
        // Must follow DataBind, because the user labels it compares are filled in by
        // gvCard_RowDataBound.
        GroupRows(gvCard, 1);       //执行合并
        //设置分页相关列，总记录数等
        Allnum.Text = dt.Rows.Count.ToString();
        int PageCount = objPds1.PageCount;
        // next feeds the Nextpage link one page back and down feeds the Downpage link one page
        // forward; each link is disabled at its end of the range.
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
        // These pager links carry only the page and the page size.
        Toppage.Text = "<a href=?Currentpage=0&txtPage=" + objPds1.PageSize + ">" + "首页" + "</a>";
        if (Nextpage.Enabled)
        {
            Nextpage.Text = "<a href=?Currentpage=" + next + "&txtPage=" + objPds1.PageSize + ">" + "上一页" + "</a>";
        }
        else
        {
            Nextpage.Text = "上一页";
        }
        if (Downpage.Enabled)
        {
            Downpage.Text = "<a href=?Currentpage=" + down + "&txtPage=" + objPds1.PageSize + ">" + "下一页" + "</a>";
        }
        else
        {
            Downpage.Text = "下一页";
        }
        Endpage.Text = "<a href=?Currentpage=" + end + "&txtPage=" + objPds1.PageSize + ">" + "尾页" + "</a>";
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
        //释放dt
        if (dt != null)
        {
            dt.Dispose();
        }
    }

    /// <summary>
    /// Rebinds so that the page size posted in txtPage takes effect.
    /// </summary>
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        this.ViewState["page"] = "1";
        Bind();
    }

    /// <summary>
    /// Bind reads the posted value of the jump list as the page number.
    /// </summary>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        //选中页
        Bind();
    }
    /// <summary>
    /// 条件显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnClick_Click(object sender, EventArgs e)
    {   //判断时间
        // Search: the user id and the start and end date text go to GetSeleByCondi as entered. The
        // result, with the account columns added, replaces the cached table before rebinding.
        int Userid = DataConverter.CLng(txtUserid.Text.Trim());
        string RedCreateDate = txtData.Text.Trim();
        string RedEndDate = txtEnddata.Text.Trim();
        //查询
        DataTable dt1 = bredenv.GetSeleByCondi(Userid, RedCreateDate, RedEndDate);
        //ViewState  赋值
        this.ViewState["redenv"] = AddDatatable(dt1);
        Bind();
    }
}
