/*
 * Finds a free TCP port by probing each port of an inclusive range in ascending order. A port
 * counts as taken when starting a listener on it for all interfaces fails.
 */
using System.Net;
using System.Net.Sockets;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    public static class PortUtility
    {
        public static int? GetPort(int fromPort, int toPort)
        {
            for (int port = fromPort; port <= toPort; port++)
            {
                if (!IsPortInUse(port))
                {
                    return port;
                }
            }

            // Null means no port in the range could be bound. When fromPort > toPort the loop
            // never runs.
            return null;
        }

        public static bool IsPortInUse(int port)
        {
            bool inUse = false;
            try
            {
                TcpListener tcpListener = new TcpListener(IPAddress.Any, port);
                tcpListener.Start();
                tcpListener.Stop();
            }
            catch (SocketException)
            {
                // Any SocketException from starting the listener is treated as the port being in
                // use.
                inUse = true;
            }
            return inUse;
        }
    }
}
