/*
 * Treats two workflows as equal when both are null, or when they share an ID and identical script
 * code, so editing a script makes it a different key.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Workflows
{
    class WorkflowEqualityComparer : IEqualityComparer<Workflow>
    {
        // Should not be instantiated, get the singleton instance instead
        private WorkflowEqualityComparer() {}

        internal static readonly WorkflowEqualityComparer Instance = new WorkflowEqualityComparer();

        public bool Equals(Workflow x, Workflow y)
        {
            if (x == null && y == null) {return true;}
            if (x == null || y == null) {return false;}

            if (x.ID != y.ID) { return false;}

            return x.ScriptCode.Equals(y.ScriptCode);
        }

        public int GetHashCode(Workflow obj)
        {
            if (obj == null) { return 0.GetHashCode(); }

            // XORs the ID and script hashes; equal workflows share both values and therefore the
            // same hash.
            return obj.ID.GetHashCode() ^ obj.ScriptCode.GetHashCode();
        }
    }
}
