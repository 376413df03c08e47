/*
 * Fetches an affiliate order report for one account and date range from a remote service as XML,
 * then stores each returned order as a local rebate order. EBtnSubmit_Click turns the form into a
 * query URL: dates go through GetDate, and the password is sent as a hash. It rejects ranges
 * longer than 31 days before calling ReadXml. ReadXml maps status codes to local states, works out
 * the user's and referrers' shares, and credits balances when an order becomes confirmed (state
 * 1). It then updates a known order or inserts a new one, and reports the result in a browser
 * alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;
using System.Xml;

public partial class manage_Shop_profile_CashBackOrderSearch : System.Web.UI.Page
{
    /// <summary>
    /// Business-layer objects for rebate orders, users, groups, shops and pages, used by ReadXml to
    /// look up records and update balances.
    /// </summary>
    B_RebateOrder brebate = new B_RebateOrder();
    B_User buser = new B_User();
    B_Group bgroup = new B_Group();
    B_Allianceinfo balli = new B_Allianceinfo();
    B_Shopsite bshop = new B_Shopsite();
    B_Page bpage = new B_Page();

    protected void Page_Load(object sender, EventArgs e)
    {
           }
    /// <summary>
    /// 查询按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        string account_id = txtName.Text.Trim(); //用户名
        // The password is not sent as typed: the query's sign value is an MD5 of a fixed prefix
        // plus the trimmed password, and a remote "wrong sign" reply is shown by ReadXml as a
        // wrong-password message.
        string psw = StringHelper.MD5("linktech^" + txtpass.Text.Trim());
        string type = this.type.SelectedValue; //交易类型
        // GetDate turns both dates into digit-only strings for the syyyymmdd and eyyyymmdd query
        // values.
        string syyyymmdd = GetDate(txtAtime.Text.Trim());  //开始时间
        string eyyyymmdd = GetDate(txtEtime.Text.Trim());//结束时间
        string affiliate_id = txtaffiliate_id.Text.Trim(); //推广id
        string urlpath;
        DateTime Adate = DataConverter.CDate(txtAtime.Text.Trim());

        // Start plus 31 days must not fall before the end, so an end exactly 31 days after the
        // start passes and one 32 days after is rejected without any remote call.
        if (Adate.AddDays(31) < DataConverter.CDate(txtEtime.Text.Trim()))
        {
            this.Page.RegisterClientScriptBlock("script", "<script>alert('订单周期不能超过31天')</script>");
            return;
        }
        // Only the account id is URL-encoded; sign, dates, type and affiliate id are appended as
        // they are, and output_type=xml asks for the XML layout that ReadXml parses.
        urlpath = "http://www.linktech.cn/AC/trans_list.htm?account_id=" + HttpUtility.UrlEncode(account_id) + "&sign=" + psw
            + "&syyyymmdd=" + syyyymmdd + "&eyyyymmdd=" + eyyyymmdd + "&type=" + type + "&affiliate_id=" + affiliate_id
            + "&output_type=xml";
        ReadXml(urlpath);
    }
    /// <summary>
    /// 格式化时间
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    private string GetDate(string date)
    {
        // Takes the second long-date pattern of the current culture, so the output depends on the
        // server culture; if that pattern renders yyyy-MM-dd, the joined result is yyyyMMdd.
        string dateTime = DataConverter.CDate(date).GetDateTimeFormats('D')[1];
        string[] dates = dateTime.Split('-');
        string newdate = "";
        // Split always returns at least one piece, so text with no '-' comes back unchanged.
        if (dates != null && dates.Length > 0)
        {
            for (int i = 0; i < dates.Length; i++)
            {
                newdate += dates[i];
            }
        }
        return newdate;
    }
    /// <summary>
    /// 读取xml并写入数据库
    /// </summary>
    /// <param name="path"></param>
    private void ReadXml(string path)
    {
        // With both resolvers null and DTD processing set to ignore, the remote response is loaded
        // without resolving external resources or processing a DTD.
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.DtdProcessing = DtdProcessing.Ignore;
        settings.XmlResolver = null;
        // XmlReader.Create treats the path as a URI, so the report is downloaded here from the URL
        // built in EBtnSubmit_Click.
        using (XmlReader reader = XmlReader.Create(path, settings))
        {
            doc.Load(reader);
        }

        XmlNode root = doc.SelectSingleNode("response");
        bool IsOK = false;
        string code = root.SelectSingleNode("is_success").Attributes["result"].Value;
        if (code.Trim() == "false")
        {
            string errmsg = root.SelectSingleNode("error_desc").InnerText;
            // The remote "wrong sign" error means the hashed password did not match, so it is
            // shown as a wrong-password message; other error texts are shown as received.
            if (errmsg == "wrong sign")
            {
                errmsg = "密码错误!";
            }
            this.Page.RegisterClientScriptBlock("script", "<script>alert('" + errmsg + "')</script>");
            return;
        }
        // Holds each order's stored state before the report overwrites it, so balances are
        // credited only on a change to confirmed.
        int olderstate = 0;
        XmlNodeList nodes = root.SelectNodes("order_list/order");
        if (nodes != null && nodes.Count > 0)
        {
            foreach (XmlNode node in nodes)
            {
                M_RebateOrder rebate = new M_RebateOrder();
                XmlNode n = node.SelectSingleNode("order_code");
                rebate.OrderNo = n.InnerText;
                // The stored record replaces the fresh object, so the order number and union id
                // are set again on whatever comes back; the Id > 0 test further down then chooses
                // between update and insert.
                rebate = brebate.GetSelByOrderID(rebate.OrderNo);
                rebate.UnionId = "领克特";
                olderstate = rebate.OrderState;
                rebate.OrderNo = n.InnerText;
                // Status mapping: 100 becomes state 0, 200 or 210 becomes 1, and 300 or 310
                // becomes 2; any other code keeps the state from the stored record.
                int state = DataConverter.CLng(node.SelectSingleNode("stat_code").InnerText);
                if (state == 100)
                {
                    rebate.OrderState = 0;
                }
                if (state == 200 || state == 210)
                {
                    rebate.OrderState = 1;
                }
                if (state == 300 || state == 310)
                {
                    rebate.OrderState = 2;
                }

                // The user's share is commission times the group RebateRate: commission 10 at rate
                // 0.5 gives ProfileMoney 5. Without a valid group, ProfileMoney keeps its stored
                // value.
                rebate.Commision = DataConverter.CDouble(node.SelectSingleNode("commission").InnerText);
                rebate.UserId = node.SelectSingleNode("u_id").InnerText;
                M_UserInfo baseUser = buser.GetUserByUserID(DataConverter.CLng(rebate.UserId));
                if (baseUser != null && baseUser.GroupID > 0)
                {
                    M_Group mGroup = bgroup.GetByID(baseUser.GroupID);
                    if (mGroup != null && mGroup.GroupID > 0)
                    {
                        rebate.ProfileMoney = rebate.Commision * mGroup.RebateRate;
                    }
                }
                string shopuseId = node.SelectSingleNode("merchant_id").InnerText;
                // The remote merchant id is matched against shop names. On a match, Shopsite holds
                // the local shop id and the two referrer shares come from what is left after the
                // user's share: (10 - 5) × PageRebateRate 0.2 gives 1. Otherwise the raw merchant
                // id is kept.
                M_Shopsite shop = bshop.GetSelByName(shopuseId);
                if (shop != null && shop.id > 0)
                {
                    //网站ID
                    rebate.Shopsite = shop.id.ToString();
                    rebate.ParentRebate = (rebate.Commision - rebate.ProfileMoney) * shop.PageRebateRate;
                    rebate.ParentPRebate = (rebate.Commision - rebate.ProfileMoney) * shop.PrantPageRebate;
                }
                else
                {
                    rebate.Shopsite = shopuseId;
                }
                // GetTime keeps only the date part of the remote order time.
                rebate.OrderData = GetTime(node.SelectSingleNode("order_time").InnerText);
                rebate.MerNum = DataConverter.CLng(node.SelectSingleNode("item_count").InnerText);
                rebate.MerPrice = DataConverter.CDouble(node.SelectSingleNode("item_price").InnerText);
                rebate.OrderMoney = DataConverter.CDouble(node.SelectSingleNode("sales").InnerText);
                rebate.MerSumPrice = rebate.OrderMoney;
                if (rebate != null && rebate.Id > 0)
                {
                    // Crediting happens only when a stored order moves into state 1, so running
                    // the same query again does not credit orders already stored as confirmed.
                    if (olderstate != 1 && rebate.OrderState == 1)
                    {
                        if (baseUser != null && baseUser.UserID > 0)
                        {
                            // Balances are written as the value read earlier plus the share, not
                            // as an increment.
                            buser.UpdateRebatesBalance(baseUser.UserID, baseUser.RebatesBalance + rebate.ProfileMoney);
                            if (shop != null && shop.id > 0)
                            {
                                // Referrer shares are recomputed here from the group-based
                                // ProfileMoney, before any shop-rate override below changes it.
                                rebate.ParentRebate = (rebate.Commision - rebate.ProfileMoney) * shop.PageRebateRate;
                                rebate.ParentPRebate = (rebate.Commision - rebate.ProfileMoney) * shop.PrantPageRebate;
                                M_Group mGroup = bgroup.GetByID(baseUser.GroupID);
                                // For users in group 2 with a positive shop RebateRate,
                                // ProfileMoney is recomputed as commission × shop rate. The
                                // balance is written again from the same starting value, so the
                                // user ends with the start plus this shop-rate amount.
                                if (DataConverter.CDouble(shop.RebateRate) > 0 && mGroup != null && mGroup.GroupID == 2)
                                {
                                    rebate.ProfileMoney = DataConverter.CDouble(rebate.Commision) * DataConverter.CDouble(shop.RebateRate);
                                    buser.UpdateRebatesBalance(baseUser.UserID, baseUser.RebatesBalance + rebate.ProfileMoney);
                                }
                            }
                            //返现网站可以分佣
                            M_Page page = bpage.GetSelect(baseUser.PageId);
                            // The user's PageId leads to a page whose owner receives ParentRebate
                            // and whose ParentUserID user receives ParentPRebate, both added to
                            // their site rebate balances.
                            if (page != null && page.ID > 0)
                            {
                                M_UserInfo puser = buser.GetUserByUserID(page.UserID);
                                if (puser != null && puser.UserID > 0)
                                {
                                    //上级ID用户
                                    rebate.ParentUser = puser.UserID.ToString();
                                    buser.UpdateSiteRebatesBalance(page.UserID, puser.SiteRebateBalance + rebate.ParentRebate);
                                }
                                M_UserInfo pPUser = buser.GetUserByUserID(page.ParentUserID);
                                if (pPUser != null && pPUser.UserID > 0)
                                {
                                    //上上级ID用户
                                    rebate.ParentPUser = pPUser.UserID.ToString();
                                    buser.UpdateSiteRebatesBalance(page.ParentUserID, pPUser.SiteRebateBalance + rebate.ParentPRebate);
                                }
                            }
                        }
                        // On an update, the feedback time is stamped only when the order becomes
                        // confirmed; new orders are always stamped at insert.
                        rebate.OrderFbackData = DateTime.Now;

                    }
                    // IsOK is reassigned for every order, so the final alert reflects only the
                    // last order processed.
                    IsOK = brebate.GetUpdate(rebate);

                }
                else
                {
                    // A new order that already arrives confirmed is credited right away, with the
                    // same user, shop-rate and page-owner steps as the update path.
                    if (rebate.OrderState == 1 && baseUser != null && baseUser.UserID > 0)
                    {
                        buser.UpdateRebatesBalance(baseUser.UserID, baseUser.RebatesBalance + rebate.ProfileMoney);
                        if (shop != null && shop.id > 0)
                        {
                            rebate.ParentRebate = (rebate.Commision - rebate.ProfileMoney) * shop.PageRebateRate;
                            rebate.ParentPRebate = (rebate.Commision - rebate.ProfileMoney) * shop.PrantPageRebate;
                            M_Group mGroup = bgroup.GetByID(baseUser.GroupID);
                            if (DataConverter.CDouble(shop.RebateRate) > 0 && mGroup != null && mGroup.GroupID == 2)
                            {
                                rebate.ProfileMoney = DataConverter.CDouble(rebate.Commision) * DataConverter.CDouble(shop.RebateRate);
                                buser.UpdateRebatesBalance(baseUser.UserID, baseUser.RebatesBalance + rebate.ProfileMoney);
                            }

                        }
                        //返现网站可以分佣
                        M_Page page = bpage.GetSelect(baseUser.PageId);
                        if (page != null && page.ID > 0)
                        {
                            M_UserInfo puser = buser.GetUserByUserID(page.UserID);
                            if (puser != null && puser.UserID > 0)
                            {
                                //上级ID用户
                                rebate.ParentUser = puser.UserID.ToString();
                                buser.UpdateSiteRebatesBalance(page.UserID, puser.SiteRebateBalance + rebate.ParentRebate);
                            }
                            M_UserInfo pPUser = buser.GetUserByUserID(page.ParentUserID);
                            if (pPUser != null && pPUser.UserID > 0)
                            {
                                //上上级ID用户
                                rebate.ParentPUser = pPUser.UserID.ToString();
                                buser.UpdateSiteRebatesBalance(page.ParentUserID, pPUser.SiteRebateBalance + rebate.ParentPRebate);
                            }
                        }
                    }
                    rebate.OrderFbackData = DateTime.Now;
                    int i = brebate.GetInsert(rebate);
                    if (i > 0)
                    {
                        IsOK = true;
                    }
                    else
                    {
                        IsOK = false;
                    }
                }
            }
        }
        else
        {
            // An empty or missing order list ends the run with a no-results alert and nothing
            // stored.
            this.Page.RegisterClientScriptBlock("script", "<script>alert('您本月无业绩!')</script>");
            return;
        }
        if (IsOK)
        {
            // On success the alert is followed by a redirect to the order list page.
            this.Page.RegisterClientScriptBlock("script", "<script>alert('查询成功!');location.href='OrderManage.aspx'</script>");
        }
        else
        {
            this.Page.RegisterClientScriptBlock("script", "<script>alert('查询失败!');</script>");
        }
    }
    /// <summary>
    /// 返回时间
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private DateTime GetTime(string time)
    {
        // Only the text before the first space is used. If it has at least 8 characters, the first
        // 8 are read as yyyyMMdd and rebuilt as yyyy-MM-dd for CDate; shorter text passes an empty
        // string.
        string[] date = time.Split(' ');
        string dateTime = "";
        if (date != null && date.Length > 0)
        {
            time = date[0];
            if (time.Length > 7)
            {
                dateTime = time.Substring(0, 4) + "-" + time.Substring(4, 2) + "-" + time.Substring(6, 2);
            }
        }
        return DataConverter.CDate(dateTime);
    }
}
