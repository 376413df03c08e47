/*
 * Shows one user's gift card request and lets an admin save its remark, confirming the request on
 * the first save. Page_Load stores the query-string id in ViewState and shows the card type, the
 * shop card text and the user name, all read through the linked records. On submit the request is
 * reloaded. If it is still unconfirmed, it is marked confirmed and the shop card's points or
 * rebate value is subtracted from the user. The whole record is then saved with the new remark.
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


public partial class manage_Shop_profile_GrifCard_User_Edit : System.Web.UI.Page
{
    B_GiftCard_User bgcuser = new B_GiftCard_User();
    B_User buser = new B_User();
    B_GiftCard_shop bgcshop = new B_GiftCard_shop();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Without an id nothing is stored in ViewState, and submit then does nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                int id = DataConverter.CLng(Request.QueryString["id"]);
                this.ViewState["id"] = id;
                M_GiftCard_User model = bgcuser.GetSelect(id);
                if (model != null && model.id > 0)
                {
                    // Any CardType other than 1 is shown as a rebate exchange.
                    lblCardType.Text = model.CardType == 1 ? "用积分兑换" : "用返利兑换";
                    M_GiftCard_shop models = bgcshop.GetSelect(model.ShopCardId);
                    if (models != null && models.id > 0)
                    {
                        lblCardinfo.Text = models.Cardinfo;
                    }
                    M_UserInfo modelu = buser.GetUserByUserID(model.UserId);
                    if (modelu != null && modelu.UserID > 0)
                    {
                        lblUser.Text = modelu.UserName;
                    }
                    txtRemark.Text = model.Remark;
                }
            }
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        if (this.ViewState["id"] != null && DataConverter.CLng(this.ViewState["id"].ToString()) > 0)
        {
            int id = DataConverter.CLng(this.ViewState["id"].ToString());
            // The request is reloaded from the store rather than kept from Page_Load, so its
            // current confirmState decides whether to charge.
            M_GiftCard_User model = bgcuser.GetSelect(id);
            if (model != null && model.id > 0)
            {
                model.Remark = txtRemark.Text.Trim();
                // Only an unconfirmed request is charged; a request already confirmed just gets
                // its remark saved.
                if (model.confirmState == 0)
                {
                    model.confirmState = 1;
                    model.confirmData = System.DateTime.Now;
                    // GetUpdate with state 1 and the time confirms the request. If it returns
                    // false nothing is deducted, yet the full save below still runs with
                    // confirmState 1 on the model.
                    if (bgcuser.GetUpdate(model.id, 1, model.confirmData))
                    {
                        //查询出所需要扣除的积分或余额
                        M_GiftCard_shop models = bgcshop.GetSelect(model.ShopCardId);
                        if (models != null && models.id > 0)
                        {
                            //查询出该用户的积分或 余额
                            M_UserInfo modelu = buser.GetUserByUserID(model.UserId);
                            if (modelu != null && modelu.UserID > 0)
                            {
                                // The user's points or rebate balance are written after the
                                // request is confirmed, so a failed save of the remark cannot
                                // leave it unconfirmed and charged again on the next save.
                                if (model.CardType == 1)
                                {
                                    // For example, a UserExp of 500 and a card costing 200 points
                                    // writes back 300.
                                    modelu.UserExp = modelu.UserExp - models.Points;
                                    buser.UpdateUserExp(modelu.UserExp, modelu.UserID, modelu.GroupID);

                                }
                                else
                                {
                                    // The same subtraction on the rebate balance applies for any
                                    // CardType other than 1; for example, 80.5 minus a rebateVal
                                    // of 30 gives 50.5.
                                    modelu.RebatesBalance = modelu.RebatesBalance - models.rebateVal;
                                    buser.UpdateRebatesBalance(modelu.UserID, modelu.RebatesBalance);
                                }
                            }
                        }
                    }
                }
                // This save runs whether or not a confirmation happened, writing the remark
                // together with the in-memory confirm fields.
                bool flag = bgcuser.GetUpdate(model);
                if (flag)
                {
                    Response.Write("<script>alert('修改成功!');location.href='GrifCard_User_manage.aspx'</script>");
                }
                else
                {
                    Response.Write("<script>alert('修改失败!')</script>");
                }
            }
        }
    }
}
