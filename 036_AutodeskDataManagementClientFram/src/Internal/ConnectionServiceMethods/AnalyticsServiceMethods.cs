/*
 * Wraps the server's duplicate-search configuration get and set calls, fetching the analytics
 * service from the connection's web service manager on every call.
 */
using System;
using System.ComponentModel;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class AnalyticsServiceMethods
    {
        public static DuplicateSearchConfiguration GetDuplicateSearchConfiguration(Connection vdfConn)
        {
            return GetAnalyticsService(vdfConn).GetDuplicateSearchConfiguration();
        }

        public static void SetDuplicateSearchConfiguration(Connection vdfConn, DuplicateSearchConfiguration config)
        {
            GetAnalyticsService(vdfConn).SetDuplicateSearchConfiguration(config);
        }

        /// <summary>
        /// Both public methods go through this guard, so a null connection, or one without a web
        /// service manager, raises ArgumentNullException before any server call.
        /// </summary>
        private static AnalyticsService  GetAnalyticsService(Connection vdfConn)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }

            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            return vdfConn.WebServiceManager.AnalyticsService;
        }
    }
}
