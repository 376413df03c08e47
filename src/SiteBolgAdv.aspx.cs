/*
 * Admin form that adds or edits one text advertisement tied to a shop. Page_Load checks login and
 * the ADManage permission and fills the shop list. When an Id is in the query, it loads that
 * record into the fields and keeps the id in the hdid hidden field, which holds "0" for a new
 * entry. EBtnAdZone_Click builds a record from the fields and updates it when the id is above
 * zero, otherwise inserts it. Either way it alerts the result and, on success, redirects to
 * SiteBlogManage.aspx.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;

public partial class manage_Shop_profile_SiteBolgAdv : System.Web.UI.Page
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
            function.AccessRulo();
            string id = Request.QueryString["Id"];
            // The shop list must be bound before an existing record's ShopId is selected in the
            // dropdown below.
            BindShop();
            if (string.IsNullOrEmpty(id))
            {
                // A hidden id of "0" makes the save handler insert instead of update.
                hdid.Value = "0";
                Label1.Text = "添加博客推广内容";
                return;
            }
            hdid.Value = id;
            Label1.Text = "博客推广内容";
            M_SiteTextAdv info = bsitetext.GetSelect(DataConverter.CLng(id));
            if (info != null && info.Id > 0)
            {
                txtTitle.Text = info.Title;
                txturl.Text = info.Url;
                content.Value = info.Content;
                ddlShop.SelectedValue = info.ShopId.ToString();
                txtrebate.Text = info.Rebate;
            }

        }
    }
    
    private void BindShop()
    {
        B_Shopsite bshop = new B_Shopsite();
        List<M_Shopsite> msites = bshop.GetSelectAll();
        if (msites != null && msites.Count > 0)
        {
            // The dropdown is cleared and refilled only when shops come back; an empty result
            // leaves its current items.
            ddlShop.Items.Clear();
            foreach (M_Shopsite info in msites)
            {
                ListItem item = new ListItem();
                //网站编号
                item.Value = info.id.ToString();
                //网站名称
                item.Text = info.Sname;
                ddlShop.Items.Add(item);
            }
        }
    }
    /// <summary>
    /// 保存按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void EBtnAdZone_Click(object sender, EventArgs e)
    {

        M_SiteTextAdv info = new M_SiteTextAdv();
        // The hidden id carried from Page_Load decides between update and insert.
        info.Id = DataConverter.CLng(hdid.Value);
        // AddTime is set to the current time on every save, edits included.
        info.AddTime = DateTime.Now;
        info.Content = content.Value;
        info.LinkTarget = 0;
        info.Title = txtTitle.Text;
        info.Rebate = txtrebate.Text;
        info.ShopId = DataConverter.CLng(ddlShop.SelectedValue);
        info.Url = txturl.Text;
        // This form always saves entries with Type 2 and LinkTarget 0.
        info.Type = 2;
        bool IsOk;
        if (info.Id > 0)
        {
            IsOk = bsitetext.GetUpdate(info);
            if (IsOk)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(),
                  "script", "<script>alert('修改成功!');location.href='SiteBlogManage.aspx';</script>");
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(),
              "script", "<script>alert('修改失败!');</script>");
            }
        }
        else
        {

            int id = bsitetext.GetInsert(info);
            if (id > 0)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(),
                  "script", "<script>alert('添加成功!');location.href='SiteBlogManage.aspx';</script>");
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(),
              "script", "<script>alert('添加失败!');</script>");
            }
        }
    }
}
