using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class manage_Shop_profile_ProfileUpdate : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label lblOrderNo;
    protected System.Web.UI.WebControls.Label lblShop;
    protected System.Web.UI.WebControls.Label lblUser;
    protected System.Web.UI.WebControls.Label lblUnion;
    protected System.Web.UI.WebControls.Label lblOrderData;
    protected System.Web.UI.WebControls.DropDownList ddState;
    protected System.Web.UI.WebControls.TextBox txtCommision;
    protected System.Web.UI.WebControls.TextBox txtProfileMoney;
    protected System.Web.UI.WebControls.TextBox txtParentRebate;
    protected System.Web.UI.WebControls.TextBox txtParentPRebate;
}
