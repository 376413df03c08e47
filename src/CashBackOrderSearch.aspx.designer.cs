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

public partial class manage_Shop_profile_CashBackOrderSearch : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Literal LTitle;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtpass;
    protected System.Web.UI.WebControls.TextBox txtaffiliate_id;
    protected System.Web.UI.WebControls.DropDownList type;
    protected System.Web.UI.WebControls.TextBox txtAtime;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected System.Web.UI.WebControls.TextBox txtEtime;
    protected System.Web.UI.WebControls.Image Image2;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected System.Web.UI.WebControls.Button EBtnSubmit;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
