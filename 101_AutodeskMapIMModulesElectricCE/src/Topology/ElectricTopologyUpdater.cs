/*
 * Decides whether a logical topology is the electric one by comparing its ID with that of the
 * connection's topology named "EL", for use by the common topology updater.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE.Topology
{
  using JetBrains.Annotations;

  using Data;
  using Data.Doc.Topologies;
  using Data.MetaData;
  using Electric.Common.Topology;

  #region ElectricTopologyUpdater

  /// <summary>
  /// CE comopletes the electric topology synchronization 
  /// </summary>
  /// <seealso cref="ElectricTopologyUpdater" />
  public class ElectricTopologyUpdater: CommonElectricTopologyUpdater
  {
    #region overridden methods
    protected override bool IsElectricTopology([NotNull]LogicalTopology topology)
    {
      var electricTopology = (LogicalTopology) Connection.Topologies["EL"];
      // A connection without an "EL" topology yields false for every input.
      if (electricTopology == null)
      {
        return false;
      }
      return topology.ID.Equals(electricTopology.ID);
    }
    #endregion
  }
  #endregion
}
