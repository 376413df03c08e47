// The application class that App_Web_2ooypixx.custom.0001.cs names; the site has no Global.asax of its own.
namespace ASP
{
    public class global_asax : System.Web.HttpApplication { }
}
