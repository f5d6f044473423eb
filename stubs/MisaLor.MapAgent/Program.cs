// Stand-in for the map server's site program: starts the plain map agent of SiteServer.cs.
// Arguments: [--host localhost] [--port N (0: a free port)] [--user Administrator] [--password admin]
//            [--providers FILE (the site's FeatureProviderRegistry XML; none: no feature providers)]
using System;
using System.Threading;

namespace MisaLor.MapAgent
{
    static class Program
    {
        static void Main(string[] args)
        {
            string host = "localhost", user = "Administrator", password = "admin", providers = null;
            int port = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--host": host = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--user": user = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    case "--providers": providers = args[i + 1]; break;
                }
            }
            SiteServer server = new SiteServer(host, port, user, password, providers);
            server.Log = Console.Out;
            server.Start();
            Console.WriteLine("Site: " + server.Url + "  (user " + user + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
