using Autodesk.Map.IM.CIP.API;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Map.IM.CIP.Waypoints
{
    /// <summary>
    /// Waypoint for activities related to generating graphics. Waypointing is started for the common task of generating graphics.
    /// </summary>
    /// <remarks>
    /// This class can be used in both enterprise and embedded database.
    /// </remarks>
    public static class GenerateGraphicWP
    {
        #region Attribute and state names

        /// <summary>
        /// The state constants below share this prefix; each attribute key is the state name plus a
        /// field name.
        /// </summary>
        private const string waypointName = "Map.GenerateGraphic";  // < Component.Class>
        private const string stateSessionStats = "Map.GenerateGraphic.SessionStats";
        private const string stateDrawingOption = "Map.GenerateGraphic.DrawingOption";
        private const string stateGenerateGraphicType = "Map.GenerateGraphic.GenerateGraphicType";
        private const string stateDisplayModel = "Map.GenerateGraphic.DisplayModel";
        private const string statePerformance = "Map.GenerateGraphic.Performance";

        private const string attrGenerateGraphicCount = "Map.GenerateGraphic.SessionStats.Count";
        private const string attrGenerateGraphicApplicationType = "Map.GenerateGraphic.SessionStats.ApplicationType";
        private const string attrDrawingOptionName = "Map.GenerateGraphic.DrawingOption.Name";
        private const string attrGenerateGraphicTypeName = "Map.GenerateGraphic.GenerateGraphicType.Name";

        private const string attrLayerCount = "Map.GenerateGraphic.DisplayModel.LayerCount";
        private const string attrMapCount = "Map.GenerateGraphic.DisplayModel.MapCount";
        private const string attrDuration = "Map.GenerateGraphic.Performance.Duration";


        #endregion

        #region Methods

        /// <summary>
        /// Sets this class with the specified the name of generate Graphic type, name of the drawing option , layer count, map count and the duration it took to load.
        /// </summary>
        /// <param name="generateGraphicTypeName">Name of the generate graphic type.</param>
        /// <param name="drawingOption">The drawing option.</param>
        /// <param name="layerCount">The layer count.</param>
        /// <param name="mapCount">The map count.</param>
        /// <param name="duration">The duration it took to load.</param>

        public static void SetWaypoint([NotNull] string generateGraphicTypeName, [NotNull] string drawingOption, int layerCount, int mapCount, double duration)
        {
            try
            {
                // Each overload sends its own waypoint with a different set of attributes under
                // the same name.
                using (WaypointWrapper wrapper = new WaypointWrapper(waypointName))
                {
                    // Primary attribute.
                    wrapper.AddAttribute(attrGenerateGraphicTypeName, generateGraphicTypeName);
                    // Both names are sent as given, with no culture conversion.
                    wrapper.AddAttribute(attrDrawingOptionName, drawingOption);

                    var dic = new Dictionary<string, string>(2)
                    {
                        { attrLayerCount, layerCount.ToString() },
                        { attrMapCount, mapCount.ToString() }
                    };
                    wrapper.AddAttributes(dic);


                    // Duration uses "0.0" and the current culture, so 12.34 becomes "12.3" and the
                    // decimal mark depends on the machine locale.
                    wrapper.AddAttribute(attrDuration, duration.ToString("0.0"));

                    wrapper.WaypointReached();
                }
            }
            catch (System.Exception e)
            {
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }
        }

        /// <summary>
        /// Sets this class the specified generate graphic count and whether is enterprise database.
        /// </summary>
        /// <param name="generateGraphicTypeName">Name of the generate graphic type.</param>
        /// <param name="generateGraphicCount">The generate graphic count.</param>
        /// <param name="isEnterprise">if set to <c>true</c> the generate graphic is using enterprise database.</param>
        public static void SetWaypoint([NotNull] string generateGraphicTypeName, int generateGraphicCount, bool isEnterprise)
        {
            try
            {
                // Session statistics form a separate waypoint, not an addition to the one built by
                // the overload above.
                using (WaypointWrapper wrapper = new WaypointWrapper(waypointName))
                {
                    // Primary attribute.
                    wrapper.AddAttribute(attrGenerateGraphicTypeName, generateGraphicTypeName);

                    var dic = new Dictionary<string, string>(2)
                    {
                        {attrGenerateGraphicCount, generateGraphicCount.ToString()},
                        {attrGenerateGraphicApplicationType, isEnterprise?"Enterprise":"Embedded"}
                    };
                    wrapper.AddAttributes(dic);

                    wrapper.WaypointReached();
                }
            }
            catch (System.Exception e)
            {
                logger.Error("WaypointWrapper - exception thrown out from method SetWaypoint", e);
            }
        }
        #endregion

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
