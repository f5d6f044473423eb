/*
 * Holds a set of topologies and the IDs of nested ones; on disposal it saves and disposes each
 * topology's transaction through LogicalTopologyRules, skipping the nested IDs. The topologies
 * field also serves as the disposed flag: once it is null, every member throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules
{
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

  internal class TopologyBurst : ITopologyBurst, IDisposable
  {
    [NotNull] LogicalTopologyRules featureRules;
    [CanBeNull] ICollection<Topology> topologies;
    /// <summary>
    /// IDs listed here are skipped on disposal, which leaves those topologies to the outermost
    /// burst, and IsNestedBurst reports them as true.
    /// </summary>
    [NotNull] List<long> nestedTopologyIds;

    internal TopologyBurst([NotNull] LogicalTopologyRules featureRules,
      [NotNull] ICollection<Topology> topologies, [NotNull] List<long> nestedTopologyIds)
    {
      if (featureRules == null)
      {
        throw new ArgumentNullException("featureRules");
      }

      if (topologies == null)
      {
        throw new ArgumentNullException("topologies");
      }

      if (nestedTopologyIds == null)
      {
        throw new ArgumentNullException("nestedTopologyIds");
      }

      this.featureRules = featureRules;
      this.topologies = topologies;
      this.nestedTopologyIds = nestedTopologyIds;
    }

    ~TopologyBurst()
    {
      Dispose(false);
    }

    public bool IsNullBurst
    {
      get
      {
        if (topologies == null)
        {
          throw new ObjectDisposedException("TopologyBurst");
        }

        // A live instance always returns false; only a disposed one throws.
        return false;
      }
    }

    public ICollection<Topology> Topologies
    {
      get
      {
        var t = topologies;
        if (t == null)
        {
          throw new ObjectDisposedException("TopologyBurst");
        }

        // Returns a wrapper over the live collection instead of handing out the field itself.
        return new ReadOnlyCollection<Topology, ICollection<Topology>>(t);
      }
    }

    public bool IsNestedBurst([NotNull] Topology topology)
    {
      if (topologies == null)
      {
        throw new ObjectDisposedException("TopologyBurst");
      }

      return nestedTopologyIds.Contains(topology.ID);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      var t = topologies;
      // The finalizer path (disposing is false) does nothing, so transactions are saved only by an
      // explicit Dispose call.
      if (t == null || !disposing)
      {
        return;
      }

      // The lock and the second null check mean that a concurrent second Dispose sees null and
      // skips the loop, so each transaction is saved once.
      lock (t)
      {
        if (topologies != null)
        {
          // Its important to first set topologies to null so that LogicalTopologyRules
          // won't attempt this - see LogicalTopologyRules.SaveAndDisposeTransaction() - this is
          // important since Dispose() may be called at times when not within a transaction.
          topologies = null;

          // The foreach cast requires every element to be a LogicalTopology; any other element
          // throws InvalidCastException.
          foreach (LogicalTopology topology in t)
          {
            // Nested topologies are handled by the outermost TopologyBurst
            var id = topology.ID;
            if (nestedTopologyIds.Contains(id))
            {
              continue;
            }

            featureRules.SaveAndDisposeTransaction(id);
          }
        }
      }
    }
  }
}
