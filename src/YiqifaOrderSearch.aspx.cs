/*
 * Imports order records for a date range from a remote order-query service and turns each one into
 * a stored rebate order, crediting commissions along the way. EBtnSubmit_Click checks the range
 * and builds the request URL. ReadContent fetches it through getHttpContent and getHttpRequest,
 * splits the reply into records and fields, and merges each record into the order already stored
 * under the same order number, or inserts a new one. When an order becomes valid, the member's
 * share of the commission is added to their balance. The remainder is split between the owner of
 * the member's page and that owner's parent.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;

public partial class manage_Shop_profile_YiqifaOrderSearch : System.Web.UI.Page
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
    /// <summary>
    /// Rejects ranges longer than seven days before any request is sent.
    /// </summary>
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        string username = this.txtName.Text.Trim();
        string privateKey=this.txtpass.Text.Trim();
        string status = this.type.SelectedValue;
        string sT = GetDate(this.txtAtime.Text.Trim());
        string edT = GetDate(this.txtEtime.Text.Trim());
        string sid=this.txtSh.Text.Trim();
        DateTime d1=DataConverter.CDate(this.txtAtime.Text.Trim());
        // Example: a start on the 1st gives the 1st plus 7 days, the 8th, which is earlier than an
        // end on the 9th, so that query is refused. An end on the 8th passes.
        if (d1.AddDays(7) < DataConverter.CDate(this.txtEtime.Text.Trim()))
        {
            this.ClientScript.RegisterClientScriptBlock(GetType(), "script", "<script>alert('一次查询不能超过7天!')</script>");
         
            return;
        
        }
        // Only the username and the private key are URL-encoded. The shop id and the two formatted
        // dates are appended as they are.
        string path = "http://o.yiqifa.com/servlet/queryCpsMultiRow?sid=" +sid+ "&username=" + HttpUtility.UrlEncode(username) + "&privatekey=" + HttpUtility.UrlEncode(privateKey) + "&ed=" + edT + "&st=" + sT + "&action_id=&order_no=&wid=&status=";
        ReadContent(path);
     
     
        string content =getHttpContent("http://demo.example/manage/Shop/profile/test.htm");//演示地址
        
    }
    /// <summary>
    /// Returns the second pattern that the long-date specifier 'D' produces under the current
    /// culture, so the text sent depends on the server's culture.
    /// </summary>
    String GetDate(string date)
    {
        return DataConverter.CDate(date).GetDateTimeFormats( 'D')[1];
    }
    /// <summary>
    /// Records in the reply are separated by commas and fields within a record by the pipe
    /// character. A record needs at least 13 fields to be used.
    /// </summary>
    private void ReadContent(string path)
    {
        string content = getHttpContent(path);
        // getHttpContent turns any request failure into this sentinel text.
        if (content.Trim() == "failUrl")
        {

            this.ClientScript.RegisterClientScriptBlock(GetType(), "script", "<script>alert('查询失败!')</script>");
            return;
        }
        string[] contents =content.Split(',');
        int orderstate = 0;
        // A reply without a comma is treated as having no orders for the period.
        if (contents != null && contents.Length > 1)
        {
            // b is overwritten by every saved record, so the final alert reflects only the last
            // one saved.
            bool b = false;
            for (int i = 0; i < contents.Length; i++)
            {
                string[] msg = contents[i].Split(new char[] { '|', '|' });//定义不去掉空字符 
        

                if (msg != null && msg.Length > 12)
                {
                    M_RebateOrder model = new M_RebateOrder();
                 
                    model.OrderNo = msg[5];
                    // The model is replaced by the stored order with this number. Its Id decides
                    // between update and insert below, and its current state is kept in orderstate
                    // before the remote status overwrites it, so transitions can be detected.
                    model = brebate.GetSelByOrderID(model.OrderNo);
                    model.UnionId="亿起发" ;
                    orderstate = model.OrderState ;
                    model.OrderNo = msg[5];
                    // Amounts arrive in hundredths: a commission field of 1250 becomes 12.5.
                    model.Commision =DataConverter.CDouble(msg[12])/100;                   
                    model.UserId =msg[10];
                    M_UserInfo info_user = buser.GetUserByUserID(DataConverter.CLng(model.UserId));
                    if (info_user != null && info_user.GroupID > 0)
                    {
                        M_Group info_group = bgroup.GetByID(info_user.GroupID);
                        if (info_group != null && info_group.GroupID > 0)
                        {
                            // The member's share is the commission times the group's RebateRate,
                            // for example 12.5 × 0.6 = 7.5. If the user or the group is missing,
                            // the stored ProfileMoney is kept.
                            model.ProfileMoney = model.Commision * info_group.RebateRate;
                        }
                    }

                     // Remote status 0 maps to 0, status 1 or 3 maps to valid (1), and status 2
                     // maps to invalid. Any other value keeps the stored state.
                     int orderstated = DataConverter.CLng(msg[11]);
                     if (orderstated == 0)
                     {
                         model.OrderState = 0;
                     }
                     if (orderstated == 1 || orderstated == 3)
                     {
                         model.OrderState = 1;
                     }
                     if (orderstated == 2)
                     {
                         model.OrderState = 2;
                     }
                    // Example: a quantity of 2 and a price field of 1999 give a unit price of
                    // 19.99 and an order amount of 39.98.
                    model.MerNum = DataConverter.CLng(msg[8]);
                    model.MerPrice =DataConverter.CDouble(msg[9])/100;
                    model.OrderMoney = model.MerNum * model.MerPrice;
                    model.MerSumPrice = model.OrderMoney;                                
                    model.OrderData = DataConverter.CDate(msg[4]);                  
                    string shopname = msg[3];
                    // The shop is matched by the name in field 3.
                    M_Shopsite info_shopsite = bshop.GetSelByName(shopname);//得到所挂靠商城
                    if (info_shopsite != null && info_shopsite.id > 0)
                    {
                        model.Shopsite = info_shopsite.id.ToString();//商城ID 
                        // Parent rebates come from what is left after the member's share. With a
                        // commission of 12.5, a share of 7.5 and a PageRebateRate of 0.1,
                        // ParentRebate is 0.5.
                        model.ParentRebate = (model.Commision - model.ProfileMoney) * info_shopsite.PageRebateRate;// 得到销售员返点
                        model.ParentPRebate = (model.Commision - model.ProfileMoney) * info_shopsite.PrantPageRebate;//得到上一销售员返点
                    }
                    else
                    {
                        // Without a matching shop, the raw name is stored and the parent rebates
                        // keep their stored values.
                        model.Shopsite =shopname;//新增加商城返佣才能得到
                    }
                    
                  
                  
                    // Existing orders are updated, and anything without a stored Id is inserted.
                    if (model != null && model.Id > 0)                    
                    {
                        // Balances change only when an existing order moves into the valid state
                        // from another state, so importing an already valid order again credits
                        // nothing.
                        if (orderstate != 1)
                        {
                            if (model.OrderState == 1)
                            {
                                //更改前状态为无效，更改后有效，更新余额
                                if (info_user != null && info_user.UserID > 0)
                                {
                                    buser.UpdateRebatesBalance(info_user.UserID, info_user.RebatesBalance + model.ProfileMoney);//更新会员表
                                    if (info_shopsite != null && info_shopsite.id > 0)//判断是否有商城号否则不进行订单返点
                                    {
                                        model.ParentRebate = (model.Commision - model.ProfileMoney) * info_shopsite.PageRebateRate;//得到当前销售员返点
                                        model.ParentPRebate = (model.Commision - model.ProfileMoney) * info_shopsite.PrantPageRebate;//得到上一销售员返点
                                        M_Group info_group = bgroup.GetByID(info_user.GroupID);
                                        // For members of group 2 on a shop with a positive
                                        // RebateRate, the share is recomputed as the commission
                                        // times the shop's rate. The balance is then written again
                                        // from the balance read before the first update, while
                                        // ParentRebate keeps the value computed from the earlier
                                        // share.
                                        if (DataConverter.CDouble(info_shopsite.RebateRate) > 0 && info_group != null && info_group.GroupID==2)
                                        {
                                            model.ProfileMoney =DataConverter.CDouble( model.Commision) * DataConverter.CDouble(info_shopsite.RebateRate);//平台抽成
                                            buser.UpdateRebatesBalance(info_user.UserID, info_user.RebatesBalance + model.ProfileMoney);//更新会员表
                                        }                                       
                                    }

                                    // The page linked to the member decides who gets the parent
                                    // rebates. Its owner receives ParentRebate and its
                                    // ParentUserID receives ParentPRebate, both added to the site
                                    // rebate balance.
                                    M_Page info_page = bpage.GetSelect(info_user.PageId);
                                    if (info_page != null && info_page.ID > 0)
                                    {
                                        M_UserInfo info_user1 = buser.GetUserByUserID(info_page.UserID);
                                        if (info_user1 != null && info_user1.UserID > 0)
                                        {
                                            model.ParentUser = info_user1.UserID.ToString();
                                            buser.UpdateSiteRebatesBalance(info_page.UserID, info_user1.SiteRebateBalance + model.ParentRebate);
                                        }
                                        M_UserInfo info_userp = buser.GetUserByUserID(info_page.ParentUserID);
                                        if (info_userp != null && info_userp.UserID > 0)
                                        {
                                            model.ParentPUser = info_userp.UserID.ToString();
                                            buser.UpdateSiteRebatesBalance(info_page.ParentUserID, info_userp.SiteRebateBalance + model.ParentPRebate);
                                        }
                                    }
                                }
                                // In the update path, the feedback date is set only on that
                                // transition.
                                model.OrderFbackData = System.DateTime.Now;
                            }
                        }
                        b = brebate.GetUpdate(model);
                    }
                    else
                    {
                        // New orders credit balances at once if they arrive already valid, using
                        // the same steps as the update path.
                        if (model.OrderState == 1)
                        {
                            //更新 销售员余额的金额
                            if (info_user != null && info_user.UserID > 0)
                            {
                                buser.UpdateRebatesBalance(info_user.UserID, info_user.RebatesBalance + model.ProfileMoney);
                                if (info_shopsite != null && info_shopsite.id > 0)//判断是否有商城号否则不进行订单返点
                                {
                                    model.ParentRebate = (model.Commision - model.ProfileMoney) * info_shopsite.PageRebateRate;//得到当前销售员返点
                                    model.ParentPRebate = (model.Commision - model.ProfileMoney) * info_shopsite.PrantPageRebate;//得到上一销售员返点
                                    M_Group info_group = bgroup.GetByID(info_user.GroupID);
                                    if (DataConverter.CDouble(info_shopsite.RebateRate)>0 && info_group!=null && info_group.GroupID==2)
                                    {
                                        model.ProfileMoney=DataConverter.CDouble( model.Commision) * DataConverter.CDouble(info_shopsite.RebateRate);//平台抽成
                                        buser.UpdateRebatesBalance(info_user.UserID, info_user.RebatesBalance + model.ProfileMoney);
                                    }
                                    
                                }

                                M_Page info_page = bpage.GetSelect(info_user.PageId);//销售员页面               
                                if (info_page != null && info_page.ID > 0)
                                {
                                    //更新 子销售员余额
                                    M_UserInfo info_user1 = buser.GetUserByUserID(info_page.UserID);
                                    if (info_user1 != null && info_user1.UserID > 0)
                                    {
                                        model.ParentUser = info_user1.UserID.ToString();//子销售员ID
                                        buser.UpdateSiteRebatesBalance(info_page.UserID, info_user1.SiteRebateBalance + model.ParentRebate);
                                    }
                                    M_UserInfo info_userp = buser.GetUserByUserID(info_page.ParentUserID);
                                    if (info_userp != null && info_userp.UserID > 0)
                                    {
                                        model.ParentPUser = info_userp.UserID.ToString();//上一级 销售员id
                                        //更新 上一级销售员余额
                                        buser.UpdateSiteRebatesBalance(info_page.ParentUserID, info_userp.SiteRebateBalance + model.ParentPRebate);
                                    }
                                }
                              

                            }
                        }
                        // Inserted orders always get a feedback date.
                        model.OrderFbackData = System.DateTime.Now; 
                        b = brebate.GetInsert(model) > 0;
                    }
                }
            }
            if (b)
            {
                // On success, the alert sends the browser on to OrderManage.aspx.
                this.ClientScript.RegisterClientScriptBlock(GetType(), "script", "<script>alert('查询成功!');location.href='OrderManage.aspx'</script>");
             
            }
            else
            {
                this.ClientScript.RegisterClientScriptBlock(GetType(), "script", "<script>alert('查询失败!')</script>");
              
            }
        }
        else
        {
            this.ClientScript.RegisterClientScriptBlock(GetType(), "script", "<script>alert('本段时间您无业绩!')</script>");
           
        }
    }

    /// <summary>
    /// Builds a plain GET request; no timeout or headers are set here.
    /// </summary>
    public HttpWebRequest getHttpRequest(string url)//得到Http请求方法
    {
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
        req.Method = "GET";
        return req;

    }

    /// <summary>
    /// Reads the whole response decoded as GB2312 and returns it. Any exception yields "failUrl",
    /// which ReadContent checks for.
    /// </summary>
    public string getHttpContent(string url)
    {
        HttpWebRequest req = getHttpRequest(url);
        try
        {
            using (WebResponse response = req.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("gb2312")))
            {
                return sr.ReadToEnd();
            }
        }
        catch
        {
            return "failUrl";

        }
    }
}
