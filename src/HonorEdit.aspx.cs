/*
 * Edits one honor record's fee and payment note and lets an admin mark it paid. Page_Load keeps
 * the query-string id in ViewState, shows the amount, fee and note, and disables the pay button
 * when State is already 1. Both buttons reload the record, copy the fee and note from the form and
 * save it; the pay button also sets State to 1. Success returns to HonorManage.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;

public partial class manage_Shop_profile_HonorEdit : System.Web.UI.Page
{
    B_User buser = new B_User();
    B_Honor bhonor = new B_Honor();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The id is stored even when it is missing or not found; the buttons then find no
            // record and write nothing.
            int id = DataConverter.CLng(Request.QueryString["id"]);
            this.ViewState["id"] = id;
            M_Honor model = bhonor.GetSelectId(id);
            if (model != null && model.Id > 0)
            {
                lblMoney.Text = model.HonorMoney.ToString();
                txtFee.Text = model.Fee.ToString();
                txtRemark.Text = model.Payinfo;
                if (model.State == 1)
                {
                    Button1.Enabled = false;
                }
            }
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        // The id is put in ViewState on every first load, so this check passes even for 0, and the
        // lookup below decides.
        if (this.ViewState["id"] != null)
        {
            int id = DataConverter.CLng(this.ViewState["id"]);
            M_Honor model = bhonor.GetSelectId(id);
            if (model != null && model.Id > 0)
            {
                // The fee and the note are taken from the form without trimming.
                model.Fee = DataConverter.CDouble(txtFee.Text);
                model.Payinfo = txtRemark.Text;
                bool flag = bhonor.GetUpdate(model);
                if (flag)
                {
                    Response.Write("<script>alert('修改成功!');location.href='HonorManage.aspx'</script>");
                    return;
                }
                Response.Write("<script>alert('修改失败!')</script>");
            }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (this.ViewState["id"] != null)
        {
            int id = DataConverter.CLng(this.ViewState["id"]);
            M_Honor model = bhonor.GetSelectId(id);
            if (model != null && model.Id > 0)
            {
                model.Fee = DataConverter.CDouble(txtFee.Text);
                model.Payinfo = txtRemark.Text;
                // State 1 is what disables Button1 the next time this page loads for the record.
                model.State = 1;
                bool flag = bhonor.GetUpdate(model);
                if (flag)
                {
                    Response.Write("<script>alert('支付成功!');location.href='HonorManage.aspx'</script>");
                    return;
                }
                Response.Write("<script>alert('支付失败!')</script>");
            }
        }
    }
}
