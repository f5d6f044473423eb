/*
 * Asks a remote host for its server name and for its supported and system products and facilities,
 * without needing a Connection. Each call builds a fresh InformationService for the given host
 * through GetService, so nothing is kept between calls.
 */
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    public class InformationServiceMethods
    {
        /// <summary>
        /// No instance or connection state is involved, and the host string alone decides which
        /// server is contacted.
        /// </summary>
        static InformationService GetService(string remoteHost)
        {
            return WebServiceManager.Internal.CreateAndInitializeInformationService_ForInformationServiceMethods(remoteHost);
        }

        public static string GetServerName(string remoteHost)
        {
            return GetService(remoteHost).GetServerName();
        }

        public static Product[] GetSupportedProducts(string remoteHost)
        {
            return GetService(remoteHost).GetSupportedProducts();
        }

        public static Facility[] GetSupportedFacilities(string remoteHost)
        {
            return GetService(remoteHost).GetSupportedFacilities();
        }

        public static Product[] GetSystemProducts(string remoteHost)
        {
            return GetService(remoteHost).GetSystemProducts();
        }

        public static Facility[] GetSystemFacilities(string remoteHost)
        {
            return GetService(remoteHost).GetSystemFacilities();
        }
    }
}
