namespace StandInServers
{
    public static class Drive365Server
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
