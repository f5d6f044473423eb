/*
 * Wraps a single CIP waypoint: the constructor creates it only when CIP is operational and the
 * product is not the admin product, then attributes are added, WaypointReached reports it once,
 * and Dispose releases it. When CIP is off or creation fails, Waypoint stays null and every
 * instance method returns without acting. Exceptions in the constructor, the attribute and reach
 * methods and the static helpers are logged and swallowed, not thrown. The static SetWaypoint
 * overloads run that whole sequence in one call inside a using block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Gis.Map.ManagedADP;
using Autodesk.Map.IM.Config;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.CIP.API
{
    public class WaypointWrapper : IDisposable
    {
        private static readonly ILog logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Holds the result of the last IsCipEnabled read; the getter overwrites it each time
        /// rather than returning a stored value.
        /// </summary>
        private static bool? isCipEnabled;

        protected static bool IsCipEnabled
        {
            // Recomputed on every read, so each guard in this class queries CIPWrapper again; an
            // exception while checking is logged and reported as disabled.
            get
            {
                try
                {
                    if (ProductInfo.IsCurrentlyRunningAdminProduct)
                    {
                        isCipEnabled = false;
                    }
                    else
                    {
                        var cipWrapper = CIPWrapper.GetCIPWrapper();
                        isCipEnabled = cipWrapper != null && cipWrapper.IsOperational();
                    }

                    return isCipEnabled.Value;
                }
                catch (System.Exception exception)
                {
                    logger.Error(
                        $"{nameof(WaypointWrapper)} - exception thrown out from property {nameof(IsCipEnabled)}",
                        exception
                    );
                }

                return false;
            }
        }

        /// <summary>
        /// Set only after Waypoint.Reached succeeds, so one instance reports its waypoint at most
        /// once.
        /// </summary>
        protected bool IsWaypointReached { get; private set; }

        protected CIPWrapper.WayPointWrapper? Waypoint { get; set; }


        public WaypointWrapper([NotNull] string name)
        {
            try
            {
                // Both are reset first so that if anything below throws, the instance is left in
                // the inert state where every method is a no-op.
                Waypoint = null;
                IsWaypointReached = false;

                if (!IsCipEnabled) return;

                var cipWrapper = CIPWrapper.GetCIPWrapper();
                Waypoint = cipWrapper?.CreateWaypoint(name);
            }
            catch (System.Exception exception)
            {
                logger.Error(
                    $"{nameof(WaypointWrapper)} - exception thrown out from constructor",
                    exception
                );
            }
        }


        public void AddAttributes([NotNull] IDictionary<string, string> attributes)
        {
            try
            {
                if (!IsCipEnabled) return;

                if (Waypoint == null) return;

                // Each pair is sent separately; if one call throws, the pairs before it stay added
                // and the rest are skipped.
                foreach (var attribute in attributes)
                {
                    Waypoint.AddAttribute(attribute.Key, attribute.Value);
                }
            }
            catch (System.Exception exception)
            {
                logger.Error(
                    $"{nameof(WaypointWrapper)} - exception thrown out from method AddState",
                    exception
                );
            }
        }


        public void AddAttribute([NotNull] string attributeKey, [NotNull] string attributeValue)
        {
            try
            {
                if (!IsCipEnabled) return;

                if (Waypoint == null) return;

                Waypoint.AddAttribute(attributeKey, attributeValue);
            }
            catch (System.Exception exception)
            {
                logger.Error(
                    $"{nameof(WaypointWrapper)} - exception thrown out from method AddState",
                    exception
                );
            }
        }


        public void WaypointReached()
        {
            try
            {
                if (!IsCipEnabled) return;

                if (Waypoint == null) return;

                // A second call returns here; if Reached threw earlier, the flag is still false
                // and a later call tries again.
                if (IsWaypointReached) return;

                Waypoint.Reached();

                IsWaypointReached = true;
            }
            catch (System.Exception exception)
            {
                logger.Error(
                    $"{nameof(WaypointWrapper)} - exception thrown out from method {nameof(WaypointReached)}",
                    exception
                );
            }
        }


        public static void SetWaypoint(
            [NotNull] string waypoint,
            [NotNull] string attributeKey,
            [NotNull] string attributeValue
        )
        {
            try
            {
                // Checked before constructing so no wrapper is built when CIP is off; the
                // constructor and the methods it calls still check again.
                if (!IsCipEnabled)
                {
                    return;
                }

                // The using block disposes the waypoint right after it is reached, even if an
                // exception escapes the calls inside.
                using (var cipWaypoint = new WaypointWrapper(waypoint))
                {
                    cipWaypoint.AddAttribute(attributeKey, attributeValue);
                    cipWaypoint.WaypointReached();
                }
            }
            catch (System.Exception exception)
            {
                logger.Error(
                    $"{nameof(WaypointWrapper)} - exception thrown out from method {nameof(SetWaypoint)}",
                    exception
                );
            }
        }


        public static void SetWaypoint(
            [NotNull] string waypoint,
            [NotNull] IDictionary<string, string> attributes
        )
        {
            try
            {
                if (!IsCipEnabled)
                {
                    return;
                }

                using (var cipWaypoint = new WaypointWrapper(waypoint))
                {
                    cipWaypoint.AddAttributes(attributes);
                    cipWaypoint.WaypointReached();
                }
            }
            catch (System.Exception exception)
            {
                logger.Error(
                    $"{nameof(WaypointWrapper)} - exception thrown out from method {nameof(SetWaypoint)}",
                    exception
                );
            }
        }


        public void Dispose()
        {
            // Nulling Waypoint after disposing makes repeated Dispose calls harmless and turns
            // later AddAttribute and WaypointReached calls into no-ops. This method has no
            // try/catch, so an exception from Waypoint.Dispose reaches the caller.
            if (Waypoint == null) return;

            Waypoint.Dispose();
            Waypoint = null;
        }
    }
}
