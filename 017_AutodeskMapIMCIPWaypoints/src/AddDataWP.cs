/*
 * Reports AddData usage as a named waypoint: one SetWaypoint overload records the command that
 * started AddData, and the other records conversion statistics about sources and schemas. Both
 * overloads open a WaypointWrapper named "MAP.AddData", attach attributes keyed by the dotted
 * names built from the constants below, and call WaypointReached. The using block then disposes
 * the wrapper. Any exception is logged and swallowed, so a failed waypoint doesn't interrupt the
 * caller.
 */
using Autodesk.Map.IM.CIP.API;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Autodesk.Map.IM.CIP.Waypoints
{
    /// <summary>
    /// Waypoints for the UI based conversion of sources to DWG.
    /// </summary>
    public static class AddDataWP
    {
        #region Attribute and state names

        /// <summary>
        /// Every key here starts with this root. The state names append one segment and the
        /// attribute names append another, so attrSourcesCount becomes
        /// "MAP.AddData.ConvertStats.SourcesCount".
        /// </summary>
        private const string waypointName = "MAP.AddData";
        private const string stateCommandStats = waypointName + ".CommandStats";
        private const string stateConvertStats = waypointName + ".ConvertStats";

        // State CommandStats
        private const string attrCommandName = stateCommandStats + ".Name";

        // State ConvertStats
        private const string attrSourcesCount = stateConvertStats + ".SourcesCount";
        private const string attrSourcesTypes = stateConvertStats + ".SourcesTypes";
        private const string attrNumberOfSchemasPerSource = stateConvertStats + ".NumberOfSchemasPerSource";
        private const string attrSelectedSchemasPerSource = stateConvertStats + ".SelectedSchemasPerSource";
        private const string attrDuplicateSourcesCount = stateConvertStats + ".DuplicateSourcesCount";

        #endregion

        /// <summary>
        /// Command names that callers can pass to the single-argument SetWaypoint. They are stored
        /// exactly as given under the CommandStats name attribute.
        /// </summary>
        public const string CMD_ADDDATA = "CONVERTTOMODEL";
        public const string CMD_AUTOMAPPING = "AUTOMAPPING";
        #region Methods
        /// <summary>
        /// Sets the waypoint with the command used to start AddData.
        /// </summary>
        /// <param name="command">The command used to start AddData.</param>
        public static void SetWaypoint([NotNull] string command)
        {
            try
            {
                using (WaypointWrapper wrapper = new WaypointWrapper(waypointName))
                {
                    // Primary attribute.
                    wrapper.AddAttribute(attrCommandName, command);

                    // This is called only after the attribute has been added, so the reached
                    // waypoint carries the command name.
                    wrapper.WaypointReached();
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
        /// <param name="numberOfSources">The number of sources.</param>
        /// <param name="sourceTypes">The types of sources.</param>
        /// <param name="numberOfSchemasPerSource">The number of schemas in the sources.</param>
        /// <param name="selectedSchemasPerSource">The selected schemas in each source.</param>
        /// <param name="duplicateSources">The number of duplicate sources.</param>
        public static void SetWaypoint(int numberOfSources, [NotNull] IEnumerable<string> sourceTypes, [NotNull] IList<int> numberOfSchemasPerSource, [NotNull] IEnumerable<string> selectedSchemasPerSource, int duplicateSources)
        {
            try
            {
                using (WaypointWrapper wrapper = new WaypointWrapper(waypointName))
                {
                    // Numbers use the invariant culture and lists are joined with its list
                    // separator, so the text doesn't vary with the user's settings. For example,
                    // sourceTypes {"A","B"} and schema counts {3,1} give "A,B" and "3,1". The 4 is
                    // only an initial capacity, and the dictionary grows to hold all five entries.
                    var dic = new Dictionary<string, string>(4)
                    {
                        { attrSourcesCount, numberOfSources.ToString(CultureInfo.InvariantCulture) },
                        { attrSourcesTypes, String.Join(CultureInfo.InvariantCulture.TextInfo.ListSeparator, sourceTypes) },
                        { attrNumberOfSchemasPerSource, String.Join(CultureInfo.InvariantCulture.TextInfo.ListSeparator, numberOfSchemasPerSource.Select(number => number.ToString(CultureInfo.InvariantCulture))) },
                        { attrSelectedSchemasPerSource, String.Join(CultureInfo.InvariantCulture.TextInfo.ListSeparator, selectedSchemasPerSource) },
                        { attrDuplicateSourcesCount, duplicateSources.ToString(CultureInfo.InvariantCulture) }
                    };
                    // All five statistics are attached in one call before the waypoint is marked
                    // reached.
                    wrapper.AddAttributes(dic);

                    wrapper.WaypointReached();
                }
            }
            catch (System.Exception e)
            {
                // The exception is logged rather than rethrown, so a failure while building or
                // reporting the waypoint leaves the AddData flow running.
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }
        }
        #endregion

        /// <summary>
        /// The static initializer runs this line, and there the current method's declaring type is
        /// this class, so the logger is named after AddDataWP.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
