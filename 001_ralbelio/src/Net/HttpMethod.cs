/*
 * Enumerates the two HTTP request verbs, GET and POST, as distinct values.
 */
namespace ralbelio.Net
{
    public enum HttpMethod
    {
        GET,
        POST
    }
}
