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

public partial class manage_Shop_profile_RedEnvlopManage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.GridView gvCard;
    protected System.Web.UI.WebControls.Label Allnum;
    protected System.Web.UI.WebControls.Label Downpage;
    protected System.Web.UI.WebControls.Label Nextpage;
    protected System.Web.UI.WebControls.Label Toppage;
    protected System.Web.UI.WebControls.Label Endpage;
    protected System.Web.UI.WebControls.Label Nowpage;
    protected System.Web.UI.WebControls.Label PageSize;
    protected System.Web.UI.WebControls.TextBox txtPage;
    protected System.Web.UI.WebControls.DropDownList DropDownList1;
    protected System.Web.UI.WebControls.TextBox txtUserid;
    protected System.Web.UI.WebControls.TextBox txtData;
    protected System.Web.UI.WebControls.TextBox txtEnddata;
}
