/*
 * Edits an existing shop gift card or adds a new one on a single admin page. On the first load it
 * fills the day list (1 to 30) and the shop list. When the query string's menu is "updata", it
 * then loads the card named by the query-string id, keeps that id in ViewState and copies the
 * card's fields into the form. On submit the form is read into a new card: an id above zero in
 * ViewState sends it to an update, and anything else inserts it. Each outcome is reported with a
 * script alert, and success goes back to GrifCard_Shop_manage.aspx.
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
using System.Collections.Generic;

public partial class manage_Shop_profile_GrifCard_Shop_Edit : System.Web.UI.Page
{
    /// <summary>
    /// bgcshop reads, updates and inserts gift cards; bshopsite supplies the shops listed in
    /// ddshop.
    /// </summary>
    B_GiftCard_shop bgcshop = new B_GiftCard_shop();
    B_Shopsite bshopsite = new B_Shopsite();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The lists are filled only on the first GET; on a postback their items and selections
        // come back from view state, and rebinding them would reset what the user chose.
        if (!IsPostBack)
        {
            BindDrop();
            BindShop();
            // With no menu parameter the headings keep their markup text and the form starts
            // empty, so submit inserts.
            if (!string.IsNullOrEmpty(Request.QueryString["menu"]))
            {
                string menu = Request.QueryString["menu"];
                // Any other menu value shows the add headings and stores no id, which makes the
                // submit an insert.
                if (menu == "updata")
                {
                    lblName.Text = "修改商家礼品卡";
                     LTitle.Text = "修改商家礼品卡";
                    // The id is stored even if no card has it; a later submit with an id above
                    // zero then finds no record and writes nothing, not even an alert.
                    int id = DataConverter.CLng(Request.QueryString["id"]);
                    this.ViewState["id"] = id;
                    M_GiftCard_shop model = bgcshop.GetSelect(id);
                    if (model != null && model.id > 0)
                    {
                        txtCardinfo.Text = model.Cardinfo;
                        txtproVal.Text = model.rebateVal.ToString();
                        txtPoint.Text = model.Points.ToString();
                        txtNum.Text = model.Num.ToString();
                        txtProdata.Text = model.Period.ToString();
                        // Selecting a value that is not in the list throws, so Days must be 1 to
                        // 30; a shop no longer listed leaves the first shop selected.
                        ddday.SelectedValue = model.Days.ToString();
                        if (ddshop.Items.FindByValue(model.ShopId.ToString()) != null)
                        {
                            ddshop.SelectedValue = model.ShopId.ToString();
                        }
                        txt_logos.Text = model.PicUrl.ToString();
                        txtRemark.Text = model.remark;
                    }

                }
                else
                {
                    lblName.Text = "添加商家礼品卡";
                    LTitle.Text = "添加商家礼品卡";
                }
            }
        }
    }

    private void BindDrop()
    {
        // Clearing first keeps a second call from doubling the items; the values 1 to 30 are the
        // Days the form offers.
        ddday.Items.Clear();
        for (int i = 1; i <= 30; i++)
        {
            ListItem LtItem = new ListItem();
            LtItem.Text = i.ToString();
            LtItem.Value = i.ToString();
            ddday.Items.Add(LtItem);
        }
    }

    private void BindShop()
    {
        List<M_Shopsite> ilist = bshopsite.GetSelectAll();
        // A null or empty shop list leaves ddshop with whatever items its markup has.
        if (ilist != null && ilist.Count > 0)
        {
            ddshop.Items.Clear();
            foreach (M_Shopsite model in ilist)
            {
                ListItem LtItem = new ListItem();
                LtItem.Value = model.id.ToString();
                LtItem.Text = model.Sname;
                ddshop.Items.Add(LtItem);
            }
        }
    }

    /// <summary>
    /// Builds a complete card from the form, so an update overwrites every field.
    /// </summary>
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        M_GiftCard_shop model = new M_GiftCard_shop();
        model.Cardinfo = txtCardinfo.Text.Trim();
        // Days is read from ddday, so it is one of the values 1 to 30 bound in BindDrop.
        model.Days = DataConverter.CLng(ddday.SelectedValue);
        model.Num = DataConverter.CLng(txtNum.Text.Trim());
        model.Period = DataConverter.CDate(txtProdata.Text.Trim());
        model.Points = DataConverter.CLng(txtPoint.Text.Trim());
        model.rebateVal = DataConverter.CDouble(txtproVal.Text.Trim());
        model.remark = txtRemark.Text.Trim();
        model.ShopId = DataConverter.CLng(ddshop.SelectedValue);
        model.PicUrl = txt_logos.Text.Trim();
        // The id in ViewState decides between update and insert; it is set only when Page_Load
        // took the updata branch.
        if (this.ViewState["id"] != null && DataConverter.CLng(this.ViewState["id"].ToString()) > 0)
        {
            int id = DataConverter.CLng(this.ViewState["id"]);
            // The card must still exist; if it is gone, nothing is written and no alert is shown.
            if (bgcshop.GetSelect(id) != null && bgcshop.GetSelect(id).id > 0)
            {
                model.id = id;
                bool flag = bgcshop.GetUpdate(model);
                if (flag)
                {
                    Response.Write("<script>alert('修改成功!');location.href='GrifCard_Shop_manage.aspx'</script>");
                    return;
                }
                Response.Write("<script>alert('修改失败!');</script>");
            }
        }
        else
        {
            // Only an insert checks the expiry date, while an update keeps whatever date the form
            // holds. For example, a Period of yesterday is refused here but accepted when editing
            // an existing card.
            if (DataConverter.CDate(txtProdata.Text.Trim()) <= System.DateTime.Now)
            {
                Response.Write("<script>alert('有效期不能早于当前时间!')</script>");
                return;
            }
            // GetInsert returns a number, and only a value above zero counts as success.
            int flag = bgcshop.GetInsert(model);
            if (flag > 0)
            {
                Response.Write("<script>alert('添加成功!');location.href='GrifCard_Shop_manage.aspx'</script>");
                return;
            }
            Response.Write("<script>alert('添加失败!')</script>");
        }
    }
}
