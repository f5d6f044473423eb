// Stand-in for the CAD host's customer involvement programme (usage reporting). Nothing is ever
// sent: the programme is operational only when the user has joined it (off unless set), and then
// reached waypoints are only kept in this process.
using System;
using System.Collections.Generic;

namespace Autodesk.Gis.Map.ManagedADP
{
    public partial class CIPWrapper
    {
        private static readonly CIPWrapper instance = new CIPWrapper();

        /// <summary>Whether the user has joined the programme.</summary>
        public static bool UserParticipates { get; set; }

        /// <summary>Waypoints reached in this process, with their attributes.</summary>
        public static List<KeyValuePair<string, IDictionary<string, string>>> ReachedWaypoints { get; } =
            new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static CIPWrapper GetCIPWrapper()
        {
            return instance;
        }

        public bool IsOperational()
        {
            return UserParticipates;
        }

        public WayPointWrapper CreateWaypoint(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            return new WayPointWrapper(name);
        }

        public partial class WayPointWrapper : IDisposable
        {
            private readonly string name;
            private Dictionary<string, string> attributes = new Dictionary<string, string>();

            internal WayPointWrapper(string name)
            {
                this.name = name;
            }

            public void AddAttribute(string key, string value)
            {
                if (attributes == null)
                    throw new ObjectDisposedException(nameof(WayPointWrapper));
                attributes.Add(key, value);
            }

            public void Reached()
            {
                if (attributes == null)
                    throw new ObjectDisposedException(nameof(WayPointWrapper));
                lock (ReachedWaypoints)
                    ReachedWaypoints.Add(new KeyValuePair<string, IDictionary<string, string>>(name, new Dictionary<string, string>(attributes)));
            }

            public void Dispose()
            {
                attributes = null;
            }
        }
    }
}
