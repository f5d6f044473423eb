/*
 * Presents several topology bursts as one: the constructor copies the given bursts into an array,
 * and each query runs over that array and merges the answers. Topologies is the union of all inner
 * topology sets, and IsNullBurst holds only when every inner burst is a null burst. IsNestedBurst
 * consults only the bursts that contain the topology. Dispose sets the array to null and disposes
 * each inner burst, after which every query throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Data
{
    public class CombinedTopologyBurst : ITopologyBurst, IDisposable
    {
        /// <summary>
        /// Null once disposed; every member reads it once into a local and treats null as the
        /// disposed state.
        /// </summary>
        ITopologyBurst[] innerBursts;

        public CombinedTopologyBurst(ICollection<ITopologyBurst> bursts)
        {
            innerBursts = new ITopologyBurst[bursts.Count];
            var i = 0;
            foreach (var burst in bursts)
            {
                innerBursts[i++] = burst;
            }
        }

        public ICollection<Topology> Topologies
        {
            get
            {
                var arrayCopy = innerBursts;
                if (arrayCopy == null) throw new ObjectDisposedException(nameof(CombinedTopologyBurst));

                // A fresh set is built on each call, so a topology shared by several inner bursts
                // appears only once in the result.
                var topologies = new Autodesk.Map.IM.Collections.Generic.HashSet<Topology>();

                foreach (var burst in arrayCopy)
                {
                    foreach (var topology in burst.Topologies)
                    {
                        topologies.Put(topology);
                    }
                }

                return topologies;
            }
        }

        /// <summary>
        /// Test if this is a null burst
        /// </summary>
        /// <returns> true if this burst is a null burst, false otherwise. </returns>
        public bool IsNullBurst
        {
            get
            {
                var arrayCopy = innerBursts;
                if (arrayCopy == null) throw new ObjectDisposedException(nameof(CombinedTopologyBurst));

                // With no inner bursts the loop is skipped and the result is true.
                foreach (var burst in arrayCopy)
                {
                    if (!burst.IsNullBurst) return false;
                }

                return true;
            }
        }

        public bool IsNestedBurst(Topology topology)
        {
            var arrayCopy = innerBursts;
            if (arrayCopy == null) throw new ObjectDisposedException(nameof(CombinedTopologyBurst));

            // Tracks whether any inner burst contains the topology: if A contains it and reports
            // nested while B does not contain it, B is skipped and the result is true; if no burst
            // contains it, the result is false.
            bool bOneBurstIsRelevant = false;
            foreach (var burst in arrayCopy)
            {
                if (burst.Topologies.Contains(topology))
                {
                    bOneBurstIsRelevant = true;
                    if (!burst.IsNestedBurst(topology)) return false;
                }
            }
            return bOneBurstIsRelevant;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var arrayCopy = innerBursts;
                if (arrayCopy != null)
                {
                    // Cleared before the inner bursts are disposed, so a second Dispose call finds
                    // null and does not dispose them again.
                    innerBursts = null;
                    foreach (var burst in arrayCopy)
                    {
                        burst.Dispose();
                    }
                }
            }
        }
    }
}
