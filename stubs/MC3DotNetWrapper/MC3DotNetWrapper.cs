// Stand-in for the usage-reporting (customer involvement programme) library: it is never active,
// so the program sends nothing; waypoints, states and attributes only hold what they are given.
using System;
using System.Collections.Generic;

namespace MC3DotNetWrapper
{
    public enum MC3_MODE_MANAGED
    {
        STANDALONE_MODE,
        LSP_MODE
    }

    public partial class mgMLAttribute
    {
        public mgMLAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    public partial class mgMLState
    {
        private readonly List<mgMLAttribute> mAttributes = new List<mgMLAttribute>();

        public mgMLState(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void AddAttribute(mgMLAttribute attribute)
        {
            mAttributes.Add(attribute);
        }
    }

    public partial class mgMLWaypoint
    {
        private readonly List<mgMLState> mStates = new List<mgMLState>();

        public mgMLWaypoint(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void AddState(mgMLState state)
        {
            mStates.Add(state);
        }
    }

    public static partial class mgMLFacade
    {
        public static void Initialize(mgMLWaypoint startup, string executablePath, string mapFilePath, string userGuid, int lcid,
            uint crashCount, long uptime, long calUptime, MC3_MODE_MANAGED mode, string buildVersion)
        {
        }

        /// <summary>
        /// This stub shows no dialog and ignores both arguments; the real library can show its
        /// opt-in dialog over the owner window.
        /// </summary>
        public static void DisplayOptInDialog(IntPtr owner, bool regardlessOfDefault)
        {
        }

        /// <summary>
        /// This stub always returns false, whatever the user chose; the real library answers
        /// whether reporting is switched on.
        /// </summary>
        public static bool IsMC3Active()
        {
            return false;
        }

        public static void Uninitialize(mgMLWaypoint shutdown)
        {
        }

        public static void OnCrash(mgMLWaypoint crash, uint crashCount, long uptime, long calUptime)
        {
        }

        public static void CommonCommandStart(string commandName, int flags, mgMLWaypoint waypoint)
        {
        }

        public static void CommonCommandEnd(string commandName, mgMLWaypoint waypoint)
        {
        }

        public static void WaypointReached(mgMLWaypoint waypoint)
        {
        }

        public static void CommonFileInput(string extension, long size, bool isNetworkPath, int num2d, int num3d, int numMarkup,
            int numUnknown, int numDistinctXRefs, int numXRefInstances, int numDistinctImageRefs, int numImageRefInstances,
            string prevProductLine, string prevProductRelease, string prevLicenseFeatureName, mgMLWaypoint waypoint)
        {
        }
    }
}
