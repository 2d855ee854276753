/*
 * Adds two HttpWebRequest helpers: one sets a header by name, sending Host to its own property,
 * and one returns the response body stream.
 */
using System.IO;
using System.Net;

namespace PrinoZa
{
    public static class HttpWebRequestExtensions
    {
        public static void SetHeader(this HttpWebRequest request, string name, string value)
        {
            // Host is a restricted header, so setting it through Headers throws; it must go
            // through the Host property.
            if (name == "Host")
            {
                request.Host = value;
            }
            else
            {
                request.Headers[name] = value;
            }
        }

        public static Stream GetResponseStream(this HttpWebRequest request)
        {
            return request.GetResponse().GetResponseStream();
        }
    }
}
