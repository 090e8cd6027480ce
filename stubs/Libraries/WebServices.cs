// Stand-in for the maker's Interact.WebServices library: the web proxy helper and the type of the
// online web-service client, whose members this program never calls.
using System.Net;

namespace Interact.WebServices
{
    public static class Helpers
    {
        public static IWebProxy SetupWebProxy()
        {
            return WebRequest.DefaultWebProxy;
        }
    }
}

namespace Interact.WebServices.APOWS
{
    public class ActionPointOnlineWebService
    {
    }
}
