/*
 * Subclasses WebClient with an empty body, so it behaves exactly as WebClient does.
 */
using System.Net;

namespace ralbelio.Net
{
    public class WebClientEx : WebClient
    {
    }
}
