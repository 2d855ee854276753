namespace StandInServers
{
    public static class ProjectServer
    {
        // Handles a request, direct or a part of SharePoint's _api/$batch, whose path holds
        // "/_api/ProjectServer/" or ends with "/_vti_bin/client.svc/ProcessQuery".
        public static (int status, string body) Handle(string baseAddress, string method, string pathAndQuery, string body)
        {
            return (404, "");
        }
    }
}
