/*
 * Provides an admin form that either adds a new shop site or edits an existing one, depending on
 * the menu query value. On first load it fills the class and alliance lists and, when updating,
 * loads the record and keeps its id in ViewState. The submit handler uses that id to choose
 * between update and insert. Both paths copy the form into the model, take the shop's short name
 * from its URL, save it, and then write two URL rewrite rules keyed by the shop id. A separate
 * button shows an inline box for adding a new shop class.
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
using System.Collections.Generic;

public partial class manage_Shop_profile_AddShopsite : System.Web.UI.Page
{
    B_Shopsite bshop = new B_Shopsite();
    B_ShopsiteClass bshclass = new B_ShopsiteClass();

    B_Allianceinfo balli = new B_Allianceinfo();
    B_URLRewriter brewrite = new B_URLRewriter();
    B_Group bgroup = new B_Group();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding and loading run only on the first request, so postbacks keep the values the user
        // typed and the list selections.
        if (!IsPostBack)
        {
            // Both lists are filled before the update branch below sets their selection, so the
            // stored class and alliance ids already exist as items.
            BindClass();
            BindDDAlliance();

            if (!string.IsNullOrEmpty(Request.QueryString["menu"]) && Request.QueryString["menu"] == "add")
            {
                Label1.Text = "添加商城";
                Label2.Text = "添加商城";
            }
            if (!string.IsNullOrEmpty(Request.QueryString["menu"]) && Request.QueryString["menu"] == "update")
            {
                Label1.Text = "修改商城";
                Label2.Text = "修改商城";
                // The id kept in ViewState makes EBtnSubmit_Click take the update path. With
                // menu=add it stays unset, so the same button inserts instead.
                int id = DataConverter.CLng(Request.QueryString["id"]);
                this.ViewState["id"] = id;
                M_Shopsite model = bshop.GetSelectById(id);
                // If the id is unknown or zero, the form stays empty but ViewState still holds the
                // id, so a later submit finds no record and does nothing.
                if (model != null && model.id > 0)
                {
                    this.txtName.Text = model.Sname;
                    this.txtUrl.Text = model.url;
                    this.txtUnionNo.Text = model.UnionNo;
                    // Setting Text on the drop-down selects the item whose value equals the stored
                    // alliance id.
                    this.ddallianceId.Text = model.aid.ToString();
                    this.txtAUrl.Text = model.aurl;
                    this.txtToPara.Text = model.ToParaname;
                    this.txtUname.Text = model.lablename;
                    this.ddClass.SelectedValue = model.cid.ToString();
                    this.txtGroupRebate.Text = model.RebateRate;
                    this.txtPageRebateRate.Text = model.PageRebateRate.ToString();
                    this.txtPrantPageRebate.Text = model.PrantPageRebate.ToString();
                }
            }
            // The label shows the name of group id 2, or fixed fallback text when that group
            // cannot be loaded.
            M_Group model1 = bgroup.GetByID(2);
            if (model1 != null && model1.GroupID > 0)
            {
                this.lblgr.Text = model1.GroupName;
            }
            else
            {
                this.lblgr.Text = "黄钻会员";
            }
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        if (this.ViewState["id"] != null)
        {
            // The record is reloaded rather than rebuilt, so any field this form does not edit
            // keeps its stored value.
            M_Shopsite model = bshop.GetSelectById(DataConverter.CLng(this.ViewState["id"].ToString()));
            if (model != null && model.id > 0)
            {
                model.Sname = txtName.Text;
                model.url = txtUrl.Text;
                model.UnionNo = txtUnionNo.Text.Trim();
                model.aid = DataConverter.CLng(ddallianceId.SelectedValue);
                model.aurl = txtAUrl.Text.Trim();
                model.ToParaname = txtToPara.Text.Trim();
                model.cid = DataConverter.CLng(ddClass.SelectedValue);
                model.lablename = txtUname.Text.Trim();
                model.RebateRate = txtGroupRebate.Text;
                model.PageRebateRate = DataConverter.CDouble(txtPageRebateRate.Text);
                model.PrantPageRebate = DataConverter.CDouble(txtPrantPageRebate.Text);

                //在商城URL中取商城的唯一标识
                string rr = txtUrl.Text.Trim();
                int a = rr.IndexOf(':');
                int b = rr.LastIndexOf('.');
                // The clamps keep Substring inside the string. A URL whose last dot comes before
                // "://" gives length 0, and a start past the end is pulled back to the string's
                // length.
                int length = Math.Max(b - a - 3, 0);
                string aStr = rr.Substring(Math.Min(a + 3, rr.Length), length);
                string[] arr = aStr.Split('.');
                if (arr != null && arr.Length > 1)
                {
                    model.name = arr[1];
                }
                else
                {
                    Response.Write("<script>alert('请输入完整Url!');</script>");
                    return;
                }


                // Rewrite rules are written only after the shop row has saved successfully.
                bool flag = bshop.GetUpdate(model);
                if (flag)
                {


                    AddUrlReWrite(model, "redir");//redir页
                    AddUrlReWrite(model, "go");//go页
                    Response.Write("<script>alert('修改成功!');location.href='ShopsiteManage.aspx';</script>");
                }
                else
                {
                    Response.Write("<script>alert('修改失败!');</script>");
                }
            }
        }
        else
        {
            // The name-uniqueness check applies only when inserting; renaming during an update is
            // not checked against other shops.
            M_Shopsite model = bshop.GetSelByName(txtName.Text.Trim());
            if (model != null && model.id > 0)
            {
                Response.Write("<script>alert('该商城已经存在,请重新添加!');</script>");
                return;
            }
            model.Sname = txtName.Text;
            model.url = txtUrl.Text;
            model.UnionNo = txtUnionNo.Text.Trim();
            model.aid = DataConverter.CLng(ddallianceId.SelectedValue);
            model.aurl = txtAUrl.Text.Trim();
            model.ToParaname = txtToPara.Text.Trim();
            model.lablename = txtUname.Text.Trim();
            model.cid = DataConverter.CLng(ddClass.SelectedValue);
            //在商城URL中取商城的唯一标识
            string rr = txtUrl.Text.Trim();
            int a = rr.IndexOf(':');
            int b = rr.LastIndexOf('.');
            int length = Math.Max(b - a - 3, 0);
            string aStr = rr.Substring(Math.Min(a + 3, rr.Length), length);
            string[] arr = aStr.Split('.');
            if (arr != null && arr.Length > 1)
            {
                model.name = arr[1];
            }
            else
            {
                Response.Write("<script>alert('请输入完整Url!');</script>");
                return;
            }

            model.RebateRate = txtGroupRebate.Text;
            model.PageRebateRate = DataConverter.CDouble(txtPageRebateRate.Text);
            model.PrantPageRebate = DataConverter.CDouble(txtPrantPageRebate.Text);
            // The value returned by GetInsert is used as the new id and copied onto the model
            // before AddUrlReWrite runs, because that method builds its key names from site.id. A
            // value of zero or less counts as failure.
            int i = bshop.GetInsert(model);
            model.id = i;
            if (i > 0)
            {
                AddUrlReWrite(model, "redir");//redir页
                AddUrlReWrite(model, "go");//go页
                Response.Write("<script>alert('添加成功!');location.href='ShopsiteManage.aspx';</script>");
            }
            else
            {
                Response.Write("<script>alert('添加失败!');</script>");
            }
        }
    }

    //添加Rewrite
    private void AddUrlReWrite(M_Shopsite site, string name)
    {
        // Builds one rewrite rule for the given page name. "redir" gets the redir pattern; any
        // other name gets the go pattern. Both send to the same promotion record page.
        M_URLRewriter model = new M_URLRewriter();
        if (name == "redir")
        {
            // The three captured groups, two numeric and one free text, map in order to sid, uid
            // and th.
            model.LookFor = "~/redir\\.aspx\\?(\\d+)\\?(\\d+)\\?(.*)";
            model.KeyName = "Shopsite-PromotUnionredir" + site.id;
            //添加了商城参数，则为推广联盟的URL
            if (!string.IsNullOrEmpty(site.ToParaname))
            {
                // When a parameter name is set, the third captured segment is passed on as th;
                // otherwise th is left empty.
                model.Sendto = "~/User/PromotUnion/PromoRecord.aspx?sid=$1&uid=$2&th=$3";
            }
            else
            {
                model.Sendto = "~/User/PromotUnion/PromoRecord.aspx?sid=$1&uid=$2&th=";
            }
        }
        else
        {
            // In the go pattern the numeric groups are first and last. The middle free-text group
            // is dropped, and uid comes from the third group.
            model.LookFor = "~/go\\.aspx\\?(\\d+)\\?(.*)\\?(\\d+)";
            model.Sendto = "~/User/PromotUnion/PromoRecord.aspx?sid=$1&uid=$3&th=";
            model.KeyName = "Shopsite-PromotUniongo" + site.id;
        }
        model.Addtime = System.DateTime.Now;
        model.NodeID = 0;
        model.UrlGo = 0;
        // Rules are saved per shop, under the key name plus the shop id (the keys ShopsiteManage deletes).
        brewrite.InsertUpdate(model);
    }

    /// <summary>
    /// The class list is cleared even when no classes come back, so an empty result leaves the
    /// drop-down empty.
    /// </summary>
    private void BindClass()
    {
        List<M_ShopsiteClass> list = bshclass.GetSelectAll();
        ddClass.Items.Clear();
        if (list != null && list.Count > 0)
        {
            foreach (M_ShopsiteClass model in list)
            {
                ListItem item = new ListItem();
                item.Text = model.Name;
                item.Value = model.Id.ToString();
                ddClass.Items.Add(item);
            }
        }
    }

    private void BindDDAlliance()
    {
        // The alliance list is cleared only when rows exist, so an empty result keeps whatever
        // items were already there.
        DataTable dt = balli.Select_All();
        if (dt != null && dt.Rows.Count > 0)
        {
            this.ddallianceId.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                ListItem item = new ListItem();
                item.Value = dr["id"].ToString();
                item.Text = dr["alanceName"].ToString();
                ddallianceId.Items.Add(item);
            }
        }
        if (dt != null)
        {
            dt.Dispose();
        }
    }
    protected void btnClass_Click(object sender, EventArgs e)
    {
        // The button toggles. The first click only reveals the name box; the next click, with the
        // box visible, tries to create the class.
        if (txtClass.Visible)
        {
            if (string.IsNullOrEmpty(txtClass.Text.Trim()))
            {
                // Alerts are registered against UpdatePanel1 so they also run after a partial-page
                // postback.
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "UpdatePanel1", "alert('请输入分类名称!');", true);
                return;
            }
            M_ShopsiteClass model = new M_ShopsiteClass(0, txtClass.Text.Trim(),0);
            int flag = bshclass.GetInsert(model);
            if (flag > 0)
            {
                BindClass();
                // The value returned by GetInsert is used as the new class's item value. The list
                // is rebound first so that item exists to select.
                ddClass.SelectedValue = flag.ToString();
                txtClass.Visible = false;
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "UpdatePanel1", "alert('添加失败!');", true);
            }
        }
        else
        {
            txtClass.Visible = true;
        }
    }
}
