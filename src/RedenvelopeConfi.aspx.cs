/*
 * Code-behind whose Page_Load is empty, so the page adds no server-side behavior beyond what its
 * markup declares.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;

public partial class manage_Shop_profile_RedenvelopeConfi : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
