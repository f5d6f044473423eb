using Autodesk.Map.IM.CIP.API;
using JetBrains.Annotations;
using log4net;
using System;
using System.Reflection;

namespace Autodesk.Map.IM.CIP.Waypoints
{
    /// <summary>
    /// Waypoints for general purpose waypoints.
    /// </summary>
    public static class GeneralWP
    {
        #region Attribute and state names

        /// <summary>
        /// Name of the waypoint for printing a Crystal report.
        /// </summary>
        public const string WaypointNameCrystalReportPrint = "MAP.Report.Crystal.Print";
        /// <summary>
        /// Waypoint name for adding or editing a Crystal report, meant for SetWaypoint below.
        /// </summary>
        public const string WaypointNameCrystalReportAddEdit = "MAP.Report.Crystal.AddEdit";
        #endregion

        /// <summary>
        /// Sets the waypoint with the specified name.
        /// </summary>
        /// <param name="waypointName">Name of the waypoint.</param>
        public static void SetWaypoint([NotNull] string waypointName)
        {
            // The caller chooses the waypoint name; errors are only logged so that reporting never
            // stops the user.
            try
            {
                // No attributes are added, so the waypoint records only that the named event
                // happened.
                using (WaypointWrapper wrapper = new WaypointWrapper(waypointName))
                {
                    // Check other Waypoint classes for how to add attributes.

                    wrapper.WaypointReached();
                }
            }
            catch (System.Exception e)
            {
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }
        }

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
