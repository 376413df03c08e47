/*
 * Page with no load logic.
 */
using System;

public partial class manage_Shop_profile_SiteGuide : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
