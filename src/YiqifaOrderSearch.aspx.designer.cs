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

public partial class manage_Shop_profile_YiqifaOrderSearch : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtpass;
    protected System.Web.UI.WebControls.DropDownList type;
    protected System.Web.UI.WebControls.TextBox txtAtime;
    protected System.Web.UI.WebControls.TextBox txtEtime;
    protected System.Web.UI.WebControls.TextBox txtSh;
}
