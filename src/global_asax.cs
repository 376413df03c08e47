// The application class that the ApplicationInstance properties of three pages' designer files name; the site has no Global.asax of its own.
namespace ASP
{
    public class global_asax : System.Web.HttpApplication { }
}
