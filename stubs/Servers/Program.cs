// The stand-in servers: one ASP.NET Core app, in memory, with a file per host it replaces
// (Graph.cs: Microsoft Graph for OneDrive; SharePoint.cs: SharePoint sites with Project Server on them;
// Drive365.cs: the Drive365 document and online-users services).
// dotnet run --project stubs/Servers -- --urls http://127.0.0.1:5080
namespace StandInServers
{
    public static class StandInServer
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateSlimBuilder(args);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            GraphServer.Map(app);
            SharePointServer.Map(app);
            Drive365Server.Map(app);
            return app;
        }

        // Every URL handed back is built from the address the request came in on, never from its
        // Host header: the consumers overwrite Host without the port.
        public static string BaseAddress(HttpContext context)
        {
            return "http://127.0.0.1:" + context.Connection.LocalPort;
        }
    }
}
