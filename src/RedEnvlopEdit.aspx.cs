/*
 * Edits one red envelope record: its text, deducted fee and remark. Page_Load stores the
 * query-string id in ViewState, shows the amount from the linked honor record found by RebateId,
 * and fills the form. Submit reloads the record, overwrites those three fields and saves it,
 * returning to RedEnvlopManage.aspx on success.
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

public partial class manage_Shop_profile_RedEnvlopEdit : System.Web.UI.Page
{
    B_Honor bhonor = new B_Honor();
    B_RedEnvelope bredEnv = new B_RedEnvelope();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Without an id nothing is stored in ViewState, and submit then does nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                int id = DataConverter.CLng(Request.QueryString["id"]);
                this.ViewState["id"] = id;
                M_RedEnvelope model = bredEnv.GetSelect(id);
                if (model != null && model.id > 0)
                {
                    // The amount label is filled only when the linked honor record exists;
                    // otherwise it keeps its markup text.
                    M_Honor modelh = bhonor.GetSelectId(model.RebateId);
                    if (modelh != null && modelh.Id > 0)
                    {
                        lblMoney.Text = modelh.HonorMoney.ToString();
                    }
                    txtRedEnv.Text = model.RedEnvelope;
                    txtFee.Text = model.DeducFee.ToString();
                    txtRemark.Text = model.Remark;
                }
            }
        }
    }
    /// <summary>
    /// Saving keeps type and OrderState as they were; paying is marked on the list page.
    /// </summary>
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        if (this.ViewState["id"] != null && DataConverter.CLng(this.ViewState["id"].ToString()) > 0)
        {
            // The record is reloaded so that fields not on the form keep their stored values when
            // it is saved.
            M_RedEnvelope model = bredEnv.GetSelect(DataConverter.CLng(this.ViewState["id"]));
            if (model != null && model.id > 0)
            {
                // The form values are used as typed, without trimming.
                model.DeducFee =DataConverter.CDouble(txtFee.Text);
                model.RedEnvelope = txtRedEnv.Text;
                model.Remark = txtRemark.Text;
                bool flag = bredEnv.GetUpdate(model);
                if (flag)
                {
                    Response.Write("<script>alert('修改成功!');location.href='RedEnvlopManage.aspx'</script>");
                    return;
                }
                Response.Write("<script>alert('修改失败!')</script>");
            }
        }
    }
}
