using System;

namespace zentero.data
{
    /// <summary>
    /// The environment variable GEM2GO_SERVER (e.g. http://127.0.0.1:5080/) points every server
    /// address the data layer builds at that server: the host is replaced, the path and query
    /// stay. Without it the addresses stay as the code names them.
    /// </summary>
    public static class Gem2GoServer
    {
        public static string Rebase(string url)
        {
            string server = Environment.GetEnvironmentVariable("GEM2GO_SERVER");
            if (string.IsNullOrWhiteSpace(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u))
            {
                return url;
            }
            return server.TrimEnd('/') + u.PathAndQuery;
        }
    }
}
