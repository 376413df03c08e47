/*
 * Adds or edits a site picture advertisement and its zone display settings, then builds the
 * advertisement's script file. Page_Load checks the admin's login and permission on every request.
 * On first load it wires client-side handlers and either proposes a new script file name or fills
 * the form from a stored record. InitShowPanel and InitSetting show the panel for the zone type
 * and spread its comma-separated ZoneSetting over the controls. EBtnAdZone_Click rebuilds that
 * string with GetZoneSetting in the same field order, saves by HdnZoneId (update when positive,
 * insert otherwise) and then calls CreateSitePicJS.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

public partial class manage_Shop_profile_SitePicAdv : System.Web.UI.Page
{
    EvreTix.BLL.B_ADZoneJs bjs = new EvreTix.BLL.B_ADZoneJs();
    EvreTix.BLL.B_SitePicAdv bsitepicadv = new EvreTix.BLL.B_SitePicAdv();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The access rule, the login check and the ADManage permission check run before any form
        // work, on postbacks as well.
        EvreTix.Common.function.AccessRulo();
        EvreTix.Model.M_SitePicAdv model = new EvreTix.Model.M_SitePicAdv();
        EvreTix.BLL.B_Admin badmin = new EvreTix.BLL.B_Admin();
        badmin.CheckMulitLogin();
        if (!badmin.ChkPermissions("ADManage"))
        {
            EvreTix.Common.function.WriteErrMsg("没有权限进行此项操作");
        }
        if (!this.Page.IsPostBack)
        {
            // Client-side handlers are attached only on first load. The attributes survive
            // postbacks through view state.
            DropFixedPosition.Attributes.Add("onchange", "ChangePositonShow(this)");
            DropFloatPosition.Attributes.Add("onchange", "ChangePositonShow(this)");
            DropMovePosition.Attributes.Add("onchange", "ChangePositonShow(this)");
            DropPopPosition.Attributes.Add("onchange", "ChangePositonShow(this)");
            foreach (ListItem li in radlZonetype.Items)
            {
                li.Attributes.Add("onclick", "ShowZoenTypePanel()");
            }
            foreach (ListItem li in RBLDefaultSetting.Items)
            {
                li.Attributes.Add("onclick", "ShowZoenTypePanel()");
            }
            DropAdZoneSize.Attributes.Add("onchange", "Zone_SelectSize(this)");

            // With no Id in the query string the page is in add mode. HdnZoneId set to "0" makes
            // EBtnAdZone_Click insert a new record.
            string id = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(id))
            {
                TxtZoneJSName.Text = GetJSFileName();

                this.HdnZoneId.Value = "0";
                Label1.Text = "添加图片广告";
            }
            else
            {
                this.HdnZoneId.Value = id;
                Label1.Text = "修改图片广告";
                model = bsitepicadv.GetSelect(EvreTix.Common.DataConverter.CLng(id));
                TxtZoneName.Text = model.ZoneName;
                TxtZoneJSName.Text = model.ZoneJSName;
                TxtZoneIntro.Text = model.ZoneIntro;
                TxtZoneWidth.Text = model.ZoneWidth.ToString();
                TxtZoneHeight.Text = model.ZoneHeight.ToString();
                txturl.Text = model.Url;
                radlZonetype.SelectedValue = model.ZoneType.ToString();
                txtUrlTitle.Text = model.picTitle;
                txtpic.Text = model.AdvPic;
                txtWidth.Text = model.PWidth.ToString();
                txtHeight.Text = model.PHeight.ToString();
                rdtarget.SelectedValue = model.LinkTarget.ToString();
                txtName.Text = model.advName;
                // The boolean DefaultSetting maps to the radio values "0" and "1", the values that
                // CBool converts back on save.
                if (model.DefaultSetting == false)
                {
                    RBLDefaultSetting.SelectedValue = "0";
                }
                else
                {
                    RBLDefaultSetting.SelectedValue = "1";
                }

                InitShowPanel(model.ZoneType);
                InitSetting(model.ZoneSetting, model.ZoneType);
            }
        }
    }
    /// <summary>
    /// 得到文件的先文件名
    /// </summary>
    private string GetJSFileName()
    {
        // Builds a path from the current year, the month padded to two digits (month 3 gives 03),
        // "/ad", the value from GetMaxID and ".js".
        return DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString().PadLeft(2, '0')
            + "/ad" + bsitepicadv.GetMaxID().ToString() + ".js";
    }

    /// <summary>
    /// 初始化显示方式面板
    /// </summary>
    private void InitShowPanel(int selected)
    {
        // Zone type n reveals panel ZoneTypeSetting(n+1) by clearing its display style. The other
        // panels keep their markup style, and types outside 0 to 6 show nothing.
        switch (selected)
        {
            case 0:
                ZoneTypeSetting1.Attributes.Add("style", "display: ");
                break;
            case 1:
                ZoneTypeSetting2.Attributes.Add("style", "display: ");
                break;
            case 2:
                ZoneTypeSetting3.Attributes.Add("style", "display: ");
                break;
            case 3:
                ZoneTypeSetting4.Attributes.Add("style", "display: ");
                break;
            case 4:
                ZoneTypeSetting5.Attributes.Add("style", "display: ");
                break;
            case 5:
                ZoneTypeSetting6.Attributes.Add("style", "display: ");
                break;
            case 6:
                ZoneTypeSetting7.Attributes.Add("style", "display: ");
                break;
        }
    }
    /// <summary>
    /// 分离设置
    /// </summary>
    private string[] SplitSetting(string setting)
    {
        // Splitting on a plain comma, so the parts come out in the order GetZoneSetting joined
        // them.
        Regex regex = new Regex(",");
        return regex.Split(setting);
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitSetting(string setting, int showType)
    {

        // Padding with five commas makes sure indexes 0 to 5 exist even for a short or empty
        // setting. For example, "1,100" becomes six parts, "1", "100" and four empty strings. A
        // null setting becomes just the padding.
        string[] tempArr = SplitSetting(setting + ",,,,,");
        switch (showType)
        {
            // Each case reads fields in the order that GetZoneSetting writes them. Types 5 and 6
            // share one five-field layout, and type 0 stores no settings.
            case 1:
                DropPopType.SelectedValue = tempArr[0];
                TxtPopLeft.Text = tempArr[1];
                TxtPopTop.Text = tempArr[2];
                TxtPopCookieHour.Text = tempArr[3];
                DropPopPosition.SelectedValue = tempArr[4];
                break;
            case 2:
                TxtMoveLeft.Text = tempArr[0];
                TxtMoveTop.Text = tempArr[1];
                TxtMoveDelay.Text = tempArr[2];
                RadlMoveShowCloseAD.SelectedValue = tempArr[3];
                TxtMoveCloseFontColor.Text = tempArr[4];
                DropMovePosition.SelectedValue = tempArr[5];
                break;
            case 3:
                TxtFixedLeft.Text = tempArr[0];
                TxtFixedTop.Text = tempArr[1];
                RadlFixedShowCloseAD.SelectedValue = tempArr[2];
                TxtFixedCloseFontColor.Text = tempArr[3];
                DropFixedPosition.SelectedValue = tempArr[4];
                break;
            case 4:
                DropFloatType.SelectedValue = tempArr[0];
                TxtFloatLeft.Text = tempArr[1];
                TxtFloatTop.Text = tempArr[2];
                RadlFloatShowCloseAD.SelectedValue = tempArr[3];
                TxtFloatCloseFontColor.Text = tempArr[4];
                DropFloatPosition.SelectedValue = tempArr[5];
                break;
            case 5:
            case 6:
                TxtCoupletLeft.Text = tempArr[0];
                TxtCoupletTop.Text = tempArr[1];
                TxtCoupletDelay.Text = tempArr[2];
                RadlCoupletShowCloseAD.SelectedValue = tempArr[3];
                TxtCoupletCloseFontColor.Text = tempArr[4];
                break;
            case 0:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 得到数据
    /// </summary>
    private string GetZoneSetting(bool isDefaultSetting)
    {

        // Default mode returns fixed strings in each type's field layout. Types other than 1 to 5
        // fall through to an empty string.
        if (isDefaultSetting)
        {
            switch (radlZonetype.SelectedValue)
            {
                case "1":
                    return "1,100,100,0,1";
                case "2":
                    return "15,200,0.015,false,#FFFFFF,1";
                case "3":
                    return "100,100,false,#FFFFFF,1";
                case "4":
                    return "1,100,100,false,#FFFFFF,1";
                case "5":
                    return "15,200,0.015,false,#FFFFFF";
            }
            return "";
        }
        else
        {
            // Custom mode joins the trimmed control values with commas. The field order must match
            // InitSetting, or reloading puts values into the wrong controls.
            switch (radlZonetype.SelectedValue)
            {
                case "1":
                    return DropPopType.SelectedValue + "," + TxtPopLeft.Text.Trim() + "," +
                           TxtPopTop.Text.Trim() + "," + TxtPopCookieHour.Text.Trim() + "," +
                           DropPopPosition.SelectedValue;
                case "2":
                    return TxtMoveLeft.Text.Trim() + "," + TxtMoveTop.Text.Trim() + "," +
                           TxtMoveDelay.Text.Trim() + "," + RadlMoveShowCloseAD.SelectedValue + "," +
                           TxtMoveCloseFontColor.Text.Trim() + "," +
                           DropMovePosition.SelectedValue;
                case "3":
                    return TxtFixedLeft.Text.Trim() + "," + TxtFixedTop.Text.Trim() + "," +
                           RadlFixedShowCloseAD.SelectedValue + "," + TxtFixedCloseFontColor.Text.Trim() +
                           "," +
                           DropFixedPosition.SelectedValue;
                case "4":
                    return DropFloatType.SelectedValue + "," + TxtFloatLeft.Text.Trim() + "," +
                           TxtFloatTop.Text.Trim() + "," +
                           RadlFloatShowCloseAD.SelectedValue + "," + TxtFloatCloseFontColor.Text.Trim() + "," +
                           DropFloatPosition.SelectedValue;
                case "5":
                    return TxtCoupletLeft.Text.Trim() + "," +
                           TxtCoupletTop.Text.Trim() + "," +
                           TxtCoupletDelay.Text.Trim() + "," + RadlCoupletShowCloseAD.SelectedValue + "," +
                           TxtCoupletCloseFontColor.Text.Trim();
                case "6":
                    return TxtCoupletLeft.Text.Trim() + "," +
                           TxtCoupletTop.Text.Trim() + "," +
                           TxtCoupletDelay.Text.Trim() + "," + RadlCoupletShowCloseAD.SelectedValue + "," +
                           TxtCoupletCloseFontColor.Text.Trim();
            }
            return "";
        }
    }
    protected void EBtnAdZone_Click(object sender, EventArgs e)
    {
        EvreTix.Model.M_SitePicAdv model = new EvreTix.Model.M_SitePicAdv();

        model.ZoneHeight = EvreTix.Common.DataConverter.CLng(TxtZoneHeight.Text.Trim());
        model.ZoneIntro = TxtZoneIntro.Text.Trim();
        model.ZoneJSName = TxtZoneJSName.Text.Trim();
        model.ZoneName = TxtZoneName.Text.Trim();
        model.ZoneType = EvreTix.Common.DataConverter.CLng(radlZonetype.SelectedValue);
        model.Url = txturl.Text.Trim();
        model.tikNum = 0;
        // The same radio value sets DefaultSetting and chooses between default and custom settings
        // in GetZoneSetting.
        model.DefaultSetting =EvreTix.Common.DataConverter.CBool(RBLDefaultSetting.SelectedValue);
        model.advType = 1;
        model.ZoneWidth = EvreTix.Common.DataConverter.CLng(TxtZoneWidth.Text);
        model.addTime = DateTime.Now;
        model.ZoneSetting = GetZoneSetting(EvreTix.Common.DataConverter.CBool(RBLDefaultSetting.SelectedValue));
        // HdnZoneId is "0" in add mode and the query Id in edit mode, and it decides below between
        // update and insert.
        model.Id = EvreTix.Common.DataConverter.CLng(HdnZoneId.Value);
        model.AdvPic = txtpic.Text;
        model.advName = txtName.Text.Trim();
        model.PHeight = EvreTix.Common.DataConverter.CDouble(txtHeight.Text.Trim());
        model.PWidth = EvreTix.Common.DataConverter.CDouble(txtWidth.Text.Trim());
        model.picTitle = txtUrlTitle.Text.Trim();
        model.LinkTarget = EvreTix.Common.DataConverter.CLng(rdtarget.SelectedValue);

        // On update the alert script is registered before the script file is built, and both
        // happen only if GetUpdate succeeds.
        if (model.Id > 0)
        {
            bool success = bsitepicadv.GetUpdate(model);
            if (success)
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改成功!');location.href='sitepicManage.aspx'</script>");
                bjs.CreateSitePicJS(model);
            }
            else
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改失败!');</script>");
            }
        }
        else
        {
            // GetInsert returns the new id, and a value above zero means success. The id is put on
            // the model before CreateSitePicJS so the generated file refers to the new record.
            int picID = bsitepicadv.GetInsert(model);
            if (picID > 0)
            {
                model.Id = picID;
                bjs.CreateSitePicJS(model);
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加成功!');location.href='sitepicManage.aspx'</script>");
            }
            else
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加失败!')</script>");
            }
        }

    }
}
