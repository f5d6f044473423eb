/*
 * Reports embedded-database commands as waypoints whose name depends on the product.
 * CreateWaypoint maps Product.Client and Product.ClientStandalone to the two WAYPOINT_ names and
 * maps any other product to the text of Product.Unknown. Each SetWaypoint overload gets a wrapper
 * from it, attaches the command name and, depending on the overload, counts of enterprise and
 * embedded connections or a layer count. It then calls WaypointReached before the using block
 * disposes the wrapper. The layer-count overload always reports under the client name, and
 * exceptions are logged and swallowed so callers carry on.
 */
using Autodesk.Map.IM.CIP.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Sys;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Map.IM.CIP.Waypoints
{
    /// <summary>
    /// Waypoints for embedded database related activities. Some methods can only be called when Map 3D client or Map 3D standalone is running.
    /// </summary>
    /// <remarks>
    /// This class cannot be used in enterprise database.
    /// </remarks>
    public static class EmbeddedDatabaseWP
    {
        #region Attribute and state names

        /// <summary>
        /// Waypoint names that CreateWaypoint chooses from the product.
        /// </summary>
        public const string WAYPOINT_MAP_CLIENT = "MAP.APPLICATION.CLIENT";
        public const string WAYPOINT_MAP_STANDALONE = "MAP.APPLICATION.STANDALONE";

        /// <summary>
        /// The two connection keys receive the counts from GetConnectionAttributes. Every overload
        /// adds ATTR_COMMAND_NAME, but only the layer-count overload adds ATTR_LAYER_COUNT.
        /// </summary>
        public const string ATTR_ENTERPRISE_CONN = "MAP.CONNECT.ENTERPRISE";
        public const string ATTR_EMBEDDED_CONN = "MAP.CONNECT.EMBEDDED";
        public const string ATTR_COMMAND_NAME = "MAP.COMMAND.NAME";
        public const string ATTR_LAYER_COUNT = "MAP.LAYERS.COUNT";
        public const string ATTR_CUSTOM_DATAMODEL = "MAP.CUSTOM.DATAMODEL";

        #endregion
        #region Command names
        /// <summary>
        /// Values for the command argument, recorded unchanged under ATTR_COMMAND_NAME.
        /// </summary>
        public const string CMD_CONNECT_RDBMS = "CONNECTION_RDBMS";
        public const string CMD_DISCONNECT_RDBMS = "DISCONNECTION_RDBMS";
        public const string CMD_OPEN_PROJECT = "OPEN_RDBMS_PRO";
        public const string CMD_CLOSE_PROJECT = "CLOSE_RDBMS_PRO";
        public const string CMD_CREATE_PROJECT = "CREATE_RDBMS_PRO";
        public const string CMD_DELETE_PROJECT = "DELETE_RDBMS_PRO";
        public const string CMD_OPEN_EMBEDDED_DRAWING = "OPEN_EMBEDDED_DRAWING";
        public const string CMD_CLOSE_EMBEDDED_DRAWING = "CLOSE_EMBEDDED_DRAWING";
        public const string CMD_SAVE_AS_EMBEDDED_DRAWING = "SAVE_AS_EMBEDDED_DRAWING";
        public const string CMD_GENERATE_GRAPHIC = "GENERATE_GRAPHIC";
        public const string CMD_NEW_DUCMENT = "NEW_DOCUMENT";
        public const string CMD_EDITSET_MODE = "SWITCH_EDITSET_MODE";
        public const string CMD_DIRECTUPDATE_MODE = "SWITCH_DIRECTUPDATE_MODE";
        public const string CMD_OFFLINE_MODE = "SWITCH_OFFLINE_MODE";
        public const string CMD_ONLINE_MODE = "SWITCH_ONLINE_MODE";
        #endregion
        #region Methods



        /// <summary>
        /// Sets this class with the specified command name and sys connections.
        /// </summary>
        /// <param name="command">The command name.</param>
        /// <param name="sysConnections">The sys connections.</param>
        public static void SetWaypoint([NotNull] string command, [NotNull] IEnumerable<SysConnection> sysConnections)
        {
            try
            {
                // No product is passed, so the waypoint name follows ProductInfo.CurrentlyRunning.
                using (WaypointWrapper wrapper = CreateWaypoint())
                {
                    if (wrapper != null)
                    {
                        // The connection sequence is enumerated here, inside the try block, so an
                        // exception while reading it is logged like any other.
                        var dic = GetConnectionAttributes(sysConnections);
                        wrapper.AddAttributes(dic);
                        wrapper.AddAttribute(ATTR_COMMAND_NAME, command);

                        // This is reached only after both connection counts and the command name
                        // are attached.
                        wrapper.WaypointReached();
                    }

                }
            }
            catch (System.Exception e)
            {
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }
        }

        /// <summary>
        /// Sets the waypoint.
        /// </summary>
        /// <param name="command">The command.</param>
        public static void SetWaypoint([NotNull] string command)
        {
            try
            {
                using (WaypointWrapper wrapper = CreateWaypoint())
                {
                    if (wrapper != null)
                    {
                        // Only the command name is recorded, with no connection or layer counts.
                        wrapper.AddAttribute(ATTR_COMMAND_NAME, command);

                        wrapper.WaypointReached();
                    }

                }
            }
            catch (System.Exception e)
            {
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }
        }

        /// <summary>
        /// Sets the waypoint.
        /// </summary>
        /// <param name="command">The command name.</param>
        /// <param name="layerCount">The layer count.</param>
        public static void SetWaypoint([NotNull] string command, int layerCount)
        {
            try
            {
                // The attributes are built before the wrapper exists. The layer count is formatted
                // with the current culture, unlike the invariant formatting used elsewhere.
                var dic = new Dictionary<string, string>(2);
                dic.Add(ATTR_COMMAND_NAME, command);
                dic.Add(ATTR_LAYER_COUNT, layerCount.ToString());

                // Product.Client is forced here, so this waypoint is named MAP.APPLICATION.CLIENT
                // even when the standalone product is running.
                using (WaypointWrapper wrapper = CreateWaypoint(Product.Client))
                {
                    if (wrapper != null)
                    {
                        wrapper.AddAttributes(dic);

                        wrapper.WaypointReached();
                    }

                }
            }
            catch (System.Exception e)
            {
                // As in the other overloads, the error is only logged, so the command that
                // triggered the waypoint continues.
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }

        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Splits the connections by Identifier.EnterpriseMode in a single pass, and both keys are
        /// always present in the result. For example, two enterprise connections and one embedded
        /// connection give "2" and "1", and an empty sequence gives "0" for both.
        /// </summary>
        private static IDictionary<string, string> GetConnectionAttributes([NotNull] IEnumerable<SysConnection> sysConnections)
        {
            int enterpriseCount = 0;
            int embeddedCount = 0;
            foreach (var sysConnection in sysConnections)
            {
                if (sysConnection.Identifier.EnterpriseMode)
                {
                    enterpriseCount++;
                }
                else
                {
                    embeddedCount++;
                }
            }
            return new Dictionary<string, string>(2)
                {
                    {EmbeddedDatabaseWP.ATTR_ENTERPRISE_CONN, enterpriseCount.ToString()},
                    {EmbeddedDatabaseWP.ATTR_EMBEDDED_CONN, embeddedCount.ToString()}
                };
        }

        /// <summary>
        /// A null product means the product currently running, and a value that is passed in
        /// overrides it.
        /// </summary>
        private static WaypointWrapper CreateWaypoint(Product? product = null)
        {
            WaypointWrapper wrapper = null;
            Product targetProduct = (product.HasValue) ? product.Value : ProductInfo.CurrentlyRunning;
            switch (targetProduct)
            {
                case Product.Client:
                    wrapper = new WaypointWrapper(WAYPOINT_MAP_CLIENT);
                    break;
                case Product.ClientStandalone:
                    wrapper = new WaypointWrapper(WAYPOINT_MAP_STANDALONE);
                    break;
                // Any other product is reported under the name of Product.Unknown rather than
                // failing.
                default:
                    wrapper = new WaypointWrapper(Product.Unknown.ToString());
                    break;
            }
            return wrapper;
        }
        #endregion

        /// <summary>
        /// The static initializer runs this line, so the declaring type is EmbeddedDatabaseWP and
        /// log entries carry that class name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
