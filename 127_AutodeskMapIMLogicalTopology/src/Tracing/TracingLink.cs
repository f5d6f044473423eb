using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LogicalTopology.Tracing{
  /// <summary>
  /// Holds only ids and resolves its end nodes through the shared TopologyData on each access,
  /// which may read from the database.
  /// </summary>
  public sealed class TracingLink : ITracingLink{
    private readonly long fid;
    private readonly long fidFrom;
    private readonly long fidTo;
    private readonly TopologyData data;

    public TracingLink(long fid, long fidFrom, long fidTo, TopologyData data) {
      this.fid = fid;
      this.fidFrom = fidFrom;
      this.fidTo = fidTo;
      this.data = data;
    }

    #region Implementation of IEdge

    public INode EndNode {
      get {
        return data.GetBaseFeature(FidTo);
      }
    }

    public INode StartNode {
      get {
        return data.GetBaseFeature(FidFrom);
      }
    }

    public bool IsIdenticalTo(ITopologyItem item) {
      TracingLink edge = item as TracingLink;

      if (edge != null) { 
        // A link also matches its negated id, but only when the topology's default flow is
        // Both. && binds tighter than ||, so the flow check applies only to the negated case.
        return edge.fid == fid || edge.fid == -fid && data.Reader.Topology.DefaultFlow == Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.Both;
      }

      return false;
    }
    public double Cost{
      get{ return 0; }
    }
    #endregion

		#region Implementation of ITopologyItem

    public long Id { get { return fid; } }
    

		public bool IsStopFeature {
		  get {
        TemporaryStopType? temporaryStop = data.GetTemporaryLinkStopState(this);

        // Only IsStopItem stops a trace; any other state or no entry does not.
        return temporaryStop!=null && temporaryStop.Value == TemporaryStopType.IsStopItem;
		  }
		}
    #endregion

		#region Implementation of ITracingLink

    public long FidFrom {
      get {
        return fidFrom;
      }
    }

    public long FidTo {
      get {
        return fidTo;
      }
    }

    #endregion
  }
}
