namespace StandInServers
{
    public static class SharePointServer
    {
        // MicrosoftSharePointTeamServices header of the SharePoint Server instance on a port; a port
        // not named here is SharePoint Online.
        public static readonly Dictionary<int, string> ServerVersions = new Dictionary<int, string>();

        public static void Map(WebApplication app)
        {
        }
    }
}
