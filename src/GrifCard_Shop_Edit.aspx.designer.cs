using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.Mail;
using System.Web.Management;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class manage_Shop_profile_GrifCard_Shop_Edit : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label lblName;
    protected System.Web.UI.WebControls.Literal LTitle;
    protected System.Web.UI.WebControls.TextBox txtCardinfo;
    protected System.Web.UI.WebControls.TextBox txtproVal;
    protected System.Web.UI.WebControls.TextBox txtPoint;
    protected System.Web.UI.WebControls.TextBox txtNum;
    protected System.Web.UI.WebControls.TextBox txtProdata;
    protected System.Web.UI.WebControls.DropDownList ddday;
    protected System.Web.UI.WebControls.DropDownList ddshop;
    protected System.Web.UI.WebControls.TextBox txt_logos;
    protected System.Web.UI.WebControls.TextBox txtRemark;
}
