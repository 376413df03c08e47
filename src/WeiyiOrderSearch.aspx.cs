/*
 * Imports affiliate order data for a date range from a remote tracking service and turns it into
 * rebate orders with commission payouts. The button handler checks the range and builds a GET URL
 * that carries the member id and password, then ReadXml loads that URL as XML and walks each
 * datarow. Each row is matched to a stored order by order id and its commission is split among the
 * user, the owner of the user's page and that owner's parent. Balances are credited only when an
 * order becomes settled, and the order is then updated or inserted. Any failure triggers a second
 * plain-text fetch to show an error message sent by the service.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Net;
using System.IO;
using EvreTix.BLL;
using EvreTix.Common;
using System.Text;
using EvreTix.Model;
public partial class manage_Shop_profile_WeiyiOrderSearch : System.Web.UI.Page
{
    B_RebateOrder brebate = new B_RebateOrder();    
    B_Group bgroup = new B_Group();
    B_User buser = new B_User();
    B_Allianceinfo balli = new B_Allianceinfo();
    B_Shopsite bshop = new B_Shopsite();
    B_Page bpage = new B_Page();
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    //发送get请求并接收返回结果  
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        string username = txtName.Text.Trim();
        string userpassword = txtpass.Text.Trim();

        // Both dates are normalised through GetDate before they are compared and placed in the
        // URL.
        string atime = GetDate(txtAtime.Text.Trim()); //获取开始时间
        string etime = GetDate(txtEtime.Text.Trim()); //获取结束时间

        string url = "";
        DateTime aTime = DataConverter.CDate(atime);
        // Ranges over 31 days are rejected: a start on 1 January allows an end up to 1 February,
        // while 2 February fails because 1 January plus 31 days comes before it.
        if (aTime.AddDays(31) < DataConverter.CDate(etime))
        {
            this.Page.RegisterClientScriptBlock("script", "<script>alert('订单周期不能超过31天')</script>");
            return;
        }
        // Only the member id and password are URL-encoded; the dates go in exactly as GetDate
        // formatted them.
        url = "http://track.weiyi.com/dataget.aspx?memberid=" + HttpUtility.UrlEncode(username) + "&pwd=" + HttpUtility.UrlEncode(userpassword) + "&starttime=" + atime + "&endtime=" + etime + "&datatype=cps&dataformat=xml&unit=1";

        ReadXml(url);
    }

    /// <summary>
    /// 获取结果
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>

    private void ReadXml(string path)
    {
        try
        {

          
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the response
            // names.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            // The response must have a datalist root with datarow children; a missing root and an
            // empty row list both produce the no-results alert.
            XmlNode testNode = xmlDoc.SelectSingleNode("datalist");

            if (testNode != null)
            {
                XmlNodeList listNode = testNode.SelectNodes("datarow");
                if (listNode == null || listNode.Count <= 0)
                {
                    this.Page.RegisterClientScriptBlock("script", "<script>alert('本段时间您暂无业绩')</script>");


                }
                else
                {


                    // f holds the outcome of the rows written so far and decides which alert is
                    // shown at the end.
                    int oldstate = 0; //原有状态
                    bool f = false;
                    foreach (XmlNode list in listNode)
                    {
                        M_RebateOrder mrebate = new M_RebateOrder();
                        mrebate.OrderNo = list.SelectSingleNode("orderid").InnerText;
                        // The stored order, if any, replaces the fresh object; a record with a
                        // positive Id is later updated, and anything else is filled from the row
                        // and inserted.
                        mrebate = brebate.GetSelByOrderID(mrebate.OrderNo);
                        mrebate.UnionId = "唯一";
                        // oldstate keeps the stored status before the row overwrites it, so a
                        // change into settled can be detected.
                        oldstate = mrebate.OrderState;
                        //判断是否存在重新
                        mrebate.OrderNo = list.SelectSingleNode("orderid").InnerText;
                        mrebate.Commision = DataConverter.CDouble(list.SelectSingleNode("commission").InnerText);//商城佣金                    
                        mrebate.UserId = list.SelectSingleNode("uid").InnerText;
                        M_UserInfo muser = buser.GetUserByUserID(DataConverter.CLng(mrebate.UserId));
                        if (muser != null && muser.GroupID > 0)
                        {
                            M_Group mgroup = bgroup.GetByID(muser.GroupID);
                            if (mgroup != null && mgroup.GroupID > 0)
                            {
                                // The user's share is the commission times the user's group rate,
                                // e.g. 100 at rate 0.3 gives 30.
                                mrebate.ProfileMoney = mrebate.Commision * mgroup.RebateRate; //计算推手所得佣金={商城佣金} * {组件商城流量费率}
                            }
                        }
                        // Service status 0 maps to pending (0), 1 and 3 map to settled (1) and 2
                        // maps to cancelled (2); any other code leaves OrderState as loaded.
                        int state = DataConverter.CLng(list.SelectSingleNode("stat").InnerText); //状态
                        if (state == 0)//待审核
                        {
                            mrebate.OrderState = 0;
                        }
                        if (state == 1 || state == 3)//已结算
                        {
                            mrebate.OrderState = 1;
                        }
                        if (state == 2)//已取消
                        {
                            mrebate.OrderState = 2;
                        }

                        string shopsiteId = list.SelectSingleNode("merchantid").InnerText;
                        // merchantid is matched against shop names.
                        M_Shopsite mshop = bshop.GetSelByName(shopsiteId);
                        if (mshop != null && mshop.id > 0)
                        {
                            mrebate.Shopsite = mshop.id.ToString(); //用户所属类型

                            // On a match, the two upline shares are taken from what remains after
                            // the user's share, e.g. (100 - 30) × 0.1 = 7; without a match the raw
                            // merchant id is stored.
                            mrebate.ParentRebate = (mrebate.Commision - mrebate.ProfileMoney) * mshop.PageRebateRate; //直属上级佣金={商城佣金-推手所得佣金}*{设置的直属上级佣金规则}
                            mrebate.ParentPRebate = (mrebate.Commision - mrebate.ProfileMoney) * mshop.PrantPageRebate; //父级上级佣金={商城佣金-推手所得佣金}*{设置的父级上级佣金规则}
                        }
                        else
                            mrebate.Shopsite = shopsiteId;


                        mrebate.OrderData = DataConverter.CDate(list.SelectSingleNode("cdate").InnerText);
                        mrebate.MerNum = DataConverter.CLng(list.SelectSingleNode("pnum").InnerText);
                        mrebate.MerPrice = DataConverter.CDouble(list.SelectSingleNode("price").InnerText);
                        mrebate.MerSumPrice = DataConverter.CDouble(list.SelectSingleNode("sumprice").InnerText);
                        // The order amount is quantity times unit price, e.g. 2 × 49.5 = 99;
                        // sumprice is stored separately and not used here.
                        mrebate.OrderMoney = mrebate.MerNum * mrebate.MerPrice;  //订单金额
                        if (mrebate != null && mrebate.Id > 0)
                        {
                            // Balances are credited only on a change into settled, so re-importing
                            // an order that is already settled does not pay it again.
                            if (oldstate != 1 && mrebate.OrderState == 1)
                            {
                                if (muser != null && muser.UserID > 0)
                                {
                                    // The new total is built from the balance loaded before any
                                    // update in this row.
                                    buser.UpdateRebatesBalance(muser.UserID, muser.RebatesBalance + mrebate.ProfileMoney);//佣金账户更新

                                    if (mshop != null && mshop.id > 0)
                                    {
                                        mrebate.ParentRebate = (mrebate.Commision - mrebate.ProfileMoney) * mshop.PageRebateRate; //直属上级佣金={商城佣金-推手所得佣金}*{设置的直属上级佣金规则}
                                        mrebate.ParentPRebate = (mrebate.Commision - mrebate.ProfileMoney) * mshop.PrantPageRebate; //父级上级佣金={商城佣金-推手所得佣金}*{设置的父级上级佣金规则}

                                        //用户所属分组
                                        M_Group mgroup = bgroup.GetByID(muser.GroupID);
                                        // For group 2 users at a shop with a positive rate, the
                                        // share is recomputed as commission times the shop rate.
                                        // The second update starts from the same earlier-loaded
                                        // balance, so the total it sends replaces the first one.
                                        // The upline shares above were computed from the
                                        // group-rate share.
                                        if (DataConverter.CDouble(mshop.RebateRate) > 0 && mgroup != null && mgroup.GroupID == 2)
                                        {
                                            mrebate.ProfileMoney = DataConverter.CDouble(mrebate.Commision) * DataConverter.CDouble(mshop.RebateRate);
                                            buser.UpdateRebatesBalance(muser.UserID, muser.RebatesBalance + mrebate.ProfileMoney);//佣金账户更新
                                        }
                                    }

                                    //给直属上级上级分代理费
                                    M_Page mpageModel = bpage.GetSelect(muser.PageId);
                                    // The user's page decides the uplines: its owner gets
                                    // ParentRebate and the owner's parent gets ParentPRebate, each
                                    // added to their site rebate balance, and both ids are stored
                                    // on the order.
                                    if (mpageModel != null && mpageModel.ID > 0)
                                    {
                                        M_UserInfo muser2 = buser.GetUserByUserID(mpageModel.UserID);
                                        if (muser2 != null && muser2.UserID > 0)
                                        {
                                            mrebate.ParentUser = muser2.UserID.ToString();
                                            buser.UpdateSiteRebatesBalance(mpageModel.UserID, muser2.SiteRebateBalance + mrebate.ParentRebate); //点击区域代理费
                                        }
                                        M_UserInfo muser3 = buser.GetUserByUserID(mpageModel.ParentUserID);
                                        if (muser3 != null && muser3.UserID > 0)
                                        {
                                            mrebate.ParentPUser = muser3.UserID.ToString();
                                            buser.UpdateSiteRebatesBalance(mpageModel.ParentUserID, muser3.SiteRebateBalance + mrebate.ParentPRebate); //点击区域代理费
                                        }
                                    }
                                }
                                // The handling time is stamped only when this import settles the
                                // order.
                                mrebate.OrderFbackData = System.DateTime.Now;  //处理时间
                            }
                            //3、更新原来的记录
                            f = brebate.GetUpdate(mrebate);
                        }
                        else
                        {
                            // A new order that arrives already settled is credited exactly as
                            // above, since there is no earlier state to compare with.
                            if (mrebate.OrderState == 1)
                            {
                                if (muser != null && muser.UserID > 0)
                                {
                                    buser.UpdateRebatesBalance(muser.UserID, muser.RebatesBalance + mrebate.ProfileMoney);//佣金账户更新

                                    if (mshop != null && mshop.id > 0)
                                    {
                                        mrebate.ParentRebate = (mrebate.Commision - mrebate.ProfileMoney) * mshop.PageRebateRate; //直属上级佣金={商城佣金-推手所得佣金}*{设置的直属上级代理费规则}
                                        mrebate.ParentPRebate = (mrebate.Commision - mrebate.ProfileMoney) * mshop.PrantPageRebate; //父级上级佣金={商城佣金-推手所得佣金}*{设置的父级上级代理费规则}
                                        //用户所属组件
                                        M_Group mgroup = bgroup.GetByID(muser.GroupID);
                                        if (DataConverter.CDouble(mshop.RebateRate) > 0 && mgroup != null && mgroup.GroupID == 2)
                                        {
                                            mrebate.ProfileMoney = DataConverter.CDouble(mrebate.Commision) * DataConverter.CDouble(mshop.RebateRate);
                                            buser.UpdateRebatesBalance(muser.UserID, muser.RebatesBalance + mrebate.ProfileMoney);//佣金账户更新
                                        }

                                    }

                                    //给直属上级上级分代理费
                                    M_Page mpageModel = bpage.GetSelect(muser.PageId);
                                    if (mpageModel != null && mpageModel.ID > 0)
                                    {
                                        M_UserInfo muser2 = buser.GetUserByUserID(mpageModel.UserID);
                                        if (muser2 != null && muser2.UserID > 0)
                                        {
                                            mrebate.ParentUser = muser2.UserID.ToString();
                                            buser.UpdateSiteRebatesBalance(mpageModel.UserID, muser2.SiteRebateBalance + mrebate.ParentRebate); //点击区域代理费
                                        }
                                        M_UserInfo muser3 = buser.GetUserByUserID(mpageModel.ParentUserID);
                                        if (muser3 != null && muser3.UserID > 0)
                                        {
                                            mrebate.ParentPUser = muser3.UserID.ToString();
                                            buser.UpdateSiteRebatesBalance(mpageModel.ParentUserID, muser3.SiteRebateBalance + mrebate.ParentPRebate); //点击区域代理费
                                        }

                                    }

                                }
                            }
                            // New orders are always stamped, settled or not.
                            mrebate.OrderFbackData = System.DateTime.Now; //处理时间
                            //如果数据库中不存在的情况就直接插入到数据库中
                            int ret = brebate.GetInsert(mrebate);
                            // A failed insert leaves f as it was, while an update above sets f to
                            // its result either way.
                            if (ret > 0)
                            {
                                f = true;
                            }
                        }
                    }


                    if (f)
                    {
                        // On success the browser moves on to the order list.
                        this.Page.RegisterClientScriptBlock("script", "<script>alert('查询成功!');location.href='OrderManage.aspx'</script>");
                    }
                    else
                    {
                        this.Page.RegisterClientScriptBlock("script", "<script>alert('查询失败!')</script>");
                    }

                }
            }
            else
            {
                this.Page.RegisterClientScriptBlock("script", "<script>alert('本段时间您暂无业绩')</script>");
            }
        }
        catch
        {
            // Any exception ends up here, whether it comes from the download, from parsing or from
            // a row missing an expected node. The URL is then fetched again as text and shown if
            // it holds an [error]...[/error] section.
            string textxml = getHttpContent(path);
            if (textxml.IndexOf("[error]") > -1 && textxml.IndexOf("[/error]") > -1)
            {
                this.Page.RegisterClientScriptBlock("script", "<script>alert('" + textxml + "')</script>");
            }
            else
            {
                this.Page.RegisterClientScriptBlock("script", "<script>alert('查询失败!')</script>");
            }
           
        }
    }

    public HttpWebRequest getHttpRequest(string url)
    {
        // Only builds the request; nothing is sent until GetResponse is called.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "GET";
        return request;
    }

    public string getHttpContent(string url)
    {
        // Returns the whole response body decoded as GB2312, or the text "failUrl" on any error;
        // that text has no error markers, so ReadXml shows the generic failure.
        HttpWebRequest request = getHttpRequest(url);

        try
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader readers = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("gb2312")))
            {
                return readers.ReadToEnd();
            }
        }
        catch
        {
            return "failUrl";
        }
    }


    private string GetDate(string date)
    {
        // Parses the text and takes the second of the current culture's long-date ('D') formats
        // for that date.
        return DataConverter.CDate(date).GetDateTimeFormats('D')[1];
    }
}
