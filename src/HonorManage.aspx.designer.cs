using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Shop_profile_HonorManage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.GridView gvHonor;
}
