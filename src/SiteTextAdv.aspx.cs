/*
 * Adds or edits a site text advert through B_SiteTextAdv, after the same ADManage permission
 * check. Page_Load copies the query Id into the hidden hdid field, or "0" when there is none, and
 * fills the form for an existing record. The submit handler builds a model from the form and uses
 * hdid to choose between update and insert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;

public partial class manage_Shop_profile_SiteTextAdv : System.Web.UI.Page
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
            if (string.IsNullOrEmpty(id))
            {
                // An hdid of "0" makes the submit handler insert a new advert.
                hdid.Value = "0";
                Label1.Text = "添加文字广告";
                return;
            }
            hdid.Value = id;
            Label1.Text = "修改文字广告";
            M_SiteTextAdv stmodel = bsitetext.GetSelect(DataConverter.CLng(id));
            if (stmodel != null && stmodel.Id > 0)
            {
                txtTitle.Text = stmodel.Title;
                txturl.Text = stmodel.Url;
                // The stored LinkTarget number selects the radio item whose value matches it.
                rdtarget.SelectedValue = stmodel.LinkTarget.ToString();
            }
        }
    }
    protected void EBtnAdZone_Click(object sender, EventArgs e)
    {
        // A fresh model is built on every submit, so an update writes every field from the form.
        // Type is always 1, and AddTime is reset to now even when editing.
        M_SiteTextAdv stmodel = new M_SiteTextAdv();
        stmodel.LinkTarget = DataConverter.CLng(rdtarget.SelectedValue);
        stmodel.Type = 1;
        stmodel.Title = txtTitle.Text;
        stmodel.Url = txturl.Text;
        stmodel.AddTime = System.DateTime.Now;
        stmodel.Id = DataConverter.CLng(hdid.Value);
        // A positive id from hdid means update; zero or less means insert.
        if (stmodel.Id > 0)
        {
            bool stm = bsitetext.GetUpdate(stmodel);
            if (stm == true)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改成功!');location.href='SiteTextAdvManage.aspx'</script>");
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改失败!');</script>");
            }
        }
        else
        {
            // Any returned id above zero counts as a successful insert.
            int id = bsitetext.GetInsert(stmodel);
            if (id > 0)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加成功!');location.href='SiteTextAdvManage.aspx'</script>");
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加失败!');</script>");
            }
        }
    }
}
