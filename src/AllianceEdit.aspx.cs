/*
 * Adds or edits an alliance record through B_Allianceinfo, with the mode chosen on first load from
 * the menu query value. Page_Load writes the mode into the hidden val field ("0" for add, "1" for
 * update). For updates it also stores the record id in ViewState so the submit postback can reload
 * that record. EBtnSubmit_Click runs Check first, then either inserts after confirming the name is
 * unused and the two password boxes agree, or reloads the stored record and saves the edited
 * fields. Each outcome is shown through a registered alert script, and success redirects to
 * AllianceManage.aspx.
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

public partial class manage_Shop_profile_AllianceEdit : System.Web.UI.Page
{
    /// <summary>
    /// Shared by the first load and the submit postback, so both read and write through the same
    /// business object.
    /// </summary>
    B_Allianceinfo balli = new B_Allianceinfo();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so postbacks keep the values the user typed instead of
        // reloading them.
        if (!IsPostBack)
        {
            string action = Request.QueryString["menu"];
            // Any other menu value matches neither branch, so the labels, val and old keep
            // whatever the markup gives them.
            if (!string.IsNullOrEmpty(action) && action == "add")
            {
                this.Label1.Text = "添加联盟";
                this.Label2.Text = "添加联盟";
                // val carries the mode across the postback; the submit handler treats "0" as
                // insert and otherwise takes the update path.
                this.val.Value = "0";
                // old is hidden when adding and shown when updating, the mode in which txtOldpass
                // is read.
                this.old.Visible = false;
            }
            if (!string.IsNullOrEmpty(action) && action == "updata")
            {
                this.Label1.Text = "修改联盟";
                this.Label2.Text = "修改联盟";
                this.val.Value = "1";
                // For example "?menu=updata&id=12" yields 12, which ViewState keeps so the submit
                // handler reloads the same record.
                int id = DataConverter.CLng(Request.QueryString["id"]);
                this.ViewState["id"] = id;
                M_Allianceinfo ai = balli.GetSelect(id);
                // A missing record or one with id 0 leaves the boxes empty, but the page still
                // stays in update mode.
                if (ai != null && ai.id > 0)
                {
                    this.txtName.Text = ai.alanceName;
                    this.txtAccount.Text = ai.uid;
                    this.txtwid.Text = ai.wid;
                }
                this.old.Visible = true;
            }
        }
    }
    /// <summary>
    /// Checks the three required boxes in order and stops at the first empty one, so only one alert
    /// is shown. Every alert uses the "script" key, and a second block registered under that key in
    /// the same request is ignored.
    /// </summary>
    private bool Check()
    {
        if (txtName.Text.Trim() == "")
        {
            Page.RegisterClientScriptBlock("script", "<script>alert('请输入联盟主!')</script>");
            return false;
        }
        if (txtAccount.Text.Trim() == "")
        {
            Page.RegisterClientScriptBlock("script", "<script>alert('请输入帐号!')</script>");
            return false;
        }
        if (txtwid.Text.Trim() == "")
        {
            Page.RegisterClientScriptBlock("script", "<script>alert('请输入网站编号!')</script>");
            return false;
        }
        return true;
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        if (Check())
        {
            if (this.val.Value == "0")
            {
                // A match with a positive id means the trimmed name is already taken, and the
                // insert is refused.
                M_Allianceinfo ai = balli.GetSelByname(txtName.Text.Trim());
                if (ai != null && ai.id > 0)
                {
                    Page.RegisterClientScriptBlock("script", "<script>alert('该联盟主已存在!')</script>");
                    return;
                }
                // Both password boxes must be non-empty and equal after trimming; for example "abc
                // " and "abc" count as a match.
                if (this.txtPass.Text.Trim() == "" || this.txtPass.Text.Trim() != this.txtPassword.Text.Trim())
                {
                    Page.RegisterClientScriptBlock("script", "<script>alert('请正确输入密码!')</script>");
                    return;
                }
                ai.alanceName = this.txtName.Text.Trim();
                ai.pass = this.txtPass.Text.Trim();
                ai.uid = this.txtAccount.Text.Trim();
                ai.wid = this.txtwid.Text.Trim();
                // Any count above zero counts as a successful insert.
                int count = balli.GetInsert(ai);
                if (count > 0)
                {
                    Page.RegisterClientScriptBlock("script", "<script>alert('添加成功!');location.href='AllianceManage.aspx'</script>");
                    return;
                }
                else
                {
                    Page.RegisterClientScriptBlock("script", "<script>alert('添加失败!');</script>");
                    return;
                }
            }
            // The update path relies on the id saved in ViewState during the first load; without
            // it nothing is saved and no alert appears.
            if (this.ViewState["id"] != null)
            {
                int id = DataConverter.CLng(ViewState["id"]);
                M_Allianceinfo ai = balli.GetSelect(id);
                ai.alanceName = this.txtName.Text.Trim();
                ai.wid = this.txtwid.Text.Trim();
                ai.uid = this.txtAccount.Text.Trim();
                // The password changes only when the old-password box is filled in. Leaving it
                // blank saves the name, site number and account but keeps the stored password.
                if (this.txtOldpass.Text.Trim() != "")
                {
                    // The new pair is validated before the old password is compared with the
                    // stored pass, so a mismatched pair is reported first.
                    if (this.txtPass.Text.Trim() == "" || this.txtPassword.Text.Trim() != this.txtPass.Text.Trim())
                    {
                        Page.RegisterClientScriptBlock("script", "<script>alert('请正确输入密码!')</script>");
                        return;
                    }
                    else if (ai.pass != this.txtOldpass.Text.Trim())
                    {
                        Page.RegisterClientScriptBlock("script", "<script>alert('原密码不正确，请重新输入!')</script>");
                        return;
                    }
                    else
                    {
                        ai.pass = this.txtPass.Text.Trim();
                    }
                }
                bool bl = balli.GetUpdate(ai);
                if (bl)
                {
                    Page.RegisterClientScriptBlock("script", "<script>alert('修改成功!');location.href='AllianceManage.aspx'</script>");
                    return;
                }
                else
                {
                    Page.RegisterClientScriptBlock("script", "<script>alert('修改失败!');</script>");
                    return;
                }
            }
        }
    }
}
