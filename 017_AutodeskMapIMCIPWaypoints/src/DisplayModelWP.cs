using Autodesk.Map.IM.CIP.API;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Map.IM.CIP.Waypoints
{
    /// <summary>
    /// Waypoint for loading maps and layers in the UI for one or more connections
    /// </summary>
    public static class DisplayModelWP
    {
        #region Attribute and state names

        /// <summary>
        /// The prefix differs in case from "MAP.AddData"; keys are compared as written, so keep the
        /// casing unchanged.
        /// </summary>
        private const string waypointName = "Map.DisplayModel";  // < Component.Class>

        private const string attrLayerCount = "Map.DisplayModel.Load.LayerCount";
        private const string attrMapCount = "Map.DisplayModel.Load.MapCount";
        private const string attrDuration = "Map.DisplayModel.Load.Duration";

        #endregion

        #region Methods

        /// <summary>
        /// Sets this class with the specified layer count, map count and the duration it took to load.
        /// </summary>
        /// <param name="layerCount">The layer count.</param>
        /// <param name="mapCount">The map count.</param>
        /// <param name="duration">The duration it took to load.</param>
        public static void SetWaypoint(int layerCount, int mapCount, double duration)
        {
            try
            {
                using (WaypointWrapper wrapper = new WaypointWrapper(waypointName))
                {
                    // Layer and map counts use the current culture because ToString is called
                    // without a format provider.
                    var dic = new Dictionary<string, string>(3)
                    {
                        { attrLayerCount, layerCount.ToString() },
                        { attrMapCount, mapCount.ToString() },
                        { attrDuration, duration.ToString("0.0") }
                    };
                    wrapper.AddAttributes(dic);
                    // Reaching the waypoint inside the using block sends it before the wrapper is
                    // disposed.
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
