/*
 * Holds the water acquisition, control and report workflows. Each public entry method first runs
 * CheckWorkflowStartConditions. Most then show a container of option controls in the workflow
 * explorer fly-in, and its Closed handler (or a double-click) starts an Application.Interaction
 * callback. Some entry methods start that callback directly, and ReportGeneration previews a
 * report instead. The callbacks loop over map digitizing until the user escapes, link the new
 * features to related records by writing foreign-key attributes such as FID_SITE, FID_PIPE,
 * FID_FACILITY or FID_PRESSUREZONE, and split pipes where new points land on them. Instance fields
 * carry state between these asynchronous steps: _point and _line hold the point or pipe last
 * created or selected, and _siteData, _geomData, _chooseFCData and pointFClassName hold the
 * options a later step reads back.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Data.Util;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Water.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Predefined;
using System;
using System.Collections.Generic;
using System.Globalization;
using DesktopIconNames = Autodesk.Map.IM.ImageResources.Desktop.IconNames;
using PipeRBData = Autodesk.Map.IM.Modules.Gas.Forms.PipeRBData;
using ProtectionCBData = Autodesk.Map.IM.Modules.Gas.Forms.ProtectionCBData;
// the structure step (CreateFacility) uses Gas's structure chooser: no part holds the Water StructureControlDesktop/Web that Water's own StructureData and UserControlFactory wait for
using StructureData = Autodesk.Map.IM.Modules.Gas.Forms.StructureData;
using UserControlFactory = Autodesk.Map.IM.Modules.Gas.UserControlFactory;


namespace Autodesk.Map.IM.Modules.Water
{
  #region Acquisition workflows

  /// <summary>
  /// Workflow plug-in whose methods marked with WorkflowMethodDescription are the entry points;
  /// each attribute names one of the workflow constants below and the parent node it appears under.
  /// </summary>
  public sealed class AcquisitionWorkflows : WorkflowPlugIn
  {
    #region CONSTANTS

    /// <summary>
    /// Workflow identifiers used in the WorkflowMethodDescription attributes; the three ParentNode
    /// names serve as ParentWorkflowName values that group the acquisition, control and report
    /// entries.
    /// </summary>
    internal const string WorkflowNameParentNode = "WA ACQUISITION ParentNode";
    private const string WorkflowNameCreateDamage = "WA ACQUISITION CreateDamage";
    private const string WorkflowNameCreateFacility = "WA ACQUISITION CreateFacility";
    private const string WorkflowNameCreateFireHydrant = "WA ACQUISITION CreateFireHydrant";
    private const string WorkflowNameCreateHouseConnection = "WA ACQUISITION CreateHouseConnection";
    private const string WorkflowNameCreateNetworkPipe = "WA ACQUISITION CreateNetworkPipe";
    private const string WorkflowNameCreateNetworkPoint = "WA ACQUISITION CreateNetworkPoint";
    private const string WorkflowNameCreateNonEndingPipe = "WA ACQUISITION CreateNonEndingPipe";
    private const string WorkflowNameCreatePressureZone = "WA ACQUISITION CreatePressureZone";
    private const string WorkflowNameCreateProtection = "WA ACQUISITION CreateProtection";
    private const string WorkflowNameCreateSiteFacility = "WA ACQUISITION CreateSiteFacility";
    internal const string WorkflowNameReportParentNode = "WA REPORT ParentNode";
    private const string WorkflowNameReportGenerateReport = "WA REPORT GenerateReport";
    internal const string WorkflowNameControlParentNode = "WA CONTROL ACQUISITION ParentNode";
    private const string WorkflowNameControlCreateControlCable = "WA CONTROL ACQUISITION CreateControlCable";
    private const string WorkflowNameControlCreateControlPoint = "WA CONTROL ACQUISITION CreateControlPoint";

    #endregion

    #region Attributes

    /// <summary>
    /// Cached "WA" utility, filled on first use by the Utility property and cleared by
    /// Connection_MetaTablesLoaded so it is fetched again after the meta tables reload.
    /// </summary>
    private Utility? _utility;
    /// <summary>
    /// Kept so the MetaTablesLoaded handler is created and subscribed only once, however often the
    /// Utility property is read.
    /// </summary>
    private EventHandler? _metaTablesLoaded;
    /// <summary>
    /// Point class name set by HouseConnectionCreation ("WA_HOUSE_CONNECTOR") or
    /// FireHydrantCreation ("WA_HYDRANT") and read later by DigitizeCreateSpecialPointsInteraction;
    /// the value last set wins.
    /// </summary>
    private string? pointFClassName;

    /// <summary>
    /// Network point options taken from the container on OK or double-click and read by
    /// DigitizePoint and AddSite on every pass of the digitize loop; _geomData is also assigned by
    /// SiteFacilityCreation.
    /// </summary>
    private ConnectPointRBData? _siteData;
    private GeometryTypeRBData? _geomData;
    private ChooseFeatureClassData? _chooseFCData;
    /// <summary>
    /// Point last digitized by the network point or control point workflow; ConnectSite, AddSite,
    /// SplitPipeInteraction and DigitizeCabinet write links onto it, so it must be set before they
    /// run.
    /// </summary>
    private UtilityPoint? _point;
    /// <summary>
    /// Pipe that AddProtections links casings and anodes to and that SplitPipeInteraction splits;
    /// set by GetPipe results, pipe digitizing or pipe selection.
    /// </summary>
    private UtilityLine? _line;

    #endregion

    #region Constructors

    public AcquisitionWorkflows()
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the "WA" utility of the current connection, re-reading it whenever the cache was
    /// cleared; CheckWorkflowStartConditions treats a null result as an invalid data model.
    /// </summary>
    private Utility Utility
    {
      get
      {
        // The subscription happens on first access only, because _metaTablesLoaded stays non-null
        // afterwards.
        if (_metaTablesLoaded == null)
        {
          _metaTablesLoaded = new EventHandler(Connection_MetaTablesLoaded);
          Document.Connection.MetaTablesLoaded += _metaTablesLoaded;
        }
        // After a meta table reload has set _utility to null, the next access looks the utility up
        // again instead of reusing the stale object.
        if (_utility == null)
        {
          _utility = Document.Connection.Utilities["WA"];
        }
        return _utility;
      }
    }

    #region Connection_MetaTablesLoaded

    /// <summary>
    /// Dropping the cached utility here forces the Utility property to fetch a fresh one from
    /// Document.Connection.Utilities on its next read.
    /// </summary>
    private void Connection_MetaTablesLoaded(object? sender, EventArgs e)
    {
      _utility = null;
    }

    #endregion

    #region CreateUFC

    /// <summary>
    /// Wraps the named feature class in its utility feature class so callers can use Digitize,
    /// Create, InsertFeature and split-aware operations; both lookups may return null.
    /// </summary>
    private UtilityFeatureClass? CreateUFC(string fcName)
    {
      FeatureClass? fClass = Document.Connection.FeatureClasses[fcName];
      UtilityFeatureClass? uFClass = UtilityFeatureClassFactory.GetInstance(fClass);
      return uFClass;
    }

    #endregion

    #region GetPipe

    /// <summary>
    /// Finds the pipe at a point: searches the utility's line feature class within the tolerance of
    /// fClass (the class of the point being placed, not of the pipe) and returns the first hit as a
    /// UtilityLine, or null when there is no utility, no hit or no utility class.
    /// </summary>
    private UtilityLine? GetPipe(Graphic.Point point, FeatureClass fClass)
    {
      Utility water = Document.Connection.Utilities["WA"];
      if (water == null)
      {
        return null;
      }

      // The tolerance comes from the caller's point class, so the search radius depends on which
      // point type is being placed.
      FeatureList foundPipes = water.LineFeatureClass.GetFeatures(true, point, fClass.Tolerance);
      if (foundPipes.Count == 0)
      {
        return null;
      }

      // When several lines are within tolerance, only the first in the returned list is used.
      Feature foundPipe = foundPipes[0];
      UtilityFeatureClass? pipeUFClass = UtilityFeatureClassFactory.GetInstance(foundPipe);
      if (pipeUFClass == null)
      {
        return null;
      }

      // The "as" cast yields null if the found utility feature is not a line, which callers treat
      // like "no pipe found".
      UtilityFeature? fitting = pipeUFClass.GetUtilityFeature(foundPipe);
      return fitting as UtilityLine;
    }

    #endregion

    #region AddProtections

    /// <summary>
    /// Lets the user digitize casings and/or anodes and links each to the pipe in _line through
    /// FID_PIPE; _line must already be set by the calling workflow.
    /// </summary>
    private void AddProtections(bool casing, bool anode)
    {
      if (casing)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeCasingESC);
        // Casings are digitized as polygons in WA_CASING until the user escapes; the returned list
        // may be empty.
        FeatureList? casings = Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["WA_CASING"], FeatureClassType.Polygon, Resources.Casing, null, false);
        if (casings.Count > 0)
        {
          for (int i = 0; i < casings.Count; i++)
          {
            Feature aCasing = casings[i];
            // Only features belonging to WA_CASING get the pipe link; anything else in the list is
            // left untouched.
            if (aCasing.FeatureClass.Name.Equals("WA_CASING"))
            {
              Autodesk.Map.IM.Data.Attribute attr = aCasing.Attributes["FID_PIPE"];
              // The link stores the pipe's attribute feature FID, and UpdateFeature writes it back
              // to the casing record.
              attr.Value = _line!.AttrFeature.FID;
              aCasing.FeatureClass.UpdateFeature(ref aCasing);
              // Registered features are shown in the fly-in result list once the workflow ends.
              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(aCasing);
            }
          }
        }
      }

      if (anode)
      {
        // The pipe feature is read once before digitizing so every anode of this pass gets the
        // same FID_PIPE.
        Feature pipeFeature = _line!.AttrFeature;
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeAnodesESC);
        // Anodes are digitized as points in WA_ANODE; unlike the casing loop, every returned
        // feature is linked without a class check.
        FeatureList? anodes = Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["WA_ANODE"], FeatureClassType.Point, Resources.Anode, null, false);
        for (int i = 0, count = anodes.Count; i < count; i++)
        {
          Feature anode1 = anodes[i];
          anode1.Attributes["FID_PIPE"].Value = pipeFeature.FID;
          anode1.FeatureClass.UpdateFeature(ref anode1);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(anode1);
        }
      }
    }

    #endregion

    #region ConnectSite

    /// <summary>
    /// Asks the user to pick a site shape and copies its FID_SITE onto the geometry feature of
    /// _point, tying the point to the same site record.
    /// </summary>
    private void ConnectSite()
    {
      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageChooseSiteConnect);
      Feature? foundFeature = null;
      FeatureClass? foundFClass = null;
      // Repeats until the chosen feature belongs to one of the three site shape classes;
      // foundFClass starts as null, so the prompt runs at least once.
      while (foundFClass != Document.Connection.FeatureClasses["WA_SITE_POINT"] &&
             foundFClass != Document.Connection.FeatureClasses["WA_SITE_LINE"] &&
             foundFClass != Document.Connection.FeatureClasses["WA_SITE_POLYGON"])
      {
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageChooseSiteConnectESC);
        Document.Map.ChooseFeature(Resources.SelectSiteToConnectWith, out foundFeature, out foundFClass, out _,
                                   out _);
        // An empty pick asks whether to keep trying; confirming loops to another pick, declining
        // returns and leaves the point unlinked.
        if (foundFeature == null)
        {
          bool ret = Application.ConfirmBox(Resources.NoSiteSelectedStillConnect, Resources.NoSiteSelected);
          if (ret == false)
          {
            return;
          }
        }
      }

      // The point's geometry feature, not its attribute feature, carries FID_SITE here, matching
      // what AddSite writes.
      Feature point = _point!.GeomFeature;
      Autodesk.Map.IM.Data.Attribute attrGeom = point.Attributes["FID_SITE"];
      // The site shape already holds the FID of its WA_SITE record, so copying that value joins
      // the point to the same site.
      Autodesk.Map.IM.Data.Attribute attrFound = foundFeature!.Attributes["FID_SITE"];
      attrGeom.Value = attrFound.Value;
      point.FeatureClass.UpdateFeature(ref point);
    }

    #endregion

    #region CheckWorkflowStartConditions

    /// <summary>
    /// Check if all conditions to start a workflow are met
    /// </summary>
    /// <param name="document">The used document</param>
    /// <param name="utilityToCheck">Utility to check.</param>
    /// <param name="workflowMethod">The workflow as delegate.</param>
    /// <param name="checkGraphic">If true, the map control is checked to be connected</param>
    /// <param name="checkTopology">if true, the used topology must be initialized</param>
    /// <returns>True if all conditios are met</returns>
    internal static bool CheckWorkflowStartConditions(Document document, Utility? utilityToCheck,
                                                      GenericDelegate? workflowMethod, bool checkGraphic, bool checkTopology)
    {
      //We must check if the conditions to call this workflow are met

      //Is DocumentPlugIn loaded?
      DocumentPlugIn? docPlugIn = DocumentPlugIn.GetLoadedInstance(document);
      // Checks run in a fixed order and stop at the first failure: module loaded, data model
      // present, topology initialized, alternative-location rules, then map connection; each
      // failure except the last shows a message.
      if (docPlugIn == null)
      {
        // Module not loaded or activated
        document.ApplicationObject.MessageBox(Resources.ErrorModuleDeactivated, Resources.ModuleName);
        // Returning false makes every entry workflow return at once without showing its container.
        return false;
      }

      //Does used DataModel exist?
      if (utilityToCheck == null)
      {
        document.ApplicationObject.MessageBox(Resources.ErrorDataModelInvalid, Resources.ModuleName);
        return false;
      }

      //Is the used Topology (if there is one) initialized?
      if (checkTopology && utilityToCheck.Topology != null && !utilityToCheck.Topology.Initialized)
      {
        // Only reached when checkTopology is true and the utility has a topology that is not
        // initialized; the topology name fills the message placeholder.
        document.ApplicationObject.MessageBox(
          string.Format(CultureInfo.CurrentCulture, Resources.ErrorTopologyNotInitialized, utilityToCheck.Topology.Name), Resources.ModuleName);
        return false;
      }

      //Are we trying to use a workflow in an alternative location?
      if (workflowMethod != null && workflowMethod.Method != null)
      {
        // Reads the WorkflowAlternativeLocation attribute of the workflow method through
        // reflection; its absence means the workflow may run only in the default location.
        object[] attrib = workflowMethod.Method.GetCustomAttributes(typeof(WorkflowAlternativeLocationAttribute), false);
        if (attrib.Length == 0)
        {
          //This Worflow isn't marked with the WorkflowAlternative-attribute (which means that it's not enabled 
          //for alternative locations).
          if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef)
          {
            // Without the attribute, any selected location other than the default blocks the
            // workflow.
            document.ApplicationObject.MessageBox(Resources.WorkflowNotExecutableInAlternativeLocation, Resources.ModuleName);
            return false;
          }
        }
        else
        {
          //This Worflow is marked with the WorkflowAlternativeAttribute
          WorkflowAlternativeLocationAttribute? willo = attrib[0] as WorkflowAlternativeLocationAttribute;
          // With the attribute, a non-default location is allowed only when the attribute enables
          // it; ReportGeneration carries WorkflowAlternativeLocation(true) and so passes here.
          if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef && !willo!.IsEnabledForAlternativeLocation)
          {
            document.ApplicationObject.MessageBox(Resources.WorkflowNotExecutableInAlternativeLocation, Resources.ModuleName);
            return false;
          }
        }
      }



      //If we need graphic then it has to be connected
      if (checkGraphic)
      {
        // A map that is not connected ends the check with false and no message from this method.
        if (document.Map.IsConnected(true) == false)
        {
          return false;
        }
      }
      return true;
    }

    #endregion

    #endregion

    #region network point creation

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// feature class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateNetworkPoint, "WorkflowNameNetworkPointCreation", "WaterNetworkPointNew", 0,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void NetworkPointCreation()
    {
      NetworkPointCreation(null);
    }

    /// <summary>
    /// Builds the network point container: point class choice (fixed when fcNameOrNull names a
    /// point class), reference feature, site option and site geometry type. Digitizing starts on OK
    /// or on a double-click in the class list.
    /// </summary>
    internal void NetworkPointCreation(string? fcNameOrNull)
    {
      // The method group is passed so CheckWorkflowStartConditions can read its attributes for the
      // alternative-location rule.
      if (CheckWorkflowStartConditions(Document, Utility, NetworkPointCreation, true, false) == false)
      {
        return;
      }

      // Only point classes registered in the water utility's dictionary are offered.
      IList<FeatureClass>? pointClasses = Utility.Dictionary.GetFeatureClasses(FeatureClassType.Point);

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,ContainerButtons.OkCancel, Resources.ModuleName);
      // On OK the handler reads the data back and starts the DigitizePoint loop; on cancel it
      // hides the fly-in.
      cont.Closed += CreateNetworkPoint_Closed;

      //SiteData
      _siteData = new ConnectPointRBData(WorkflowSupport, "siteData", Resources.AddASiteToThePoint, "Autodesk.Map.IM.Modules.Water", "LastSiteCreateNetworkPoint");
      IWorkflowUserControl? siteContrlist = WorkflowUserControlFactory.Create(_siteData);
      // Toggling the site option enables or disables the geometry type control, see
      // siteData_DataChanged.
      _siteData.DataChanged += siteData_DataChanged;

      //FeatureClass Data
      FeatureClass? preselectedFClass = null;
      // An unknown name yields no preselection and falls through to the chooser branch.
      if (!string.IsNullOrEmpty(fcNameOrNull))
      {
        preselectedFClass = Document.Connection.FeatureClasses[fcNameOrNull];
      }
      // A valid preselected point class is added only as data, so no class list is shown, yet
      // CreateNetworkPoint_Closed still finds it under "chooseFClassData".
      if (preselectedFClass != null && preselectedFClass.Type == FeatureClassType.Point)
      {
        ChooseFeatureClassData fClassData = new ChooseFeatureClassData(WorkflowSupport, "chooseFClassData", pointClasses, false,
          "Autodesk.Map.IM.Modules.Water", "LastFClassCreateNetPoint");
        List<FeatureClass> fList = new List<FeatureClass>();
        fList.Add(preselectedFClass);
        fClassData.SelectedFeatureClasses = fList;

        cont.AddWorkflowData(fClassData);

        // The reference data must be named "refData" so chooseFClassData_DataChanged can find it
        // in the data list.
        RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", preselectedFClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, preselectedFClass));
        IWorkflowUserControl refDataCont = WorkflowUserControlFactory.Create(refData);
        cont.AddUserControl(refDataCont);
      }
      else
      {
        ChooseFeatureClassData fClassData = new ChooseFeatureClassData(WorkflowSupport, "chooseFClassData", pointClasses, false,
          "Autodesk.Map.IM.Modules.Water", "LastFClassCreateNetPoint");
        // The cast to IChooseFeatureClassControl is needed for the DoubleClick event used as a
        // shortcut start.
        IChooseFeatureClassControl fClassControlList = (WorkflowUserControlFactory.Create(fClassData) as IChooseFeatureClassControl)!;
        fClassData.DataChanged += chooseFClassData_DataChanged;
        fClassControlList.DoubleClick += chooseFClassControl_DoubleClick;

        // The reference class starts as the remembered selection, or else the first offered class;
        // an empty pointClasses list would leave no class to index.
        FeatureClass refFClass;
        IList<FeatureClass?> selectedFClasses = fClassData.SelectedFeatureClasses;
        if (selectedFClasses.Count > 0)
        {
          refFClass = selectedFClasses[0]!;
        }
        else
        {
          refFClass = fClassData.FeatureClasses[0];
        }

        cont.AddUserControl(fClassControlList);

        RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", refFClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, refFClass.Caption));
        IWorkflowUserControl refDataCont = WorkflowUserControlFactory.Create(refData);
        cont.AddUserControl(refDataCont);
      }

      // Controls appear in the order added: class list or nothing, reference, site option, then
      // geometry type.
      cont.AddUserControl(siteContrlist);

      //GeomData
      FeatureClass siteFClass = Document.Connection.FeatureClasses["WA_SITE"];
      _geomData = new GeometryTypeRBData(WorkflowSupport, "geomData", string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, siteFClass), "Autodesk.Map.IM.Modules.Water", "LastSiteTypeCreateNetworkPoint");
      IWorkflowUserControl? geomContrlist = WorkflowUserControlFactory.Create(_geomData);
      cont.AddUserControl(geomContrlist);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);

      // Mirrors siteData_DataChanged for the initial state, because that handler fires only on
      // later changes.
      if (_siteData.DigitizeItem.Checked == false)
      {
        _geomData.ControlEnabled = false;
      }
    }

    #region chooseFClassData_DataChanged

    /// <summary>
    /// Keeps the reference feature control in step with the class list: the first selected class
    /// becomes the reference class and names the title; an empty selection changes nothing.
    /// </summary>
    private static void chooseFClassData_DataChanged(WorkflowData data, EventArgs e)
    {
      ChooseFeatureClassData? chooseFClassData = data as ChooseFeatureClassData;
      if (chooseFClassData == null)
      {
        return;
      }

      IList<FeatureClass?> newFClasses = chooseFClassData.SelectedFeatureClasses;
      if (newFClasses.Count > 0)
      {
        FeatureClass newFClass = newFClasses[0]!;
        WorkflowDataList dataList = data.DataList;
        RefFeatureData? refData = dataList["refData"] as RefFeatureData;
        // Assumes "refData" is in the same data list, as NetworkPointCreation adds it to the
        // container.
        refData!.FeatureClass = newFClass;
        refData.Title = string.Format(CultureInfo.CurrentCulture,
          Resources.ChooseReferenceOf, newFClass.Caption);
      }
    }

    #endregion

    #region siteData_DataChanged
    /// <summary>
    /// Enables the geometry type control only while the "digitize site" item is checked, since only
    /// that path in AddSite needs a geometry type.
    /// </summary>
    private static void siteData_DataChanged(WorkflowData data, EventArgs e)
    {
      ConnectPointRBData? siteData = data as ConnectPointRBData;
      if (siteData == null)
      {
        return;
      }
      WorkflowDataList dataList = data.DataList;
      GeometryTypeRBData? geomData = dataList["geomData"] as GeometryTypeRBData;
      if (geomData == null)
      {
        return;
      }
      if (siteData.DigitizeItem.Checked)
      {
        geomData.ControlEnabled = true;
      }
      else
      {
        geomData.ControlEnabled = false;
      }
    }
    #endregion

    #region DigitizePoint

    /// <summary>
    /// Digitizes one network point and decides what follows: no pipe nearby or a free pipe end
    /// leads to AddSite, an occupied pipe end leads to deletion and a retry, a mid-pipe position
    /// leads to the split dialog. AddSite and the split path call back here, so the method repeats
    /// until digitizing is cancelled.
    /// </summary>
    private void DigitizePoint()
    {
      try
      {
        // _chooseFCData must have been set by CreateNetworkPoint_Closed or the double-click
        // handler before this runs.
        IList<FeatureClass?> fClasses = _chooseFCData!.SelectedFeatureClasses;
        if (fClasses.Count == 0)
        {
           // With no class selected the loop ends after the message.
           Application!.MessageBox(Resources.WorkflowFinishedNoPointFeature, Resources.ModuleName);
          return;
        }

        FeatureClass fClass = fClasses[0]!;

        UtilityFeatureClass? pointFClass = UtilityFeatureClassFactory.GetInstance(fClass);

        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeNetworkPointESC);
        // SuppressMode.NoAutoSplit keeps the new point from being connected automatically. The code
        // below decides on a split itself.
        UtilityPoint? uPoint = pointFClass!.Digitize(Document, SuppressMode.NoAutoSplit) as UtilityPoint;
        // A null result means the user escaped digitizing; the fly-in is hidden and the network
        // point loop stops here.
        if (uPoint == null)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
          return;
        }

        _point = uPoint;

        // The pipe search uses the point class's tolerance; _line is set even when null so a later
        // split cannot reuse an older pipe.
        UtilityLine? uPipe = GetPipe(uPoint.Point, fClass);
        _line = uPipe;
        // A point away from any pipe is kept as is and only the site step follows.
        if (uPipe == null)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uPoint.AttrFeature);
          AddSite();
          return;
        }

        // A point on a pipe end is accepted only if that end has no point yet or the stored point
        // is this new one; otherwise it is deleted, a message shown and digitizing starts again.
        if (uPipe.IsPointOnStartOfLine(uPoint))
        {
          //On start point of pipe
          if (uPipe.GetStartPoint() != null && uPipe.GetStartPoint()!.AttrFeature.FID != uPoint.AttrFeature.FID)
          {
            uPoint.UtilityFeatureClass.DeleteFeature(uPoint);
            Application!.MessageBox(Resources.NetworkPointOnEndOfPipe, Resources.WorkflowNameNetworkPointCreation);
            // Retry by recursion; the new call reads the same shared option fields.
            DigitizePoint();
          }
          else
          {
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uPoint.AttrFeature);
            AddSite();
          }
        }
        else if (uPipe.IsPointOnEndOfLine(uPoint))
        {
          //On end point of pipe
          if (uPipe.GetEndPoint() != null && uPipe.GetEndPoint()!.AttrFeature.FID != uPoint.AttrFeature.FID)
          {
            uPoint.UtilityFeatureClass.DeleteFeature(uPoint);
            Application!.MessageBox(Resources.NetworkPointOnEndOfPipe, Resources.WorkflowNameNetworkPointCreation);
            DigitizePoint();
          }
          else
          {
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uPoint.AttrFeature);
            AddSite();
          }
        }
        else
        {
          // Mid-pipe points are not connected yet (NoAutoSplit); the split dialog decides how the
          // pipe is cut, and processing resumes in SplitPipeInteraction.
          SplitPipe();
        }
      }
      catch (System.Exception exc)
      {
        // HandleException reports the error and returns whether it was handled; unhandled errors
        // are rethrown with their original stack.
        if (!exc.HandleException(Document, ProductInfo.CurrentProductName))
        {
          throw;
        }
      }
    }

    #endregion

    #region GeomFeatureClass_Inserting
    /// <summary>
    /// Cancels every insert raised on the subscribed geometry class; it is attached only around
    /// pipe splits, where the point already exists or is inserted right afterwards, so the split
    /// adds no second point feature.
    /// </summary>
    private static void GeomFeatureClass_Inserting(object? sender, FeatureCancelEventArgs e)
    {
      e.Cancel = true;
    }
    #endregion

    #region chooseFClassControl_DoubleClick
    /// <summary>
    /// Shortcut start: a double-click in the class list begins digitizing without pressing OK, but
    /// only when a site option is chosen and, if a site is to be digitized, a geometry type is too.
    /// </summary>
    private void chooseFClassControl_DoubleClick(object? sender, EventArgs e)
    {
      IWorkflowUserControl? control = sender as IWorkflowUserControl;
      ChooseFeatureClassData? chooseFCData = control!.Data as ChooseFeatureClassData;
      WorkflowDataList dataList = chooseFCData!.DataList;
      _siteData = dataList["siteData"] as ConnectPointRBData;
      // Without a site option the double-click is ignored.
      if (_siteData!.CheckedItem == null)
      {
        return;
      }

      _geomData = dataList["geomData"] as GeometryTypeRBData;
      if (_siteData.DigitizeItem.Checked)
      {
        if (_geomData!.CheckedItem == null)
        {
          return;
        }
      }

      // The class data is stored last so DigitizePoint reads the list that was double-clicked.
      _chooseFCData = chooseFCData;
      DigitizePoint();
    }
    #endregion

    #region CreateNetworkPoint_Closed

    /// <summary>
    /// On OK copies the three option objects into the fields and starts the digitize loop as an
    /// interaction; on any other result it only hides the fly-in.
    /// </summary>
    private void CreateNetworkPoint_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        WorkflowDataList dataList = cont.DataList;
        _siteData = dataList["siteData"] as ConnectPointRBData;
        _geomData = dataList["geomData"] as GeometryTypeRBData;
        _chooseFCData = dataList["chooseFClassData"] as ChooseFeatureClassData;
        // DigitizePoint runs inside DigitizePointInteraction rather than directly from the close
        // event.
        Application!.Interaction(DigitizePointInteraction);
      }
    }

    #endregion

    #region DigitizePointInteraction
    private void DigitizePointInteraction(object? sender, InteractionEventArgs e)
    {
      DigitizePoint();
    }
    #endregion

    #region AddSite

    /// <summary>
    /// Handles the site option for the point in _point, then calls DigitizePoint for the next
    /// point: "digitize" creates a new site, "connect to" links an existing one, and otherwise
    /// nothing is linked.
    /// </summary>
    private void AddSite()
    {
      if (_siteData!.DigitizeItem.Checked)
      {
        FeatureClass? fClass;
        // The checked geometry type picks the site shape class; with none checked the method
        // returns without calling DigitizePoint, which ends the point loop.
        if (_geomData!.CheckedItem == _geomData.PointItem)
        {
          fClass = Document.Connection.FeatureClasses["WA_SITE_POINT"];
        }
        else if (_geomData.CheckedItem == _geomData.LineStringItem)
        {
          fClass = Document.Connection.FeatureClasses["WA_SITE_LINE"];
        }
        else if (_geomData.CheckedItem == _geomData.PolygonItem)
        {
          fClass = Document.Connection.FeatureClasses["WA_SITE_POLYGON"];
        }
        else
        {
          return;
        }

        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeSiteESC);
        // Only the first digitized site shape is linked; an empty result skips site creation but
        // the point loop still continues.
        FeatureList? sites = Document.Map.DigitizeFeatures(fClass, fClass.Type, Resources.sDigitizeSite, null, true);
        if (sites.Count != 0)
        {
          FeatureClass siteClass = Document.Connection.FeatureClasses["WA_SITE"];
          // A new WA_SITE record is created and inserted first so its FID can be written to both
          // the point and the shape.
          Feature site = siteClass.CreateFeature();
          siteClass.InsertFeature(ref site);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(site);

          Feature siteShape = sites[0]!;

          // The point's geometry feature gets FID_SITE, the same attribute ConnectSite writes.
          Feature point = _point!.GeomFeature;
          Autodesk.Map.IM.Data.Attribute funcFIDSite = point.Attributes["FID_SITE"];
          funcFIDSite.Value = site.FID;
          _point.GeomFeature.FeatureClass.UpdateFeature(ref point);

          // The shape gets the same FID_SITE, so point and shape share one site record.
          Autodesk.Map.IM.Data.Attribute siteFIDsite = siteShape.Attributes["FID_SITE"];
          siteFIDsite.Value = site.FID;
          fClass.UpdateFeature(ref siteShape);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(siteShape);
        }

        // Recursion continues the point loop after the site step.
        DigitizePoint();
      }
      else if (_siteData.ConnectToItem.Checked)
      {
        ConnectSite();
        DigitizePoint();
      }
      else
      {
        DigitizePoint();
      }
    }

    #endregion

    #region SplitPipe

    /// <summary>
    /// Shows the soft/hard split choice for a point that lies inside a pipe; closing the container
    /// hands over to SplitPipeInteraction with the container as data.
    /// </summary>
    private void SplitPipe()
    {
      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += SplitControl_Closed;

      //SiteData
      RadioButtonData? rbData = new RadioButtonData(WorkflowSupport, "splitData", Resources.ChooseSplitMethod, "Autodesk.Map.IM.Modules.Water", "SplitPipeMethod");
      // Item tags "soft" and "hard" are what SplitPipeInteraction compares against; the last
      // choice is remembered under SplitPipeMethod.
      RadioButtonData.DataItem[] items = new RadioButtonData.DataItem[2];
      RadioButtonData.DataItem rbdItemSoft = new RadioButtonData.DataItem(Resources.SoftSplit, "soft");
      items.SetValue(rbdItemSoft, 0);
      RadioButtonData.DataItem rbdItemHard = new RadioButtonData.DataItem(Resources.HardSplit, "hard");
      items.SetValue(rbdItemHard, 1);
      rbData.AvailableItems = items;
      IWorkflowUserControl? contrlist = WorkflowUserControlFactory.Create(rbData);
      cont.AddUserControl(contrlist);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #endregion

    #region SplitControl_Closed
    private void SplitControl_Closed(object? sender, EventArgs e)
    {
      // The container is passed as interaction data so SplitPipeInteraction can read its result
      // and choice.
      Application!.Interaction(SplitPipeInteraction, sender);
    }
    #endregion

    #region SplitPipeInteraction
    /// <summary>
    /// On cancel, deletes the point just digitized and stops. On OK, splits _line at _point with
    /// inserts suppressed; success goes on to AddSite, failure back to DigitizePoint.
    /// </summary>
    private void SplitPipeInteraction(object? sender, InteractionEventArgs e)
    {
      IWorkflowContainer? cont = e.Data as IWorkflowContainer;
      // Cancelling removes the point, since it was placed on the pipe without being connected.
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        _point!.UtilityFeatureClass.DeleteFeature(_point);
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      WorkflowDataList dataList = cont.DataList;
      RadioButtonData? splitData = dataList["splitData"] as RadioButtonData;
      // Only the "hard" tag selects a hard split; any other checked item means soft, and a null
      // CheckedItem would throw.
      bool useHardSplit = "hard".Equals(splitData!.CheckedItem!.Tag);
      UtilityFeatureClass? pointFClass = _point!.UtilityFeatureClass;
      // Inserts on the point's geometry class are cancelled during the split because the split
      // point already exists as _point.
      pointFClass.GeomFeatureClass.Inserting += GeomFeatureClass_Inserting;
      bool workflowExecuted = false;
      try
      {
        // A handled exception leaves workflowExecuted false, so the retry path below is taken.
        workflowExecuted = _line!.Split(Document, _point.Point, out _, out _, useHardSplit);
      }
      catch (System.Exception exc)
      {
        if (!exc.HandleException(Document, ProductInfo.CurrentProductName))
        {
          throw;
        }
      }
      finally
      {
        // Unsubscribing in finally keeps later inserts on this class from being cancelled, even
        // after an exception.
        pointFClass.GeomFeatureClass.Inserting -= GeomFeatureClass_Inserting;
      }
      // On success the point is registered and the site step follows, which in turn continues the
      // point loop.
      if (workflowExecuted)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(_point.AttrFeature);
        AddSite();
        return;
      }

      // A failed split restarts digitizing while the unconnected point stays in place.
      DigitizePoint();
    }
    #endregion
    #endregion

    #region network pipe creation

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateNetworkPipe, "WorkflowNameNetworkPipeCreation", "WaterNetworkPipeNew", 1,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void NetworkPipeCreation()
    {
      NetworkPipeCreation(null);
    }

    /// <summary>
    /// Shows the reference feature and protection options for WA_PIPE; OK starts a loop that
    /// digitizes pipes and, per pipe, the chosen casings and anodes.
    /// </summary>
    internal void NetworkPipeCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, NetworkPipeCreation, true, false) == false)
      {
        return;
      }

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateNetworkPipe_Closed;

      //PipeClass Data
      FeatureClass? pipeFClass = Document.Connection.FeatureClasses["WA_PIPE"];
      RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", pipeFClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, pipeFClass.Caption));
      IWorkflowUserControl? refDataCont = WorkflowUserControlFactory.Create(refData);

      // The casing and anode choices are remembered under CreateNetworkPipeProtectionData.
      ProtectionCBData protData = new ProtectionCBData(WorkflowSupport, "protectionData", Resources.ChooseProtections, "Autodesk.Map.IM.Modules.Water", "CreateNetworkPipeProtectionData", false);

      IWorkflowUserControl? protList = WorkflowUserControlFactory.Create(protData);

      cont.AddUserControl(refDataCont);
      cont.AddUserControl(protList);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region CreateNetworkPipe_Closed
    /// <summary>
    /// On OK only the protection options are passed on to the digitize interaction; any other
    /// result hides the fly-in.
    /// </summary>
    private void CreateNetworkPipe_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      WorkflowDataList dataList = cont.DataList;
      RefFeatureData? refData = dataList["refData"] as RefFeatureData;
      ProtectionCBData? protectionData = dataList["protectionData"] as ProtectionCBData;

      Application!.Interaction(DigitizeNetworkPipeInteraction, protectionData);
    }
    #endregion

    #region DigitizeNetworkPipeInteraction
    /// <summary>
    /// Digitizes pipes until the user escapes; after each pipe, AddProtections runs with the
    /// checked casing and anode options, using that pipe as _line.
    /// </summary>
    private void DigitizeNetworkPipeInteraction(object? sender, InteractionEventArgs e)
    {
      ProtectionCBData? protectionData = e.Data as ProtectionCBData;
      if (protectionData == null)
      {
        return;
      }

      // The utility class is built once per run, outside the loop.
      UtilityFeatureClass? pipeFClass = CreateUFC("WA_PIPE");
      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeESC);
          // Escaping yields null, and the return still runs the finally block that hides the
          // fly-in.
          UtilityLine? uPipe = pipeFClass!.Digitize(Document) as UtilityLine;
          if (uPipe == null)
          {
            return;
          }

          // _line must be set before AddProtections, which links protections to _line.
          _line = uPipe;
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uPipe.AttrFeature);
          AddProtections(protectionData.CasingItem.Checked, protectionData.AnodeItem.Checked);
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    #endregion

    #region fitting creation

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateNonEndingPipe, "WorkflowNameNetworkPipeWithFittingPointCreation", "WaterNonEndingPipeNew", 3,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void NetworkPipeWithFittingPointCreation()
    {
      NetworkPipeWithFittingPointCreation(null);
    }

    /// <summary>
    /// Has no options container: after the start checks it goes straight to the pipe-with-fittings
    /// digitize loop.
    /// </summary>
    internal void NetworkPipeWithFittingPointCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, NetworkPipeWithFittingPointCreation, true, false) == false)
      {
        return;
      }

      Application!.Interaction(DigitizeNetworkPipeWithFittingPointInteraction);
    }

    #region DigitizeNetworkPipeWithFittingPointInteraction
    /// <summary>
    /// Digitizes pipes without automatic end points and gives each missing end a WA_FITTING point,
    /// repeating until escape.
    /// </summary>
    private void DigitizeNetworkPipeWithFittingPointInteraction(object? sender, InteractionEventArgs e)
    {
      UtilityFeatureClass? pipeFClass = CreateUFC("WA_PIPE");
      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeESC);
          // Each pipe and its fittings are created inside one draw burst scope, ended when the
          // using block leaves.
          using (Document.Map.InitiateDrawBurst())
          {
            // NoStartEndPointCreation leaves the pipe ends unset, so fittings rather than default
            // points are placed below.
            UtilityLine? uPipe = pipeFClass!.Digitize(Document, SuppressMode.NoStartEndPointCreation) as UtilityLine;
            if (uPipe == null)
            {
              return;
            }
            FeatureClass fittingFClass = Document.Connection.FeatureClasses["WA_FITTING"];
            UtilityFeatureClass? uFittingFClass = UtilityFeatureClassFactory.GetInstance(fittingFClass);

            // A fitting is created only where the pipe has no point at that end, for example when
            // it was snapped to an existing point.
            if (uPipe.GetStartPoint() == null)
            {
              UtilityPoint? startPoint = uPipe.CreateStartPoint(uFittingFClass);
              if (startPoint != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(startPoint.AttrFeature);
              }
            }
            if (uPipe.GetEndPoint() == null)
            {
              UtilityPoint? endPoint = uPipe.CreateEndPoint(uFittingFClass);
              if (endPoint != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(endPoint.AttrFeature);
              }
            }
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uPipe.AttrFeature);
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    #endregion

    #region house connection creation

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateHouseConnection, "WorkflowNameHouseConnectionCreation", "WaterHouseConnectorNew", 4,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void HouseConnectionCreation()
    {
      HouseConnectionCreation(null);
    }

    /// <summary>
    /// Shows the options for a house connector: reference feature, how the connecting pipe is made,
    /// and which extra points (armature, valve, meter) to place. Work continues in
    /// DigitizeCreateSpecialPointsInteraction, shared with the fire hydrant workflow.
    /// </summary>
    internal void HouseConnectionCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, HouseConnectionCreation, true, false) == false)
      {
        return;
      }

      // This field tells the shared interaction which point class to digitize.
      pointFClassName = "WA_HOUSE_CONNECTOR";

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,
        ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateSpecialPoint_Closed;

      // The pipe choice is stored under the same settings key as the fire hydrant workflow, so
      // both start with the last choice made in either one.
      PipeRBData pipeData = new PipeRBData(WorkflowSupport, "pipeData",
        Resources.PipeFromHouseConnectorToMainpipe, "Autodesk.Map.IM.Modules.Water", "CreateFireHydrantPipeData");
      IWorkflowUserControl? pipeDataList = WorkflowUserControlFactory.Create(pipeData);

      AdditionalPointsCBData additionalData = new AdditionalPointsCBData(WorkflowSupport, "additionalPointsData",
        Resources.ChooseAdditionalPointsToDigitize, "Autodesk.Map.IM.Modules.Water", "CreateFireHydrantAdditionalPoints");
      IWorkflowUserControl? additionalDataList = WorkflowUserControlFactory.Create(additionalData);

      FeatureClass? pointFClass = Document.Connection.FeatureClasses[pointFClassName!];
      RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", pointFClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, pointFClass.Caption));
      IWorkflowUserControl? refDataList = WorkflowUserControlFactory.Create(refData);

      // Controls appear in the order added: reference, pipe option, additional points.
      cont.AddUserControl(refDataList);
      cont.AddUserControl(pipeDataList);
      cont.AddUserControl(additionalDataList);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateFireHydrant, "WorkflowNameFireHydrantCreation", "WaterFireHydrantNew", 5,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void FireHydrantCreation()
    {
      FireHydrantCreation(null);
    }

    /// <summary>
    /// Same container as HouseConnectionCreation but for WA_HYDRANT; only the class name and the
    /// pipe prompt text differ.
    /// </summary>
    internal void FireHydrantCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, FireHydrantCreation, true, false) == false)
      {
        return;
      }

      pointFClassName = "WA_HYDRANT";

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateSpecialPoint_Closed;

      PipeRBData pipeData = new PipeRBData(WorkflowSupport, "pipeData",
        Resources.PipeFromHydrantToMainpipe, "Autodesk.Map.IM.Modules.Water", "CreateFireHydrantPipeData");
      IWorkflowUserControl? pipeDataList = WorkflowUserControlFactory.Create(pipeData);

      AdditionalPointsCBData additionalData = new AdditionalPointsCBData(WorkflowSupport, "additionalPointsData", Resources.ChooseAdditionalPointsToDigitize, "Autodesk.Map.IM.Modules.Water", "CreateFireHydrantAdditionalPoints");
      IWorkflowUserControl? additionalDataList = WorkflowUserControlFactory.Create(additionalData);

      FeatureClass? pointFClass = Document.Connection.FeatureClasses[pointFClassName!];
      RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", pointFClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, pointFClass.Caption));
      IWorkflowUserControl? refDataList = WorkflowUserControlFactory.Create(refData);

      cont.AddUserControl(refDataList);
      cont.AddUserControl(pipeDataList);
      cont.AddUserControl(additionalDataList);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region CreateSpecialPoint_Closed
    /// <summary>
    /// On OK the whole data list goes to the shared special-point interaction; any other result
    /// hides the fly-in.
    /// </summary>
    private void CreateSpecialPoint_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      Application!.Interaction(DigitizeCreateSpecialPointsInteraction, cont.DataList);
    }
    #endregion

    #region DigitizeCreateSpecialPointsInteraction
    /// <summary>
    /// Loop per special point: digitize it, make the pipe to the main pipe (straight from the
    /// nearest main-pipe point, or freehand), then optionally place a valve and a meter on that
    /// pipe. An armature can also be placed where the pipe meets the main pipe. Escape or a
    /// cancelled main-pipe choice ends the loop.
    /// </summary>
    private void DigitizeCreateSpecialPointsInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowDataList? dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      RefFeatureData? refData = dataList["refData"] as RefFeatureData;
      PipeRBData? pipeData = dataList["pipeData"] as PipeRBData;
      AdditionalPointsCBData? additionalPoints = dataList["additionalPointsData"] as AdditionalPointsCBData;
      // Utility classes for all point types used are built once, before the loop.
      UtilityFeatureClass? fHydFClass = CreateUFC(pointFClassName!);
      UtilityFeatureClass? fArmFClass = CreateUFC("WA_ARMATURE");
      UtilityFeatureClass? fValFClass = CreateUFC("WA_VALVE");
      UtilityFeatureClass? fMeterFClass = CreateUFC("WA_METER");
      UtilityFeatureClass? uPipeFClass = CreateUFC("WA_PIPE");

      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(string.Format(CultureInfo.CurrentCulture,
            Resources.WorkflowMessageDigitizePointESC));
          // A null point means the user escaped, which ends the workflow.
          UtilityPoint? uPoint = fHydFClass!.Digitize(Document) as UtilityPoint;
          if (uPoint == null)
          {
            return;
          }

          // Records that orientation is computed rather than user-defined; the point's geometry is
          // saved again after its pipe exists.
          bool geometryInComputeFormat = false;
          if (uPoint.GeomFeature.Attributes.Contains("ORIENTATION") &&
              !uPoint.GeomFeature.FeatureClass.UserDefinedOrientation)
          {
            geometryInComputeFormat = true;
          }
          UtilityLine? uMainpipe = null;
          // Straight option: the user picks the main pipe, and a pipe is built from the nearest
          // point on it to the new point.
          if (pipeData!.StraightItem.Checked)
          {
            try
            {
              //Digitize single pipe
              UtilityLine? mainpipe = null;
              // Three states: "noPipe" keeps asking, "pipe" means a main pipe was chosen, "cancel"
              // means the user gave up.
              string valsNoPipe = "noPipe";
              while (valsNoPipe.Equals("noPipe"))
              {
                WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectMainpipeESC);
                UtilityFeatureClass fClassPipe = CreateUFC("WA_PIPE");
				mainpipe = fClassPipe!.SelectSingleFeatureInGraphic(Document) as UtilityLine;

                // An empty pick asks whether to try again; declining sets "cancel".
                if (mainpipe == null)
                {
                  bool ret = Application.ConfirmBox(Resources.NoMainPipeSelectedStillSelect, Resources.NoMainPipeSelected);
                  if (ret == false)
                  {
                    valsNoPipe = "cancel";
                  }
                }
                else
                {
                  valsNoPipe = "pipe";
                }
              }

              // Giving up deletes the point just digitized and ends the workflow.
              if ("cancel".Equals(valsNoPipe))
              {
                fHydFClass.DeleteFeature(uPoint);
                return;
              }

              //Create point on mainpipe (the nearest point of the pointed point)
              Point2D point2DStreetLastPt = uPoint.Point.ToPoint2D();
              // The nearest point on the main pipe to the new point, computed in 2D, is where the
              // connecting pipe starts.
              Line2D streetLastPipeLine2D = mainpipe!.Line.ToLine2D();
              Point2D point2DPointOnLine = streetLastPipeLine2D.CalculateClosestPoint(point2DStreetLastPt);

              UtilityPoint? hydrPipeBranching = null;
              Graphic.Point hydrBegin;
              // With an armature the nearest point must not coincide with a main-pipe end, because
              // a point already exists there; otherwise the new point is deleted and the loop asks
              // for the next one.
              if (additionalPoints!.ArmatureItem.Checked)
              {
                Graphic.Point pointInLine = GeomFactory.Default.BuildGeometry(point2DPointOnLine);
                if ((mainpipe.GetStartPoint() != null && pointInLine.Equals(mainpipe.GetStartPoint()!.Point)) || (mainpipe.GetEndPoint() != null && pointInLine.Equals(mainpipe.GetEndPoint()!.Point)))
                {
                  // If the main pipe is splitted on the calunated point of nearest line point tNetworkPoint is not inserted
                  Application.MessageBox(string.Format(CultureInfo.CurrentCulture, Resources.ANetworkPointExistsAtNearestPoint,
                                                        fHydFClass.AttrFeatureClass.Caption), Resources.ModuleName);
                  fHydFClass.DeleteFeature(uPoint);
                  continue;
                }

                // The armature is created but not inserted yet; the main pipe is split at its
                // position first.
                hydrPipeBranching = fArmFClass.Create() as UtilityPoint;
                hydrPipeBranching!.Point = pointInLine;

                // Inserts on the armature geometry class are cancelled during the split, since the
                // armature itself is inserted right after the split.
                fArmFClass.GeomFeatureClass.Inserting += GeomFeatureClass_Inserting;
                try
                {
                  // A soft split (last argument false) at the armature position.
                  mainpipe.Split(Document, hydrPipeBranching.Point, out _, out _, false);
                }
                finally
                {
                  fArmFClass.GeomFeatureClass.Inserting -= GeomFeatureClass_Inserting;
                }

                // Inserted after the split, so the connecting pipe starts at the armature's stored
                // geometry.
                fArmFClass.InsertFeature(hydrPipeBranching);
                hydrBegin = (hydrPipeBranching.GeomFeature.Geometry as Graphic.Point)!;
              }
              else
              {
                // Without an armature the pipe starts at the computed nearest point with no point
                // feature there.
                hydrBegin = GeomFactory.Default.BuildGeometry(point2DPointOnLine);
              }

              // Create pipe from fire hydrant to main pipe
              LineString straightPipe = new LineString();
              // The connecting pipe ends at the stored geometry of the new point.
              Graphic.Point hydrEnd = (uPoint.GeomFeature.Geometry as Graphic.Point)!;

              // Only X and Y are copied into the line, so the pipe is built from 2D coordinates.
              straightPipe.StartPoint = new LinePoint(hydrBegin.X, hydrBegin.Y);
              straightPipe.EndPoint = new LinePoint(hydrEnd.X, hydrEnd.Y);

              // The connecting pipe becomes uMainpipe, which the valve and meter steps below
              // split.
              uMainpipe = uPipeFClass.Create() as UtilityLine;
              uMainpipe!.Line = straightPipe;
              uPipeFClass.InsertFeature(uMainpipe);

              if (hydrPipeBranching != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(hydrPipeBranching.AttrFeature);
              }
            }
            catch (UserDefinedServerException se)
            {
              // Server-side errors are shown and end the workflow.
              Application!.MessageBox(se.Message, ProductInfo.CurrentProductName);
              return;
            }
            catch (IndustryModelException ioe)
            {
              // Database operation errors are shown and end the workflow; other model errors
              // propagate.
              if (IndustryModelException.IsDatabaseOperationException(ioe))
              {
                Application!.MessageBox(ioe.Message, ProductInfo.CurrentProductName);
                return;
              }
              throw;
            }
          }
          else
          {
            // Freehand option: an optional armature is placed on the main pipe, then the user
            // digitizes the connecting pipe.
            if (additionalPoints!.ArmatureItem.Checked)
            {
              WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeArmatureMainpipe);
              FeatureClass fClassArmature = Document.Connection.FeatureClasses["WA_ARMATURE"];
              UtilityPoint? pointClass = fArmFClass.Digitize(Document) as UtilityPoint;
              if (pointClass != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(pointClass.AttrFeature);
                // The pipe search uses the armature class tolerance; it splits only when a pipe is
                // found and the armature is not yet connected to any line.
                UtilityLine? selPipe = GetPipe(pointClass.Point, fClassArmature);
                if (selPipe != null && pointClass.GetConnectedLines().Length == 0)
                {
                  selPipe.Split(Document, pointClass.Point, out _, out _, false);
                }
              }
            }
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeMainpipe);
            // The digitized connecting pipe becomes uMainpipe; escaping here ends the workflow and
            // leaves the point already digitized in place.
            uMainpipe = uPipeFClass!.Digitize(Document) as UtilityLine;
            if (uMainpipe == null)
            {
              return;
            }
          }
          // Marking GEOM modified and updating makes the point's geometry be saved again now that
          // its connecting pipe exists.
          if (geometryInComputeFormat)
          {
            Feature hydrant = uPoint.GeomFeature;
            if (hydrant.Attributes.Contains("GEOM"))
            {
              hydrant.Attributes["GEOM"].Modified = true;
              hydrant.FeatureClass.UpdateFeature(ref hydrant);
            }
          }
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uPoint.AttrFeature);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(uMainpipe!.AttrFeature);

          UtilityLine? splitLine1 = null;
          UtilityLine? splitLine2 = null;
          // Optional valve on the connecting pipe; afterwards splitLine1 and splitLine2 hold the
          // pipe parts and uMainpipe is null whenever the pipe was divided.
          if (additionalPoints.ValveItem.Checked)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeValveESC);
            UtilityPoint? pointClass = fValFClass.Digitize(Document) as UtilityPoint;
            if (pointClass != null)
            {
              UtilityLine[] connectedLines = pointClass.GetConnectedLines();
              if (connectedLines.Length == 0)
              {
                // A loose valve splits the connecting pipe; on success the two parts come back in
                // splitLine1 and splitLine2.
                if (uMainpipe.Split(Document, pointClass.Point, out splitLine1, out splitLine2, false))
                {
                  uMainpipe = null;
                }
              }
              else
              {
                // A valve already connected (for example snapped onto the pipe) takes its
                // connected lines as the parts, the second only if present.
                splitLine1 = connectedLines[0];
                if (connectedLines.Length > 1)
                {
                  splitLine2 = connectedLines[1];
                }
                uMainpipe = null;
              }
              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(pointClass.AttrFeature);
            }
          }

          // Optional meter on the connecting pipe, or on the closer part of it if the valve
          // divided it; it splits only when the meter is not yet connected.
          if (additionalPoints.MeterItem.Checked)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeMeterESC);
            UtilityPoint? pointClass = fMeterFClass.Digitize(Document) as UtilityPoint;
            if (pointClass != null)
            {
              if (pointClass.GetConnectedLines().Length == 0)
              {
                if (uMainpipe == null)
                {
                  // With two parts the meter goes on the one nearer by squared distance. Example:
                  // meter at (0,0), nearest on part one (3,4) gives 25, on part two (1,1) gives 2,
                  // so part two is split; a tie also picks part two.
                  if (splitLine1 != null && splitLine1.Line != null && splitLine2 != null && splitLine2.Line != null)
                  {
                    Point2D meterPoint = pointClass.Point.ToPoint2D();
                    Point2D closestOnLine1 = splitLine1.Line.ToLine2D().CalculateClosestPoint(meterPoint);
                    Point2D closestOnLine2 = splitLine2.Line.ToLine2D().CalculateClosestPoint(meterPoint);
                    if (meterPoint.SquaredDistanceTo(closestOnLine1) < meterPoint.SquaredDistanceTo(closestOnLine2))
                    {
                      uMainpipe = splitLine1;
                    }
                    else
                    {
                      uMainpipe = splitLine2;
                    }
                  }
                  else if (splitLine1 != null && splitLine1.Line != null)
                  {
                    uMainpipe = splitLine1;
                  }
                  else if (splitLine2 != null && splitLine2.Line != null)
                  {
                    uMainpipe = splitLine2;
                  }
                }
                // The chosen pipe, or the undivided connecting pipe when no valve split it, is
                // split softly at the meter.
                uMainpipe!.Split(Document, pointClass.Point, out splitLine1, out splitLine2, false);
              }
              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(pointClass.AttrFeature);
            }
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    #endregion

    #region site, facility creation
    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateSiteFacility, "WorkflowNameSiteOrFacilityCreation", "WaterSiteFacilityNew", 6,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void SiteFacilityCreation()
    {
      SiteFacilityCreation(null);
    }

    /// <summary>
    /// Shows the site-or-facility choice, reference feature and geometry type; a preset class name
    /// fixes the choice and hides those controls. OK starts DigitizeSiteFacilityInteraction.
    /// </summary>
    internal void SiteFacilityCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, SiteFacilityCreation, true, false) == false)
      {
        return;
      }

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,
        ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateSiteFacility_Closed;

      IWorkflowUserControl? chooseSiteList = null;
      IWorkflowUserControl? geomChooseList = null;

      //Site/Facility Data
      RadioButtonData? siteFacilityData = new RadioButtonData(WorkflowSupport, "siteFacility", Resources.ChooseSiteFacility, "Autodesk.Map.IM.Modules.Water", "ChooseSiteOrFacility");
      // Each radio item carries its feature class as tag, which the change handler and the
      // interaction read back.
      RadioButtonData.DataItem[] items = new RadioButtonData.DataItem[2];
      RadioButtonData.DataItem rbdItemSite = new RadioButtonData.DataItem(Resources.Site, Document.Connection.FeatureClasses["WA_SITE"]);
      items.SetValue(rbdItemSite, 0);
      RadioButtonData.DataItem rbdItemFacility = new RadioButtonData.DataItem(Resources.FacilityWithStructure, Document.Connection.FeatureClasses["WA_FACILITY"]);
      items.SetValue(rbdItemFacility, 1);
      siteFacilityData.AvailableItems = items;
      // Switching between site and facility retargets the reference and geometry titles, see
      // siteFacilityData_DataChanged.
      siteFacilityData.DataChanged += siteFacilityData_DataChanged;

      FeatureClass fClass;
      // With a preset class, names beginning with "WA_SITE" select the site item and any other
      // name selects facility.
      if (string.IsNullOrEmpty(fcNameOrNull) == false)
      {
        fClass = Document.Connection.FeatureClasses[
       fcNameOrNull];
        if (fcNameOrNull!.StartsWith("WA_SITE", StringComparison.Ordinal))
        {
          rbdItemSite.Checked = true;
        }
        else
        {
          rbdItemFacility.Checked = true;
        }
        // The choice is added as data only, so no chooser is shown for it.
        cont.AddWorkflowData(siteFacilityData);

        _geomData = new GeometryTypeRBData(WorkflowSupport, "geomData", string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, fClass.Caption), "Autodesk.Map.IM.Modules.Water", "LastSiteTypeCreateNetworkPoint");
        // The preset class's geometry type is pre-checked and kept as hidden data; for
        // ElectricalPoint a visible geometry control is created instead, and other types add no
        // geometry data.
        switch (fClass.Type)
        {
          case FeatureClassType.Point:
            _geomData.PointItem.Checked = true;
            cont.AddWorkflowData(_geomData);
            break;
          case FeatureClassType.LineString:
            _geomData.LineStringItem.Checked = true;
            cont.AddWorkflowData(_geomData);
            break;
          case FeatureClassType.Polygon:
            _geomData.PolygonItem.Checked = true;
            cont.AddWorkflowData(_geomData);
            break;
          case FeatureClassType.ElectricalPoint:
            geomChooseList = WorkflowUserControlFactory.Create(_geomData);
            break;
        }
      }
      else
      {
        // Without a preset both choosers are shown; the reference class follows the remembered
        // item, or WA_SITE when none is checked.
        chooseSiteList = WorkflowUserControlFactory.Create(siteFacilityData);
        if (siteFacilityData.CheckedItem != null)
        {
          fClass = (FeatureClass)siteFacilityData.CheckedItem.Tag!;
        }
        else
        {
          fClass = Document.Connection.FeatureClasses["WA_SITE"];
        }
        _geomData = new GeometryTypeRBData(WorkflowSupport, "geomData", string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, fClass.Caption), "Autodesk.Map.IM.Modules.Water", "LastSiteTypeCreateNetworkPoint");
        geomChooseList = WorkflowUserControlFactory.Create(_geomData);
      }

      // The reference data must be named "refData" so siteFacilityData_DataChanged can find it.
      RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", fClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, fClass.Caption));
      IWorkflowUserControl? refDataList = WorkflowUserControlFactory.Create(refData);

      // Controls appear as: site/facility choice, reference, geometry type, each only if created.
      if (chooseSiteList != null)
      {
        cont.AddUserControl(chooseSiteList);
      }
      cont.AddUserControl(refDataList);
      if (geomChooseList != null)
      {
        cont.AddUserControl(geomChooseList);
      }
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region siteFacilityData_DataChanged
    /// <summary>
    /// Points the reference control at the newly chosen class and retitles the reference and
    /// geometry controls; it returns early when nothing is checked or the data list lacks those
    /// entries.
    /// </summary>
    private static void siteFacilityData_DataChanged(WorkflowData data, EventArgs e)
    {
      RadioButtonData? rbd = data as RadioButtonData;
      if (rbd == null || rbd.CheckedItem == null || rbd.CheckedItem.Tag == null)
      {
        return;
      }
      WorkflowDataList? dataList = rbd.DataList;
      if (dataList == null)
      {
        return;
      }
      RefFeatureData? refData = dataList["refData"] as RefFeatureData;
      if (refData == null)
      {
        return;
      }
      FeatureClass? fClass = rbd.CheckedItem.Tag as FeatureClass;
      refData.FeatureClass = fClass!;
      refData.Title = string.Format(CultureInfo.CurrentCulture,
        Resources.ChooseReferenceOf, fClass!.Caption);
      GeometryTypeRBData? geomData = dataList["geomData"] as GeometryTypeRBData;
      if (geomData == null)
      {
        return;
      }
      geomData.Title = string.Format(CultureInfo.CurrentCulture,
        Resources.ChooseGeometryTypeOf, fClass.Caption);
    }
    #endregion

    #region CreateSiteFacility_Closed
    /// <summary>
    /// On OK the whole data list goes to the digitize interaction; any other result hides the
    /// fly-in.
    /// </summary>
    private void CreateSiteFacility_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        Application!.Interaction(DigitizeSiteFacilityInteraction, cont.DataList);
      }
    }
    #endregion

    #region DigitizeSiteFacilityInteraction
    /// <summary>
    /// Maps the choice plus geometry type to a concrete shape class. Sites loop through digitizing
    /// a shape, creating its WA_SITE record and linking a network point. Facilities loop through
    /// digitizing shapes that each get a WA_FACILITY record under one new structure. Escape ends
    /// either loop.
    /// </summary>
    private void DigitizeSiteFacilityInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowDataList? dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }
      Feature? selectedFeat = null;
      FeatureClass? selectedFClassType = null;
      try
      {
        RadioButtonData? siteFacilityData = dataList["siteFacility"] as RadioButtonData;
        // Both lookups assume a checked item whose tag is a FeatureClass or a FeatureClassType; a
        // missing choice throws.
        string selectedFClass = ((FeatureClass)siteFacilityData!.CheckedItem!.Tag!).Name;
        GeometryTypeRBData? detailData = dataList["geomData"] as GeometryTypeRBData;
        FeatureClassType fClassType = (FeatureClassType)detailData!.CheckedItem!.Tag!;

        // Site branch: its loop only leaves by return, so the facility check below is reached only
        // for facilities.
        if (selectedFClass == "WA_SITE") //Site
        {
          switch (fClassType)
          {
            case FeatureClassType.Point:
              selectedFClass = "WA_SITE_POINT";
              break;
            case FeatureClassType.LineString:
              selectedFClass = "WA_SITE_LINE";
              break;
            case FeatureClassType.Polygon:
              selectedFClass = "WA_SITE_POLYGON";
              break;
          }

          // One pass creates one site; an empty digitize result (escape) ends the workflow.
          while (true)
          {
            FeatureClass featureClass = Document.Connection.FeatureClasses[selectedFClass];

            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeSiteESCfinish);
            FeatureList? features = Document.Map.DigitizeFeatures(featureClass, fClassType, Resources.sDigitizeSite, null, true);

            if (features.Count == 0)
            {
              return;
            }

            FeatureClass sites = Document.Connection.FeatureClasses["WA_SITE"];
            // The FID of the new site record is written to the shape before the record is
            // inserted.
            Feature site = sites.CreateFeature();
            Feature siteFeat = features[0]!;
            Autodesk.Map.IM.Data.Attribute attr = siteFeat.Attributes["FID_SITE"];
            attr.Value = site.FID;
            siteFeat.FeatureClass.UpdateFeature(ref siteFeat);
            sites.InsertFeature(ref site);
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(siteFeat);
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(site);

            // Asks for a network point to carry the site until one is linked or the user stops
            // asking.
            bool loop = true;
            while (loop)
            {
              WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectPointConnect);
              FeatureClass pointLay = Utility.PointFeatureClass;

              // Picks of features outside the utility's point class are repeated silently; an
              // empty pick leaves the do-while.
              do
              {
                Document.Map.ChooseFeature(Resources.sSelectPointToConnect, out selectedFeat, out selectedFClassType, out _, out _);
              } while (selectedFeat != null && selectedFClassType != pointLay);

              if (selectedFeat != null)
              {
                Autodesk.Map.IM.Data.Attribute attrSite = selectedFeat.Attributes["FID_SITE"];
                bool bRet = true;
                // A point already tied to a site is relinked only after confirmation; declining
                // asks for another point.
                if (!attrSite.IsDBNull)
                {
                  bRet = Application!.ConfirmBox(Resources.msgSelectedPointHasConnectedSite,
                                                    Resources.sAlreadyConnectedSite);
                }
                if (bRet)
                {
                  attrSite.Value = site.FID;
                  selectedFeat.FeatureClass.UpdateFeature(ref selectedFeat);
                  loop = false;
                }
              }
              else
              {
                // With no point picked, the user chooses whether to try again; stopping leaves the
                // site without a linked point.
                loop = Application!.ConfirmBox(Resources.msgNoPointSelectedToConnectSite, Resources.sNoPointSelected);
              }
            }
          }
        }


        // Facility branch: reached only when the choice was WA_FACILITY.
        if (selectedFClass == "WA_FACILITY")
        {
          //Facility
          switch (fClassType)
          {
            case FeatureClassType.Point:
              selectedFClass = "WA_FACILITY_POINT";
              break;
            case FeatureClassType.LineString:
              selectedFClass = "WA_FACILITY_LINE";
              break;
            case FeatureClassType.Polygon:
              selectedFClass = "WA_FACILITY_POLYGON";
              break;
          }

          //create the structure
          FeatureClass structFeatClass = Document.Connection.FeatureClasses["WA_STRUCTURE"];
          // One structure is created before the loop and every facility digitized in this run is
          // attached to it.
          Feature structure = structFeatClass.CreateFeature();
          structFeatClass.InsertFeature(ref structure);

          // Each pass digitizes shapes and links the first of them to a new facility record;
          // escape ends the workflow.
          while (true)
          {
            FeatureClass featureClass = Document.Connection.FeatureClasses[selectedFClass];

            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeFacilityESC);
            FeatureList? features = Document.Map.DigitizeFeatures(featureClass, fClassType, Resources.DigitizeFacility, null, true);

            if (features.Count == 0)
            {
              return;
            }

            FeatureClass? facilityFeatClass = Document.Connection.FeatureClasses["WA_FACILITY"];
            Feature facility = facilityFeatClass.CreateFeature();
            Autodesk.Map.IM.Data.Attribute structInd = facility.Attributes["FID_STRUCTURE"];
            structInd.Value = structure.FID;

            Feature facilityFeat = features[0]!;
            Autodesk.Map.IM.Data.Attribute featureInd = facilityFeat.Attributes["FID_FACILITY"];
            // The shape points to the facility via FID_FACILITY and the facility points to the
            // structure via FID_STRUCTURE.
            featureInd.Value = facility.FID;

            facilityFeat.FeatureClass.UpdateFeature(ref facilityFeat);
            facilityFeatClass.InsertFeature(ref facility);
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(facility);
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateFacility, "WorkflowNameFacilityCreation", "WaterSiteFacilityNew", 7,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void FacilityCreation()
    {
      FacilityCreation(null);
    }

    /// <summary>
    /// Shows a geometry type choice and a structure chooser listing all WA_STRUCTURE features; OK
    /// digitizes facility shapes and attaches them to a chosen or newly named structure.
    /// </summary>
    internal void FacilityCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, FacilityCreation, true, false) == false)
      {
        return;
      }

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,
        ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateFacility_Closed;

      FeatureClass? structureFClass = Document.Connection.FeatureClasses["WA_STRUCTURE"];
      // All structures are loaded to fill the chooser list.
      FeatureList? featList = structureFClass.GetFeatures(false);

      //Site/Facility Data
      StructureData structData = new StructureData(WorkflowSupport, "structureData", featList, true);
      // The structure chooser comes from the aliased Gas factory and data types declared with the
      // usings.
      IWorkflowUserControl? chooseStructureList = UserControlFactory.Create(structData);

      FeatureClass? facilityFClass = Document.Connection.FeatureClasses["WA_FACILITY"];
      // The remembered geometry type shares its settings key with the network point and site
      // workflows.
      GeometryTypeRBData detailData = new GeometryTypeRBData(WorkflowSupport, "detailData", string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, facilityFClass), "Autodesk.Map.IM.Modules.Water", "LastSiteTypeCreateNetworkPoint");
      IWorkflowUserControl? detailDataList = WorkflowUserControlFactory.Create(detailData);

      // The geometry type appears above the structure chooser.
      cont.AddUserControl(detailDataList);
      cont.AddUserControl(chooseStructureList);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region CreateFacility_Closed
    /// <summary>
    /// On OK the data list goes to DigitizeFacilityInteraction; any other result hides the fly-in.
    /// </summary>
    private void CreateFacility_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        Application!.Interaction(DigitizeFacilityInteraction, cont.DataList);
      }
    }
    #endregion

    #region DigitizeFacilityInteraction
    /// <summary>
    /// Unwraps the data list from the interaction arguments and runs DigitizeFacility.
    /// </summary>
    private void DigitizeFacilityInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowDataList? dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      DigitizeFacility(dataList);
    }

    /// <summary>
    /// Digitizes facility shapes in the class matching the checked geometry type, then gives each
    /// shape its own WA_FACILITY record pointing to one structure, either newly created with the
    /// entered name or the one selected.
    /// </summary>
    private void DigitizeFacility(WorkflowDataList dataList)
    {
      StructureData? structData = dataList["structureData"] as StructureData;
      GeometryTypeRBData? detailData = dataList["detailData"] as GeometryTypeRBData;
      FeatureClass? oFeatureClassToDigitizeOn = null;
      FeatureClassType fClassType = FeatureClassType.Point;
      // Checked geometry item to class: point, polygon and line items map to WA_FACILITY_POINT,
      // WA_FACILITY_POLYGON and WA_FACILITY_LINE.
      if (detailData!.CheckedItem == detailData.PointItem)
      {
        oFeatureClassToDigitizeOn = Document.Connection.FeatureClasses["WA_FACILITY_POINT"];
        fClassType = FeatureClassType.Point;
      }
      else if (detailData.CheckedItem == detailData.PolygonItem)
      {
        oFeatureClassToDigitizeOn = Document.Connection.FeatureClasses["WA_FACILITY_POLYGON"];
        fClassType = FeatureClassType.Polygon;
      }
      else if (detailData.CheckedItem == detailData.LineStringItem)
      {
        oFeatureClassToDigitizeOn = Document.Connection.FeatureClasses["WA_FACILITY_LINE"];
        fClassType = FeatureClassType.LineString;
      }

      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeFacilityESC);
      FeatureList? features = Document.Map.DigitizeFeatures(oFeatureClassToDigitizeOn, fClassType, Resources.sDigitizeAFacility, string.Empty, false);

      // Nothing digitized ends the workflow and hides the fly-in.
      if (features.Count == 0)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }
      Feature? structure = null;

      // A new structure takes the name typed in the chooser; a database error while storing it is
      // shown and ends the workflow.
      if (structData!.CreateStructure)
      {
        try
        {
          FeatureClass structFClass = Document.Connection.FeatureClasses["WA_STRUCTURE"];
          structure = structFClass.CreateFeature();
          Autodesk.Map.IM.Data.Attribute attr = structure.Attributes["NAME_NUMBER"];
          attr.Value = structData.NewStructureName;
          structFClass.InsertFeature(ref structure);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(structure);
        }
        catch (UnspecificDbException ex)
        {
          // The error uses a plain Windows Forms message box with an information icon.
          System.Windows.Forms.MessageBox.Show(ex.Message, Resources.ErrorDialogTitle,
            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
          WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
          return;
        }
      }
      else if (structData.SelectedStructure != null)
      {
        structure = structData.SelectedStructure;
      }

      // With neither a new nor a selected structure, the method returns without linking the
      // shapes.
      if (structure == null)
      {
        return;
      }
      FeatureClass facilityFClass = Document.Connection.FeatureClasses["WA_FACILITY"];

      // Every digitized shape gets its own facility record, all referencing the same structure
      // FID.
      for (int i = 0; i < features.Count; i++)
      {
        Feature feature = features[i]!;
        Feature facility = facilityFClass.CreateFeature();
        Autodesk.Map.IM.Data.Attribute structInd = facility.Attributes["FID_STRUCTURE"];
        structInd.Value = structure.FID;
        Autodesk.Map.IM.Data.Attribute featureInd = feature.Attributes["FID_FACILITY"];
        featureInd.Value = facility.FID;

        oFeatureClassToDigitizeOn.UpdateFeature(ref feature);
        facilityFClass.InsertFeature(ref facility);
        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(facility);
        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(feature);
      }
      WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
    }
    #endregion

    #endregion

    #region control pipes and points
    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameControlCreateControlCable, "WorkflowNameControlCableCreation", "WaterControlCableNew", 0,
      ParentWorkflowName = WorkflowNameControlParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void ControlCableCreation()
    {
      ControlCableCreation(null);
    }

    /// <summary>
    /// Has no options container: after the start checks it starts the cable digitize loop.
    /// </summary>
    internal void ControlCableCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, ControlCableCreation, true, false) == false)
      {
        return;
      }

      Application!.Interaction(DigitizeControlCableInteraction);
    }

    #region DigitizeControlCableInteraction
    /// <summary>
    /// Digitizes WA_C_CABLE lines one after another and registers each; escape ends the loop and
    /// the finally block hides the fly-in.
    /// </summary>
    private void DigitizeControlCableInteraction(object? sender, InteractionEventArgs e)
    {
      UtilityFeatureClass? cableFClass = CreateUFC("WA_C_CABLE");

      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeControlCableESC); //Digitize the cable
          UtilityLine? cableClass = cableFClass!.Digitize(Document) as UtilityLine;
          if (cableClass == null)
          {
            return;
          }
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(cableClass.AttrFeature);
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameControlCreateControlPoint, "WorkflowNameControlPointCreation", "WaterControlPointNew", 1,
      ParentWorkflowName = WorkflowNameControlParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void ControlPointCreation()
    {
      ControlPointCreation(null);
    }

    /// <summary>
    /// Shows the reference feature for WA_C_CABLE_POINT and two options, site linking and control
    /// cabinet; OK starts the control point loop.
    /// </summary>
    internal void ControlPointCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, ControlPointCreation, true, false) == false)
      {
        return;
      }

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport,
        ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateControlPoint_Closed;

      //Control point Data
      CheckBoxData? optionsData = new CheckBoxData(WorkflowSupport, "cablePointData", Resources.ChooseTheFunctionsToAdd, "Autodesk.Map.IM.Modules.Water", "CreateControlPointCablePoint");
      // The item tags "selectSite" and "digitizeControlCabinet" are what
      // DigitizeControlPointInteraction looks for.
      CheckBoxData.DataItem[] items = new CheckBoxData.DataItem[2];
      CheckBoxData.DataItem rbdItemSelectSite = new CheckBoxData.DataItem(Resources.SelectSiteToConnectWith, "selectSite");
      items.SetValue(rbdItemSelectSite, 0);
      CheckBoxData.DataItem rbdItemDigitizeControlCabinet = new CheckBoxData.DataItem(Resources.DigitizeControlCabinet, "digitizeControlCabinet");
      items.SetValue(rbdItemDigitizeControlCabinet, 1);
      optionsData.AvailableItems = items;
      IWorkflowUserControl? chooseSiteList = WorkflowUserControlFactory.Create(optionsData);

      FeatureClass pointPointFClass = Document.Connection.FeatureClasses["WA_C_CABLE_POINT"];
      RefFeatureData refData = new RefFeatureData(WorkflowSupport, "refData", pointPointFClass, string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, pointPointFClass.Caption));
      IWorkflowUserControl? refDataList = WorkflowUserControlFactory.Create(refData);

      cont.AddUserControl(refDataList);
      cont.AddUserControl(chooseSiteList);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region CreateControlPoint_Closed
    /// <summary>
    /// On OK the data list goes to DigitizeControlPointInteraction; any other result hides the
    /// fly-in.
    /// </summary>
    private void CreateControlPoint_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        Application!.Interaction(DigitizeControlPointInteraction, cont.DataList);
      }
    }
    #endregion

    #region DigitizeControlPointInteraction
    /// <summary>
    /// Reads the two options once, then digitizes control points until escape; after each point it
    /// optionally runs ConnectSite and DigitizeCabinet for it through _point.
    /// </summary>
    private void DigitizeControlPointInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowDataList? dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }
      try
      {
        RefFeatureData refData = (dataList["refData"] as RefFeatureData)!;
        // Saves the reference choice explicitly before digitizing starts.
        refData.SaveSettings();

        CheckBoxData optionData = (dataList["cablePointData"] as CheckBoxData)!;
        bool selSite = false;
        bool digControlCab = false;
        CheckBoxData.DataItem[] checkedOptions = optionData.CheckedItems;

        // Options are matched by tag, so item order does not matter.
        for (int i = 0; i < checkedOptions.Length; i++)
        {
          if ("selectSite".Equals(checkedOptions[i].Tag))
          {
            selSite = true;
          }
          else if ("digitizeControlCabinet".Equals(checkedOptions[i].Tag))
          {
            digControlCab = true;
          }
        }

        UtilityFeatureClass? pointPointFClass = CreateUFC("WA_C_CABLE_POINT");

        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeControlPointESC);
          UtilityPoint? pointClass = pointPointFClass!.Digitize(Document) as UtilityPoint;

          if (pointClass == null)
          {
            return;
          }
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(pointClass.AttrFeature);
          // ConnectSite and DigitizeCabinet both act on _point, so it must be set before they run.
          _point = pointClass;

          if (selSite)
          {
            ConnectSite();
          }

          if (digControlCab)
          {
            DigitizeCabinet();
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    #region DigitizeCabinet

    /// <summary>
    /// Digitizes control cabinets and links the first one returned to the control point's geometry
    /// feature through FID_CONTROL_CABINET; an empty result links nothing.
    /// </summary>
    private void DigitizeCabinet()
    {
      Feature point = _point!.GeomFeature;
      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeControlCabinet);
      FeatureList? foundFeatures = Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["WA_C_CONTROL_CABINET"], FeatureClassType.Point, Resources.DigitizeControlCabinet, string.Empty, true);

      if (foundFeatures.Count > 0)
      {
        Feature? feature = foundFeatures[0];
        Autodesk.Map.IM.Data.Attribute attrPoint = point.Attributes["FID_CONTROL_CABINET"];
        attrPoint.Value = feature!.FID;
        point.FeatureClass.UpdateFeature(ref point);
        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(feature);
      }
    }

    #endregion

    #endregion

    #region pressurezone

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateDamage, "WorkflowNameDamageCreation", "WaterDamageNew", 12,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void DamageCreation()
    {
      DamageCreation(null);
    }

    /// <summary>
    /// Shows a yes/no choice for adding an armature at each damage; OK starts the damage digitize
    /// loop.
    /// </summary>
    internal void DamageCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, DamageCreation, true, false) == false)
      {
        return;
      }

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateDamage_Closed;

      YesNoRBData rbData = new YesNoRBData(WorkflowSupport, "damageData", Resources.AddAnArmature, "Autodesk.Map.IM.Modules.Water", "CreateDamageAddArmature");
      IWorkflowUserControl? contrlist = WorkflowUserControlFactory.Create(rbData);

      cont.AddUserControl(contrlist);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region CreateDamage_Closed
    /// <summary>
    /// On OK the data list goes to DigitizeDamageInteraction; any other result hides the fly-in.
    /// </summary>
    private void CreateDamage_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        Application!.Interaction(DigitizeDamageInteraction, cont.DataList);
      }
    }
    #endregion

    #region DigitizeDamageInteraction
    /// <summary>
    /// Per pass: digitize a damage point, find the pipe under it and, in a transaction, link the
    /// damage to the pipe and optionally place an armature that splits the pipe. Damages off any
    /// pipe or failing in the transaction are deleted again.
    /// </summary>
    private void DigitizeDamageInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowDataList? dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }
      YesNoRBData? damData = dataList["damageData"] as YesNoRBData;
      // The armature class is prepared once, even if the answer is "no".
      UtilityFeatureClass? uFClass = CreateUFC("WA_ARMATURE");

      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeDamagePointESC);
          FeatureClass featDamageClass = Document.Connection.FeatureClasses["WA_DAMAGE"];
          // The first returned feature is used; an empty result (escape) ends the workflow.
          FeatureList? foundFeatures = Document.Map.DigitizeFeatures(featDamageClass, FeatureClassType.Point, Resources.sDigitizeDamage, null, true);

          if (foundFeatures.Count == 0)
          {
            return;
          }
          Feature damage = foundFeatures[0]!;

          // The damage position is read from its stored GEOM attribute and must be a point.
          Autodesk.Map.IM.Data.Attribute attrGeom = damage.Attributes["GEOM"];
          Graphic.Point? pointDamage = attrGeom.Value as Graphic.Point;
          UtilityLine? foundPipe = GetPipe(pointDamage!, featDamageClass);

          // A damage not on a pipe is deleted after a message and the loop asks for the next one.
          if (foundPipe == null)
          {
            Application!.MessageBox(Resources.sDamageNotOnAPipe, Resources.ModuleName);
            featDamageClass.DeleteFeature(damage.FID);
            continue;
          }

          // The damage already exists before the transaction, so the cleanup flag is what removes
          // it on failure.
          Transaction? transaction = null;
          bool cleanup = false;
          using (Document.Map.InitiateDrawBurst())
          {
            try
            {
              transaction = Document.Connection.BeginTransaction();
              Autodesk.Map.IM.Data.Attribute attrFID_PIPE = damage.Attributes["FID_PIPE"];
              attrFID_PIPE.Value = foundPipe.AttrFeature.FID;
              damage.FeatureClass.UpdateFeature(ref damage);

              // "Yes" places an armature at the damage's X and Y; it splits the pipe only if the
              // armature did not connect to a line on insert.
              if (damData!.CheckedItem == damData.YesItem)
              {
                UtilityPoint? point = uFClass!.Create() as UtilityPoint;
                point!.Point = new Graphic.Point(pointDamage!.X, pointDamage.Y);
                uFClass.InsertFeature(point);
                if (point.GetConnectedLines().Length == 0)
                {
                  foundPipe.Split(Document, point.Point, out _, out _, false);
                }
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(point.AttrFeature);
              }
              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(damage);

              // Commit comes last, after the link and the optional armature succeeded.
              transaction.Commit();
            }
            catch (IndustryModelException ex)
            {
              // Any model exception marks the damage for deletion; database operation errors are
              // also shown and end the workflow, others are rethrown.
              cleanup = true;
              if (IndustryModelException.IsDatabaseOperationException(ex))
              {
                cleanup = true;
                Application!.MessageBox(ex.Message, ProductInfo.CurrentProductName);
                return;
              }
              throw;
            }
            catch
            {
              // Any other exception also marks the damage for deletion before propagating.
              cleanup = true;
              throw;
            }
            finally
            {
              // Disposes the transaction and, after a failure, deletes the damage; errors raised
              // during this cleanup are swallowed only when an earlier failure is already being
              // handled.
              try
              {
                if (transaction != null)
                {
                  transaction.Dispose();
                }
                if (cleanup)
                {
                  damage.FeatureClass.DeleteFeature(damage.FID);
                }
              }
              catch
              {
                if (!cleanup)
                {
                  throw;
                }
              }
            }
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    #endregion

    /// <summary>
    /// Registered workflow that, after the start checks, starts pressure zone digitizing directly.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreatePressureZone, "WorkflowNamePressureZoneCreation", "WaterPressurezoneNew", 13,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void PressureZoneCreation()
    {
      if (CheckWorkflowStartConditions(Document, Utility, PressureZoneCreation, true, false) == false)
      {
        return;
      }

      Application!.Interaction(DigitizePressureZoneInteraction);
    }

    #region DigitizePressureZoneInteraction
    /// <summary>
    /// For each digitized zone polygon, sets FID_PRESSUREZONE on water points and pipes that meet
    /// it and have no zone yet, then registers the zone. Connections with default dimension 2 use a
    /// spatial query; others use the spatial query service plus SQL.
    /// </summary>
    private void DigitizePressureZoneInteraction(object? sender, InteractionEventArgs e)
    {
      try
      {
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePressureZoneESC);
        FeatureList? foundFeature = Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["WA_PRESSUREZONE"], FeatureClassType.Polygon,
          Resources.DigitizePressureZone, null, false);
        if (foundFeature.Count != 0)
        {
          // Zones are handled one at a time; a feature assigned by an earlier zone keeps that
          // zone.
          foreach (Feature pressZoneFeature in foundFeature)
          {
            // Dimension-2 path: selects class id and FID of WA_POINT rows whose geometry interacts
            // with the zone.
            if (Document.Connection.DefaultDimension == 2)
            {
              FeatureClass pointFClass = Document.Connection.FeatureClasses["WA_POINT"];
              QField oQFieldClassId = new QField(pointFClass.Attributes.Geometry);
              Condition sqlCondition = Condition.AnyInteract(oQFieldClassId, pressZoneFeature.Geometry);
              var query = new Query().Select(new QField(pointFClass.Attributes["F_CLASS_ID_ATTR"]), new QField(pointFClass.Attributes["FID_ATTR"])).From(new QTable(pointFClass)).Where(sqlCondition);

              foreach (Autodesk.Map.IM.Data.DAL.Queries.Record record in query.Execute(Document.Connection))
              {
                // The class id selects the concrete point class, so each point is loaded from its
                // own class before its attribute is changed.
                long classid = record.GetInt64(0)!.Value;
                FeatureClass fClassPoint = Document.Connection.FeatureClasses[classid];
                long fidPoint = record.GetInt64(1)!.Value;
                Feature point = fClassPoint.GetFeature(fidPoint);

                Autodesk.Map.IM.Data.Attribute attr = point.Attributes["FID_PRESSUREZONE"];
                // Only points without a zone are updated; existing assignments stay.
                if (attr.IsDBNull)
                {
                  attr.Value = pressZoneFeature.FID;
                  point.FeatureClass.UpdateFeature(ref point);
                }
              }
            }
            else
            {
              // Other dimensions: the spatial query service first finds WA_POINT features inside
              // WA_PRESSUREZONE, then SQL restricted to this zone's FID returns the class id and
              // FID of those points.
              var queries = new List<KeyValuePair<string, IList<DataParameter>>>();

              ISpatialQueryService? service = Application!.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
              // The mask relation is Inside, so only points lying within the zone polygons are
              // returned.
              Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
              mask.Inside = true;
              SdoRelateParameter rel = new SdoRelateParameter(mask, Double.NaN, Double.NaN, "window");
              FeatureList? foundPoints = service!.GetFeatures(Document.Connection.FeatureClasses["WA_POINT"],
                Document.Connection.FeatureClasses["WA_PRESSUREZONE"], rel);

              // The placeholders are filled below with the two table names and one FID condition.
              string query = "SELECT p.F_CLASS_ID_ATTR, p.FID_ATTR FROM {0} z, {1} p WHERE ({2}) AND z.fid='" +
                                     pressZoneFeature.FID + "'";
              string sqlQuery;
              // Each yielded pair is a condition on p.fid with its parameter list, and each
              // becomes one separate query.
              foreach (var whereClause in Document.Connection.BuildMultipleInConditionsEnumerable("p.fid", foundPoints.FIDs, Document.Connection.FeatureClasses["WA_POINT"].Attributes.PrimaryKey))
              {
                sqlQuery = string.Format(CultureInfo.InvariantCulture, query, "WA_PRESSUREZONE", "WA_POINT", whereClause.Key);
                queries.Add(new KeyValuePair<string, IList<DataParameter>>(sqlQuery, whereClause.Value));
              }

              foreach (var line in queries)
              {
                // Each batch runs as its own parameterised command; rows update points exactly as
                // in the dimension-2 path.
                using (Command cmd = new Command(line.Key, Document.Connection))
                {
                  cmd.Parameters.AddRange(line.Value);

                  using (DataReader dataTypeResult = cmd.ExecuteReader())
                  {
                    while (dataTypeResult.Read())
                    {
                      long classId = dataTypeResult.GetInt64(0);
                      FeatureClass fClassPoint = Document.Connection.FeatureClasses[classId];
                      long fidPoint = dataTypeResult.GetInt64(1);
                      Feature point = fClassPoint.GetFeature(fidPoint);

                      Autodesk.Map.IM.Data.Attribute attr = point.Attributes["FID_PRESSUREZONE"];
                      if (attr.IsDBNull)
                      {
                        attr.Value = pressZoneFeature.FID;
                        point.FeatureClass.UpdateFeature(ref point);
                      }
                    }
                  }
                }
              }
            }

            // Same two-path scheme for lines: WA_LINE rows that interact with the zone.
            if (Document.Connection.DefaultDimension == 2)
            {
              FeatureClass lineFClass = Document.Connection.FeatureClasses["WA_LINE"];
              QField oQFieldClassId = new QField(lineFClass.Attributes.Geometry);
              Condition sqlCondition = Condition.AnyInteract(oQFieldClassId, pressZoneFeature.Geometry);
              var query = new Query().Select(new QField(lineFClass.Attributes["FID_ATTR"])).From(new QTable(lineFClass)).Where(sqlCondition);

              // Line FIDs are loaded through WA_PIPE, so only features that WA_PIPE returns for
              // the FID get the zone.
              FeatureClass fClassPipe = Document.Connection.FeatureClasses["WA_PIPE"];
              foreach (Autodesk.Map.IM.Data.DAL.Queries.Record record in query.Execute(Document.Connection))
              {
                long fidLine = record.GetInt64(0)!.Value;
                Feature pipe = fClassPipe.GetFeature(fidLine);

                Autodesk.Map.IM.Data.Attribute attr = pipe.Attributes["FID_PRESSUREZONE"];
                if (attr.IsDBNull)
                {
                  attr.Value = pressZoneFeature.FID;
                  pipe.FeatureClass.UpdateFeature(ref pipe);
                }
              }
            }
            else
            {
              var queries = new List<KeyValuePair<string, IList<DataParameter>>>();

              ISpatialQueryService? service = Application!.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
              Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
              // For lines the mask is AnyInteract, so pipes crossing the zone border are included
              // as well.
              mask.AnyInteract = true;
              SdoRelateParameter rel = new SdoRelateParameter(mask, Double.NaN, Double.NaN, "window");
              FeatureList? foundLines = service!.GetFeatures(Document.Connection.FeatureClasses["WA_LINE"],
                Document.Connection.FeatureClasses["WA_PRESSUREZONE"], rel);

              string query = "SELECT l.FID_ATTR FROM {0} z, {1} l WHERE ({2}) AND z.fid='" +
                                     pressZoneFeature.FID + "'";
              string sqlQuery;
              foreach (var whereClause in Document.Connection.BuildMultipleInConditionsEnumerable("l.fid", foundLines.FIDs, Document.Connection.FeatureClasses["WA_LINE"].Attributes.PrimaryKey))
              {
                sqlQuery = string.Format(CultureInfo.InvariantCulture, query, "WA_PRESSUREZONE", "WA_LINE", whereClause.Key);
                queries.Add(new KeyValuePair<string, IList<DataParameter>>(sqlQuery, whereClause.Value));
              }

              foreach (var line in queries)
              {
                using (Command cmd = new Command(line.Key, Document.Connection))
                {
                  cmd.Parameters.AddRange(line.Value);

                  using (DataReader dataTypeResult = cmd.ExecuteReader())
                  {
                    while (dataTypeResult.Read())
                    {
                      long fidLine = dataTypeResult.GetInt64(0);
                      FeatureClass fClassPipe = Document.Connection.FeatureClasses["WA_PIPE"];
                      Feature pipe = fClassPipe.GetFeature(fidLine);

                      Autodesk.Map.IM.Data.Attribute attr = pipe.Attributes["FID_PRESSUREZONE"];
                      if (attr.IsDBNull)
                      {
                        attr.Value = pressZoneFeature.FID;
                        pipe.FeatureClass.UpdateFeature(ref pipe);
                      }
                    }
                  }
                }
              }
            }
            // The zone is registered once all points and lines for it are processed.
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(pressZoneFeature);
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion

    /// <summary>
    /// Public entry registered as a workflow; it runs the shared implementation with no preselected
    /// class.
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateProtection, "WorkflowNameProtectionCreation", "WaterProtectionNew", 14,
      ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
    public void ProtectionCreation()
    {
      ProtectionCreation(null);
    }

    /// <summary>
    /// The preset class name is passed to the interaction, where WA_ANODE or WA_CASING skips the
    /// option container.
    /// </summary>
    internal void ProtectionCreation(string? fcNameOrNull)
    {
      if (CheckWorkflowStartConditions(Document, Utility, ProtectionCreation, true, false) == false)
      {
        return;
      }

      Application!.Interaction(SelectProtectionInteraction, fcNameOrNull);
    }

    #region SelectProtectionInteraction
    /// <summary>
    /// Asks for the pipe to protect, storing it in _line; then either adds the protection type
    /// named by the preset class or shows the casing/anode options.
    /// </summary>
    private void SelectProtectionInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectPipeProtectedESC);
      UtilityFeatureClass? fClass = CreateUFC("WA_PIPE");
      string? fClassName = e.Data as string;

      bool isLoop = true;
      // An empty pick asks whether to try again; declining hides the fly-in and ends the workflow.
      while (isLoop)
      {
        UtilityLine? selPipe = fClass!.SelectSingleFeatureInGraphic(Document) as UtilityLine;
        if (selPipe == null)
        {
          isLoop = Application!.ConfirmBox(Resources.msgNoPipeSelectedToAddProtections, Resources.sNoPipeSelected);
          if (isLoop == false)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            return;
          }
        }
        else
        {
          _line = selPipe;
          isLoop = false;
        }
      }

      // A preset anode or casing class digitizes just that protection type with no container.
      if (fClassName == "WA_ANODE")
      {
        AddProtections(false, true);
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }
      if (fClassName == "WA_CASING")
      {
        AddProtections(true, false);
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // Without a preset the options container is shown; its OK handler runs AddProtections for
      // the pipe already in _line.
      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += CreateProtection_Closed;

      ProtectionCBData protectionData = new ProtectionCBData(WorkflowSupport, "protectionData", Resources.ChooseProtections, "Autodesk.Map.IM.Modules.Water", "CreateProtectionType", true);
      IWorkflowUserControl? protList = WorkflowUserControlFactory.Create(protectionData);
      cont.AddUserControl(protList);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }
    #endregion

    #region CreateProtection_Closed
    /// <summary>
    /// On OK the data list goes to DigitizeProtectionInteraction; any other result hides the
    /// fly-in.
    /// </summary>
    private void CreateProtection_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        Application!.Interaction(DigitizeProtectionInteraction, cont.DataList);
      }
    }
    #endregion

    #region DigitizeProtectionInteraction
    /// <summary>
    /// Runs AddProtections with the checked options for the pipe chosen earlier and hides the
    /// fly-in afterwards, even on error.
    /// </summary>
    private void DigitizeProtectionInteraction(object? sender, InteractionEventArgs e)
    {
      WorkflowDataList? dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }
      ProtectionCBData? protectionData = dataList["protectionData"] as ProtectionCBData;

      try
      {
        AddProtections(protectionData!.CasingItem.Checked, protectionData.AnodeItem.Checked);
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion
    #endregion

    #region report workflows
    /// <summary>
    /// Registered report workflow; its WorkflowAlternativeLocation(true) attribute lets it run in
    /// alternative locations.
    /// </summary>
    [WorkflowMethodDescription( WorkflowNameReportGenerateReport, "WorkflowNameReportGeneration", "WaterReportGenerate", 0,
    ParentWorkflowName = WorkflowNameReportParentNode, IsSystem = true, Target = ExecutionTarget.Client), WorkflowAlternativeLocation(true)]
    public void ReportGeneration()
    {
      // checkGraphic is false, so the report list opens without a connected map.
      if (CheckWorkflowStartConditions(Document, Utility, ReportGeneration, false, false) == false)
      {
        return;
      }

      IWorkflowContainer? cont = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel, Resources.ModuleName);
      cont.Closed += GenerateReport_Closed;

      Reports reports = Document.ReportEngine.Reports();
      ChooseReportData data = new ChooseReportData(WorkflowSupport, "reportData", reports, "Autodesk.Map.IM.Modules.Water", "GenerateReportData");
      IChooseReportControl controls = (WorkflowUserControlFactory.Create(data) as IChooseReportControl)!;
      // Double-clicking a report previews it without pressing OK.
      controls.DoubleClick += reportControl_DoubleClick;

      cont.AddUserControl(controls);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(cont);
    }

    #region GenerateReport_Closed
    /// <summary>
    /// On OK previews the selected report; any other result hides the fly-in.
    /// </summary>
    private void GenerateReport_Closed(object? sender, EventArgs e)
    {
      IWorkflowContainer? cont = sender as IWorkflowContainer;
      if (cont!.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      WorkflowDataList dataList = cont.DataList;
      ChooseReportData? reportData = dataList["reportData"] as ChooseReportData;
      ShowReport(reportData!);
    }

    /// <summary>
    /// Reads the report data from the double-clicked control and previews the selection.
    /// </summary>
    private void reportControl_DoubleClick(object? sender, EventArgs e)
    {
      IChooseReportControl? chooseReportControl = sender as IChooseReportControl;
      ChooseReportData chooseReportData = (chooseReportControl!.Data as ChooseReportData)!;

      ShowReport(chooseReportData);
    }

    /// <summary>
    /// Does nothing when no report is selected; otherwise hides the fly-in and opens the report
    /// preview.
    /// </summary>
    private void ShowReport(ChooseReportData reportData)
    {
      Report? report = reportData.SelectedReport;
      if (report != null)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        report.PreView();
      }
    }

    #endregion
    #endregion
  }

  #endregion
}
