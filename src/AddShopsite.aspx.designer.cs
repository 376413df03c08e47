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

public partial class manage_Shop_profile_AddShopsite : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtUrl;
    protected System.Web.UI.WebControls.TextBox txtUnionNo;
    protected System.Web.UI.WebControls.DropDownList ddallianceId;
    protected System.Web.UI.WebControls.TextBox txtAUrl;
    protected System.Web.UI.WebControls.TextBox txtToPara;
    protected System.Web.UI.WebControls.TextBox txtUname;
    protected System.Web.UI.WebControls.DropDownList ddClass;
    protected System.Web.UI.WebControls.TextBox txtGroupRebate;
    protected System.Web.UI.WebControls.TextBox txtPageRebateRate;
    protected System.Web.UI.WebControls.TextBox txtPrantPageRebate;
    protected System.Web.UI.WebControls.Label lblgr;
    protected System.Web.UI.WebControls.TextBox txtClass;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
}
