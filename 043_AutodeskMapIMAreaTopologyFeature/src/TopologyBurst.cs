using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// AreaTopology specific implementation of ITopologyBurst
    /// </summary>
    public class TopologyBurst : ITopologyBurst
    {
        private AreaTopologyRules _featureRules;
        private ICollection<Topology> _topologies;
        private List<long> _nestedTopologyIds;

        /// <summary>
        /// All three arguments are required. Ids listed in nestedTopologyIds are skipped when
        /// transactions are saved on dispose.
        /// </summary>
        internal TopologyBurst(AreaTopologyRules featureRules, ICollection<Topology> topologies, List<long> nestedTopologyIds)
        {
            if (featureRules == null)
                throw new ArgumentNullException(nameof(featureRules));
            if (topologies == null)
                throw new ArgumentNullException(nameof(topologies));
            if (nestedTopologyIds == null)
                throw new ArgumentNullException(nameof(nestedTopologyIds));

            _featureRules = featureRules;
            _topologies = topologies;
            _nestedTopologyIds = nestedTopologyIds;
        }

        ~TopologyBurst()
        {
            // The finalizer calls Dispose(false), which saves no transactions because managed
            // objects may already be finalized.
            Dispose(false);
        }

        /// <summary>
        /// Is this instance not containing anything meaniningful.
        /// </summary>
        public bool IsNullBurst
        {
            get
            {
                // A null _topologies marks the disposed state for every member.
                if (_topologies == null)
                    throw new ObjectDisposedException("TopologyBurst");
                return false;
            }
        }
        
        /// <summary>
        /// The topologies that belongs to this burst
        /// </summary>
        public ICollection<Topology> Topologies
        {
            get
            {
                var result = _topologies;
                if (result == null)
                    throw new ObjectDisposedException("TopologyBurst");
                return new ReadOnlyCollection<Topology, ICollection<Topology>>(result);
            }
        }

        /// <summary>
        /// Check whether the topology is burstable from inside this burst or not
        /// </summary>
        /// <param name="topology">Target topology to check</param>
        /// <returns>True if the <paramref name="topology"/> is not included in hole.</returns>
        public bool IsNestedBurst(Topology topology)
        {
            if (_topologies == null)
                throw new ObjectDisposedException("TopologyBurst");
            // A null topology throws NullReferenceException here.
            return _nestedTopologyIds.Contains(topology.ID);
        }

        #region IDisposable
        /// <summary>
        /// Dispose of object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// See <see cref="Dispose()"/>
        /// </summary>
        /// <param name="disposing">Indicates whether this method was called by user code, or by the CLR's runtime environment</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            var topos = _topologies;
            if (topos != null)
            {
                // Taking the lock and checking again ensures concurrent Dispose calls save each
                // transaction only once. _topologies is cleared first, so members report disposed
                // from then on.
                lock(topos)
                {
                    if (_topologies != null)
                    {
                        _topologies = null;
                        // The foreach casts each element. A topology that is not an AreaTopology
                        // throws InvalidCastException partway through, after some transactions may
                        // already be saved.
                        foreach (Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topo in topos)
                        {
                            var topoId = topo.ID;
                            if (!_nestedTopologyIds.Contains(topoId))
                                _featureRules.SaveAndDisposeTransaction(topoId);
                        }
                    }
                }
            }        
        }
       #endregion
    }
}
