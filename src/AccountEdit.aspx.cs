/*
 * Lets an admin view and edit one bank-account record whose id comes from the query string, and
 * lock it. Page_Load keeps the id in ViewState and mirrors the record's Lock value into the hidden
 * field hfval. Button1_Click sends a lock update and then sets hfval to 1. EBtnSubmit_Click
 * reloads the record, overwrites its fields from the form, and takes Lock from hfval, so a lock
 * made earlier on the same page is kept in the full save.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class manage_Shop_profile_AccountEdit : System.Web.UI.Page
{
    EvreTix.BLL.B_Accountinfo baccount = new EvreTix.BLL.B_Accountinfo();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The id is converted and stored in ViewState so both click handlers can reach it on
            // postback without reading the query string again.
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            this.ViewState["id"] = id;
            EvreTix.Model.M_Accountinfo model = baccount.GetSelect(id);
            if (model != null && model.id > 0)
            {
                txtP.Text = model.BankOfDeposit;
                txtPName.Text = model.NameOfDeposit;
                txtAccount.Text = model.Account;
                txtCardID.Text = model.CardID;
                txtTrName.Text = model.Name;
                // hfval carries the record's Lock value across postbacks, and EBtnSubmit_Click
                // writes it back into the model.
                hfval.Value = model.Lock.ToString();
                if (model.Lock == 1)
                {
                    Button1.Enabled = false;
                }
            }

        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        bool success = false;
        if (this.ViewState["id"] != null && EvreTix.Common.DataConverter.CLng(this.ViewState["id"]) > 0)
        {
            int id = EvreTix.Common.DataConverter.CLng(this.ViewState["id"]);
            // Passes 1, the same Lock value that Page_Load treats as locked when it disables
            // Button1.
            success = baccount.GetUpdate(id, 1, txtTrName.Text.Trim());
        }
        if (success)
        {
            // Setting hfval to 1 keeps a later full save from writing back the old unlocked value.
            hfval.Value = "1";
            txtTrName.Enabled = false;
            Button1.Enabled = false;
        }
    }

    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        if (this.ViewState["id"] != null)
        {
            int id = EvreTix.Common.DataConverter.CLng(this.ViewState["id"]);
            // The record is fetched again, so any column this form does not set keeps its stored
            // value.
            EvreTix.Model.M_Accountinfo model = baccount.GetSelect(id);
            if (model != null && model.id > 0)
            {
                model.Account = txtAccount.Text.Trim();
                model.BankOfDeposit = txtP.Text.Trim();
                model.CardID = txtCardID.Text.Trim();
                model.Lock = EvreTix.Common.DataConverter.CLng(hfval.Value);
                model.Name = txtTrName.Text.Trim();
                model.NameOfDeposit = txtPName.Text.Trim();
                bool success = baccount.GetUpdate(model);
                if (success)
                {
                    // The success script shows an alert and then navigates back to
                    // AccountManage.aspx.
                    Response.Write("<script>alert('修改成功!');location.href='AccountManage.aspx'</script>");
                }
                else
                {
                    Response.Write("<script>alert('修改失败!');</script>");
                }
            }
        }
    }
}
