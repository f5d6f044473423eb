using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.TbpReader;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules
{
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

  /// <summary>
  /// Base for plug-ins that keep a logical topology in step with feature edits. It must be declared
  /// as a FeatureRules plug-in, and its IPlugIn members are stubs.
  /// </summary>
  public abstract class TopologyUpdater : FeatureRulePlugIn, ITopologyInitializationLogic, IPlugIn
  {
    public override void OnLoad(object sender, EventArgs e)
    {
      RuleEngine.RulesAttached += Engine_RulesAttached;
      base.OnLoad(sender, e);
    }

    public override void OnUnload(object sender, EventArgs e)
    {
      // Must mirror OnLoad; otherwise the handler stays attached and keeps registering this
      // unloaded updater.
      RuleEngine.RulesAttached -= Engine_RulesAttached;
      base.OnUnload(sender, e);
    }

    void Engine_RulesAttached(object sender, EventArgs e)
    {
      FeatureRulePlugIn p;
      // Without the LogicalTopologyRules plug-in nothing is registered, neither the updater nor
      // any online mode.
      if (RuleEngine.TryGetFeatureRulePlugin(typeof (LogicalTopologyRules), out p))
      {
        var t = (LogicalTopologyRules) p;
        t.Register(this);
        // Online mode is registered per logical topology, and only where HandleOnlineModeOf
        // returns true. Other topology types are skipped.
        foreach (var r in Connection.Topologies)
        {
          if (r.Type != TopologyType.Logical)
          {
            continue;
          }
          
          var d = (LogicalTopology)r;
          if (!HandleOnlineModeOf(d))
          {
            continue;
          }

          t.RegisterOnlineMode(this, d.ID);
        }
      }
    }

    [UsedImplicitly, PlugInInit]
    protected void PlugInInit([NotNull] PlugInDefinition definition)
    {
      // A wrong plug-in type in the definition is rejected with InvalidTbpFileException, which
      // names the class and the file.
      if (definition.PlugInType != PlugInType.FeatureRulePlugIn)
      {
        throw new InvalidTbpFileException(definition.File,
          string.Format(Properties.Resources.TopologyUpdaterMustBeFeatureRulePlugIn,
          definition.ClassName, definition.File.Name));
      }
    }

    /// <summary>Returns true if the plugin is to be triggered to handle initialization of the logical topology 
    /// at hand. This may be true if the plugin handles online mode of the logical topology and does not handle
    /// initialization.</summary>
    public abstract bool HandleInitializationOf([NotNull] LogicalTopology topology);

    /// <summary>Returns true if the topology updater is to be triggered on changes to a feature of any of the
    /// feature classes returned by GetSupportedFeatureClasses, false otherwise.</summary>
    public abstract bool HandleOnlineModeOf([NotNull] LogicalTopology topology);

    /// <summary>Returns attributes needed that may contain code articles determining operational behavior.
    /// These attributes will be returned and returned with all retrieved topology features that it applies
    /// to. Returns an empty list for none.</summary>
    [NotNull]
    public abstract IList<Data.Attribute> GetNeededAttributes([NotNull] LogicalTopology topology,
      [NotNull] FeatureClass fc);

    /// <summary>Returns the feature classes that any feature of may require update by the topology updater
    /// when changed by another feature class logic, and for which the plugin updates the topology on changes.
    /// Must not return null and must not contain duplicates. Returns empty collection for none.</summary>
    [NotNull]
    public virtual IList<FeatureClass> GetSupportedFeatureClasses([NotNull] LogicalTopology topology)
    {
      // By default every base class of the topology is handled. Overrides must return no null and
      // no duplicates.
      return topology.BaseClasses;
    }

    /// <summary>Must update everything that needs to be re-established when an edit in the database has caused
    /// the logical topology to be inconsistent. This topology updater is executed for each feature class
    /// returned by GetSupportedFeatureClasses.</summary>
    public abstract void CreateLiveConnections([NotNull] InMemoryDb db, [NotNull] Tolerance tolerance,
      [NotNull] FidGetter fidGetter, ref bool connectionsCreated);

    /// <summary>Called when a new feature has been added. The topology must be updated if necessary, the
    /// changes should be registered in the topology transaction (for easier roll back if needed). The real
    /// database should not be updated. Note that topologyUpdated must be set to true if an update was done.</summary>
    public abstract void AddFeature([NotNull] TopologyFeature feature, [NotNull] TopologyTransaction trans,
      ref bool topologyUpdated);

    /// <summary>Called when an existing feature has been changed. The topology must be updated if necessary, the
    /// changes should be registered in the topology transaction (for easier roll back if needed). The real
    /// database should not be updated. Note that topologyUpdated must be set to true if an update was done.</summary>
    public abstract void ModifyFeature([NotNull] TopologyFeature oldFeature, [NotNull] TopologyFeature feature,
      [NotNull] TopologyTransaction trans, ref bool topologyUpdated);

    /// <summary>Called when an existing feature has been removed. The topology must be updated if necessary, the
    /// changes should be registered in the topology transaction (for easier roll back if needed). The real
    /// database should not be updated. Note that topologyUpdated must be set to true if an update was done.</summary>
    public abstract void RemoveFeature([NotNull] TopologyFeature feature, [NotNull] TopologyTransaction trans,
      ref bool topologyUpdated);

    /// <summary>Called when a feature has been split. The orginal feature is being split into a number of
    /// new features. The default implementation removes the original feature and adds all the new ones.</summary>
    public virtual void SplitFeature([NotNull] TopologyFeature oldFeature,
      [NotNull] IList<TopologyFeature> newFeatures, [NotNull] TopologyTransaction trans,
      ref bool topologyUpdated)
    {
      // A flag that is already true on entry means the split counts as handled, and nothing is
      // removed or added.
      if (topologyUpdated)
      {
        return;
      }
      
      // The flag starts true and is ANDed with each call's report, so it ends true only if the
      // removal and every addition updated. Example: remove true, adds true and false gives false.
      // With no new features it equals the removal's result.
      topologyUpdated = true;
      var hasUpdated = false;
      RemoveFeature(oldFeature, trans, ref hasUpdated);
      topologyUpdated &= hasUpdated;
      
      foreach (var newFeature in newFeatures)
      {
        // Reset before each call, since an updater that does nothing leaves the flag as it was,
        // which would carry over the previous report.
        hasUpdated = false;
        AddFeature(newFeature, trans, ref hasUpdated);

        topologyUpdated &= hasUpdated;
      }
    }

    /// <summary>Called when features have been joined into one feature. The orginal features are being
    /// removed and replaced by a new one. The default implementation removes the original features and
    /// adds the new one.</summary>
    public virtual void JoinFeatures([NotNull] IList<TopologyFeature> oldFeatures,
      [NotNull] TopologyFeature newFeature, [NotNull] TopologyTransaction trans, ref bool topologyUpdated)
    {
      // Same rules as SplitFeature: a flag already true skips everything, and the result is the
      // AND of each removal and the final addition. With no old features it equals the addition's
      // result.
      if (topologyUpdated)
      {
        return;
      }
      
      topologyUpdated = true;
      var hasUpdated = false;
      foreach (var oldFeature in oldFeatures)
      {
        RemoveFeature(oldFeature, trans, ref hasUpdated);

        topologyUpdated &= hasUpdated;
        hasUpdated = false;
      }

      AddFeature(newFeature, trans, ref hasUpdated);
      topologyUpdated &= hasUpdated;
    }

    /// <summary>
    /// A licence is always reported as available.
    /// </summary>
    bool IPlugIn.LicenseAvailable()
    {
      return true;
    }

    PlugIn IPlugIn.PlugIn
    {
      get { return null; }
    }

    void IPlugIn.PlugInInit(IPlugInHost host, string className, PlugIn PlugIn)
    {
      // Not supported
    }

    void IPlugIn.PlugInInitEvents()
    {
      // Not supported
    }

    void IPlugIn.PlugInDeregisterEvents()
    {
      // Not supported
    }

    public override bool IsPlugInAvailable
    {
       get { return true; }
    }
  }
}
