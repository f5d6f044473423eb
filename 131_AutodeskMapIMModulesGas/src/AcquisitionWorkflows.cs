/*
 * Gas-module acquisition workflows. Each public method marked with WorkflowMethodDescription is an
 * entry point; it first runs CheckWorkflowStartConditions, then either shows a workflow container
 * of option controls or schedules an Application.Interaction directly. A container's Closed
 * handler hides the controls unless the result is OK; on OK it passes the chosen data on, mostly
 * to an interaction method. Such a method loops: it digitizes a feature, links it to related
 * features through FID attributes, registers it for later display, and repeats until a digitize or
 * select call comes back empty. Steps of one workflow pass state through instance fields, so a
 * step must run after the step that sets the field it reads. The Utility property caches the "GA"
 * utility and drops that cache when meta tables reload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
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
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Gas.Forms;
using Autodesk.Map.IM.Modules.Gas.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Predefined;
using Point = Autodesk.Map.IM.Graphic.Point;
using EventArgs = System.EventArgs;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Utility = Autodesk.Map.IM.Data.Utility;

namespace Autodesk.Map.IM.Modules.Gas
{

  /// <summary>
  /// <para>Acquisition workflows of the gas module:</para>
  /// <list type="bullet">
  /// <item>Network point creation</item>
  /// <item>Network pipe creation</item>
  /// <item>Pipe with fitting points at the ends</item>
  /// <item>House connection</item>
  /// <item>Site or facility</item>
  /// <item>Facility</item>
  /// <item>Control cable</item>
  /// <item>Control point</item>
  /// <item>Damage</item>
  /// <item>Pressure zone</item>
  /// <item>Protection</item>
  /// <item>Administrative information</item>
  /// <item>Report generation</item>
  /// </list>
  /// </summary>
  //PRQA S 3878 1
  public sealed class AcquisitionWorkflows : WorkflowPlugIn
  {
    #region Fields

    #region Workflow names

    /// <summary>
    /// Workflow name constants are the keys passed to the WorkflowMethodDescription attributes
    /// below. The three ParentNode names are used as ParentWorkflowName, which groups the entries
    /// under an acquisition node, a control node and a report node. Only the parent node names are
    /// internal, so other code in the assembly can refer to them; the leaf names stay private to
    /// this class.
    /// </summary>
    internal const string WorkflowNameParentNode = "GA ACQUISITION ParentNode";
    private const string WorkflowNameCreateDamage = "GA ACQUISITION CreateDamage";
    private const string WorkflowNameCreateFacility = "GA ACQUISITION CreateFacility";
    /// <summary>
    /// Create a house connector or other special point_
    /// </summary>
    private const string WorkflowNameCreateHouseConnection = "GA ACQUISITION CreateHouseConnection";
    private const string WorkflowNameCreateNetworkPipe = "GA ACQUISITION CreateNetworkPipe";
    /// <summary>
    /// Dig a network point, e.g. a gate valve or a meter
    /// </summary>
    private const string WorkflowNameCreateNetworkPoint = "GA ACQUISITION CreateNetworkPoint";
    private const string WorkflowNameCreateNonEndingPipe = "GA ACQUISITION CreateNonEndingPipe";
    private const string WorkflowNameCreatePressureZone = "GA ACQUISITION CreatePressureZone";
    private const string WorkflowNameCreateProtection = "GA ACQUISITION CreateProtection";
    private const string WorkflowNameCreateSiteFacility = "GA ACQUISITION CreateSiteFacility";
    private const string WorkflowNameCreateAdministrativeInformation =
      "GA ACQUISITION CreateAdministrativeInformation";

    internal const string WorkflowNameControlParentNode = "GA CONTROL ACQUISITION ParentNode";
    private const string WorkflowNameControlCreateControlCable = "GA CONTROL ACQUISITION CreateControlCable";
    private const string WorkflowNameControlCreateControlPoint = "GA CONTROL ACQUISITION CreateControlPoint";

    internal const string WorkflowNameReportParentNode = "GA REPORT ParentNode";
    private const string WorkflowNameReportGenerateReport = "GA REPORT GenerateReport";

    #endregion Workflow names


    /// <summary>
    /// instance of defined Utility
    /// </summary>
    private Utility _utility;
    /// <summary>
    /// Holds the subscribed MetaTablesLoaded handler. A non-null value means the Utility getter has
    /// already subscribed, which keeps it from adding the same handler again on every access.
    /// </summary>
    private EventHandler _metaTablesLoaded;
    /// <summary>
    /// Point feature class name for the house connection workflow. HouseConnectionCreation sets it
    /// before showing its container, and both special-point interactions read it when they build
    /// the class of the point to digitize, so those interactions depend on that entry having run
    /// first.
    /// </summary>
    private string pointFClassName;
    /// <summary>
    /// Site option of network point creation: digitize a new site, connect to an existing site, or
    /// neither. It is assigned when the container is built, and again by the Closed and
    /// double-click handlers from the data list; AddSite then reads it after each point.
    /// </summary>
    private ConnectPointRBData _siteData;
    /// <summary>
    /// Geometry type chosen for a new site. Network point creation uses it in AddSite to pick the
    /// site geometry class. SiteFacilityCreation also assigns it, so the last workflow that set it
    /// wins.
    /// </summary>
    private GeometryTypeRBData _geomData;
    /// <summary>
    /// Point class choice read by DigitizePoint. It is set only by the Closed and double-click
    /// handlers of network point creation, just before digitizing starts.
    /// </summary>
    private ChooseFeatureClassData _chooseFCData;
    /// <summary>
    /// Last point digitized in network point or control point creation. AddSite, ConnectSite,
    /// SplitPipeInteraction and DigitizeCabinet all read it, so it must be assigned before any of
    /// them runs.
    /// </summary>
    private UtilityPoint _point;
    /// <summary>
    /// Current pipe. DigitizePoint, the network pipe loop and SelectProtectionInteraction set it;
    /// AddProtections and SplitPipeInteraction read it, linking protections to this pipe or
    /// splitting it.
    /// </summary>
    private UtilityLine _line;


    #endregion Fields

    /// <summary>
    /// Gets the utility definition. I.e. Gas utility.
    /// </summary>
    /// <value>Utility definition.</value>
    private Utility Utility
    {
      // Resolves the utility lazily. On first access the getter also subscribes to
      // MetaTablesLoaded, so a later reload of the meta tables clears the cached value.
      get
      {
        if (_metaTablesLoaded == null)
        {
          // The delegate is kept in a field, so the null check above limits the subscription to
          // one per instance.
          _metaTablesLoaded = new EventHandler(Connection_MetaTablesLoaded);
          Document.Connection.MetaTablesLoaded += _metaTablesLoaded;
        }

        if (_utility == null)
        {
          // The lookup runs again only after the cache was cleared or when an earlier lookup gave
          // null. A null result reaches CheckWorkflowStartConditions, which reports it as an
          // invalid data model.
          _utility = Document.Connection.Utilities["GA"];
        }

        return _utility;
      }
    }

    private void Connection_MetaTablesLoaded(object sender, EventArgs e)
    {
      // Clearing the cache makes the next Utility access read the utility from the reloaded meta
      // tables instead of keeping the old object.
      _utility = null;
    }

    /// <summary>
    /// <para>Creates UtilityFeatureClass for a given UtilityFeature.</para>
    /// </summary>
    /// <param name="fcName">The name of the utility feature class.</param>
    /// <returns></returns>
    //PRQA S 3405, 4051 5
    private UtilityFeatureClass CreateUFC(string fcName)
    {
      // Looks the feature class up by name and wraps it through UtilityFeatureClassFactory. Every
      // workflow here calls it with fixed class names such as "GA_PIPE" or "GA_ARMATURE".
      FeatureClass fClass = Document.Connection.FeatureClasses[fcName];

      return UtilityFeatureClassFactory.GetInstance(fClass);
    }

    /// <summary>
    /// Finds the pipe under a point. Unlike the Utility property, it reads the "GA" utility without
    /// caching, searches the line feature class within the tolerance of fClass (the class of the
    /// point, not of the line), and returns null when there is no utility, no line, no utility
    /// class for the line, or the feature is not a UtilityLine.
    /// </summary>
    private UtilityLine GetPipe(Point point, FeatureClass fClass)
    {
      //PRQA S 3200 2
      Utility utility = Document.Connection.Utilities["GA"];
      if (utility == null)
      {
        return null;
      }

      //PRQA S 3200 5
      FeatureList lines = utility.LineFeatureClass.GetFeatures(true, point, fClass.Tolerance);
      if (lines.Count == 0)
      {
        return null;
      }

      // When several lines lie within the tolerance, only the first entry of the list returned by
      // GetFeatures is used.
      Feature line = lines[0];
      UtilityFeatureClass ufeatureClass = UtilityFeatureClassFactory.GetInstance(line);
      if (ufeatureClass == null)
      {
        return null;
      }

      // The as cast yields null for a feature that is not a line, which callers treat the same as
      // no pipe.
      return ufeatureClass.GetUtilityFeature(line) as UtilityLine;
    }

    /// <summary>
    /// Digitizes protections and links each one to the current pipe through FID_PIPE. Casings
    /// (polygons in GA_CASING) come first, then anodes (points in GA_ANODE), each part only when
    /// its flag is set. _line must be assigned before the call; an empty digitize result writes
    /// nothing.
    /// </summary>
    private void AddProtections(bool casing, bool anode)
    {
      //PRQA S 3200 2
      if (casing)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeCasingESC);

        //PRQA S 3200 3
        FeatureList casings = Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["GA_CASING"],
          FeatureClassType.Polygon, Resources.Casing, null, false);

        if (casings.Count > 0) //PRQA S 3325 2
        {
          for (int i = 0; i < casings.Count; i++)
          {
            Feature casingFeature = casings[i];
            //PRQA S 3200, 3399 3
            Attribute fidPipe = casingFeature.Attributes["FID_PIPE"];
            // Each casing gets the FID of the pipe held in _line and is saved at once, so a casing
            // stays linked even if the anode step is cancelled later.
            fidPipe.Value = _line.AttrFeature.FID;
            casingFeature.FeatureClass.UpdateFeature(ref casingFeature);

            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(casingFeature);
          }
        }
      }

      if (anode)
      {
        // The pipe feature is read once before the anode loop, and all anodes of this call get its
        // FID.
        Feature pipe = _line.AttrFeature;

        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeAnodesESC);
        //PRQA S 3200 4
        FeatureList anodes = Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["GA_ANODE"],
          FeatureClassType.Point, Resources.Anode, null, false);
        // iCount caches the list size for the loop; every digitized anode is linked, updated and
        // registered in turn.
        for (int i = 0, iCount = anodes.Count; i < iCount; i++)
        {
          Feature anodeFeature = anodes[i];
          anodeFeature.Attributes["FID_PIPE"].Value = pipe.FID;
          anodeFeature.FeatureClass.UpdateFeature(ref anodeFeature);

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(anodeFeature);
        }
      }
    }

    /// <summary>
    /// Links _point to an existing site. The user must pick a feature of GA_SITE_POINT,
    /// GA_SITE_LINE or GA_SITE_POLYGON; the FID_SITE value of that site geometry is then copied
    /// onto the point's geometry feature.
    /// </summary>
    private void ConnectSite()
    {
      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageChooseSiteConnect);

      Feature selectedSite = null;
      FeatureClass fClass = null;
      int subLayerId = 0, attr = 0;
      // The three site classes are looked up again on each pass. Picking a feature of any other
      // class simply repeats the prompt.
      while (fClass != Document.Connection.FeatureClasses["GA_SITE_POINT"] &&
             fClass != Document.Connection.FeatureClasses["GA_SITE_LINE"] &&
             fClass != Document.Connection.FeatureClasses["GA_SITE_POLYGON"])
      {
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageChooseSiteConnectESC);
        Document.Map.ChooseFeature(Resources.SelectSiteToConnectWith, out selectedSite, out fClass, out subLayerId,
          out attr);
        if (selectedSite == null)
        {
          // An empty pick asks whether to keep selecting. Declining ends the method and leaves the
          // point without a site link; accepting repeats the loop.
          bool doContinue = Application.ConfirmBox(Resources.NoSiteSelectedStillConnect, Resources.NoSiteSelected);
          if (!doContinue)
          {
            return;
          }
        }
      }

      //PRQA S 3200 4
      Feature point = _point.GeomFeature;
      Attribute fidSiteAttrib = point.Attributes["FID_SITE"];
      Attribute selectedSiteAttrib = selectedSite.Attributes["FID_SITE"];
      // No new site is created here: the point takes the same FID_SITE value as the chosen site
      // geometry, so both refer to one site record.
      fidSiteAttrib.Value = selectedSiteAttrib.Value;
      point.FeatureClass.UpdateFeature(ref point);
    }

    /// <summary>
    /// This method is used to check if the basic workflow start conditions are given.
    /// <para>Note: For checking returns it is recommended to use Service.Check.</para>
    /// </summary>
    /// <param name="document">The <see cref="Document"/>, which has to be checked.</param>
    /// <param name="utilityToCheck">The <see cref="Utility"/> which has to be checked.</param>
    /// <param name="workflowMethod">The <see cref="GenericDelegate"/> of the method of the workflow.</param>
    /// <param name="checkGraphic">Check if a graphic is connected.</param>
    /// <param name="checkTopology">Check if the topology is initialized. This parameter is obsolete. Use Utility 
    /// <see cref="Autodesk.Map.IM.Data.Utility.Topology"/> -> <see cref="Autodesk.Map.IM.Data.Doc.Topologies.Topology"/>
    /// -> <see cref="Autodesk.Map.IM.Data.Doc.Topologies.Topology.Initialized"/> property.
    /// </param>
    /// <returns>True if all checked conditions are true.</returns>
    internal static bool CheckWorkflowStartConditions(Document document, Utility utilityToCheck,
      GenericDelegate workflowMethod, bool checkGraphic, //PRQA S 3214
      bool checkTopology)
    {
      //PRQA S 3200 16
      DocumentPlugIn loadedInstance = DocumentPlugIn.GetLoadedInstance(document);
      // Checks run in a fixed order: module loaded, utility present, topology, location, graphic.
      // The first failing check shows its message and returns false, so later checks are not
      // evaluated.
      if (loadedInstance == null)
      {
        document.ApplicationObject.MessageBox(Resources.ErrorModuleDeactivated, Resources.ModuleName);
        return false;
      }

      if (utilityToCheck == null)
      {
        document.ApplicationObject.MessageBox(Resources.ErrorDataModelInvalid, Resources.ModuleName);
        return false;
      }

      // Runs only when checkTopology is set and the utility has a topology. Every caller in this
      // class passes false, so this check is skipped here.
      if (checkTopology && utilityToCheck.Topology != null &&
          !((Topology) utilityToCheck.Topology).Initialized)
      {
        document.ApplicationObject.MessageBox(
          string.Format(CultureInfo.CurrentCulture, Resources.ErrorTopologyNotInitialized,
            ((Topology) utilityToCheck.Topology).Name), Resources.ModuleName);
        return false;
      }

      // Location rule: a workflow method without WorkflowAlternativeLocationAttribute may run only
      // when the selected location definition is the default one. With the attribute, it may also
      // run elsewhere if IsEnabledForAlternativeLocation is set. ReportGeneration carries the
      // attribute with true; the other workflows here carry none.
      if (workflowMethod != null && workflowMethod.Method != null)
      {
        object[] attribs = workflowMethod.Method.GetCustomAttributes(typeof(WorkflowAlternativeLocationAttribute),
          false);
        if (attribs.Length == 0)
        {
          if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef)
          {
            document.ApplicationObject.MessageBox(Resources.WorkflowNotExecutableInAlternativeLocation,
              Resources.ModuleName);
            return false;
          }
        }
        else
        {
          // Only the first attribute found is consulted.
          var locationAttribute = attribs[0] as WorkflowAlternativeLocationAttribute;
          if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef &&
              !locationAttribute.IsEnabledForAlternativeLocation)
          {
            document.ApplicationObject.MessageBox(Resources.WorkflowNotExecutableInAlternativeLocation,
              Resources.ModuleName);
            return false;
          }
        }
      }

      // The graphic check comes last and is skipped when checkGraphic is false; ReportGeneration
      // is the only caller here that passes false, so it can run without a connected map.
      return !checkGraphic || document.Map.IsConnected(true);
    }

    #region Network point creation

    /// <summary>
    /// <para>Create a network point.</para>
    /// <para>Workflow name <see cref="WorkflowNameCreateNetworkPoint"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first <see cref="Utility"/>.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreateNetworkPoint, "WorkflowNameNetworkPointCreation",
      "Sketching_Default_Sketch_16", 0, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void NetworkPointCreation()
    {
      // Public entry: null means the user chooses the point feature class in the container.
      NetworkPointCreation(null);
    }

    /// <summary>
    /// <para>Create a network point.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter.
    /// If null, the workflow asks the user.
    /// If not null, the feature class must be a valid feature class in Utility 'GA'.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void NetworkPointCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, NetworkPointCreation, true,
        false))
      {
        return;
      }

      //PRQA S 3200, 3205 7
      IList<FeatureClass> pointFClasses = Utility.Dictionary.GetFeatureClasses(FeatureClassType.Point);
      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      // The Closed handler starts digitizing on OK; the double-click handler set up below can
      // start it earlier without closing the container.
      container.Closed += CreateNetworkPoint_Closed;

      //create specific data model entries
      _siteData = new ConnectPointRBData(WorkflowSupport, "siteData", Resources.AddASiteToThePoint,
        "Autodesk.Map.IM.Modules.Gas",
        "LastSiteCreateNetworkPoint");
      // The site data is also stored in _siteData. Its DataChanged handler enables the geometry
      // control only while digitizing a new site is checked.
      IWorkflowUserControl siteControl = WorkflowUserControlFactory.Create(_siteData);
      _siteData.DataChanged += siteData_DataChanged;

      //check for already selected feature class, pre-select it, disable selection
      FeatureClass selectedFClass = null;
      // A null or empty name leaves selectedFClass null, which selects the branch with the visible
      // class list.
      if (!string.IsNullOrEmpty(fcNameOrNull))
      {
        selectedFClass = Document.Connection.FeatureClasses[fcNameOrNull];
      }

      // A preset class of type Point takes this branch: the class is preselected, its
      // list control is not shown, and the reference data is bound to it.
      if (selectedFClass != null && selectedFClass.Type == FeatureClassType.Point)
      {
        // The class data is added without a control, so the preset class cannot be changed. The
        // data list still holds "chooseFClassData", which is what CreateNetworkPoint_Closed reads.
        // No double-click handler is attached in this branch, so only OK starts digitizing.
        var fClassData = new ChooseFeatureClassData(WorkflowSupport, "chooseFClassData", pointFClasses, false,
          "Autodesk.Map.IM.Modules.Gas", "LastFClassCreateNetPoint");
        var presetFClasses = new List<FeatureClass>();
        presetFClasses.Add(selectedFClass);
        fClassData.SelectedFeatureClasses = presetFClasses;
        container.AddWorkflowData(fClassData);
        var refFCData = new RefFeatureData(WorkflowSupport, "refData", selectedFClass,
          string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, selectedFClass));
        IWorkflowUserControl refControl = WorkflowUserControlFactory.Create(refFCData);
        container.AddUserControl(refControl);
      }
      else
      {
        // Visible class list: changing the selection retargets the reference data through
        // chooseFClassData_DataChanged, and a double-click starts digitizing while the container
        // stays open.
        var chooseFCData = new ChooseFeatureClassData(WorkflowSupport, "chooseFClassData", pointFClasses, false,
          "Autodesk.Map.IM.Modules.Gas", "LastFClassCreateNetPoint");
        var chooseFCControl = WorkflowUserControlFactory.Create(chooseFCData) as IChooseFeatureClassControl;
        chooseFCData.DataChanged += chooseFClassData_DataChanged;
        chooseFCControl.DoubleClick += chooseFCControl_DoubleClick;
        FeatureClass fclass;
        var selectedFCs = chooseFCData.SelectedFeatureClasses;
        // The reference data needs a class at construction. It uses the first selected class,
        // which the settings key may have restored; otherwise it uses the first class in the list.
        // For example, with nothing selected and the list [Valve, Meter], the reference is built
        // for Valve.
        if (selectedFCs.Count > 0)
        {
          fclass = selectedFCs[0];
        }
        else
        {
          fclass = chooseFCData.FeatureClasses[0];
        }

        container.AddUserControl(chooseFCControl);
        var refFCData = new RefFeatureData(WorkflowSupport, "refData", fclass,
          string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, fclass.Caption));
        IWorkflowUserControl refControl = WorkflowUserControlFactory.Create(refFCData);
        container.AddUserControl(refControl);
      }

      // Controls are added in this order: class choice or reference, site option, then site
      // geometry type.
      container.AddUserControl(siteControl);

      //ask for new site's geometry
      FeatureClass siteFClass = Document.Connection.FeatureClasses["GA_SITE"];
      // The GA_SITE class only supplies the caption of the geometry question; the geometry class
      // actually used is chosen later in AddSite.
      _geomData = new GeometryTypeRBData(WorkflowSupport, "geomData",
        string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, siteFClass),
        "Autodesk.Map.IM.Modules.Gas",
        "LastSiteTypeCreateNetworkPoint");
      IWorkflowUserControl geomControl = WorkflowUserControlFactory.Create(_geomData);
      container.AddUserControl(geomControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);

      // The geometry type matters only when a new site is digitized, so it starts disabled unless
      // that option was restored as checked. From then on siteData_DataChanged keeps it in step.
      if (!_siteData.DigitizeItem.Checked)
      {
        _geomData.ControlEnabled = false;
      }
    }

    /// <summary>
    /// Keeps the reference data in step with the class list. It finds the sibling "refData" through
    /// the shared data list and points it at the first selected class. With no selection the
    /// reference stays as it was.
    /// </summary>
    private static void chooseFClassData_DataChanged(WorkflowData data, EventArgs e)
    {
      var featureClassData = data as ChooseFeatureClassData;
      if (featureClassData == null)
      {
        return;
      }

      //pre-check reference data
      var fClasses = featureClassData.SelectedFeatureClasses;
      if (fClasses.Count != 0)
      {
        FeatureClass fclass = fClasses[0];
        WorkflowDataList dataList = data.DataList;
        var refFCData = dataList["refData"] as RefFeatureData;
        refFCData.FeatureClass = fclass;
        refFCData.Title = string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, fclass.Caption);
      }
    }

    /// <summary>
    /// Enables the site geometry control exactly while DigitizeItem is checked. It returns without
    /// change when the data is not site data or the list has no "geomData".
    /// </summary>
    private static void siteData_DataChanged(WorkflowData data, EventArgs e)
    {
      var siteData = data as ConnectPointRBData;
      if (siteData == null)
      {
        return;
      }

      WorkflowDataList dataList = data.DataList;
      var siteGeomData = dataList["geomData"] as GeometryTypeRBData;
      if (siteGeomData == null)
      {
        return;
      }

      if (siteData.DigitizeItem.Checked)
      {
        siteGeomData.ControlEnabled = true;
      }
      else
      {
        siteGeomData.ControlEnabled = false;
      }
    }

    /// <summary>
    /// Core of network point creation. The loop runs by recursion: every path that keeps a point
    /// ends in AddSite or SplitPipe, and these end in DigitizePoint again, until digitizing returns
    /// nothing. A point is either free, on a pipe end, or inside a pipe; only the last case asks
    /// for a split method.
    /// </summary>
    private void DigitizePoint()
    {
      try
      {
        IList<FeatureClass> fClasses = _chooseFCData.SelectedFeatureClasses; //PRQA S 3200
        // With no class selected the workflow ends with a message and no digitizing.
        if (fClasses.Count == 0)
        {
          Application.MessageBox(Resources.WorkflowFinishedNoPointFeature);
          return;
        }

        FeatureClass fClass = fClasses[0];

        // NoAutoSplit is passed to Digitize below. A point inside a pipe is split later by
        // SplitPipeInteraction with the method the user picks.
        UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fClass);
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeNetworkPointESC);
        //PRQA S 3405 4
        var digitizedPoint = utilityFeatureClass.Digitize(Document,
          SuppressMode.NoAutoSplit) as UtilityPoint;
        // A null result (the user ended digitizing) hides the controls and stops the recursion.
        if (digitizedPoint == null)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
          return;
        }

        // Stored for AddSite, ConnectSite and SplitPipeInteraction, which act on this point after
        // this method has returned.
        _point = digitizedPoint;

        // Searches within the tolerance of the point's own class. A null result means a free
        // point, which gets no split and goes straight to the site step.
        UtilityLine pipe = GetPipe(digitizedPoint.Point, fClass);
        _line = pipe;
        if (pipe == null)
        {
          //free point, no line
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);
          AddSite();
          return;
        }

        // A pipe end may hold only one network point. For example, if the start already carries
        // point FID 17 and the new point has FID 42, the new point is deleted and digitizing
        // restarts. If the start point is the new point itself, it is kept.
        if (pipe.IsPointOnStartOfLine(digitizedPoint))
        {
          //PRQA S 3200 2
          if (pipe.GetStartPoint() != null &&
              pipe.GetStartPoint().AttrFeature.FID != digitizedPoint.AttrFeature.FID)
          {
            digitizedPoint.UtilityFeatureClass.DeleteFeature(digitizedPoint);
            Application.MessageBox(Resources.NetworkPointOnEndOfPipe, Resources.WorkflowNameNetworkPointCreation);
            // Restarts digitizing by recursion; the deleted point is not reused.
            DigitizePoint();
            return;
          }

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);
          AddSite();
          return;
        }

        if (pipe.IsPointOnEndOfLine(digitizedPoint))
        {
          //PRQA S 3200 2
          if (pipe.GetEndPoint() != null && pipe.GetEndPoint().AttrFeature.FID != digitizedPoint.AttrFeature.FID)
          {
            digitizedPoint.UtilityFeatureClass.DeleteFeature(digitizedPoint);
            Application.MessageBox(Resources.NetworkPointOnEndOfPipe, Resources.WorkflowNameNetworkPointCreation);
            DigitizePoint();
            return;
          }

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);
          AddSite();
          return;
        }

        // The point lies inside the pipe. SplitPipe only shows the split-method container; the
        // recursion continues from SplitPipeInteraction once that container closes.
        SplitPipe();
      }
      catch (System.Exception e)
      {
        // HandleException decides whether the error is handled; an unhandled one is rethrown with
        // throw, which keeps the original stack trace.
        if (!e.HandleException(Document, Resources.WorkflowNameNetworkPointCreation))
        {
          throw;
        }
      }
    }

    /// <summary>
    /// While subscribed, this cancels every insert into the geometry class it is attached to. The
    /// subscriptions wrap only Split calls and are removed in finally blocks, so inserts outside a
    /// split are not affected.
    /// </summary>
    private static void GeomFeatureClass_Inserting(object sender, Events.FeatureCancelEventArgs e)
    {
      e.Cancel = true;
    }

    /// <summary>
    /// Starts digitizing from a double-click without closing the container. It requires a checked
    /// site option, and a checked geometry type when a new site is to be digitized; otherwise the
    /// double-click is ignored. Unlike the Closed path, it calls DigitizePoint directly rather than
    /// through Application.Interaction.
    /// </summary>
    private void chooseFCControl_DoubleClick(object sender, System.EventArgs e)
    {
      var control = sender as IWorkflowUserControl;
      var chooseFClassData = control.Data as ChooseFeatureClassData;
      WorkflowDataList dataList = chooseFClassData.DataList;
      _siteData = dataList["siteData"] as ConnectPointRBData;
      if (_siteData.CheckedItem == null)
      {
        return;
      }

      _geomData = dataList["geomData"] as GeometryTypeRBData;
      if (_siteData.DigitizeItem.Checked && _geomData.CheckedItem == null)
      {
        return;
      }

      _chooseFCData = chooseFClassData;
      DigitizePoint();
    }

    /// <summary>
    /// Close event of create network point workflow container.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void CreateNetworkPoint_Closed(object sender, EventArgs e)
    {
      // Any result other than OK hides the controls and ends the workflow. On OK the three data
      // objects are copied into fields before digitizing starts.
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      WorkflowDataList dataList = control.DataList;
      _siteData = dataList["siteData"] as ConnectPointRBData;
      _geomData = dataList["geomData"] as GeometryTypeRBData;
      _chooseFCData = dataList["chooseFClassData"] as ChooseFeatureClassData;

      // Digitizing runs inside an application interaction, which calls DigitizePointInteraction.
      Application.Interaction(DigitizePointInteraction);
    }

    private void DigitizePointInteraction(object sender, InteractionEventArgs e)
    {
      DigitizePoint();
    }

    /// <summary>
    /// Handles the site option for the point in _point and then continues the loop through
    /// DigitizePoint. The one exception is when a new site is requested but no geometry type is
    /// checked: then it returns, which ends the recursion.
    /// </summary>
    private void AddSite()
    {
      if (_siteData.DigitizeItem.Checked) //PRQA S 3415
      {
        FeatureClass siteFClass;
        // Maps the geometry choice to a site geometry class: point to GA_SITE_POINT, line string
        // to GA_SITE_LINE, polygon to GA_SITE_POLYGON.
        if (_geomData.CheckedItem == _geomData.PointItem)
        {
          siteFClass = Document.Connection.FeatureClasses["GA_SITE_POINT"];
        }
        else if (_geomData.CheckedItem == _geomData.LineStringItem)
        {
          siteFClass = Document.Connection.FeatureClasses["GA_SITE_LINE"];
        }
        else if (_geomData.CheckedItem == _geomData.PolygonItem)
        {
          siteFClass = Document.Connection.FeatureClasses["GA_SITE_POLYGON"];
        }
        else
        {
          return;
        }

        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeSiteESC);
        //PRQA S 3200 2
        FeatureList siteGeomList = Document.Map.DigitizeFeatures(siteFClass, siteFClass.Type, Resources.sDigitizeSite,
          null, true);
        // An empty result skips linking, but digitizing of the next point still continues below.
        if (siteGeomList.Count != 0)
        {
          FeatureClass siteList = Document.Connection.FeatureClasses["GA_SITE"];
          Feature siteNew = siteList.CreateFeature();
          // The GA_SITE record is inserted before its FID is read. If the insert gives it FID 42,
          // both the point geometry and the site geometry get FID_SITE = 42.
          siteList.InsertFeature(ref siteNew);
          //PRQA S 3200, 2014, 2108, 3239, 3240, 3399, 4136 7
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(siteNew);
          // Only the first digitized site geometry is linked; any further geometries in the list
          // stay without FID_SITE.
          Feature siteGeomNew = siteGeomList[0];
          Feature point = _point.GeomFeature;
          Attribute pointSiteFID = _point.GeomFeature.Attributes["FID_SITE"];
          pointSiteFID.Value = siteNew.FID;
          _point.GeomFeature.FeatureClass.UpdateFeature(ref point);
          Attribute attrSiteFID = siteGeomNew.Attributes["FID_SITE"];
          attrSiteFID.Value = siteNew.FID;
          siteFClass.UpdateFeature(ref siteGeomNew);

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(siteGeomNew);
        }

        // The return stops the method from also running the connect branch or the final
        // DigitizePoint call.
        DigitizePoint();
        return;
      }

      // Connect to an existing site; ConnectSite may also end without a link if the user declines.
      if (_siteData.ConnectToItem.Checked)
      {
        ConnectSite();
        DigitizePoint();
        return;
      }

      DigitizePoint();
    }

    #region Split a pipe

    private void SplitPipe()
    {
      // Builds the split-method question. Its Closed handler passes the container itself on, so
      // the dialog result can be read inside the interaction.
      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += SplitControl_Closed;

      var yieldPointData = new RadioButtonData(WorkflowSupport, "splitData", Resources.ChooseSplitMethod,
        "Autodesk.Map.IM.Modules.Gas", "SplitPipeMethod");
      //PRQA S 3200 3
      var availableItems = new RadioButtonData.DataItem[2];
      // The tags "soft" and "hard" are what SplitPipeInteraction compares; the captions come from
      // resources.
      var softSplit = new RadioButtonData.DataItem(Resources.SoftSplit, "soft");
      availableItems.SetValue(softSplit, 0);
      var hardSplit = new RadioButtonData.DataItem(Resources.HardSplit, "hard");
      availableItems.SetValue(hardSplit, 1);
      yieldPointData.AvailableItems = availableItems;
      IWorkflowUserControl yieldPointsControl = WorkflowUserControlFactory.Create(yieldPointData);
      container.AddUserControl(yieldPointsControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void SplitControl_Closed(object sender, EventArgs e)
    {
      // The container is passed as interaction data; SplitPipeInteraction reads DialogResult and
      // the chosen split method from it.
      Application.Interaction(SplitPipeInteraction, sender);
    }

    private void SplitPipeInteraction(object sender, InteractionEventArgs e)
    {
      // Cancel deletes the point just digitized and ends the workflow without calling
      // DigitizePoint again, so no new point is asked for.
      var control = e.Data as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        _point.UtilityFeatureClass.DeleteFeature(_point);

        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      WorkflowDataList dataList = control.DataList;
      var data = dataList["splitData"] as RadioButtonData;
      // Only the "hard" tag yields a hard split; "soft" gives false.
      bool hardSplit = data.CheckedItem.Tag.Equals("hard");

      UtilityFeatureClass utilityFClass = _point.UtilityFeatureClass;
      // Inserts into the point's geometry class are cancelled while splitting. The point already
      // exists, and the finally block removes the handler even if Split throws.
      utilityFClass.GeomFeatureClass.Inserting += GeomFeatureClass_Inserting;
      bool splitted = false;
      try
      {
        // The two pipe parts returned by Split are discarded.
        splitted = _line.Split(Document, _point.Point, out _, out _, hardSplit);
      }
      catch (System.Exception ex)
      {
        if (!ex.HandleException(Document, ProductInfo.CurrentProductName))
        {
          throw;
        }
      }
      finally
      {
        utilityFClass.GeomFeatureClass.Inserting -= GeomFeatureClass_Inserting;
      }

      // After a successful split the point is registered and the site step follows. After a failed
      // split, or a handled exception, digitizing simply restarts.
      if (splitted)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(_point.AttrFeature);
        AddSite();
      }
      else
      {
        DigitizePoint();
      }
    }
    #endregion


    #endregion Network point creation

    #region Network pipe creation

    /// <summary>
    /// <para>Dig a pipe into a network.</para>
    /// <para>Workflow name: <see cref="WorkflowNameCreateNetworkPipe"/>.</para>
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateNetworkPipe, "WorkflowNameNetworkPipeCreation",
      "Sketching2_04_Freehand_Polyline_16", 1, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void NetworkPipeCreation()
    {
      // Public entry: null means the user chooses the protections.
      NetworkPipeCreation(null);
    }

    /// <summary>
    /// <para>Dig a pipe into a network.</para>
    /// <para>Workflow name: <see cref="WorkflowNameCreateNetworkPipe"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter.
    /// If null or not "GA_CASING" or "GA_ANODE", the workflow asks the user for the protections.
    /// If "GA_CASING" or "GA_ANODE", this protection is preselected.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void NetworkPipeCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, NetworkPipeCreation, true, false))
      {
        return;
      }

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateNetworkPipe_Closed;

      // The reference data is always built for GA_PIPE.
      FeatureClass pipeFC = Document.Connection.FeatureClasses["GA_PIPE"];
      var refFCData = new RefFeatureData(WorkflowSupport, "refData", pipeFC,
        string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, pipeFC.Caption));
      IWorkflowUserControl refControl = WorkflowUserControlFactory.Create(refFCData);
      container.AddUserControl(refControl);

      var protectionData = new ProtectionCBData(WorkflowSupport, "protectionData",
        Resources.ChooseProtections, "Autodesk.Map.IM.Modules.Gas", "CreateNetworkPipeProtectionData", false);
      // The protection control is shown unless the parameter is exactly "GA_CASING" or "GA_ANODE".
      // In those two cases the matching item is checked and the data is added without a control,
      // so the preset cannot be changed. For example, "GA_ANODE" checks AnodeItem.
      if (string.IsNullOrEmpty(fcNameOrNull) || (fcNameOrNull != "GA_CASING" && fcNameOrNull != "GA_ANODE"))
      {
        IWorkflowUserControl protectionControl = WorkflowUserControlFactory.Create(protectionData);
        container.AddUserControl(protectionControl);
      }
      else
      {
        if (fcNameOrNull == "GA_CASING")
        {
          protectionData.CasingItem.Checked = true;
        }
        else
        {
          protectionData.AnodeItem.Checked = true;
        }

        container.AddWorkflowData(protectionData);
      }

      // A single unnamed-tag checkbox; DigitizeNetworkPipeInteraction reads
      // AvailableItems[0].Checked.
      var terrainPointData = new CheckBoxData(WorkflowSupport, "terrainPointData",
        Resources.CreateTerrainPoints, "Autodesk.Map.IM.Modules.Gas",
        "CreateNetworkPipeTerrainPointData");
      //PRQA S 3200 3
      var items = new CheckBoxData.DataItem[1];
      var item = new CheckBoxData.DataItem(Resources.TerrainPoint);
      items.SetValue(item, 0);
      terrainPointData.AvailableItems = items;
      IWorkflowUserControl terrainPointControl = WorkflowUserControlFactory.Create(terrainPointData);
      container.AddUserControl(terrainPointControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void CreateNetworkPipe_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // The data list becomes the interaction data.
      Application.Interaction(DigitizeNetworkPipeInteraction, control.DataList);
    }

    private void DigitizeNetworkPipeInteraction(object sender, InteractionEventArgs e)
    {
      //PRQA S 3200 15
      var dataList = e.Data as WorkflowDataList;
      // All options are read once, before the loop, so they apply to every pipe digitized in this
      // run.
      var refData = dataList["refData"] as RefFeatureData;
      var terrainPointData = dataList["terrainPointData"] as CheckBoxData;
      bool terrainPoints = terrainPointData.AvailableItems[0].Checked;
      var protectionData = dataList["protectionData"] as ProtectionCBData;
      bool casing = protectionData.CasingItem.Checked;
      bool anode = protectionData.AnodeItem.Checked;

      UtilityFeatureClass pipeFClass = CreateUFC("GA_PIPE");

      try
      {
        // Each pass digitizes one pipe. The loop is left only when Digitize returns null or an
        // exception escapes, and the finally block hides the controls in both cases.
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeESC);
          var line = pipeFClass.Digitize(Document) as UtilityLine;
          if (line == null)
          {
            return;
          }

          // _line must be set before AddProtections, which links casings and anodes to it.
          _line = line;

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(line.AttrFeature);
          AddProtections(casing, anode);

          if (terrainPoints)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeTerrainPointsESC);
            FeatureList features = Document.Map.DigitizeFeatures(
              Document.Connection.FeatureClasses["GA_TERRAIN_POINT"], FeatureClassType.Point,
              Resources.TerrainPoint, null, false);

            // Terrain points are only registered for display; no attribute ties them to the pipe.
            for (int i = 0; i < features.Count; i++)
            {
              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(features[i]);
            }
          }
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    #endregion

    /// <summary>
    /// <para>Dig a network pipe, create fitting points at the ends.</para>
    /// <para>Workflow name: <see cref="WorkflowNameCreateNonEndingPipe"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreateNonEndingPipe, "WorkflowNameNetworkPipeWithFittingPointCreation",
      "Segmenting_01_Digitize_Polyline2_16", 3, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void NetworkPipeWithFittingPointCreation()
    {
      // Public entry; the parameter is not used by this workflow.
      NetworkPipeWithFittingPointCreation(null);
    }

    /// <summary>
    /// <para>Dig a network pipe, create fitting points at the ends.</para>
    /// <para>Workflow name: <see cref="WorkflowNameCreateNonEndingPipe"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter, not used.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void NetworkPipeWithFittingPointCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, NetworkPipeWithFittingPointCreation,
        true, false))
      {
        return;
      }

      // No options to ask for, so digitizing starts at once.
      Application.Interaction(DigitizeNetworkPipeWithFittingPointInteraction);
    }

    /// <summary>
    /// Digitizes pipes with NoStartEndPointCreation and then adds GA_FITTING points only at ends
    /// that still have no point. An end that already has a network point keeps it. ESC at the pipe
    /// prompt ends the loop.
    /// </summary>
    private void DigitizeNetworkPipeWithFittingPointInteraction(object sender, InteractionEventArgs e)
    {
      UtilityFeatureClass pipeFClass = CreateUFC("GA_PIPE");
      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeESC);
          // The draw burst is disposed at the end of each pass, including the return below.
          using (Document.Map.InitiateDrawBurst())
          {
            var line = pipeFClass.Digitize(Document, SuppressMode.NoStartEndPointCreation) as UtilityLine;
            if (line == null)
            {
              return;
            }

            FeatureClass fittingFC = Document.Connection.FeatureClasses["GA_FITTING"];
            UtilityFeatureClass fittingUFC = UtilityFeatureClassFactory.GetInstance(fittingFC);
            // A start point missing after digitizing gets a fitting; a null result from
            // CreateStartPoint is simply not registered.
            if (line.GetStartPoint() == null) //PRQA S 3415
            {
              UtilityPoint startPoint = line.CreateStartPoint(fittingUFC);
              if (startPoint != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(startPoint.AttrFeature);
              }
            }

            if (line.GetEndPoint() == null) //PRQA S 3415
            {
              UtilityPoint endPoint = line.CreateEndPoint(fittingUFC);
              if (endPoint != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(endPoint.AttrFeature);
              }
            }

            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(line.AttrFeature);
          }
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    #region House connection

    /// <summary>
    /// <para>Create house connection.</para>
    /// <para>Workflow name: <see cref="WorkflowNameCreateHouseConnection"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreateHouseConnection, "WorkflowNameHouseConnectionCreation",
      "UtilityTools_Connect_Splitter_16", 4, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void HouseConnectionCreation()
    {
      // Public entry; the parameter is not used by this workflow.
      HouseConnectionCreation(null);
    }

    /// <summary>
    /// <para>Create house connection.</para>
    /// <para>Worklow name: <see cref="WorkflowNameCreateHouseConnection"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter, not used.</param>
    internal void HouseConnectionCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, HouseConnectionCreation, true, false))
      {
        return;
      }

      // Must be set before the container closes, because both special-point interactions build
      // their point class from this field.
      pointFClassName = "GA_HOUSE_CONNECTOR";

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateSpecialPoint_Closed;

      var pipeData = new PipeRBData(WorkflowSupport, "pipeData", Resources.PipeFromHouseConnectorToMainpipe,
        "Autodesk.Map.IM.Modules.Gas", "CreateFireHydrantPipeData");
      IWorkflowUserControl pipeControl = WorkflowUserControlFactory.Create(pipeData);
      var additionalPointsData = new AdditionalPointsCBData(WorkflowSupport, "additionalPointsData",
        Resources.ChooseAdditionalPointsToDigitize,
        "Autodesk.Map.IM.Modules.Gas", "CreateFireHydrantAdditionalPoints");
      IWorkflowUserControl additionalPointsControl = WorkflowUserControlFactory.Create(additionalPointsData);

      // The reference data targets the house connector class named in pointFClassName.
      FeatureClass houseConnectionFC = Document.Connection.FeatureClasses[pointFClassName];
      //PRQA S 3405 3
      var refData = new RefFeatureData(WorkflowSupport, "refData", houseConnectionFC,
        string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, houseConnectionFC.Caption));
      IWorkflowUserControl refControl = WorkflowUserControlFactory.Create(refData);
      container.AddUserControl(refControl);

      // Controls are added in this order: reference, feed pipe option, additional points.
      container.AddUserControl(pipeControl);
      container.AddUserControl(additionalPointsControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void CreateSpecialPoint_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // The data list carries the pipe option and the additional-point choices into the
      // interaction.
      Application.Interaction(DigitizeCreateSpecialPointsInteraction, control.DataList);
    }

    private void DigitizeCreateSpecialPointsInteraction(object sender, InteractionEventArgs e)
    {
      // A default dimension of 3 hands everything to the 3D variant; every other value is handled
      // in 2D here.
      if (Document.Connection.DefaultDimension == 3) //PRQA S 4040
      {
        DigitizeCreateSpecialPointsInteraction3D(sender, e);
        return;
      }

      //PRQA S 3200 16
      var dataList = e.Data as WorkflowDataList;
      // Each loop pass digitizes one connector and then creates its feed pipe: either computed
      // straight to the nearest point of a selected main pipe, or digitized by hand. Optional
      // valve and meter points follow on the feed. ESC at the connector prompt ends the workflow.
      if (dataList == null)
      {
        return;
      }

      var refData = dataList["refData"] as RefFeatureData;
      var pipeData = dataList["pipeData"] as PipeRBData;
      var additionalPointsData = dataList["additionalPointsData"] as AdditionalPointsCBData;

      // The utility classes are built once per interaction and reused in every loop pass.
      UtilityFeatureClass pointFClass = CreateUFC(pointFClassName);
      UtilityFeatureClass armatureFClass = CreateUFC("GA_ARMATURE");
      UtilityFeatureClass valveFClass = CreateUFC("GA_VALVE");
      UtilityFeatureClass meterFClass = CreateUFC("GA_METER");
      UtilityFeatureClass pipeFClass = CreateUFC("GA_PIPE");

      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(string.Format(CultureInfo.CurrentCulture,
            Resources.WorkflowMessageDigitizePointESC, pointFClass.AttrFeatureClass.Caption));
          var newSpecialPoint = pointFClass.Digitize(Document) as UtilityPoint;
          if (newSpecialPoint == null)
          {
            return;
          }
          //PRQA S 3415 4
          var geomChanged = false;
          // Set only when the geometry has an ORIENTATION attribute and its class does not use
          // user-defined orientation. The point geometry is then saved again, with GEOM marked
          // modified, after the feed pipe exists.
          if (newSpecialPoint.GeomFeature.Attributes.Contains("ORIENTATION") &&
              (newSpecialPoint.GeomFeature.FeatureClass.UserDefinedOrientation == false))
          {
            geomChanged = true;
          }

          UtilityLine newFeed;
          if (pipeData.StraightItem.Checked)
          {
            try
            {
              UtilityLine newPipe = null;
              // String states: "noPipe" repeats the selection, "pipe" ends it with a main pipe,
              // and "cancel" means the user declined after an empty selection.
              string state = "noPipe";
              while (state == "noPipe")
              {
                WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectMainpipeESC);
                UtilityFeatureClass ufclass = CreateUFC("GA_PIPE");
                newPipe = ufclass.SelectSingleFeatureInGraphic(Document) as UtilityLine;
                if (newPipe == null)
                {
                  bool doContinue = Application.ConfirmBox(Resources.NoMainPipeSelectedStillSelect,
                    Resources.NoMainPipeSelected);
                  if (!doContinue)
                  {
                    state = "cancel";
                  }
                }
                else
                {
                  state = "pipe";
                }
              }

              // Declining deletes the connector just digitized and ends the whole workflow.
              if (state == "cancel")
              {
                pointFClass.DeleteFeature(newSpecialPoint);
                return;
              }

              // The feed starts at the main pipe point closest to the connector. For example, a
              // connector at (10, 5) and a main pipe straight from (0, 0) to (20, 0) give the
              // closest point (10, 0) and a feed from (10, 0) to (10, 5).
              Point2D point = newSpecialPoint.Point.ToPoint2D(); //PRQA S 3415
              Line2D line = newPipe.Line.ToLine2D();
              Point2D closestPoint = line.CalculateClosestPoint(point);
              UtilityPoint connPoint = null;

              Point pointG;
              if (additionalPointsData.ArmatureItem.Checked)
              {
                var pointHelp = new Point(closestPoint.X, closestPoint.Y);
                // && binds tighter than ||, so the test reads: the start point exists and equals
                // the closest point, or the end point exists and equals it. An armature cannot be
                // placed on an existing end point, so the connector is deleted and the next one is
                // asked for.
                if (newPipe.GetStartPoint() != null && pointHelp.Equals(newPipe.GetStartPoint().Point) ||
                    (newPipe.GetEndPoint() != null && pointHelp.Equals(newPipe.GetEndPoint().Point)))
                {
                  Application.MessageBox(
                    string.Format(CultureInfo.CurrentCulture, Resources.ANetworkPointExistsAtNearestPoint,
                      pointFClass.AttrFeatureClass.Caption), Resources.ModuleName);
                  pointFClass.DeleteFeature(newSpecialPoint);
                  continue;
                }

                // The armature is built in memory, the main pipe is split at its position with
                // geometry inserts cancelled, and only then is the armature inserted itself.
                connPoint = armatureFClass.Create() as UtilityPoint;
                connPoint.Point = pointHelp;
                armatureFClass.GeomFeatureClass.Inserting +=
                  (GeomFeatureClass_Inserting);
                try
                {
                  newPipe.Split(Document, connPoint.Point, out _, out _, false);
                }
                finally
                {
                  armatureFClass.GeomFeatureClass.Inserting -= GeomFeatureClass_Inserting;
                }

                armatureFClass.InsertFeature(connPoint);
                // The feed starts at the stored armature geometry, so it meets the armature
                // exactly.
                pointG = connPoint.GeomFeature.Geometry as Point; //PRQA S 3200
              }
              else
              {
                // Without an armature the feed starts at the closest point itself, and the main
                // pipe is not split.
                pointG = new Point(closestPoint.X, closestPoint.Y);
              }

              var line2 = new LineString();
              var pointH = newSpecialPoint.GeomFeature.Geometry as Point; //PRQA S 3200
              //PRQA S 3415 3
              line2.StartPoint = new LinePoint(pointG.X, pointG.Y, Interpretations.Straight);
              // A straight two-vertex line from the main pipe point to the connector; only X and Y
              // are set in this 2D path.
              line2.EndPoint = new LinePoint(pointH.X, pointH.Y, Interpretations.Straight);
              newFeed = pipeFClass.Create() as UtilityLine;
              newFeed.Line = line2;
              pipeFClass.InsertFeature(newFeed);
              if (connPoint != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(connPoint.AttrFeature);
              }
            }
            catch (Autodesk.Map.IM.Exception.IndustryModelException ex)
            {
              // Database-operation and user-defined server errors are shown and end the workflow;
              // any other IndustryModelException is rethrown.
              if (Autodesk.Map.IM.Exception.IndustryModelException.IsDatabaseOperationException(ex) ||
                  ex is Autodesk.Map.IM.Exception.DbException.UserDefinedServerException)
              {
                Application.MessageBox(ex.Message, ProductInfo.CurrentProductName);
                return;
              }

              throw;
            }
          }
          else
          {
            // Hand-drawn feed: an optional armature is digitized first. A main pipe found at its
            // position is split there, but only when the armature is not already connected to a
            // line.
            if (additionalPointsData.ArmatureItem.Checked) //PRQA S 3415 2
            {
              WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeArmatureMainpipe);
              FeatureClass fclassArmature = Document.Connection.FeatureClasses["GA_ARMATURE"];
              var armature = armatureFClass.Digitize(Document) as UtilityPoint;
              if (armature != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(armature.AttrFeature);
                // The search uses the tolerance of GA_ARMATURE.
                UtilityLine pipe = GetPipe(armature.Point, fclassArmature);
                if (pipe != null && armature.GetConnectedLines().Length == 0)
                {
                  pipe.Split(Document, armature.Point, out _, out _, false);
                }
              }
            }

            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeMainpipe);
            newFeed = pipeFClass.Digitize(Document) as UtilityLine;
            // ESC at the feed prompt ends the whole workflow; the connector digitized in this pass
            // stays.
            if (newFeed == null)
            {
              return;
            }
          }

          // Happens after the feed exists; see where geomChanged is set.
          if (geomChanged)
          {
            Feature feature1 = newSpecialPoint.GeomFeature;
            if ((feature1.Attributes.Contains("GEOM")))
            {
              feature1.Attributes["GEOM"].Modified = true;
              feature1.FeatureClass.UpdateFeature(ref feature1);
            }
          }

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(
            newSpecialPoint.AttrFeature);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newFeed.AttrFeature);
          UtilityLine valvePipeStart = null;
          UtilityLine valvePipeEnd = null;
          // A valve that is not yet connected splits the feed: on success, the two parts go to
          // valvePipeStart and valvePipeEnd, and newFeed becomes null to mark that the feed no
          // longer exists as one line. A valve already connected uses its first connected line as
          // the start part and its second, if any, as the end part.
          if (additionalPointsData.ValveItem.Checked)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeValveESC);
            var valve = valveFClass.Digitize(Document) as UtilityPoint;
            if (valve != null)
            {
              UtilityLine[] sl = valve.GetConnectedLines(); //PRQA S 3200
              if (sl.Length == 0)
              {
                if (newFeed.Split(Document, valve.Point, out valvePipeStart, out valvePipeEnd, false))
                {
                  newFeed = null; //PRQA S 3200
                }
              }
              else
              {
                valvePipeStart = sl[0];
                if (sl.Length > 1)
                {
                  valvePipeEnd = sl[1];
                }

                newFeed = null; //PRQA S 3200
              }

              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(valve.AttrFeature);
            }
          }

          // The meter splits a line only when it is not connected yet. That line is the feed when
          // it is still whole; otherwise it is one of the valve parts.
          if (additionalPointsData.MeterItem.Checked)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeMeterESC);
            var meter = meterFClass.Digitize(Document) as UtilityPoint;
            if (meter != null)
            {
              if (meter.GetConnectedLines().Length == 0)
              {
                if (newFeed == null)
                {
                  // With both valve parts present, the part whose closest point is nearer to the
                  // meter is split. For example, a meter at (3, 1) with closest points (3, 0) and
                  // (5, 0) has squared distances 1 and 5, so the start part is chosen. Equal
                  // distances choose the end part.
                  if ((valvePipeStart != null && valvePipeStart.Line != null) &&
                      (valvePipeEnd != null && valvePipeEnd.Line != null)) //PRQA S 3415
                  {
                    Point2D meterPoint = meter.Point.ToPoint2D();
                    Point2D startPoint =
                      valvePipeStart.Line.ToLine2D().CalculateClosestPoint(meterPoint);
                    Point2D endPoint = valvePipeEnd.Line.ToLine2D().CalculateClosestPoint(meterPoint);
                    newFeed = meterPoint.SquaredDistanceTo(startPoint) < meterPoint.SquaredDistanceTo(endPoint)
                      ? valvePipeStart
                      : valvePipeEnd;
                  }
                  else if (valvePipeStart != null && valvePipeStart.Line != null)
                  {
                    newFeed = valvePipeStart;
                  }
                  else if (valvePipeEnd != null && valvePipeEnd.Line != null)
                  {
                    newFeed = valvePipeEnd;
                  }
                }

                // Splits the chosen line at the meter and discards the resulting parts.
                newFeed.Split(Document, meter.Point, out _, out _, false);
              }

              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(meter.AttrFeature);
            }
          }
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    /// <summary>
    /// 3D twin of the special-point interaction: the same prompts and links, but closest points,
    /// feed vertices and armature positions carry Z. In the straight-pipe branch, the armature is
    /// registered right after its insert, and no exception is caught around that branch.
    /// </summary>
    private void DigitizeCreateSpecialPointsInteraction3D(object sender, InteractionEventArgs e)
    {
      //PRQA S 3200 16
      var dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      var refData = dataList["refData"] as RefFeatureData;
      var pipeData = dataList["pipeData"] as PipeRBData;
      var additionalPointsData = dataList["additionalPointsData"] as AdditionalPointsCBData;

      UtilityFeatureClass pointFClass = CreateUFC(pointFClassName);
      UtilityFeatureClass valveFClass = CreateUFC("GA_VALVE");
      UtilityFeatureClass meterFClass = CreateUFC("GA_METER");
      UtilityFeatureClass armatureFClass = CreateUFC("GA_ARMATURE");
      UtilityFeatureClass pipeFClass = CreateUFC("GA_PIPE");

      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(string.Format(CultureInfo.CurrentCulture,
            Resources.WorkflowMessageDigitizePointESC, pointFClass.AttrFeatureClass.Caption));
          var newSpecialPoint = pointFClass.Digitize(Document) as UtilityPoint;
          if (newSpecialPoint == null)
          {
            return;
          }
          //PRQA S 3415 4
          var geomChanged = false;
          if (newSpecialPoint.GeomFeature.Attributes.Contains("ORIENTATION") &&
              (newSpecialPoint.GeomFeature.FeatureClass.UserDefinedOrientation == false))
          {
            {
              geomChanged = true;
            }
          }

          UtilityLine newFeed;
          if (pipeData.StraightItem.Checked)
          {
            UtilityLine newPipe = null;
            string state = "noPipe";
            // Same selection states as in 2D: "noPipe" repeats, "pipe" ends with a main pipe,
            // "cancel" ends the workflow after deleting the connector.
            while (state == "noPipe")
            {
              WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectMainpipeESC);
              UtilityFeatureClass ufclass = CreateUFC("GA_PIPE");
              newPipe = ufclass.SelectSingleFeatureInGraphic(Document) as UtilityLine;
              if (newPipe == null)
              {
                bool doContinue = Application.ConfirmBox(Resources.NoMainPipeSelectedStillSelect,
                  Resources.NoMainPipeSelected);
                if (!doContinue)
                {
                  state = "cancel";
                }
              }
              else
              {
                state = "pipe";
              }
            }

            if (state == "cancel")
            {
              pointFClass.DeleteFeature(newSpecialPoint);
              return;
            }

            // The closest point is computed in 3D. For example, a connector at (10, 5, 2) and a
            // main pipe from (0, 0, 0) to (20, 0, 0) give (10, 0, 0) as the start of the feed.
            Point3D point = newSpecialPoint.Point.ToPoint3D(); //PRQA S 3415
            Line3D line = newPipe.Line.ToLine3D();
            Point3D closestPoint = line.CalculateClosestPoint(point);
            Point pointG;

            if (additionalPointsData.ArmatureItem.Checked)
            {
              var pointHelp = new Point(closestPoint.X, closestPoint.Y, closestPoint.Z);
              // Same end-point test as in 2D, now comparing points that carry Z.
              if (newPipe.GetStartPoint() != null && pointHelp.Equals(newPipe.GetStartPoint().Point) ||
                  (newPipe.GetEndPoint() != null && pointHelp.Equals(newPipe.GetEndPoint().Point)))
              {
                Application.MessageBox(
                  string.Format(CultureInfo.CurrentCulture, Resources.ANetworkPointExistsAtNearestPoint,
                    pointFClass.AttrFeatureClass.Caption), Resources.ModuleName);
                pointFClass.DeleteFeature(newSpecialPoint);
                continue;
              }

              // Built in memory, split into the main pipe with geometry inserts cancelled, then
              // inserted.
              var connPoint = armatureFClass.Create() as UtilityPoint;
              connPoint.Point = pointHelp;
              armatureFClass.GeomFeatureClass.Inserting +=
                (GeomFeatureClass_Inserting);
              try
              {
                newPipe.Split(Document, connPoint.Point, out _, out _, false);
              }
              finally
              {
                armatureFClass.GeomFeatureClass.Inserting -= GeomFeatureClass_Inserting;
              }

              armatureFClass.InsertFeature(connPoint);
              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(connPoint.AttrFeature);
              pointG = connPoint.GeomFeature.Geometry as Point; //PRQA S 3200
            }
            else
            {
              pointG = new Point(closestPoint.X, closestPoint.Y, closestPoint.Z);
            }

            var line2 = new LineString();
            var pointH = newSpecialPoint.GeomFeature.Geometry as Point; //PRQA S 3415
            // Both vertices take Z from their source points, so the feed slopes between the main
            // pipe and the connector.
            line2.StartPoint = new LinePoint(pointG.X, pointG.Y, pointG.Z, Interpretations.Straight);
            line2.EndPoint = new LinePoint(pointH.X, pointH.Y, pointH.Z, Interpretations.Straight);
            newFeed = pipeFClass.Create() as UtilityLine;
            newFeed.Line = line2;
            pipeFClass.InsertFeature(newFeed);
          }
          else
          {
            // Hand-drawn feed: a digitized armature splits a main pipe found at its position when
            // it has no connected line yet.
            if (additionalPointsData.ArmatureItem.Checked) //PRQA S 3415 2
            {
              WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeArmatureMainpipe);
              FeatureClass armatureFeatureClass = Document.Connection.FeatureClasses["GA_ARMATURE"];
              var connPoint = armatureFClass.Digitize(Document) as UtilityPoint;
              if (connPoint != null)
              {
                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(
                  connPoint.AttrFeature);
                UtilityLine startLine = GetPipe(connPoint.Point, armatureFeatureClass);
                if (startLine != null && connPoint.GetConnectedLines().Length == 0)
                {
                  startLine.Split(Document, connPoint.Point, out _, out _, false);
                }
              }
            }

            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePipeMainpipe);
            newFeed = //PRQA S 3200
              pipeFClass.Digitize(Document) as UtilityLine;
            // ESC at the feed prompt ends the whole workflow.
            if (newFeed == null)
            {
              return;
            }
          }

          if (geomChanged)
          {
            Feature feature1 = newSpecialPoint.GeomFeature;
            if ((feature1.Attributes.Contains("GEOM")))
            {
              {
                feature1.Attributes["GEOM"].Modified = true;
                feature1.FeatureClass.UpdateFeature(ref feature1);
              }
            }
          }

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(
            newSpecialPoint.AttrFeature);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newFeed.AttrFeature);
          UtilityLine valvePipeStart = null;
          UtilityLine valvePipeEnd = null;
          // Valve handling matches the 2D path: split the feed, or take the lines already
          // connected to the valve as its two parts.
          if (additionalPointsData.ValveItem.Checked)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeValveESC);
            var valve = valveFClass.Digitize(Document) as UtilityPoint;
            if (valve != null)
            {
              UtilityLine[] sl = valve.GetConnectedLines(); //PRQA S 3200
              if (sl.Length == 0)
              {
                if (newFeed.Split(Document, valve.Point, out valvePipeStart, out valvePipeEnd, false))
                {
                  newFeed = null; //PRQA S 3200
                }
              }
              else
              {
                valvePipeStart = sl[0];
                if (sl.Length > 1)
                {
                  valvePipeEnd = sl[1];
                }

                newFeed = null; //PRQA S 3200
              }

              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(valve.AttrFeature);
            }
          }

          if (additionalPointsData.MeterItem.Checked)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeMeterESC);
            var meter = meterFClass.Digitize(Document) as UtilityPoint;
            if (meter != null)
            {
              if (meter.GetConnectedLines().Length == 0)
              {
                if (newFeed == null)
                {
                  // Squared distances here include the Z difference, so height can decide which
                  // valve part the meter splits.
                  if ((valvePipeStart != null && valvePipeStart.Line != null) &&
                      (valvePipeEnd != null && valvePipeEnd.Line != null)) //PRQA S 3415
                  {
                    Point3D meterPoint = meter.Point.ToPoint3D();
                    Point3D startPoint =
                      valvePipeStart.Line.ToLine3D().CalculateClosestPoint(meterPoint);
                    Point3D endPoint = valvePipeEnd.Line.ToLine3D().CalculateClosestPoint(meterPoint);
                    newFeed = meterPoint.SquaredDistanceTo(startPoint) < meterPoint.SquaredDistanceTo(endPoint)
                      ? valvePipeStart
                      : valvePipeEnd;
                  }
                  else if (valvePipeStart != null && valvePipeStart.Line != null)
                  {
                    newFeed = valvePipeStart;
                  }
                  else if (valvePipeEnd != null && valvePipeEnd.Line != null)
                  {
                    newFeed = valvePipeEnd;
                  }
                }

                newFeed.Split(Document, meter.Point, out _, out _, false);
              }

              WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(meter.AttrFeature);
            }
          }
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }
    #endregion House connection

    #region Controlcable

    /// <summary>
    /// <para>Create a control cable.</para>
    /// <list type="bullet">
    /// <item>Create Control Cable</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameControlCreateControlCable"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameControlCreateControlCable, "WorkflowNameControlCableCreation",
      "Parts_Line_16", 0, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameControlParentNode)]
    public void ControlCableCreation()
    {
      // Public entry; the parameter is not used by this workflow.
      ControlCableCreation(null);
    }

    /// <summary>
    /// <para>Create a control cable.</para>
    /// <list type="bullet">
    /// <item>Create Control Cable</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameControlCreateControlCable"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter, not used.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void ControlCableCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, ControlCableCreation, true, false))
      {
        return;
      }

      // No options to ask for, so digitizing starts at once.
      Application.Interaction(DigitizeControlCableInteraction);
    }

    /// <summary>
    /// Digitizes GA_C_CABLE lines one after another and registers each; ESC ends the loop, and the
    /// finally block hides the controls.
    /// </summary>
    private void DigitizeControlCableInteraction(object sender, InteractionEventArgs e)
    {
      UtilityFeatureClass gdslCableFClass = CreateUFC("GA_C_CABLE");

      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeControlCableESC);
          var newUtilityFeature = gdslCableFClass.Digitize(Document) as UtilityLine;
          if (newUtilityFeature == null)
          {
            return;
          }

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newUtilityFeature.AttrFeature);
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    /// <summary>
    /// <para>Create a point of control cable.</para>
    /// <list type="bullet">
    /// <item>Create Control Point</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameControlCreateControlPoint"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameControlCreateControlPoint, "WorkflowNameControlPointCreation",
      "Plant_Control_Point_16", 1, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameControlParentNode)]
    public void ControlPointCreation()
    {
      // Public entry; the parameter is not used by this workflow.
      ControlPointCreation(null);
    }

    /// <summary>
    /// <para>Create a point of control cable.</para>
    /// <list type="bullet">
    /// <item>Create Control Point</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameControlCreateControlPoint"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter, not used.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void ControlPointCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, ControlPointCreation, true,
        false))
      {
        return;
      }

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateControlPoint_Closed;

      // Two checkboxes whose tags, "selectSite" and "digitizeControlCabinet", are what the
      // interaction matches to decide the follow-up steps.
      var chooseCablePointData = new CheckBoxData(WorkflowSupport, "cablePointData",
        Resources.ChooseTheFunctionsToAdd, "Autodesk.Map.IM.Modules.Gas",
        "CreateControlPointCablePoint");
      //PRQA S 3200 3
      var chooseCablePointItems = new CheckBoxData.DataItem[2];
      var selectSiteItem = new CheckBoxData.DataItem(Resources.SelectSiteToConnectWith, "selectSite");
      chooseCablePointItems.SetValue(selectSiteItem, 0);
      var digitizeControlCabinetItem = new CheckBoxData.DataItem(Resources.DigitizeControlCabinet,
        "digitizeControlCabinet");
      chooseCablePointItems.SetValue(digitizeControlCabinetItem, 1);
      chooseCablePointData.AvailableItems = chooseCablePointItems;
      IWorkflowUserControl cablePointControl = WorkflowUserControlFactory.Create(chooseCablePointData);

      // The reference data targets GA_C_CABLE_POINT, the class the interaction digitizes.
      FeatureClass pointFC = Document.Connection.FeatureClasses["GA_C_CABLE_POINT"];
      var refData = new RefFeatureData(WorkflowSupport, "refData", pointFC,
        string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, pointFC.Caption));
      IWorkflowUserControl refControl = WorkflowUserControlFactory.Create(refData);
      container.AddUserControl(refControl);

      container.AddUserControl(cablePointControl);
      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void CreateControlPoint_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // The data list becomes the interaction data.
      Application.Interaction(DigitizeControlPointInteraction, control.DataList);
    }

    private void DigitizeControlPointInteraction(object sender, InteractionEventArgs e)
    {
      //PRQA S 3200 22
      var dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      try
      {
        var refData = dataList["refData"] as RefFeatureData;
        // SaveSettings runs once, before the loop.
        refData.SaveSettings();

        var cableData = dataList["cablePointData"] as CheckBoxData;

        bool selectSite = false;
        bool digitizeCabinet = false;
        // Tags are compared, not captions, so the flags do not depend on the resource texts.
        foreach (var item in cableData.CheckedItems)
        {
          if (item.Tag.Equals("selectSite"))
          {
            selectSite = true;
          }
          else if (item.Tag.Equals("digitizeControlCabinet"))
          {
            digitizeCabinet = true;
          }
        }

        UtilityFeatureClass pointFClass = CreateUFC("GA_C_CABLE_POINT");
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeControlPointESC);
          var newPoint = pointFClass.Digitize(Document) as UtilityPoint;
          if (newPoint == null)
          {
            return;
          }

          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newPoint.AttrFeature);
          // ConnectSite and DigitizeCabinet both work on _point, so it is assigned before them.
          // The site link comes first, then the cabinet.
          _point = newPoint;

          if (selectSite)
          {
            ConnectSite();
          }

          if (digitizeCabinet)
          {
            DigitizeCabinet();
          }
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    /// <summary>
    /// Digitizes a control cabinet point for the control point in _point. The first cabinet
    /// digitized is written into the point's FID_CONTROL_CABINET; further cabinets in the list are
    /// neither linked nor registered.
    /// </summary>
    private void DigitizeCabinet()
    {
      //PRQA S 3200 10
      Feature controlPoint = _point.GeomFeature;
      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeControlCabinet);
      FeatureList cabinetGeomList = Document.Map.DigitizeFeatures(
        Document.Connection.FeatureClasses["GA_C_CONTROL_CABINET"], FeatureClassType.Point,
        Resources.DigitizeControlCabinet, string.Empty, true);
      if (cabinetGeomList.Count > 0) //PRQA S 3325
      {
        Feature cabinetGeom = cabinetGeomList[0];
        Attribute fidst = controlPoint.Attributes["FID_CONTROL_CABINET"];
        fidst.Value = cabinetGeom.FID;
        controlPoint.FeatureClass.UpdateFeature(ref controlPoint);

        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(cabinetGeom);
      }
    }

    #endregion Controlcable

    #region Damage

    /// <summary>
    /// <para>Create damage.</para>
    /// <list type="bullet">
    /// <item>Create Damage</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateDamage"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreateDamage, "WorkflowNameDamageCreation",
      "RepairMaintenance_Damage_16", 12, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void DamageCreation()
    {
      // Public entry; the parameter is not used by this workflow.
      DamageCreation(null);
    }

    /// <summary>
    /// <para>Create damage.</para>
    /// <list type="bullet">
    /// <item>Create Damage</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateDamage"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal Workflow Parameter, not used.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void DamageCreation(string fcNameOrNull)
    {
      //PRQA S 3205 3
      if (!CheckWorkflowStartConditions(Document, Utility, DamageCreation, true, false))
      {
        return;
      }

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateDamage_Closed;

      // A yes/no choice; yes makes the interaction add an armature at each damage point and split
      // the pipe there.
      var damageData = new Autodesk.Map.IM.Workflows.Forms.Predefined.YesNoRBData(WorkflowSupport, "damageData", //PRQA S 3200
        Resources.AddAnArmature, "Autodesk.Map.IM.Modules.Gas",
        "CreateDamageAddArmature");
      IWorkflowUserControl yieldPointsControl = WorkflowUserControlFactory.Create(damageData);
      container.AddUserControl(yieldPointsControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void CreateDamage_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      Application.Interaction(DigitizeDamageInteraction, control.DataList);
    }

    /// <summary>
    /// Each pass digitizes one GA_DAMAGE point. A point that is not on a pipe is deleted with a
    /// message, and the loop goes on. On a pipe, the link and the optional armature are written
    /// inside one transaction; if that fails, the damage feature is deleted again.
    /// </summary>
    private void DigitizeDamageInteraction(object sender, InteractionEventArgs e)
    {
      var dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      //PRQA S 3200 22
      var damageData = dataList["damageData"] as YesNoRBData;

      // The armature class is built once; one armature per damage point is created from it.
      UtilityFeatureClass armatureUFC = CreateUFC("GA_ARMATURE");


      try
      {
        while (true)
        {
          WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeDamagePointESC);
          FeatureClass fClass = Document.Connection.FeatureClasses["GA_DAMAGE"];
          FeatureList rangeList = Document.Map.DigitizeFeatures(fClass, FeatureClassType.Point,
            Resources.sDigitizeDamage, null, true);
          if (rangeList.Count == 0)
          {
            return;
          }

          Feature damagechanged = rangeList[0];

          Attribute attrGeom = damagechanged.Attributes["GEOM"];
          // The damage position is read back from its GEOM attribute.
          var dpoint = attrGeom.Value as Point;

          // The pipe is searched within the tolerance of the damage class.
          UtilityLine utilityLine = GetPipe(dpoint, fClass);
          if (utilityLine == null)
          {
            Application.MessageBox(Resources.sDamageNotOnAPipe);
            fClass.DeleteFeature(damagechanged.FID);
          }
          else
          {
            // failed records whether any step inside the transaction threw. The finally block uses
            // it to decide whether to delete the damage.
            Transaction transaction = null;
            bool failed = false;
            using (Document.Map.InitiateDrawBurst())
            {
              try
              {
                transaction = Document.Connection.BeginTransaction();
                Attribute fidPipeAttrib = damagechanged.Attributes["FID_PIPE"];
                fidPipeAttrib.Value = utilityLine.AttrFeature.FID;
                damagechanged.FeatureClass.UpdateFeature(ref damagechanged);
                // The armature is placed at the damage X and Y. The pipe is split there only when
                // the armature did not end up connected to a line on insert.
                if (damageData.CheckedItem == damageData.YesItem)
                {
                  var armature = armatureUFC.Create() as UtilityPoint;
                  armature.Point = new Point(dpoint.X, dpoint.Y); //PRQA S 3415
                  armatureUFC.InsertFeature(armature);

                  if (armature.GetConnectedLines().Length == 0)
                  {
                    utilityLine.Split(Document, armature.Point, out _, out _, false);
                  }

                  WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(armature.AttrFeature);
                }

                WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(damagechanged);
                // Commit comes last, after the link and the armature, so all of them succeed or
                // fail together.
                transaction.Commit();
              }
              catch (Autodesk.Map.IM.Exception.IndustryModelException ex)
              {
                // A database-operation error is shown and ends the workflow. The return still runs
                // both finally blocks, so the transaction is disposed and the damage deleted.
                // Other errors are rethrown.
                failed = true;
                if (Autodesk.Map.IM.Exception.IndustryModelException.IsDatabaseOperationException(ex))
                {
                  Application.MessageBox(ex.Message, ProductInfo.CurrentProductName);
                  return;
                }

                throw;
              }
              catch
              {
                // Any other exception also marks the failure before it propagates, so the cleanup
                // still deletes the damage.
                failed = true;
                throw;
              }
              finally
              {
                // The transaction is disposed in both outcomes, and the damage feature is deleted
                // only after a failure.
                try
                {
                  if (transaction != null)
                  {
                    transaction.Dispose();
                  }

                  if (failed)
                  {
                    damagechanged.FeatureClass.DeleteFeature(damagechanged.FID);
                  }
                }
                catch
                {
                  // A cleanup error is swallowed while an earlier failure is already propagating,
                  // so it does not replace the original exception. On the success path it is
                  // rethrown.
                  if (!failed)
                  {
                    throw;
                  }
                }
              }
            }
          }
        }
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    #endregion Damage


    #region Pressure zone

    /// <summary>
    /// <para>Dig a pressure zone.</para>
    /// <list type="bullet">
    /// <item>Create Pressure Zone</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreatePressureZone"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreatePressureZone, "WorkflowNamePressureZoneCreation",
      "Parts_Metering_Area_16", 13, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void PressureZoneCreation()
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, PressureZoneCreation, true, false))
      {
        // The pressure zone workflow has no parameterized overload; it goes straight to
        // digitizing.
        return;
      }

      Application.Interaction(DigitizePressureZoneInteraction);
    }

    /// <summary>
    /// Digitizes pressure zone polygons and writes each zone's FID into FID_PRESSUREZONE of the
    /// network points and pipes it covers. Only empty attributes are written, so a point or line
    /// keeps the zone it already had; where digitized zones overlap, the first one processed wins.
    /// </summary>
    private void DigitizePressureZoneInteraction(object sender, InteractionEventArgs e)
    {
      try
      {
        //PRQA S 3200 2
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizePressureZoneESC);
        FeatureList pressureList =
          Document.Map.DigitizeFeatures(Document.Connection.FeatureClasses["GA_PRESSUREZONE"], FeatureClassType.Polygon,
            Resources.DigitizePressureZone, null, false);
        if (pressureList.Count != 0)
        {
          foreach (Feature pressureZone in pressureList)
          {
            // A default dimension of 2 uses the query API; every other value uses the spatial
            // query service and SQL.
            if (Document.Connection.DefaultDimension == 2) //PRQA S 4040
            {
              FeatureClass pointFC = Document.Connection.FeatureClasses["GA_POINT"];
              var field = new QField(pointFC.Attributes.Geometry);
              // Points only need to interact with the zone polygon in this branch.
              Condition condition = Condition.AnyInteract(field, pressureZone.Geometry);
              //generic feature class for point, network points and control points
              var query = new Query()
                .Select(new QField(pointFC.Attributes["F_CLASS_ID_ATTR"]),
                  new QField(pointFC.Attributes["FID_ATTR"]))
                .From(new QTable(pointFC))
                .Where(condition);
              // GA_POINT holds points of several classes, so column 0 gives the class id and
              // column 1 the FID, and the class is resolved again for each record.
              foreach (Autodesk.Map.IM.Data.DAL.Queries.Record pointDataRecord in query.Execute(Document.Connection))
              {
                //PRQA S 3200 3
                FeatureClass fClass = Document.Connection.FeatureClasses[(long)pointDataRecord.GetInt64(0)];
                long fidPoint = (long)pointDataRecord.GetInt64(1);
                Feature pointGeom = fClass.GetFeature(fidPoint);
                Attribute fidPZAttributePoint = pointGeom.Attributes["FID_PRESSUREZONE"];
                // Points that already belong to a zone are left unchanged.
                if (fidPZAttributePoint.IsDBNull)
                {
                  fidPZAttributePoint.Value = pressureZone.FID;
                  pointGeom.FeatureClass.UpdateFeature(ref pointGeom);
                }
              }
            }
            else
            {
              var pointGeomS = new List<KeyValuePair<string, IList<DataParameter>>>();
              var spatialQueryService =
                Application.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
              // Points must lie inside the zone in this branch; the line branch below uses
              // AnyInteract instead.
              var mask = new Spatial_Mask.Struct { Inside = true };
              var relationOperator = new SdoRelateParameter(mask, double.NaN, double.NaN, "window");
              FeatureList geometryFeatures = spatialQueryService.GetFeatures(
                Document.Connection.FeatureClasses["GA_POINT"], pressureZone.Geometry, relationOperator);
              // {0} is the zone table, {1} the point table and {2} a condition on p.fid; the zone
              // FID is appended to the text. Example: zone FID 7 gives "... WHERE <condition> AND
              // z.fid='7'".
              string baseQueryZSdoExpression =
                "SELECT p.F_CLASS_ID_ATTR, p.FID_ATTR FROM {0} z, {1} p WHERE {2} AND z.fid='" + pressureZone.FID +
                "'";
              // Each element pairs a condition text (Key) with its parameters (Value); one
              // statement is built per element.
              foreach (var condition in Document.Connection.BuildMultipleInConditionsEnumerable("p.fid",
                         geometryFeatures.FIDs, Document.Connection.FeatureClasses["GA_POINT"].Attributes.PrimaryKey))
              {
                string statement = string.Format(CultureInfo.InvariantCulture,
                  baseQueryZSdoExpression, "GA_PRESSUREZONE", "GA_POINT", condition.Key);
                pointGeomS.Add(new KeyValuePair<string, IList<DataParameter>>(statement, condition.Value));
              }

              //needs list to avoid opened readers when updating feature
              foreach (KeyValuePair<string, IList<DataParameter>> selectPZandPointGeom in pointGeomS)
              {
                // Command and reader are disposed per statement before the next one runs.
                using (var com = new Command(selectPZandPointGeom.Key, Document.Connection))
                {
                  com.Parameters.AddRange(selectPZandPointGeom.Value);
                  using (DataReader recordc = com.ExecuteReader())
                  {
                    while (recordc.Read())
                    {
                      //PRQA S 3200 3
                      FeatureClass fClass = Document.Connection.FeatureClasses[recordc.GetInt64(0)];
                      long fidPoint = recordc.GetInt64(1);
                      Feature pointGeom = fClass.GetFeature(fidPoint);
                      Attribute fidPZAttributePoint = pointGeom.Attributes["FID_PRESSUREZONE"];
                      // Only unassigned points get the zone.
                      if (fidPZAttributePoint.IsDBNull)
                      {
                        fidPZAttributePoint.Value = pressureZone.FID;
                        pointGeom.FeatureClass.UpdateFeature(ref pointGeom);
                      }
                    }
                  }
                }
              }
            }

            if (Document.Connection.DefaultDimension == 2) //PRQA S 4040
            {
              FeatureClass lineFC = Document.Connection.FeatureClasses["GA_LINE"];
              var field = new QField(lineFC.Attributes.Geometry);
              Condition condition = Condition.AnyInteract(field, pressureZone.Geometry);
              // Selects only FID_ATTR; each line FID is then read as a GA_PIPE feature.
              var query = new Query().Select(new[]
                {
                  new QField(lineFC.Attributes["FID_ATTR"])
                })
                .From(new QTable(lineFC))
                .Where(condition);
              FeatureClass fClass = Document.Connection.FeatureClasses["GA_PIPE"];
              foreach (Autodesk.Map.IM.Data.DAL.Queries.Record lineDataRecord in query.Execute(Document.Connection))
              {
                // The FID is read as a nullable long and cast to long for the lookup.
                long? fidLine = lineDataRecord.GetInt64(0);
                Feature line = fClass.GetFeature((long)fidLine);
                Attribute fidPZAttributeLine = line.Attributes["FID_PRESSUREZONE"];
                // Only unassigned pipes get the zone.
                if (fidPZAttributeLine.IsDBNull)
                {
                  fidPZAttributeLine.Value = pressureZone.FID;
                  line.FeatureClass.UpdateFeature(ref line);
                }
              }
            }
            else
            {
              var lineGeomS = new List<KeyValuePair<string, IList<DataParameter>>>();
              var spatialQueryService =
                Application.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
              // Lines need only interact with the zone, so a pipe that crosses the boundary also
              // gets it, unless it already has a zone.
              var mask = new Spatial_Mask.Struct { AnyInteract = true };
              var relationOperator = new SdoRelateParameter(mask, double.NaN, double.NaN, "window");
              FeatureList geometryFeatures = spatialQueryService.GetFeatures(
                Document.Connection.FeatureClasses["GA_LINE"], pressureZone.Geometry, relationOperator);
              // Same shape as the point statement, with {1} the line table and the condition on
              // l.fid.
              string baseQueryZSdoExpression =
                "SELECT l.FID_ATTR FROM {0} z, {1} l WHERE {2} AND z.fid='" + pressureZone.FID +
                "'";
              foreach (var condition in Document.Connection.BuildMultipleInConditionsEnumerable("l.fid",
                         geometryFeatures.FIDs, Document.Connection.FeatureClasses["GA_LINE"].Attributes.PrimaryKey))
              {
                string statement = string.Format(CultureInfo.InvariantCulture,
                  baseQueryZSdoExpression, "GA_PRESSUREZONE", "GA_LINE", condition.Key);
                lineGeomS.Add(new KeyValuePair<string, IList<DataParameter>>(statement, condition.Value));
              }

              //needs list to avoid opened readers when updating feature
              foreach (KeyValuePair<string, IList<DataParameter>> selectPZandLineGeom in lineGeomS)
              {
                using (var com = new Command(selectPZandLineGeom.Key, Document.Connection))
                {
                  com.Parameters.AddRange(selectPZandLineGeom.Value);
                  using (DataReader recordc = com.ExecuteReader())
                  {
                    while (recordc.Read())
                    {
                      long fidLine = recordc.GetInt64(0);
                      FeatureClass fClass = Document.Connection.FeatureClasses["GA_PIPE"];
                      Feature line = fClass.GetFeature(fidLine);
                      Attribute fidPZAttributeLine = line.Attributes["FID_PRESSUREZONE"];
                      if (fidPZAttributeLine.IsDBNull)
                      {
                        fidPZAttributeLine.Value = pressureZone.FID;
                        line.FeatureClass.UpdateFeature(ref line);
                      }
                    }
                  }
                }
              }
            }

            // The zone is registered after its points and lines have been updated.
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(pressureZone);
          }
        }
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    #endregion Pressure zone

    #region Protection

    /// <summary>
    /// <para>Create protection.</para>
    /// <list type="bullet">
    /// <item>Create Protection</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateProtection"/>.</para>
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateProtection, "WorkflowNameProtectionCreation",
      "RehabilitationRenovation_Insert_Reference_Betw_Two_Points_16",
      14, IsSystem = true, Target = ExecutionTarget.Client, ParentWorkflowName = WorkflowNameParentNode)]
    public void ProtectionCreation()
    {
      // Public entry: null means the user chooses the protection type.
      ProtectionCreation(null);
    }

    /// <summary>
    /// <para>Create protection.</para>
    /// <list type="bullet">
    /// <item>Create Protection</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateProtection"/>.</para>
    /// </summary>
    /// <param name="fcNameOrNull">If <code>null</code>, the user has to select the protection type. 
    /// It is one of "GA_ANODE" or "GA_CASING". So, the protection type is preselected.</param>
    internal void ProtectionCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, ProtectionCreation, true, false))
      {
        return;
      }

      // The class name is the interaction data; SelectProtectionInteraction reads it back as a
      // string.
      Application.Interaction(SelectProtectionInteraction, fcNameOrNull);
    }

    /// <summary>
    /// Asks for the pipe to protect, then either digitizes the preset protection type or shows a
    /// container to choose it. Declining after an empty selection hides the controls and ends the
    /// workflow.
    /// </summary>
    private void SelectProtectionInteraction(object sender, InteractionEventArgs e)
    {
      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectPipeProtectedESC);

      //PRQA S 3200 3
      UtilityFeatureClass gdslPipeFClass = CreateUFC("GA_PIPE");
      string protectionName = e.Data as string;

      var ok = true;
      while (ok)
      {
        //PRQA S 3219, 3200 1
        UtilityLine newPipe = gdslPipeFClass.SelectSingleFeatureInGraphic(Document) as UtilityLine;
        if (newPipe == null)
        {
          ok = Application.ConfirmBox(Resources.msgNoPipeToAddProtections, Resources.sNoPipeSelected);
          if (!ok)
          {
            WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            return;
          }
        }
        else
        {
          // Stored for AddProtections, which links casings and anodes to _line.
          _line = newPipe;
          ok = false;
        }
      }

      // A preset name skips the choice: "GA_ANODE" digitizes anodes only, and "GA_CASING" casings
      // only.
      if (protectionName == "GA_ANODE")
      {
        AddProtections(false, true);
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      if (protectionName == "GA_CASING")
      {
        AddProtections(true, false);
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // Any other value, including null, shows the choice. The container is built inside this
      // interaction, and its Closed handler starts a second interaction.
      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateProtection_Closed;

      var protectionData = new ProtectionCBData(WorkflowSupport, "protectionData", Resources.ChooseProtections,
        "Autodesk.Map.IM.Modules.Gas", "CreateProtectionType", true);
      IWorkflowUserControl protectionControl = WorkflowUserControlFactory.Create(protectionData);
      container.AddUserControl(protectionControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
      //PRQA S 3278 --
    }

    private void CreateProtection_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // The data list becomes the interaction data.
      Application.Interaction(DigitizeProtectionInteraction, control.DataList);
    }

    private void DigitizeProtectionInteraction(object sender, InteractionEventArgs e)
    {
      //PRQA S 3200 16
      var dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      var protectionData = dataList["protectionData"] as ProtectionCBData;

      try
      {
        // Uses the pipe that was selected before the container was shown, still held in _line.
        AddProtections((protectionData).CasingItem.Checked, (protectionData).AnodeItem.Checked);
      }
      finally
      {
        //PRQA S 4031 4
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    #endregion Protection

    #region Administrative information

    /// <summary>
    /// <para>Create an administrative information.</para>
    /// <list type="bullet">
    /// <item>Create Meter Area</item>
    /// <item>Create New Supply Zone</item>
    /// <item>Create Pressure Zone</item>
    /// <item>Create Contact</item>
    /// <item>Create Location</item>
    /// <item>Create Manufacturer</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateAdministrativeInformation"/>.</para>
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameCreateAdministrativeInformation,
      "WorkflowNameAdministrativeInformationCreation", "Layer_Area_New_16",
      15, Target = ExecutionTarget.Client, IsSystem = true, ParentWorkflowName = WorkflowNameParentNode)]
    public void AdministrativeInformationCreation()
    {
      // Public entry: null means the user chooses which information to create.
      AdministrativeInformationCreation(null);
    }

    /// <summary>
    /// <para>Create an administrative information.</para>
    /// <list type="bullet">
    /// <item>Create Meter Area</item>
    /// <item>Create New Supply Zone</item>
    /// <item>Create Pressure Zone</item>
    /// <item>Create Contact</item>
    /// <item>Create Location</item>
    /// <item>Create Manufacturer</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateAdministrativeInformation"/>.</para>
    /// </summary>
    /// <remarks>
    /// For attribute feature classes a new record is created and its dialog is shown,
    /// for other feature classes areas are digitized.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal workflow parameter. If <code>null</code>, 
    /// the workflow asks for information to create. If not <code>null</code>, the value is used
    /// as feature class name.</param>
    internal void AdministrativeInformationCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, AdministrativeInformationCreation, true,
        false))
      {
        return;
      }

      //PRQA S 3200 22
      if (fcNameOrNull == null)
      {
        // Offers six fixed classes: GA_METERAREA, GA_SUPPLYZONE, GA_PRESSUREZONE, GA_CONTACT,
        // GA_LOCATION and GA_MANUFACTURER.
        IWorkflowContainer informationContainer = WorkflowContainerFactory.Create(WorkflowSupport,
          ContainerButtons.OkCancel, Resources.ModuleName, false);
        informationContainer.Closed += infoContainer_Closed;

        //create the choose feature class data and output information
        var fClasses = new List<FeatureClass>();
        FeatureClass meterFClass = Document.Connection.FeatureClasses["GA_METERAREA"];
        fClasses.Add(meterFClass);
        FeatureClass supplyFClass = Document.Connection.FeatureClasses["GA_SUPPLYZONE"];
        fClasses.Add(supplyFClass);
        FeatureClass pressureFClass = Document.Connection.FeatureClasses["GA_PRESSUREZONE"];
        fClasses.Add(pressureFClass);
        FeatureClass contactFClass = Document.Connection.FeatureClasses["GA_CONTACT"];
        fClasses.Add(contactFClass);
        FeatureClass locFClass = Document.Connection.FeatureClasses["GA_LOCATION"];
        fClasses.Add(locFClass);
        //PRQA S 2006 2
        //PRQA S 3399, 3405, 4051, 4215, 4238 4
        FeatureClass producerFClass = Document.Connection.FeatureClasses["GA_MANUFACTURER"];
        fClasses.Add(producerFClass);

        var chooseFCData = new ChooseFeatureClassData(WorkflowSupport, "chooseFCData",
          fClasses, false, "Autodesk.Map.IM.Modules.Gas",
          "CreateInformationSelectedFC");


        var chooseFCControl = WorkflowUserControlFactory.Create(chooseFCData) as IChooseFeatureClassControl;
        // The double-click shortcut is attached for every running product except the one tested
        // here; there, only OK starts the step.
        if (ProductInfo.CurrentlyRunning != Product.Hydrant)
        {
          chooseFCControl.DoubleClick += chooseFCInfoControl_DoubleClick;
        }

        informationContainer.AddUserControl(chooseFCControl);

        WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(informationContainer);
      }
      else
      {
        // A given name skips the container and goes straight to the interaction with that class.
        FeatureClass selectedFClass = Document.Connection.FeatureClasses[fcNameOrNull];
        Application.Interaction(DigitizeInformationInteraction, selectedFClass);
      }
    }

    private void chooseFCInfoControl_DoubleClick(object sender, EventArgs e)
    {
      // Reaches the container two Parent levels up from the desktop class-list control and starts
      // the step without closing the container.
      var chooseFCControl = sender as ChooseFeatureClassControlDesktop;
      var container = chooseFCControl.Parent.Parent as GeneralWorkflowContainerDesktop;

      DigitizeInformation(container.DataList);
    }

    private void infoContainer_Closed(object sender, EventArgs e)
    {
      var container = sender as IWorkflowContainer;
      if (container.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // On OK the step runs directly, and DigitizeInformation then schedules the interaction.
      DigitizeInformation(container.DataList);
    }

    private void DigitizeInformation(WorkflowDataList dataList)
    {
      var chooseFCData = dataList["chooseFCData"] as ChooseFeatureClassData;
      // With no selection nothing happens, and the controls stay as they are.
      if (chooseFCData.SelectedFeatureClasses.Count == 0)
      {
        return;
      }

      FeatureClass selectedFClass = chooseFCData.SelectedFeatureClasses[0];
      Application.Interaction(DigitizeInformationInteraction, selectedFClass);
    }

    /// <summary>
    /// Feature classes with geometry get polygons digitized in a loop until one digitize returns
    /// nothing. Attribute tables instead get one new record, whose dialog opens for editing.
    /// </summary>
    private void DigitizeInformationInteraction(object sender, InteractionEventArgs e)
    {
      var fClass = e.Data as FeatureClass;

      if (fClass.IsAttributeTable == false)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(string.Format(Resources.DigitizeAdminInfoESC,
          fClass.Caption));
        //PRQA S 3204 12
        while (true)
        {
          FeatureList areaFList = Document.Map.DigitizeFeatures(fClass, FeatureClassType.Polygon,
            Resources.DigitizeArea, string.Empty, true);
          if (areaFList.Count == 0)
          {
            break;
          }

          // Only the first feature of each digitize result is registered.
          Feature areaF = areaFList[0];
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(areaF);
        }

        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
      else
      {
        //PRQA S 3200, 4051 5
        Feature newInformation = fClass.CreateFeature();
        // A database-operation error on insert is shown and ends the step before any dialog opens;
        // other errors are rethrown.
        try
        {
          fClass.InsertFeature(ref newInformation);
        }
        catch (Autodesk.Map.IM.Exception.IndustryModelException ex)
        {
          if (Autodesk.Map.IM.Exception.IndustryModelException.IsDatabaseOperationException(ex))
          {
            Application.MessageBox(ex.Message, ProductInfo.CurrentProductName);
            return;
          }

          throw;
        }

        Autodesk.Map.IM.Forms.Dialog infoForm = Document.Dialogs.Item(newInformation);
        // The dialog is shown for the FID of the inserted record.
        infoForm.Show(new[] { newInformation.FID });
      }
    }

    #endregion Administrative information

    #region Site or facility

    /// <summary>
    /// <para>Create a site or a facility.</para>
    /// <list type="bullet">
    /// <item>Create New Site</item>
    /// <item>Create New Structural Element</item>
    /// <item>Create New Facility</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateSiteFacility"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreateSiteFacility, "WorkflowNameSiteOrFacilityCreation",
      "FacilityManagement_Structures_Structural_Manual_16", 6, IsSystem = true,
      Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void SiteFacilityCreation()
    {
      // Public entry: null means the user chooses site or facility and the geometry type.
      SiteFacilityCreation(null);
    }

    /// <summary>
    /// <para>Create a site or a facility.</para>
    /// <list type="bullet">
    /// <item>Create New Site</item>
    /// <item>Create New Structural Element</item>
    /// <item>Create New Facility</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateSiteFacility"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal workflow parameter. If not <code>null</code>, the site or
    /// facility and its geometry type are preselected from this feature class.</param>
    /// <returns>
    /// Nothing is returned.
    /// </returns>
    internal void SiteFacilityCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, SiteFacilityCreation, true,
        false))
      {
        return;
      }

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateSiteFacility_Closed;

      //chooses whether a site or a facility is digitized
      IWorkflowUserControl siteFacilityControl = null;
      // Shown only when the geometry type has to be asked for.
      IWorkflowUserControl detailControl = null;
      var siteFacilityData = new RadioButtonData(WorkflowSupport, "siteFacility", Resources.ChooseSiteFacility,
        "Autodesk.Map.IM.Modules.Gas",
        "ChooseSiteOrFacility");
      //PRQA S 3200 3
      var availableItems = new RadioButtonData.DataItem[2];
      //PRQA S 3405 2
      var siteItem = new RadioButtonData.DataItem(Resources.Site, Document.Connection.FeatureClasses["GA_SITE"]);
      // Each radio item's Tag holds its FeatureClass; later steps cast Tag back to FeatureClass.
      availableItems.SetValue(siteItem, 0);
      var facilityItem = new RadioButtonData.DataItem(Resources.FacilityWithStructure,
        Document.Connection.FeatureClasses["GA_FACILITY"]);
      availableItems.SetValue(facilityItem, 1);
      siteFacilityData.AvailableItems = availableItems;
      siteFacilityData.DataChanged += siteFacilityData_DataChanged;
      FeatureClass fCtoCreateRefData;
      // A preset name fixes the choice without showing the radio control. A name starting with
      // "GA_SITE" (ordinal comparison) selects the site, and any other name selects the facility.
      // For example, "GA_SITE_POLYGON" gives site with polygon, and "GA_FACILITY_LINE" gives
      // facility with line string.
      if (!string.IsNullOrEmpty(fcNameOrNull))
      {
        fCtoCreateRefData = Document.Connection.FeatureClasses[fcNameOrNull];
        if (fcNameOrNull.StartsWith("GA_SITE", StringComparison.Ordinal))
        {
          siteItem.Checked = true;
        }
        else
        {
          facilityItem.Checked = true;
        }

        container.AddWorkflowData(siteFacilityData);
        // Reassigns the shared _geomData field; network point creation uses the same settings key.
        _geomData = new GeometryTypeRBData(WorkflowSupport, "geomData",
          string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, fCtoCreateRefData.Caption),
          "Autodesk.Map.IM.Modules.Gas", "LastSiteTypeCreateNetworkPoint");
        //PRQA S 2015 2
        switch (fCtoCreateRefData.Type)
        {
          // Point, line string and polygon preselect the geometry, and the data is added without a
          // control.
          case FeatureClassType.Point:
            (_geomData.PointItem).Checked = true;
            container.AddWorkflowData(_geomData);
            break;
          case FeatureClassType.LineString:
            (_geomData.LineStringItem).Checked = true;
            container.AddWorkflowData(_geomData);
            break;
          case FeatureClassType.Polygon:
            (_geomData.PolygonItem).Checked = true;
            container.AddWorkflowData(_geomData);
            break;
          // This type instead shows the geometry control and leaves the choice to the user.
          case FeatureClassType.ElectricalPoint:
            detailControl = WorkflowUserControlFactory.Create(_geomData);
            break;
        }
      }
      else
      {
        // Without a preset, the reference class comes from the checked radio item, which may be
        // restored from settings; otherwise it falls back to GA_SITE.
        siteFacilityControl = WorkflowUserControlFactory.Create(siteFacilityData);
        if (siteFacilityData.CheckedItem != null)
        {
          fCtoCreateRefData = (FeatureClass)siteFacilityData.CheckedItem.Tag;
        }
        else
        {
          fCtoCreateRefData = Document.Connection.FeatureClasses["GA_SITE"];
        }

        _geomData = new GeometryTypeRBData(WorkflowSupport, "geomData",
          string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, fCtoCreateRefData.Caption),
          "Autodesk.Map.IM.Modules.Gas",
          "LastSiteTypeCreateNetworkPoint");
        detailControl = WorkflowUserControlFactory.Create(_geomData);
      }

      //the referenced feature of the site or facility to create
      var refData = new RefFeatureData(WorkflowSupport, "refData", fCtoCreateRefData,
        string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, fCtoCreateRefData.Caption));
      // The reference control is always shown, placed after the site/facility control when that
      // one exists.
      IWorkflowUserControl refControl = WorkflowUserControlFactory.Create(refData);

      if (siteFacilityControl != null)
      {
        container.AddUserControl(siteFacilityControl);
      }

      container.AddUserControl(refControl);
      if (detailControl != null)
      {
        container.AddUserControl(detailControl);
      }

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    /// <summary>
    /// Retargets the reference data and the geometry question to the newly checked class. It
    /// returns without change when the checked item or its Tag is missing, or the list lacks the
    /// reference data.
    /// </summary>
    private static void siteFacilityData_DataChanged(WorkflowData data, EventArgs e)
    {
      var siteFacilityData = data as RadioButtonData;
      if (siteFacilityData == null || siteFacilityData.CheckedItem == null || siteFacilityData.CheckedItem.Tag == null)
      {
        return;
      }
      //PRQA S 3200, 3415 2

      WorkflowDataList dataList = data.DataList;
      if (dataList == null)
      {
        return;
      }

      var refFeatureData = dataList["refData"] as RefFeatureData;
      if (refFeatureData == null)
      {
        return;
      }
      //PRQA S 2006 1
      //PRQA S 3200, 3415 2
      var selectedFC = siteFacilityData.CheckedItem.Tag as FeatureClass;

      refFeatureData.FeatureClass = selectedFC;
      refFeatureData.Title = string.Format(CultureInfo.CurrentCulture, Resources.ChooseReferenceOf, selectedFC.Caption);

      // The geometry title is updated only when geometry data is in the list.
      if (dataList.ContainsKey("geomData"))
      {
        var gData = dataList["geomData"] as GeometryTypeRBData;
        gData.Title = string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, selectedFC.Caption);
      }
    }

    private void CreateSiteFacility_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      Application.Interaction(DigitizeSiteFacilityInteraction, control.DataList);
    }

    /// <summary>
    /// Site branch: each digitized site geometry gets a new GA_SITE record and is then linked to a
    /// chosen network point. Facility branch: one GA_STRUCTURE record is created per run, and every
    /// digitized facility refers to it. Both branches loop until a digitize returns nothing.
    /// </summary>
    private void DigitizeSiteFacilityInteraction(object sender, InteractionEventArgs e)
    {
      //PRQA S 3200 3
      var dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      try
      {
        #region Digitize site/facility

        var siteFacilityData = dataList["siteFacility"] as RadioButtonData;
        // The class name decides the branch. The site branch leaves only through return, so the
        // facility branch runs only when GA_FACILITY was chosen.
        string facilityTypeName = ((FeatureClass)siteFacilityData.CheckedItem.Tag).Name;
        var geomData = dataList["geomData"] as GeometryTypeRBData;
        FeatureClassType geomType = (FeatureClassType)geomData.CheckedItem.Tag;
        //PRQA S 2996, 2998 2
        if (facilityTypeName == "GA_SITE")
        {
          //PRQA S 2015 2
          switch (geomType)
          {
            // Maps the chosen geometry type to the site geometry class; any other type leaves the
            // name as "GA_SITE".
            case FeatureClassType.Point:
              facilityTypeName = "GA_SITE_POINT";
              break;
            case FeatureClassType.LineString:
              facilityTypeName = "GA_SITE_LINE";
              break;
            case FeatureClassType.Polygon:
              facilityTypeName = "GA_SITE_POLYGON";
              break;
          }

          Feature point = null;
          FeatureClass subLayerPoint = null;
          int subLayerId = 0, attrInd = 0;
          while (true)
          {
            FeatureClass siteGeomFClass = Document.Connection.FeatureClasses[facilityTypeName];
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeSiteESCfinish);
            FeatureList siteFList = Document.Map.DigitizeFeatures(siteGeomFClass, geomType, Resources.sDigitizeSite,
              null, true);
            // ESC at the site prompt ends the workflow.
            if (siteFList.Count == 0)
            {
              return;
            }

            FeatureClass siteFClass = Document.Connection.FeatureClasses["GA_SITE"];
            Feature site = siteFClass.CreateFeature();

            Feature siteG = siteFList[0];
            Attribute fidSite = siteG.Attributes["FID_SITE"];
            // The FID is taken from the site before InsertFeature runs: the geometry is updated
            // with it first, and the site is inserted after.
            fidSite.Value = site.FID;
            siteG.FeatureClass.UpdateFeature(ref siteG);

            siteFClass.InsertFeature(ref site);

            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(siteG);
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(site);

            var foundPoint = false;
            while (!foundPoint)
            {
              WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageSelectPointConnect);
              //npoint delivers generic FCs for point features, FIDs are only unique in FC
              FeatureClass fclassPoint = Utility.PointFeatureClass;
              // Repeats while a feature is picked that does not belong to the utility's point
              // class; an empty pick ends this inner loop.
              do
              {
                Document.Map.ChooseFeature(Resources.sSelectPointToConnect, out point, out subLayerPoint,
                  out subLayerId, out attrInd);
              } while (point != null && subLayerPoint != fclassPoint);

              if (point != null) // if a point has been selected
              {
                Attribute fidSitePoint = point.Attributes["FID_SITE"];
                bool doIt = true;
                // A point already linked to a site is relinked only after the user confirms.
                if (!fidSitePoint.IsDBNull)
                {
                  doIt = Application.ConfirmBox(Resources.msgSelectedPointHasConnectedSite,
                    Resources.sAlreadyConnectedSite);
                }

                if (doIt)
                {
                  fidSitePoint.Value = site.FID;
                  point.FeatureClass.UpdateFeature(ref point);
                  foundPoint = true;
                }
              }
              else
              {
                // An empty pick asks whether to keep selecting: yes repeats the search, no ends it
                // and leaves the site without a point.
                foundPoint = !Application.ConfirmBox(Resources.msgNoPointToConnectWithSite, Resources.sNoPointSelected);
              }
            }
          }
        }

        //PRQA S 2996, 2998 2
        if (facilityTypeName == "GA_FACILITY")
        {
          //PRQA S 2015 2
          switch (geomType)
          {
            case FeatureClassType.Point:
              facilityTypeName = "GA_FACILITY_POINT";
              break;
            case FeatureClassType.LineString:
              facilityTypeName = "GA_FACILITY_LINE";
              break;
            case FeatureClassType.Polygon:
              facilityTypeName = "GA_FACILITY_POLYGON";
              break;
          }

          // The structure is inserted once, before the loop, so all facilities of this run share
          // it.
          FeatureClass strucFClass = Document.Connection.FeatureClasses["GA_STRUCTURE"];
          Feature structure = strucFClass.CreateFeature();
          strucFClass.InsertFeature(ref structure);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(structure);

          while (true)
          {
            FeatureClass facilityGeomFClass = Document.Connection.FeatureClasses[facilityTypeName];
            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeFacilityESC);
            FeatureList facilityGeomFList = Document.Map.DigitizeFeatures(facilityGeomFClass, geomType,
              Resources.DigitizeFacility, null, true);
            if (facilityGeomFList.Count == 0)
            {
              return;
            }

            FeatureClass facilityFClass = Document.Connection.FeatureClasses["GA_FACILITY"];
            Feature facility = facilityFClass.CreateFeature();

            // FID_STRUCTURE is set before the facility is inserted, and its FID is written into
            // the geometry's FID_FACILITY before the insert as well.
            Attribute referenceAttr = facility.Attributes["FID_STRUCTURE"];
            referenceAttr.Value = structure.FID;

            Feature newGeom = facilityGeomFList[0];
            Attribute fidFacil = newGeom.Attributes["FID_FACILITY"];
            fidFacil.Value = facility.FID;
            newGeom.FeatureClass.UpdateFeature(ref newGeom);

            // Inserted after its geometry was updated with its FID.
            facilityFClass.InsertFeature(ref facility);

            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newGeom);
            WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(facility);
          }
        }

        #endregion
      }
      finally
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
      }
    }

    /// <summary>
    /// <para>Create a facility.</para>
    /// <list type="bullet">
    /// <item>Create New Facility</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateFacility"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    [WorkflowMethodDescription(WorkflowNameCreateFacility, "WorkflowNameFacilityCreation",
      "FacilityManagement_Structures_Structural_Manual_16", 7, IsSystem = true,
      Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameParentNode)]
    public void FacilityCreation()
    {
      // Public entry: null means the user chooses the facility geometry type.
      FacilityCreation(null);
    }

    /// <summary>
    /// <para>Create a facility.</para>
    /// <list type="bullet">
    /// <item>Create New Facility</item>
    /// </list>
    /// <para>Workflow name: <see cref="WorkflowNameCreateFacility"/>.</para>
    /// </summary>
    /// <remarks>
    /// In a Geodictionary with several <see cref="Autodesk.Map.IM.Utilities.Utility"/>,
    /// this workflow can not choose the correct utility. The workflow chooses first utility.
    /// </remarks>
    /// <param name="fcNameOrNull">Internal workflow parameter. If <code>null</code>,
    /// the workflow asks for the geometry type of the feature class
    /// 'GA_FACILITY'to create. If not <code>null</code>,
    /// the feature class of thevalue is used as the feature class 'GA_FACILITY' geometry type, 
    /// this values geometry, i.e. "GA_FACILITY_LINE",  
    /// "GA_FACILITY_POINT", "GA_FACILITY_POLYGON".</param>
    internal void FacilityCreation(string fcNameOrNull)
    {
      //PRQA S 3205 2
      if (!CheckWorkflowStartConditions(Document, Utility, FacilityCreation, true, false))
      {
        return;
      }

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += CreateFacility_Closed;

      //(De)Select an existing facility
      FeatureClass structureFClass = Document.Connection.FeatureClasses["GA_STRUCTURE"];
      // Every GA_STRUCTURE feature is offered. The structure control may also allow creating a new
      // one, which DigitizeFacility reads as CreateStructure.
      FeatureList structures = structureFClass.GetFeatures(false);
      var structureData = new Modules.Gas.Forms.StructureData(WorkflowSupport, "structureData", structures, true);
      IWorkflowUserControl strucControl = UserControlFactory.Create(structureData);

      FeatureClass facilityFClass = Document.Connection.FeatureClasses["GA_FACILITY"];
      // ElectricalPoint marks "not preset": it keeps the geometry control visible. A given name
      // replaces it with that class's type.
      var geomType = FeatureClassType.ElectricalPoint;
      if (!string.IsNullOrEmpty(fcNameOrNull)) // =="GA_FACILITY_POINT" || =="GA_FACILITY_LINE" || =="GA_FACILITY_POLYGON")                                                     
      {
        //PRQA S 3399 3
        FeatureClass fCtoCreateRefData = Document.Connection.FeatureClasses[fcNameOrNull];
        geomType = fCtoCreateRefData.Type;
      }

      // The key here is "detailData", not "geomData"; DigitizeFacility reads it under that key.
      var geomData = new GeometryTypeRBData(WorkflowSupport, "detailData",
        string.Format(CultureInfo.CurrentCulture, Resources.ChooseGeometryTypeOf, facilityFClass),
        "Autodesk.Map.IM.Modules.Gas",
        "LastSiteTypeCreateNetworkPoint");
      if (geomType == FeatureClassType.ElectricalPoint)
      {
        IWorkflowUserControl detControl = WorkflowUserControlFactory.Create(geomData);
        container.AddUserControl(detControl);
      }
      else
      {
        // A preset type is checked and the data is added without a control.
        switch (geomType)
        {
          case FeatureClassType.Point:
            (geomData.PointItem).Checked = true;
            break;
          case FeatureClassType.LineString:
            (geomData.LineStringItem).Checked = true;
            break;
          case FeatureClassType.Polygon:
            (geomData.PolygonItem).Checked = true;
            break;
        }

        container.AddWorkflowData(geomData);
      }

      container.AddUserControl(strucControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void CreateFacility_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      // The data list becomes the interaction data.
      Application.Interaction(DigitizeFacilityInteraction, control.DataList);
    }

    private void DigitizeFacilityInteraction(object sender, InteractionEventArgs e)
    {
      //PRQA S 3200 3
      var dataList = e.Data as WorkflowDataList;
      if (dataList == null)
      {
        return;
      }

      DigitizeFacility(dataList);
    }


    /// <summary>
    /// Runs a single pass with no loop. It digitizes facility geometries of the chosen type, then
    /// takes a new or a selected structure, then creates one GA_FACILITY record per geometry and
    /// links the geometry to it through FID_FACILITY.
    /// </summary>
    private void DigitizeFacility(WorkflowDataList dataList)
    {
      var structureData =
        dataList["structureData"] as
          Modules.Gas.Forms.StructureData; //PRQA S 3200, 3399
      var detailData = dataList["detailData"] as GeometryTypeRBData; //PRQA S 3200, 3399
      FeatureClass facilityFClass = null;
      FeatureClassType facilityFClassType = FeatureClassType.Point;
      // Maps the geometry choice to GA_FACILITY_POINT, GA_FACILITY_POLYGON or GA_FACILITY_LINE.
      if (detailData.CheckedItem == detailData.PointItem)
      {
        facilityFClass = Document.Connection.FeatureClasses["GA_FACILITY_POINT"];
        facilityFClassType = FeatureClassType.Point;
      }
      else if (detailData.CheckedItem == detailData.PolygonItem)
      {
        facilityFClass = Document.Connection.FeatureClasses["GA_FACILITY_POLYGON"];
        facilityFClassType = FeatureClassType.Polygon;
      }
      else if (detailData.CheckedItem == detailData.LineStringItem)
      {
        facilityFClass = Document.Connection.FeatureClasses["GA_FACILITY_LINE"];
        facilityFClassType = FeatureClassType.LineString;
      }

      WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.WorkflowMessageDigitizeFacilityESC);
      //PRQA S 3200 3
      FeatureList facilityList = Document.Map.DigitizeFeatures(facilityFClass, facilityFClassType,
        Resources.sDigitizeAFacility, string.Empty, false);
      // An empty result ends the workflow before any structure is created.
      if (facilityList.Count == 0)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      //evaluate the structure
      Feature structure = null;
      // A new structure gets the entered NewStructureName and is inserted. An
      // UnspecificDbException is shown in a message box and ends the workflow.
      if (structureData.CreateStructure)
      {
        //create a new structure
        try
        {
          FeatureClass structureFClass = Document.Connection.FeatureClasses["GA_STRUCTURE"];
          structure = structureFClass.CreateFeature();
          //PRQA S 3200, 3385 2
          //PRQA S 4051, 3399 1
          Attribute structureNameAttribute = structure.Attributes["NAME_NUMBER"];
          structureNameAttribute.Value = structureData.NewStructureName;
          structureFClass.InsertFeature(ref structure);
          WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(structure);
        }
        catch (Autodesk.Map.IM.Exception.DbException.UnspecificDbException ex)
        {
          MessageBox.Show(ex.Message, Resources.ErrorDialogTitle, MessageBoxButtons.OK,
            MessageBoxIcon.Information);
          WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
          return;
        }
      }
      else if (structureData.SelectedStructure != null)
      {
        structure = structureData.SelectedStructure;
      }

      // With neither a new nor a selected structure the method returns, and the digitized
      // geometries get no facility.
      if (structure == null)
      {
        return;
      }

      //create the facility for each geometry
      FeatureClass gdslFacilityFClass = Document.Connection.FeatureClasses["GA_FACILITY"];
      // One facility per geometry, all referring to the same structure. For example, three
      // polygons give three GA_FACILITY records with the same FID_STRUCTURE.
      for (int i = 0; i < facilityList.Count; i++)
      {
        Feature geometryFeature = facilityList[i];

        Feature newFacility = gdslFacilityFClass.CreateFeature();
        //PRQA S 3200, 3385 3
        //PRQA S 4051, 3399 1
        Attribute newFacilityStructureAttribute = newFacility.Attributes["FID_STRUCTURE"];
        newFacilityStructureAttribute.Value = structure.FID;
        gdslFacilityFClass.InsertFeature(ref newFacility);
        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newFacility);

        WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(facilityList[i]);
        Attribute fidFacility = geometryFeature.Attributes["FID_FACILITY"];
        fidFacility.Value = newFacility.FID;
        // The geometry is saved through the geometry class chosen at the start.
        facilityFClass.UpdateFeature(ref geometryFeature);
      }

      WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
    }
    #endregion Facility

    #region Report

    /// <summary>
    /// <para>Choose a report and show its preview.</para>
    /// <para>Workflow name: <see cref="WorkflowNameReportGenerateReport"/>.</para>
    /// </summary>
    [WorkflowMethodDescription(WorkflowNameReportGenerateReport, "WorkflowNameReportGeneration",
      "Reports_Report_16", 0, IsSystem = true, Target = ExecutionTarget.Client,
      ParentWorkflowName = WorkflowNameReportParentNode)]
    [WorkflowAlternativeLocation(true)]
    public void ReportGeneration()
    {
      // checkGraphic is false, so reports run without a connected map; the
      // WorkflowAlternativeLocation attribute also lets them run in an alternative location.
      if (!CheckWorkflowStartConditions(Document, Utility, ReportGeneration, false, false))
      {
        return;
      }

      IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.OkCancel,
        Resources.ModuleName, false);
      container.Closed += GenerateReport_Closed;

      var reports = Document.ReportEngine.Reports();
      var reportData = new ChooseReportData(WorkflowSupport, "reportData", reports,
        "Autodesk.Map.IM.Modules.Gas", "GenerateReportData");
      var reportControl = WorkflowUserControlFactory.Create(reportData) as IChooseReportControl;
      // A double-click previews the report without closing the container.
      reportControl.DoubleClick += reportControl_DoubleClick;
      container.AddUserControl(reportControl);

      WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
    }

    private void GenerateReport_Closed(object sender, EventArgs e)
    {
      var control = sender as IWorkflowContainer;
      if (control.DialogResult != DialogResult.OK)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        return;
      }

      WorkflowDataList dataList = control.DataList;
      var reportData = dataList["reportData"] as ChooseReportData;
      // On OK the report is shown from the same data as the double-click path.
      ShowReport(reportData);
    }

    private void reportControl_DoubleClick(object sender, EventArgs e)
    {
      var control = sender as IChooseReportControl;
      var reportData = control.Data as ChooseReportData;
      ShowReport(reportData);
    }

    /// <summary>
    /// With no report selected nothing happens and the controls stay visible; otherwise the
    /// controls are hidden before the preview opens.
    /// </summary>
    private void ShowReport(ChooseReportData reportData)
    {
      Report report = reportData.SelectedReport;
      if (report != null)
      {
        WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
        report.PreView();
      }
    }

    #endregion Report
  }
}
