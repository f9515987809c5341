// The application class that ASP.NET generates from Global.asax; the pages name its type only.
namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
    }
}
