public partial class manage_Shop_profile_SiteTextAdvManage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.GridView gvCard;
    protected System.Web.UI.WebControls.Label Allnum;
    protected System.Web.UI.WebControls.Label Toppage;
    protected System.Web.UI.WebControls.Label Nextpage;
    protected System.Web.UI.WebControls.Label Downpage;
    protected System.Web.UI.WebControls.Label Endpage;
    protected System.Web.UI.WebControls.Label Nowpage;
    protected System.Web.UI.WebControls.Label PageSize;
    protected System.Web.UI.WebControls.Label pagess;
    protected System.Web.UI.WebControls.TextBox txtPage;
    protected System.Web.UI.WebControls.DropDownList DropDownList1;
    protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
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
