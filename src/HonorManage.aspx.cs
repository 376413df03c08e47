/*
 * Lists every honor record in a grid on first load and turns user IDs into names for display.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Model;

public partial class manage_Shop_profile_HonorManage : System.Web.UI.Page
{
    B_Honor bhonor = new B_Honor();
    B_User buser = new B_User();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            gvHonor.DataSource = bhonor.GetSelectAll();
            gvHonor.DataBind();
        }
    }

    /// <summary>
    /// Converts the text ID with DataConverter.CLng and returns that member's name, or the ID text
    /// unchanged when no member with a positive UserID comes back.
    /// </summary>
    public string GetUserName(string userid)
    {
        M_UserInfo user = buser.GetUserByUserID(DataConverter.CLng(userid));
        if (user != null && user.UserID > 0)
        {
            return user.UserName;
        }
        return userid;
    }
}
