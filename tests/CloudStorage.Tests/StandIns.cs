using System.Net;
using System.Net.Sockets;
using StandInServers;

namespace CloudStorage.Tests
{
    // The one shared fixture: starts the stand-in servers in-process on 127.0.0.1, once, on free
    // ports. Url serves Graph, Drive365 and SharePoint Online; the others are SharePoint Server sites.
    public static class StandIns
    {
        /// <summary>
        /// Default Lazy mode runs Start once, even under concurrent first access.
        /// </summary>
        private static readonly Lazy<Dictionary<string, string>> urls = new Lazy<Dictionary<string, string>>(Start);

        public static string Url => urls.Value["Online"];
        public static string Server2013Url => urls.Value["15.0.0.4569"];
        public static string Server2016Url => urls.Value["16.0.0.4327"];
        public static string Server2019Url => urls.Value["16.0.10337.12109"];

        private static Dictionary<string, string> Start()
        {
            var result = new Dictionary<string, string>();
            foreach (var version in new[] { "Online", "15.0.0.4569", "16.0.0.4327", "16.0.10337.12109" })
            {
                // Port 0 makes the OS choose a free port, read back, then released for the server.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                result[version] = "http://127.0.0.1:" + port;
                if (version != "Online")
                {
                    SharePointServer.ServerVersions[port] = version;
                }
            }
            var app = StandInServer.Create(new[] { "--urls", string.Join(";", result.Values) });
            // Blocks because the Lazy factory is synchronous.
            app.StartAsync().GetAwaiter().GetResult();
            return result;
        }
    }
}
