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

public partial class manage_Shop_profile_AllianceEdit : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.HiddenField val;
    protected System.Web.UI.HtmlControls.HtmlGenericControl old;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtAccount;
    protected System.Web.UI.WebControls.TextBox txtwid;
    protected System.Web.UI.WebControls.TextBox txtPass;
    protected System.Web.UI.WebControls.TextBox txtPassword;
    protected System.Web.UI.WebControls.TextBox txtOldpass;
}
