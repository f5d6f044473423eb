/*
 * A do-nothing ITopologyBurst shared through one lazily created instance. It has no topologies,
 * reports itself as a null burst, treats no topology as nested, and has an empty Dispose.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Data
{
    public class NullTopologyBurst : ITopologyBurst
    {
        public static NullTopologyBurst Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NullTopologyBurst();
                }
                return instance;
            }
        }

        private NullTopologyBurst()
        {
        }

        private static NullTopologyBurst instance;

        /// <summary>
        /// An empty array lets callers iterate without null checks. Exposed as ICollection it is
        /// fixed-size, so Add or Remove throw NotSupportedException.
        /// </summary>
        private Topology[] _topologies = new Topology[]{};

        public ICollection<Topology> Topologies
        {
            get
            {
                return _topologies;
            }
        }

        public bool IsNullBurst
        {
            get
            {
                return true;
            }
        }

        public bool IsNestedBurst(Topology topology)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
