using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Attribute = System.Attribute;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
  /// <summary>
  /// Transmission variant of the common electric explorer; it adds Pole and Tower containers, keeps
  /// those classes out of the structural container and refreshes their images when conductors or
  /// structures change.
  /// </summary>
  public class ElectricExplorerDocumentFlyIn: Autodesk.Map.IM.Modules.Electric.Common.Forms.ElectricExplorerDocumentFlyIn
  {
    private ElectricExplorerFunctions eeFunctions;
    private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricExplorerDocumentFlyIn));

    protected override Autodesk.Map.IM.Modules.Electric.Common.ElectricExplorerFunctions EEFunctions
    {
      get
      {
        // Created lazily on first access. Connection_MetaTablesLoaded replaces it, so callers
        // should read this property each time rather than keep the instance.
        return eeFunctions ?? (eeFunctions = new ElectricExplorerFunctions(Document));
      }
    }

    protected override void RegisterMapCommands()
    {
      // Register MapCommands by chosen model
      MapCommands = new NAMapCommands(Document, (Autodesk.Map.IM.Modules.ElectricNA.ElectricExplorerFunctions)EEFunctions);

      System.Diagnostics.Debug.Assert(MapCommands != null, "MapCommands should be initialized.");
      MapCommands.RegisterMapCommands();
    }

    /// <summary>
    /// Order matters. Pole and Tower containers must exist before their property items are set, and
    /// the image updater reads Containers["Structural"], so that container must be loaded by then.
    /// </summary>
    protected override void LoadFeatureContainers()
    {
      // EL_POLE
      initPoleContainer();

      // EL_TOWER
      initTowerContainer();

      // Can only be Pole, Tower or Structure
      InitContainerSupportedDynamicPropertyItems();

      // Update Image (referenced Conductor shown and Insertion/Deletion of Pole or Tower)
      initImageUpdater();
    }

    protected override void InitProfiles()
    {
      // add transmission profile
      AddProfile(Resources.DefaultProfileName_Transmission, new[] {"Segment", "Conductor", "Devices", "Pole", "Tower", "Structural"});
    }

    protected override void InitMenu()
    {
      // load common electric menu items
      ExtendMenu(this);
      // overload menu items to be specific for transmission
      ExtendMenu((ElectricExplorerFunctions) EEFunctions);
    }

    #region special from tower and pole

    private void InitContainerSupportedDynamicPropertyItems()
    {
      // Throws if initPoleContainer has not yet added "Pole" to Containers.
      var poleContainer = (FeatureContainer)Containers["Pole"];
      poleContainer.Document = Document;
      var poleFClass = Document.Connection.FeatureClasses.Get("EL_POLE");
      var featurePropertyItemPole = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(poleFClass, -1L));
      // ReSharper disable once CoVariantArrayConversion
      poleContainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { featurePropertyItemPole };

      // Only these columns are shown in the pole grid. Tower uses the same list so the two grids
      // stay alike.
      SetColumnsVisible(poleContainer, "FeatureImage", "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_TEMPLATE", "FID_EXTENDED_TEMPLATE");

      var towerContainer = (FeatureContainer)Containers["Tower"];
      towerContainer.Document = Document;
      var towerFClass = Document.Connection.FeatureClasses.Get("EL_TOWER");
      var featurePropertyItemTower = new FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(towerFClass, -1L));
      // ReSharper disable once CoVariantArrayConversion
      towerContainer.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { featurePropertyItemTower };

      SetColumnsVisible(towerContainer, "FeatureImage", "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_TEMPLATE", "FID_EXTENDED_TEMPLATE");
    }

    /// <summary>
    /// Poles and towers have their own containers. Removing them here keeps each one from showing
    /// up twice under Structural.
    /// </summary>
    protected override void initStructuresContainer()
    {
      var structFClasses = Autodesk.Map.IM.Modules.Electric.Common.API.StructuralNode.GetStructuralNodeFeatureClasses(this.Document.Connection);
      structFClasses.Remove(this.Document.Connection.FeatureClasses.Get("EL_POLE"));
      structFClasses.Remove(this.Document.Connection.FeatureClasses.Get("EL_TOWER"));
      base.initStructuresContainer(structFClasses);
    }

    private void initPoleContainer()
    {
      // no image configured
      string caption = Document.Connection.FeatureClasses.Get("EL_POLE").Caption;
      // The container key "Pole" must match the lookups in
      // InitContainerSupportedDynamicPropertyItems, PoleImageUpdater_FeatureClass and the profile
      // list in InitProfiles.
      FeatureContainer container = AddNewContainer("Pole", caption);
     container.IconPath = "Numbering";
    }

    private void initTowerContainer()
    {
      // no image configured
      string caption = Document.Connection.FeatureClasses.Get("EL_TOWER").Caption;
      FeatureContainer container = AddNewContainer("Tower", caption);
      container.IconPath = "Outage_Transmission_Feeder_Tower";
    }

    /// <summary>
    /// Any conductor insert, update or delete refreshes both pole and tower images. Structural
    /// features react only to inserts and deletes, because only adding or removing one changes what
    /// a pole or tower image shows.
    /// </summary>
    private void initImageUpdater()
    {
      FeatureClass fc_cond = this.Document.Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
      fc_cond.Inserted += PoleImageUpdater_FeatureClass;
      fc_cond.Deleted += PoleImageUpdater_FeatureClass;
      fc_cond.Updated += PoleImageUpdater_FeatureClass;
      fc_cond.Inserted += TowerImageUpdater_FeatureClass;
      fc_cond.Deleted += TowerImageUpdater_FeatureClass;
      fc_cond.Updated += TowerImageUpdater_FeatureClass;

      // Only classes already in the Structural container at this point get handlers. Poles and
      // towers are not among them, since initStructuresContainer removes them.
      foreach (FeatureClass fc in Containers["Structural"].FeatureClasses)
      {
        fc.Deleted += TowerImageUpdater_FeatureClass;
        fc.Inserted += TowerImageUpdater_FeatureClass;
        fc.Deleted += PoleImageUpdater_FeatureClass;
        fc.Inserted += PoleImageUpdater_FeatureClass;
      }
    }

    /// <summary>
    /// Reapplies the image to every pole in the container, not just the affected one. Cost grows
    /// with the number of listed poles on each conductor or structure change.
    /// </summary>
    private void PoleImageUpdater_FeatureClass(object sender, EventArgs e)
    {
      IFeatureContainer poleContainer = Containers["Pole"];
      foreach (FeaturePropertyItem dpi in poleContainer.Items)
      {
        Log.DebugFormat("Update image for Pole {0}", dpi.Feature.FID);
        EEFunctions.FeatureImageApply_Pole(dpi);
      }
    }

    private void TowerImageUpdater_FeatureClass(object sender, EventArgs e)
    {
      IFeatureContainer towerContainer = Containers["Tower"];
      foreach (FeaturePropertyItem dpi in towerContainer.Items)
      {
        Log.DebugFormat("Update image for Tower {0}", dpi.Feature.FID);
        EEFunctions.FeatureImageApply_Tower(dpi);
      }
    }
    #endregion

    [CanBeNull]
    protected override string GetIsNotAvailableMessage()
    {
      // only Electric and Structural are allowed
      var topologyMandatory = new[] {"Electric", "Structural"};
      foreach (string topologyName in topologyMandatory)
      {
        // A topology that exists but is not a LogicalTopology gives null from the 'as' cast, and
        // it is reported as not found.
        var topology = Document.Connection.Topologies[topologyName] as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
        if(topology == null)
          return string.Format(Resources.errorMsg_TopologyNotFound, topologyName);
      }

      // Reached only when both mandatory topologies are present; the base check then decides.
      return base.GetIsNotAvailableMessage();
    }
    #region Document Events

    protected override void ElectricExplorerDocumentFlyIn_Load(object sender, EventArgs e)
    {
      // set the helper instance not only to one of the installed modules, but only if no module is set yet
      var helper = ElectricHelper.GetInstance(this.Document.Connection);
      // First explorer to load wins; later modules on the same connection leave the helper's
      // explorer untouched.
      if (helper.ElectricExplorer == null)
        helper.ElectricExplorer = this;

      // after loading the metadata, we must registere the appropriate map command for Electric
      Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;

      // call base logic
      base.ElectricExplorerDocumentFlyIn_Load(sender, e);
    }

    private void Connection_MetaTablesLoaded(object sender, EventArgs e)
    {
      Log.Debug("ReAttach handlers for image updater");
      // set the helper instance not only to one of the installed modules, but only if no module is set yet
      var helper = ElectricHelper.GetInstance(this.Document.Connection);
      if (helper.ElectricExplorer == null)
        helper.ElectricExplorer = this;

      // Metadata reload makes the old functions object outdated, so a new one is built and handed
      // to existing map commands below.
      eeFunctions = new ElectricExplorerFunctions(Document);

      if (MapCommands == null)
      {
        // register my Mapcommands, if they're not available
        RegisterMapCommands();
      }
      else
      {
        // replace my Mapcommand.Functions with the new functions;
        MapCommands.Functions = EEFunctions;
      }
    }

    #endregion
    #region respond on actions

    protected override void OnSelectFromTrace()
    {
      // To get the Highlight, we need the Handle
      if (IsHandleCreated)
      {
        // The Highlighing is located in the class SelectFromTrace
        // where the tracer sets the Flag IsSegmentTrace in Tracer.cs
        MethodInvoker del = delegate { EEFunctions.SelectFromTrace(this); };
        // BeginInvoke needs a created handle; otherwise the selection request is only logged and
        // dropped.
        this.BeginInvoke(del);
      }
      else
      {
        Log.Warn("Handle not created");
      }
    }

    #endregion
  }
}
