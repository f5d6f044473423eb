/*
 * Keeps logical topologies up to date on feature edits and then refreshes the connectivity fly-in
 * panels. Every topology is accepted for initialization and online mode. All topology work is
 * passed to one shared DefaultTopologyInitializationLogic instance. Each edit method (add, modify,
 * remove, split, join) runs that logic first and then calls RefreshFlyIn for each affected
 * feature, marking replaced or removed features as deleted. RefreshFlyIn finds the desktop and web
 * fly-in plug-ins of the connection's document. For each panel it either clears the panel, when
 * its root feature was deleted, or reloads its tree for the transaction's topology.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.DefaultUpdater
{
  public class DefaultTopologyUpdater : TopologyUpdater
  {
    /// <summary>
    /// One instance serves every call, so supported classes, needed attributes, live connections
    /// and all edits go through the same logic object.
    /// </summary>
    private readonly DefaultTopologyInitializationLogic defaultLogic = new DefaultTopologyInitializationLogic();

    /// <summary>
    /// Returns true for any topology without inspecting it, so this updater handles initialization
    /// of every logical topology it is asked about.
    /// </summary>
    public override bool HandleInitializationOf(Data.Doc.Topologies.LogicalTopology topology)
    {
      return true;
    }

    public override bool HandleOnlineModeOf(Data.Doc.Topologies.LogicalTopology topology)
    {
      return true;
    }

    public override IList<FeatureClass> GetSupportedFeatureClasses(Data.Doc.Topologies.LogicalTopology topology)
    {
      return defaultLogic.GetSupportedFeatureClasses(topology);
    }

    public override IList<Data.Attribute> GetNeededAttributes(Data.Doc.Topologies.LogicalTopology topology, FeatureClass fc)
    {
      return defaultLogic.GetNeededAttributes(topology, fc);
    }

    public override void CreateLiveConnections(InMemoryDb db, Tolerance tolerance, Data.DAL.FidGetter fidGetter, ref bool connectionsCreated)
    {
      defaultLogic.CreateLiveConnections(db, tolerance, fidGetter, ref connectionsCreated);
    }

    public override void AddFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
    {
      defaultLogic.AddFeature(feature, trans, ref topologyUpdated);
      RefreshFlyIn(feature, trans);
    }

    public override void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
    {
      // The default logic reruns only when the split feature class ID, the geometry flow or the
      // geometry changed. For example, an attribute-only edit skips it but still refreshes the
      // fly-in. The static Equals also covers null geometries.
      if (oldFeature.Definition.TopologyFcSplit.ID != feature.Definition.TopologyFcSplit.ID || oldFeature.GeometryFlow != feature.GeometryFlow || !Equals(oldFeature.Geometry, feature.Geometry))
      {
        defaultLogic.ModifyFeature(oldFeature, feature, trans, ref topologyUpdated);
      }
      RefreshFlyIn(feature, trans);
    }

    public override void RemoveFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
    {
      defaultLogic.RemoveFeature(feature, trans, ref topologyUpdated);
      // Passing true marks the feature as deleted, so a fly-in rooted on it is cleared instead of
      // reloaded.
      RefreshFlyIn(feature, trans, true);
    }

    public override void SplitFeature(TopologyFeature oldFeature, IList<TopologyFeature> newFeatures, TopologyTransaction trans, ref bool topologyUpdated)
    {
      defaultLogic.SplitFeature(oldFeature, newFeatures, trans, ref topologyUpdated);
      // The old feature is refreshed as deleted before the new pieces. For the web fly-in, each
      // later call may save and reload again, once per new feature.
      RefreshFlyIn(oldFeature, trans, true);
      foreach (var newFeature in newFeatures)
      {
        RefreshFlyIn(newFeature, trans);
      }
    }

    public override void JoinFeatures(IList<TopologyFeature> oldFeatures, TopologyFeature newFeature, TopologyTransaction trans, ref bool topologyUpdated)
    {
      defaultLogic.JoinFeatures(oldFeatures, newFeature, trans, ref topologyUpdated);
      foreach (var oldFeature in oldFeatures)
      {
        RefreshFlyIn(oldFeature, trans, true);
      }
      RefreshFlyIn(newFeature, trans);
    }

    private ConnectivityFlyInDesktop FlyInDesktop
    {
      get
      {
        // If the connection's document is not a Document, or the plug-in is absent, null is
        // returned and RefreshFlyIn skips the desktop panel.
        if (Connection.GetDocument() is Document document)
        {
          var plugIn = document.PlugIns.Item(
           typeof(ConnectivityFlyInDesktop));
          if (plugIn != null)
            return plugIn.PlugInObject as ConnectivityFlyInDesktop;
        }

        return null;
      }
    }

    private ConnectivityFlyInWeb FlyInWeb
    {
      get
      {
        if (Connection.GetDocument() is Document document)
        {
          var plugIn = document.PlugIns.Item(
            typeof(ConnectivityFlyInWeb));
          if (plugIn != null)
            return plugIn.PlugInObject as ConnectivityFlyInWeb;
        }

        return null;
      }
    }

    private void RefreshFlyIn(TopologyFeature feature, TopologyTransaction trans, bool deleted = false)
    {
      var desktop = FlyInDesktop;
      if (desktop != null)
      {
        // Only a deleted feature that is the current root clears the panel. A hidden panel is left
        // untouched.
        if (deleted && desktop.RootFeature != null && desktop.RootFeature.FID == feature.Fid)
        {
          if (desktop.FlyInMode != FlyInMode.Hidden)
          {
            desktop.ShowNoFeatureSelected();
          }
        }
        else
        {
          // Every other case, including a deleted feature that is not the root, reloads the tree
          // for the transaction's topology if the panel is visible.
          if (desktop.FlyInMode != FlyInMode.Hidden)
          {
            desktop.ReloadTree(new List<Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology> { trans.Topology });
          }
        }
      }
      var web = FlyInWeb;
      if (web != null)
      {
        // The web panel is touched only when it is available and already has a root feature.
        // Otherwise nothing happens.
        if (web.IsAvailable && web.RootFeature != null)
        {
          if (deleted && web.RootFeature.FID == feature.Fid)
          {
            web.HideFlyIn();
          }
          else
          {
            // Saves the transaction and waits for the writer, so the tree reload runs only after
            // the pending writes have completed.
            trans.SaveToDb();
            trans.Writer.WaitForCompletion();
            web.ReloadTree(new List<Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology> { trans.Topology });
          }
        }
      }
    }
  }
}
