namespace StandInServers
{
    public static class GraphServer
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
