/*
 * Shows one rebate order and lets its state and four amounts be edited. Page_Load reads the id
 * from the query string, keeps it in ViewState and fills the labels and inputs. EBtnSubmit_Click
 * reloads the order by that stored id, copies the edited values onto it and saves it, then returns
 * to OrderManage.aspx on success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;

public partial class manage_Shop_profile_ProfileUpdate : System.Web.UI.Page
{
    B_RebateOrder breb = new B_RebateOrder();
    B_Shopsite bshop = new B_Shopsite();
    B_User buser = new B_User();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            int id = DataConverter.CLng(Request.QueryString["id"]);
            // Kept in ViewState so the submit handler knows which order to update on postback.
            this.ViewState["id"] = id;
            M_RebateOrder model = breb.GetSelectByid(id);
            // A null result or an Id of zero or less leaves every field blank.
            if (model != null && model.Id > 0)
            {
                lblOrderNo.Text = model.OrderNo;
                // Shopsite is text; when it matches no store, the raw value is shown instead of a
                // name.
                M_Shopsite shop = bshop.GetSelectById(DataConverter.CLng(model.Shopsite));
                lblShop.Text = (shop != null && shop.id > 0) ? shop.Sname : model.Shopsite;
                M_UserInfo user = buser.GetUserByUserID(DataConverter.CLng(model.UserId));
                lblUser.Text = (user != null && user.UserID > 0) ? user.UserName : model.UserId;
                lblUnion.Text = model.UnionId;
                lblOrderData.Text = model.OrderData.ToString("yyyy-MM-dd HH:mm");
                // If the stored state has no matching item in ddState, setting SelectedValue
                // throws.
                ddState.SelectedValue = model.OrderState.ToString();
                txtCommision.Text = model.Commision.ToString();
                txtProfileMoney.Text = model.ProfileMoney.ToString();
                txtParentRebate.Text = model.ParentRebate.ToString();
                txtParentPRebate.Text = model.ParentPRebate.ToString();
            }
        }
    }

    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        if (this.ViewState["id"] != null)
        {
            int id = DataConverter.CLng(this.ViewState["id"]);
            // The order is reloaded rather than rebuilt from the form, so fields the form does not
            // show keep their stored values when saved.
            M_RebateOrder model = breb.GetSelectByid(id);
            if (model != null && model.Id > 0)
            {
                // Each edited value overwrites the loaded one; the amounts pass through
                // DataConverter.CDouble after trimming.
                model.OrderState = DataConverter.CLng(ddState.SelectedValue);
                model.Commision = DataConverter.CDouble(txtCommision.Text.Trim());
                model.ProfileMoney = DataConverter.CDouble(txtProfileMoney.Text.Trim());
                model.ParentRebate = DataConverter.CDouble(txtParentRebate.Text.Trim());
                model.ParentPRebate = DataConverter.CDouble(txtParentPRebate.Text.Trim());
                // On success the script alerts and goes to OrderManage.aspx; on failure it only
                // alerts, and the page stays with the edited values.
                if (breb.GetUpdate(model))
                {
                    Response.Write("<script>alert('修改成功!');location.href='OrderManage.aspx'</script>");
                }
                else
                {
                    Response.Write("<script>alert('修改失败!');</script>");
                }
            }
        }
    }
}
