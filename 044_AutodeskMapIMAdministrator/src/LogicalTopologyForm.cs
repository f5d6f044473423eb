/*
 * Lets the user edit a logical topology: its name, caption, point snap tolerance and default flow,
 * which feature classes define it, each class's flow attribute and flow values, and which feature
 * types may connect. The edited state lives in two maps: featureClassInfos holds the checked
 * classes, and allowedConnections is a symmetric multimap from each feature type to the types it
 * may connect to. Tree-view check events add and remove classes, the two connectivity list views
 * edit connections, and the flow grid edits the info of the selected class. For an existing
 * topology, InitializeAllowedConnections first rebuilds this state from the stored definition and
 * keeps a baseline copy; butOK_Click later compares the current state with that baseline and
 * writes the difference through Maintainance. For a new topology, OK only validates and closes,
 * and the caller reads the public properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Linq.Expressions;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Util.Help;
using static Autodesk.Map.IM.LogicalTopology.Maintainance;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Tools.Interface;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data.Provider;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Administrator
{
  using Utility = Autodesk.Map.IM.Data.Utility;

  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

  /// <summary>
  /// Form for defining the properties of a logical topology.
  /// </summary>
  public partial class LogicalTopologyForm : Form
  {
    #region Private fields

    /// <summary>
    /// Used to find utilities, schema plans and other topologies, to read the length unit and field
    /// lengths, and to open Maintainance when saving.
    /// </summary>
    private readonly TBConnection connection;
    /// <summary>
    /// Every text box and the default-flow combo bind to this wrapper, and the error provider uses
    /// it as its data source; butOK_Click reads IsValid and Error from it.
    /// </summary>
    private readonly DynamicValidationBaseNotifyWrapper<LogicalTopologyValidator> logicalTopologyValidatorWrapper;
    /// <summary>
    /// Each feature type of a checked class is a key, added by AddFeatureClass even before it has
    /// any connection; the key's list holds the types it may connect to. AddConnection stores both
    /// directions, so a lookup in either order gives the same answer.
    /// </summary>
    private readonly MultiHashMap<TopologyFeatureType, TopologyFeatureType, List<TopologyFeatureType>> allowedConnections;
    /// <summary>
    /// Holds only the currently checked classes, keyed by feature class ID; DefiningFeatureClasses
    /// and TopologyFeatureClassInfos are both derived from it on every read.
    /// </summary>
    private readonly HashMap<long, TopologyFeatureClassInfo> featureClassInfos = new HashMap<long, TopologyFeatureClassInfo>();
    /// <summary>
    /// Baseline taken at the end of InitializeAllowedConnections and compared on OK to find added
    /// and removed classes; for a new topology it stays empty.
    /// </summary>
    private HashMap<long, TopologyFeatureClassInfo> existingFeatureClassInfos = new HashMap<long, TopologyFeatureClassInfo>();
    /// <summary>
    /// Baseline of the connections, taken together with existingFeatureClassInfos; butOK_Click
    /// compares it with AllowedConnections.
    /// </summary>
    private MultiHashMap<TopologyFeatureType, TopologyFeatureType, List<TopologyFeatureType>> existingAllowedConnections;
    /// <summary>
    /// Infos that AddFeatureClass uses in place of a fresh simple info when their class is checked,
    /// keyed by feature class ID. They come from the stored definition of an existing topology and
    /// from the constructor argument. Unchecking a class does not remove its entry, so checking it
    /// again brings back the same info object with its split types and flow settings.
    /// </summary>
    private readonly HashMap<long, TopologyFeatureClassInfo> predefinedSplitValues = new HashMap<long, TopologyFeatureClassInfo>();
    /// <summary>
    /// True when any utility in the connection points at this topology's ID; it locks the tree and
    /// the default flow and limits manual connections to point–line pairs.
    /// </summary>
    private readonly bool utilityMode;
    /// <summary>
    /// Set from the first schema plan whose topology equals this one; together with schemaPlanName
    /// it drives the warnings shown when a class is removed or a connection is added after the form
    /// has been created.
    /// </summary>
    private readonly bool isUsedInSchematics;
    private readonly string schemaPlanName;
    /// <summary>
    /// True while AfterCheck connects a newly checked class to every other class, so those bulk
    /// connections do not each raise the schematics warning.
    /// </summary>
    private bool isAddingDefaultConnections;

    private const double defaultPointSnapValue = 0.05;
    private const Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow defaultFlow =
      Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.Forward;

    /// <summary>
    /// One value cell for each flow direction, kept as fields so the flow handlers can read and
    /// write them directly; InitializeGUI places each one in its grid row next to a read-only
    /// flow-name cell.
    /// </summary>
    private DataGridViewTextBoxCell cellForwardValues = new DataGridViewTextBoxCell();
    private DataGridViewTextBoxCell cellBackwardValues = new DataGridViewTextBoxCell();
    private DataGridViewTextBoxCell cellBothValues = new DataGridViewTextBoxCell();
    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for an existing topology
    /// </summary>
    public LogicalTopologyForm(TBConnection connection, LogicalTopology topology)
      : this(connection, topology, false, null)
    {}

    /// <summary>
    /// The true argument makes any call to this overload a compile error; the application argument
    /// is ignored and the call forwards to the overload without it, as do the other overloads
    /// marked this way.
    /// </summary>
    [Obsolete("Please use overload constructor without the Application instead", true)]
    public LogicalTopologyForm(Autodesk.Map.IM.Forms.Application application, TBConnection connection)
      : this(connection)
    {}

    [Obsolete("Please use overload constructor without the Application instead", true)]
    public LogicalTopologyForm(Autodesk.Map.IM.Forms.Application application, TBConnection connection, ICollection<TopologyFeatureClassInfo> predefinedTopologyFeatureClassInfos) : this(connection, predefinedTopologyFeatureClassInfos)
    {}

    [Obsolete("Please use overload constructor without the Application instead", true)]
    public LogicalTopologyForm(Autodesk.Map.IM.Forms.Application application, TBConnection connection, LogicalTopology topology)
      : this(connection, topology)
    {}

    /// <summary>
    /// Constructor for a new utility network
    /// </summary>
    [Obsolete("Please use overload constructor without the Application instead", true)]
    public LogicalTopologyForm(Autodesk.Map.IM.Forms.Application application, TBConnection connection, string utilityName, FeatureClass lineFc, FeatureClass pointFc, ICollection<TopologyFeatureClassInfo> predefinedTopologyFeatureClassInfos) : this(connection, utilityName, lineFc, pointFc, predefinedTopologyFeatureClassInfos)
    {}

    /// <summary>
    /// Constructor for a new utility network
    /// </summary>
    [Obsolete("Please use overload constructor without the Application instead", true)]
    public LogicalTopologyForm(Autodesk.Map.IM.Forms.Application application, TBConnection connection, string utilityName, FeatureClass lineFc, FeatureClass pointFc)
      : this(connection, utilityName, lineFc, pointFc)
    {}

    /// <summary>
    /// Constructor for a new utility network
    /// </summary>
    public LogicalTopologyForm(TBConnection connection, string utilityName, FeatureClass lineFc, FeatureClass pointFc)
      : this(connection, utilityName, lineFc, pointFc, null)
    {}

    /// <summary>
    /// Constructor for a new topology
    /// </summary>
    public LogicalTopologyForm(TBConnection connection)
      : this(connection, (ICollection<TopologyFeatureClassInfo>)null)
    {}

    /// <summary>
    /// Constructor for a new topology whose classes, when checked, take the given infos
    /// </summary>
    public LogicalTopologyForm(TBConnection connection, ICollection<TopologyFeatureClassInfo> predefinedTopologyFeatureClassInfos)
      : this(connection, new LogicalTopology(connection), true, predefinedTopologyFeatureClassInfos)
    {}

    /// <summary>
    /// Constructor for a new utility network: the topology is named after the utility, and the utility's line and point
    /// classes start checked and connected to each other, as if the user had checked them.
    /// </summary>
    public LogicalTopologyForm(TBConnection connection, string utilityName, FeatureClass lineFc, FeatureClass pointFc, ICollection<TopologyFeatureClassInfo> predefinedTopologyFeatureClassInfos)
      : this(connection, new LogicalTopology(connection), true, predefinedTopologyFeatureClassInfos)
    {
      // Set on the wrapped object before the form loads, so the bound name box shows it once
      // InitializeGUI adds the binding.
      logicalTopologyValidatorWrapper.WrappedObject.Name = utilityName;
      // A null class, or one that is already defining, is skipped; if lineFc and pointFc are the
      // same class, only the first pass adds it.
      foreach (FeatureClass fc in new[] { lineFc, pointFc })
      {
        if (fc == null || DefiningFeatureClasses.Contains(fc))
          continue;
        // Adds the class just as a user check would, using a predefined info if one was passed for
        // this class.
        TopologyFeatureClassInfo fcNew = AddFeatureClass(fc);
        // Connects every type of the new class with every type of each other class already
        // present. Example: the line class with one type L is added first and finds no other
        // class; the point class with type P then gets AddConnection(P, L), which stores P→L and
        // L→P. No self-connection is made here, and since Created is still false, no schematics
        // warning is shown.
        foreach (TopologyFeatureClassInfo other in TopologyFeatureClassInfos)
        {
          if (other == fcNew)
            continue;
          foreach (TopologyFeatureType topologyFeatureType1 in fcNew.TopologyFeatureTypes)
            foreach (TopologyFeatureType topologyFeatureType2 in other.TopologyFeatureTypes)
              AddConnection(topologyFeatureType1, topologyFeatureType2);
        }
      }
    }

    /// <summary>
    /// Shared by all public constructors. InitializeComponent must run before any control is used,
    /// and the stored definition must be loaded here, before Load runs InitializeGUI, because the
    /// tree pre-checks its nodes from DefiningFeatureClasses.
    /// </summary>
    private LogicalTopologyForm(TBConnection connection, LogicalTopology topology, bool isNew, ICollection<TopologyFeatureClassInfo> predefinedTopologyFeatureClassInfos)
    {
      InitializeComponent();
      ControlHiPPIHelper.LoadErrorIconDPIAware(ref errProvider);
      Icon = Icons.GetWindowIcon(Resources.TopobaseAdminIconName);
      pictureBox1.Image = IconAsImage.ConnectivitySymbol;

      this.connection = connection;
      // The validator copies the topology's settings, so edits in the bound controls do not touch
      // the topology object itself.
      LogicalTopologyValidator logicalTopologyValidator = new LogicalTopologyValidator(connection, topology, isNew);
      logicalTopologyValidatorWrapper = new DynamicValidationBaseNotifyWrapper<LogicalTopologyValidator>(logicalTopologyValidator);
      allowedConnections = new MultiHashMap<TopologyFeatureType, TopologyFeatureType, List<TopologyFeatureType>>(ListManipulator<TopologyFeatureType>.Instance);
      existingAllowedConnections = new MultiHashMap<TopologyFeatureType, TopologyFeatureType, List<TopologyFeatureType>>(ListManipulator<TopologyFeatureType>.Instance);

      // Only the first matching utility is needed; the loop stops there.
      foreach (Utility utility in this.connection.Utilities)
      {
        if (utility.TopologyID == topology.ID)
        {
          utilityMode = true;
          break;
        }
      }

      // Only the first schema plan that uses this topology is recorded; its name appears in the
      // later warnings.
      foreach (global::Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan schemaPlan in new global::Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlanList<global::Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan>(connection))
      {
        if (schemaPlan.Topology.Equals(topology))
        {
          isUsedInSchematics = true;
          schemaPlanName = schemaPlan.Name;
          break;
        }
      }

      // A new topology starts with no classes and no connections, and both baselines stay empty.
      if (!isNew)
      {
        InitializeAllowedConnections(topology);
      }

      // These are added after InitializeAllowedConnections, so for an existing topology they sit
      // alongside the infos rebuilt from the stored definition.
      if (predefinedTopologyFeatureClassInfos != null)
      {
        foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in predefinedTopologyFeatureClassInfos)
        {
          predefinedSplitValues.Add(topologyFeatureClassInfo.FeatureClass.ID, topologyFeatureClassInfo);
        }
      }
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Along with TopologyCaption, PointSnap and DefaultFlow, this reads the wrapped validator,
    /// which the bound controls keep up to date; callers read these after the dialog returns OK.
    /// </summary>
    public string TopologyName
    {
      get { return logicalTopologyValidatorWrapper.WrappedObject.Name; }
    }

    public string TopologyCaption
    {
      get { return logicalTopologyValidatorWrapper.WrappedObject.Caption; }
    }

    public double PointSnap
    {
      get { return logicalTopologyValidatorWrapper.WrappedObject.PointSnap; }
    }

    public LogicalTopology.Flow DefaultFlow
    {
      get { return logicalTopologyValidatorWrapper.WrappedObject.DefaultFlow; }
    }

    /// <summary>
    /// Builds a new list on every read: the distinct feature classes of all current infos, sorted
    /// by caption. Code that calls Contains on it walks every info each time.
    /// </summary>
    public ICollection<FeatureClass> DefiningFeatureClasses
    {
      get
      {
        List<FeatureClass> result = new List<FeatureClass>();
        foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in featureClassInfos.Values)
        {
          if (!result.Contains(topologyFeatureClassInfo.FeatureClass))
          {
            result.Add(topologyFeatureClassInfo.FeatureClass);
          }
        }
        result.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
        return result;
      }
    }

    /// <summary>
    /// Collapses the symmetric multimap into unordered pairs. Example: the entries L:{P} and P:{L}
    /// become the single pair {L,P}, because the set's comparer treats (L,P) and (P,L) as equal. A
    /// self-connection L:{L} gives {L,L}, and a type with an empty list adds nothing.
    /// </summary>
    public ICollection<UnorderedPair<TopologyFeatureType>> AllowedConnections
    {
      get
      {
        Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<TopologyFeatureType>> result =
          new Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<TopologyFeatureType>>(new UnorderedPairEqualityComparer<TopologyFeatureType>(DefaultEqualityComparer<TopologyFeatureType>.Instance));
        foreach (TopologyFeatureType topologyFeatureType1 in allowedConnections.Keys)
        {
          foreach (TopologyFeatureType topologyFeatureType2 in allowedConnections[topologyFeatureType1])
          {
            UnorderedPair<TopologyFeatureType> unorderedPair = new UnorderedPair<TopologyFeatureType>(topologyFeatureType1, topologyFeatureType2);
            result.Put(unorderedPair);
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Returns a new list, so callers can iterate it while featureClassInfos changes; the order
    /// follows the map's enumeration.
    /// </summary>
    public IList<TopologyFeatureClassInfo> TopologyFeatureClassInfos
    {
      get
      {
        List<TopologyFeatureClassInfo> result = new List<TopologyFeatureClassInfo>(featureClassInfos.Values);
        return result;
      }
    }

    #endregion

    #region Event handling

    /// <summary>
    /// The GUI is built at Load, after the constructor has filled the state that the tree and list
    /// views display.
    /// </summary>
    private void LogicalTopologyForm_Load(object sender, EventArgs e)
    {
      InitializeGUI();
    }

    /// <summary>
    /// The form is disabled while saving, and the finally block enables it again after every early
    /// return and after any exception.
    /// </summary>
    private void butOK_Click(object sender, EventArgs e)
    {
      try
      {
        Enabled = false;

        // If NotifyInvalidProperties returns false, a dialog shows the wrapper's combined error
        // text; either way nothing is saved.
        if (!logicalTopologyValidatorWrapper.IsValid)
        {
          if (!logicalTopologyValidatorWrapper.NotifyInvalidProperties())
          {
            Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(this, Resources.ErrorTopologySettingsInvalid, ProductInfo.CurrentProductName,
              TaskDialogButtons.OK, TaskDialogIcons.Error, logicalTopologyValidatorWrapper.Error, false);
          }
          return;
        }

        errProvider.Clear();

        // A topology needs at least one checked class.
        if (DefiningFeatureClasses.Count == 0)
        {
          Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(this, Resources.ErrorTopologySettingsInvalid, ProductInfo.CurrentProductName,
             TaskDialogButtons.OK, TaskDialogIcons.Error, Resources.ErrorLogicalTopologyNoFeatureClassSelected, false);
          return;
        }

        // Stops on the first class whose flow values do not fit its flow attribute, marking it on
        // the error provider.
        if (!ValidateDefiningFeatureClassesSettings())
        {
          return;
        }

        // Only an existing topology is written here; for a new one the dialog just closes with OK.
        if (!logicalTopologyValidatorWrapper.WrappedObject.IsNew)
        {
          LogicalTopology topology = logicalTopologyValidatorWrapper.WrappedObject.LogicalTopology;
          // Update FC => Add/Remove/Update TopologyFeatureClassInfos
          using (Autodesk.Map.IM.LogicalTopology.Maintainance maintainance = new Autodesk.Map.IM.LogicalTopology.Maintainance(connection))
          {
            List<TopologyFeatureClassInfo> added = new List<TopologyFeatureClassInfo>();
            List<TopologyFeatureClassInfo> updateable = new List<TopologyFeatureClassInfo>();
            List<TopologyFeatureClassInfo> removed = new List<TopologyFeatureClassInfo>();

            // Class diff: removed starts as the baseline, and each current info is either struck
            // from it or, if it was not there, recorded as added. Example: baseline {A,B} and
            // current {B,C} give removed {A} and added {C}. Matching relies on the infos'
            // equality; reused predefined infos compare equal to the baseline.
            foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in existingFeatureClassInfos.Values)
            {
              removed.Add(topologyFeatureClassInfo);
            }

            foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in TopologyFeatureClassInfos)
            {
              if (!removed.Remove(topologyFeatureClassInfo))
              {
                added.Add(topologyFeatureClassInfo);
              }
            }

            foreach (TopologyFeatureClassInfo featureClassInfo in removed)
            {
              updateable.Add(featureClassInfo);
            }

            // Connection diff, done the same way: start from all baseline pairs, strike each
            // current pair, and collect current pairs that were not in the baseline for adding.
            // What remains in unmodifiedConnections afterwards are the connections to remove.
            Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<TopologyFeatureType>> unmodifiedConnections = new Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<TopologyFeatureType>>(
              new UnorderedPairEqualityComparer<TopologyFeatureType>(DefaultEqualityComparer<TopologyFeatureType>.Instance));
            List<UnorderedPair<TopologyFeatureType>> connectionsForAdding = new List<UnorderedPair<TopologyFeatureType>>();
            List<UnorderedPair<TopologyFcSplit>> connectionsForRemoving =
              new List<UnorderedPair<TopologyFcSplit>>();
            
            foreach (TopologyFeatureType topologyFeatureType1 in existingAllowedConnections.Keys)
            {
              foreach (TopologyFeatureType topologyFeatureType2 in existingAllowedConnections[topologyFeatureType1])
              {
                UnorderedPair<TopologyFeatureType> requiredConnection = new UnorderedPair<TopologyFeatureType>(topologyFeatureType1,
                                                                                                               topologyFeatureType2);
                unmodifiedConnections.Put(requiredConnection);
              }
            }

            foreach (UnorderedPair<TopologyFeatureType> allowedConnection in AllowedConnections)
            {
              if (!unmodifiedConnections.Remove(allowedConnection))
              {
                connectionsForAdding.Add(allowedConnection);
              }
            }

            // Each pair of feature types to drop is turned into the pair of stored splits it
            // refers to, because the connectivity count and the matrix work on splits.
            foreach (UnorderedPair<TopologyFeatureType> removedConnection in unmodifiedConnections)
            {
              TopologyFcSplit topologyFcSplit1 = GetTopologyFcSplit(topology, removedConnection.First);
              TopologyFcSplit topologyFcSplit2 = GetTopologyFcSplit(topology, removedConnection.Second);
              connectionsForRemoving.Add(new UnorderedPair<TopologyFcSplit>(topologyFcSplit1, topologyFcSplit2));
            }

            // Stored connectivity entries that use a dropped connection are counted first. If
            // there are any, the user confirms, and the status form clears them in the background
            // with its progress maximum set to that count. Answering No leaves the whole OK
            // without changes and the dialog stays open.
            if (connectionsForRemoving.Count > 0)
            {
              int entriesToRemove = maintainance.CountConnectivity(topology, connectionsForRemoving);
              if (entriesToRemove > 0)
              {
                if (MessageBox.Show(string.Format(Resources.RemoveLogicalConnectivityEntries, entriesToRemove, topology.Name),
                  Resources.MainFormWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                  return;
                }
                StatusForm<object> status = new StatusForm<object>(RemoveEntriesBackground);
                status.Maximum = entriesToRemove;
                status.Status = string.Empty;
                status.SetParameters(maintainance, connectionsForRemoving, topology);
                status.ShowDialog();
              }
            }

            // The matrix entry for each dropped pair is deleted after its connectivity entries
            // have been cleared.
            List<TopologyFcSplit> topologyFcSplitsForDeleting = new List<TopologyFcSplit>();
            foreach (UnorderedPair<TopologyFcSplit> topologyFcSplitPair in connectionsForRemoving)
            {
              long matrixEntryId = topology.TopologyMatrix.FindIdOfEntry(topologyFcSplitPair.First.ID.Value, topologyFcSplitPair.Second.ID.Value).Value;
              topology.TopologyMatrix[matrixEntryId].Remove();
            }


            // Class infos are added or updated before the new matrix entries are created, so
            // GetTopologyFcSplit, which reads topology.TopologyDefs, sees the state after the
            // class update.
            maintainance.AddOrUpdateTopologyFeatureClassInfos(topology, TopologyFeatureClassInfos);
            foreach (UnorderedPair<TopologyFeatureType> newConnection in connectionsForAdding)
            {
              TopologyFcSplit topologyFcSplit1 = GetTopologyFcSplit(topology, newConnection.First);
              TopologyFcSplit topologyFcSplit2 = GetTopologyFcSplit(topology, newConnection.Second);
              topology.TopologyMatrix.Add(new TopologyMatrix(topologyFcSplit1, topologyFcSplit2));
            }

            // The splits of classes that are no longer defining are collected and removed last,
            // after the matrix entries that referred to them are gone.
            foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in removed)
            {
              foreach (TopologyFeatureType topologyFeatureType in topologyFeatureClassInfo.TopologyFeatureTypes)
              {
                topologyFcSplitsForDeleting.Add(GetTopologyFcSplit(topology, topologyFeatureType));
              }
            }
            maintainance.RemoveTopologyFcSplits(topology, topologyFcSplitsForDeleting);

            // The settings edited in the bound controls are written last.
            maintainance.UpdateTopology(topology, TopologyName, TopologyCaption, PointSnap, DefaultFlow);
          }
        }

        // Setting DialogResult closes the modal dialog with OK.
        DialogResult = DialogResult.OK;
      }
      finally
      {
        Enabled = true;
      }
    }

    /// <summary>
    /// Finds the stored definition of the type's feature class and then the split for the type's
    /// split value; returns null when the class has no definition in the topology.
    /// </summary>
    private TopologyFcSplit GetTopologyFcSplit(LogicalTopology topology, TopologyFeatureType topologyFeatureType)
    {
      TopologyDef topologyDef = topology.TopologyDefs[topologyFeatureType.Parent.FeatureClass];
      if (topologyDef != null)
      {
        return topologyDef.TopologyFcSplitList[topologyFeatureType.SplitValue];
      }
      return null;
    }

    /// <summary>
    /// Runs inside the status form. Its parameters arrive in the order passed to SetParameters:
    /// maintenance object, split pairs, topology.
    /// </summary>
    private static void RemoveEntriesBackground(Autodesk.Map.IM.Data.Util.IStatusDisplay display, params object[] p)
    {
      Autodesk.Map.IM.LogicalTopology.Maintainance maintainance = (Autodesk.Map.IM.LogicalTopology.Maintainance)p[0];
      ICollection<UnorderedPair<TopologyFcSplit>> requiredConnections = (ICollection<UnorderedPair<TopologyFcSplit>>)p[1];
      LogicalTopology topology = (LogicalTopology)p[2];

      maintainance.ClearConnectivity(topology, display, requiredConnections);
    }

    /// <summary>
    /// Also fires when lstViewConnSelectFirst_SelectedIndexChanged checks items while refilling the
    /// list; in that case the item is checked and the connection already exists, so neither branch
    /// runs.
    /// </summary>
    private void lstViewConnSelectConnected_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      TopologyFeatureType topologyFeatureType1 = GetSelectedConnFeatureClass();
      TopologyFeatureType topologyFeatureType2 = (TopologyFeatureType)e.Item.Tag;
      // Either is null when no type is selected in the first list or the item has no type in its
      // tag.
      if (topologyFeatureType1 == null || topologyFeatureType2 == null)
      {
        return;
      }

      if (e.Item.Checked && !ConnectionAllowed(topologyFeatureType1, topologyFeatureType2))
      {
        // In utility mode only point–line or line–point pairs may be connected. Any other pair,
        // including point–point, line–line and a type with itself, is unchecked again, which fires
        // this handler once more with nothing to remove.
        if (utilityMode)
        {
          if (!(topologyFeatureType1.Parent.FeatureClass.Type == FeatureClassType.Point &&
            topologyFeatureType2.Parent.FeatureClass.Type == FeatureClassType.LineString))
          {
            if (!(topologyFeatureType1.Parent.FeatureClass.Type == FeatureClassType.LineString &&
            topologyFeatureType2.Parent.FeatureClass.Type == FeatureClassType.Point))
            {
              e.Item.Checked = false;
              MessageBox.Show(Resources.LogTopologyUtiliyPointLineString, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              return;
            }  
          }
          
        }
        AddConnection(topologyFeatureType1, topologyFeatureType2);
      }
      else if (!e.Item.Checked && ConnectionAllowed(topologyFeatureType1, topologyFeatureType2))
      {
        RemoveConnection(topologyFeatureType1, topologyFeatureType2);
      }
    }

    /// <summary>
    /// Stops the user from checking a class that is not table-based. Only mouse and keyboard
    /// actions are cancelled, and only when checking; checks made by code pass through, and
    /// AfterCheck unchecks them again.
    /// </summary>
    private void treeViewFeatureClasses_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      if (e.Node != null && e.Node.Tag is FeatureClass)
      {
        FeatureClass fc = (FeatureClass)e.Node.Tag;
        if (!fc.IsTable && !e.Node.Checked)
        {
          if (e.Action == TreeViewAction.ByKeyboard || e.Action == TreeViewAction.ByMouse)
          {
            e.Cancel = true;
            MessageBox.Show(string.Format(Resources.TopologyCanNotAddFeatureClassNotTableBased, fc.Caption),
              Resources.Topologies, MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
        }
      }
    }

    /// <summary>
    /// Checks set on child nodes here fire AfterCheck again, recursively. Only the outermost call
    /// finds the form enabled, so only that call wraps the work in BeginUpdate/EndUpdate and runs
    /// the finally block. Example: checking a topic node cascades through every class below it
    /// while the tree is repainted once.
    /// </summary>
    private void treeViewFeatureClasses_AfterCheck(object sender, TreeViewEventArgs e)
    {
      bool needDeactivating = false;
      try
      {
        // Disable controls temporarily, but make sure that it gets enabled again in any case
        if (Enabled)
        {
          needDeactivating = true;
          e.Node.TreeView.BeginUpdate();
          Enabled = false;
        }

        if (e.Node != null)
        {
          if (e.Node.Tag is FeatureClass)
          {
            FeatureClass fc = (FeatureClass)e.Node.Tag;
            if (e.Node.Checked)
            {
              // A table-based class is added once and then connected to all types of every other
              // checked class, so the default is full connectivity that the user can prune on the
              // connectivity tab.
              if (fc.IsTable)
              {
                // (this version has no TidyUp classes, which were added only when checked directly)
                {
                  if (!DefiningFeatureClasses.Contains(fc))
                  {
                    TopologyFeatureClassInfo fcNew = AddFeatureClass(fc);

                    isAddingDefaultConnections = true;
                    try
                    {
                      // add connection types in relation to other connections
                      foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in TopologyFeatureClassInfos)
                      {
                        if (fcNew != topologyFeatureClassInfo)
                        {
                          foreach (TopologyFeatureType topologyFeatureType1 in fcNew.TopologyFeatureTypes)
                          {
                            foreach (TopologyFeatureType topologyFeatureType2 in topologyFeatureClassInfo.TopologyFeatureTypes)
                            {
                              AddConnection(topologyFeatureType1, topologyFeatureType2);
                            }
                          }
                        }
                      }
                    }
                    finally
                    {
                      isAddingDefaultConnections = false;
                    }
                  }
                }
              }
              else
              {
                // Non-table classes checked by code are unchecked again; the AfterCheck this fires
                // finds no info to remove.
                e.Node.Checked = false;
              }
            }
            else
            {
              // Unchecking drops the class, its types and every connection that touches them.
              RemoveFeatureClass(fc);
            }

            // The connection list is rebuilt on every check change, which also resets the
            // selection to its first item.
            UpdateConnectionListViews();

            // A class node passes its state to its child classes only when the change came from
            // code, for example a cascade from a topic. A direct user click on a class leaves its
            // child classes unchanged. Topic nodes, which carry no feature class, always cascade.
            if (e.Action != TreeViewAction.ByKeyboard && e.Action != TreeViewAction.ByMouse)
            {
              foreach (TreeNode treeNode in e.Node.Nodes)
              {
                treeNode.Checked = e.Node.Checked;
              }
            }
          }
          else
          {
            foreach (TreeNode treeNode in e.Node.Nodes)
            {
              treeNode.Checked = e.Node.Checked;
            }
          }
        }
      }
      finally
      {
        // After the whole cascade, the changed node is selected and the flow controls are
        // refreshed for it.
        if (needDeactivating)
        {
          treeViewFeatureClasses.SelectedNode = e.Node;
          UpdateFlowControls(e.Node.Tag as FeatureClass, e.Node.Checked);
          Enabled = true;
          e.Node.TreeView.EndUpdate();
        }
      }
    }

    /// <summary>
    /// Rebuilds the second list: every type of every checked class, sorted by caption, with an item
    /// checked when it is connected to the selected type. The selected type appears in the list as
    /// well, so a self-connection can be set there.
    /// </summary>
    private void lstViewConnSelectFirst_SelectedIndexChanged(object sender, EventArgs e)
    {
      TopologyFeatureType topologyFeatureType = GetSelectedConnFeatureClass();
      if (topologyFeatureType != null)
      {
        lstViewConnSelectConnected.Items.Clear();
        List<TopologyFeatureType> topologyFeatureTypes = new List<TopologyFeatureType>();
        foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in TopologyFeatureClassInfos)
        {
          foreach (TopologyFeatureType topologyFeatureType1 in topologyFeatureClassInfo.TopologyFeatureTypes)
          {
            topologyFeatureTypes.Add(topologyFeatureType1);
          }
        }

        topologyFeatureTypes.Sort(new TopologyFeatureTypeComparer());

        foreach (TopologyFeatureType topologyFeatureType1 in topologyFeatureTypes)
        {
          ListViewItem item = lstViewConnSelectConnected.Items.Add(topologyFeatureType1.Caption);
          item.Tag = topologyFeatureType1;

          if (ConnectionAllowed(topologyFeatureType1, topologyFeatureType))
          {
            item.Checked = true;
          }
        }
      }
    }

    private void bntHelp_Click(object sender, EventArgs e)
    {
      HelpUtility.ShowDesktopHelp(this, Resources.help_LogicalTopologyProperties);
    }

    /// <summary>
    /// Selecting a node shows the flow settings of its class; a topic node, which has no feature
    /// class, disables them.
    /// </summary>
    private void treeViewFeatureClasses_AfterSelect(object sender, TreeViewEventArgs e)
    {
      UpdateFlowControls(e.Node.Tag as FeatureClass, e.Node.Checked);
    }

    /// <summary>
    /// Rebuilds the flow combo as a "use default" entry followed by the eligible attributes, then
    /// fills the value cells from the class's info and marks the first stored value that does not
    /// fit the attribute. The controls are enabled only for a non-null, non-attribute-table class
    /// that is checked. If the class has no info, no combo item is selected.
    /// </summary>
    private void UpdateFlowControls(FeatureClass fc, bool active)
    {
      cbxFlowAttributes.Items.Clear();
      string useDefault = Resources.UseDefaultFlow;
      cbxFlowAttributes.Items.Add(useDefault);
      cellForwardValues.Value = string.Empty;
      cellForwardValues.ErrorText = null;
      cellBackwardValues.Value = string.Empty;
      cellBackwardValues.ErrorText = null;
      cellBothValues.Value = string.Empty;
      cellBothValues.ErrorText = null;
      lblSelectedFeatureClass.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.SelectedFeatureClass, fc == null ? string.Empty : fc.Caption);
      // Only attributes that are not primary keys or system attributes and are Integer, SmallInt
      // or Char are offered as flow attributes.
      if (fc != null && !fc.IsAttributeTable && active)
      {
				gridViewFlowValues.Enabled = true;
				cbxFlowAttributes.Enabled = true;
        foreach (Autodesk.Map.IM.Data.Attribute attribute in fc.Attributes)
        {
          if (!attribute.IsPrimaryKey && !attribute.IsSystemAttribute)
          {
            if (attribute.Type == DataType.Integer || attribute.Type == DataType.SmallInt ||
              attribute.Type == DataType.Char)
            {
              cbxFlowAttributes.Items.Add(attribute);
            }
          }
        }

        TopologyFeatureClassInfo featureClassInfo;
        if (featureClassInfos.TryGetValue(fc.ID, out featureClassInfo))
        {
          // If the stored flow attribute is not among the offered items, the combo falls back to
          // "use default" and the cells stay empty.
          if (featureClassInfo.FlowAttribute != null && cbxFlowAttributes.Items.Contains(featureClassInfo.FlowAttribute))
          {
            cbxFlowAttributes.SelectedItem = featureClassInfo.FlowAttribute;
            // Each of the three directions follows the same pattern: the stored values are shown
            // as one string, and checking stops at the first value the attribute cannot hold,
            // whose text goes into the cell's error.
            cellForwardValues.Value = TopologyDef.ConvertCollectionToString(featureClassInfo.FlowValuesForward);
            if (featureClassInfo.FlowValuesForward != null)
            {
              foreach (string value in featureClassInfo.FlowValuesForward)
              {
                if (!TopologyDef.IsPossibleStringValue(featureClassInfo.FlowAttribute, value))
                {
                  cellForwardValues.ErrorText = string.Format(Resources.ValueNotValid, value);
                  break;
                }
              }
            }

            cellBackwardValues.Value = TopologyDef.ConvertCollectionToString(featureClassInfo.FlowValuesBackward);
            if (featureClassInfo.FlowValuesBackward != null)
            {
              foreach (string value in featureClassInfo.FlowValuesBackward)
              {
                if (!TopologyDef.IsPossibleStringValue(featureClassInfo.FlowAttribute, value))
                {
                  cellBackwardValues.ErrorText = string.Format(Resources.ValueNotValid, value);
                  break;
                }
              }
            }

            cellBothValues.Value = TopologyDef.ConvertCollectionToString(featureClassInfo.FlowValuesBoth);
            if (featureClassInfo.FlowValuesBoth != null)
            {
              foreach (string value in featureClassInfo.FlowValuesBoth)
              {
                if (!TopologyDef.IsPossibleStringValue(featureClassInfo.FlowAttribute, value))
                {
                  cellBothValues.ErrorText = string.Format(Resources.ValueNotValid, value);
                  break;
                }
              }
            }
          }
          else
          {
            // Setting SelectedItem fires cbxFlowAttributes_SelectedIndexChanged, which stores null
            // as the flow attribute because the "use default" entry is a string.
            cbxFlowAttributes.SelectedItem = useDefault;
          }
        }
      }
      else
      {
				// Setting the combo back to "use default" also fires the selection handler; for an
				// unchecked class that handler finds no info and changes nothing.
				gridViewFlowValues.Enabled = false;
        cbxFlowAttributes.Enabled = false;
        cbxFlowAttributes.SelectedItem = useDefault;
      }
    }

    /// <summary>
    /// Writes the chosen attribute into the selected class's info; the "use default" string becomes
    /// null through the as-cast. The grid is enabled only when an attribute is chosen. With no
    /// attribute the cells are blanked, while the value arrays stored in the info are kept.
    /// </summary>
    private void cbxFlowAttributes_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (treeViewFeatureClasses.SelectedNode != null)
      {
        FeatureClass fc = treeViewFeatureClasses.SelectedNode.Tag as FeatureClass;
        TopologyFeatureClassInfo featureClassInfo;
        if (fc != null && featureClassInfos.TryGetValue(fc.ID, out featureClassInfo))
        {
          Autodesk.Map.IM.Data.Attribute attribute = cbxFlowAttributes.SelectedItem as Autodesk.Map.IM.Data.Attribute;
          featureClassInfo.FlowAttribute = attribute;
          gridViewFlowValues.Enabled = attribute != null;

          if (attribute == null)
          {
            cellForwardValues.Value = string.Empty;
            cellBackwardValues.Value = string.Empty;
            cellBothValues.Value = string.Empty;
          }

          cellForwardValues.ErrorText = null;
          cellBackwardValues.ErrorText = null;
          cellBothValues.ErrorText = null;
          // The stored values are checked again against the new attribute, so switching from a
          // Char to an Integer attribute can flag values that were valid before.
          if (attribute != null)
          {
            if (featureClassInfo.FlowValuesForward != null)
            {
              foreach (string value in featureClassInfo.FlowValuesForward)
              {
                if (!TopologyDef.IsPossibleStringValue(attribute, value))
                {
                  cellForwardValues.ErrorText = string.Format(Resources.ValueNotValid, value);
                  break;
                }
              }
            }

            if (featureClassInfo.FlowValuesBackward != null)
            {
              foreach (string value in featureClassInfo.FlowValuesBackward)
              {
                if (!TopologyDef.IsPossibleStringValue(attribute, value))
                {
                  cellBackwardValues.ErrorText = string.Format(Resources.ValueNotValid, value);
                  break;
                }
              }
            }

            if (featureClassInfo.FlowValuesBoth != null)
            {
              foreach (string value in featureClassInfo.FlowValuesBoth)
              {
                if (!TopologyDef.IsPossibleStringValue(attribute, value))
                {
                  cellBothValues.ErrorText = string.Format(Resources.ValueNotValid, value);
                  break;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Parses all three cells back into the selected class's info whenever any cell finishes
    /// editing; an empty cell becomes an empty array. UpdateFlowControls then shows the values
    /// again in their converted form with error marks.
    /// </summary>
    private void gridViewFlowValues_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      if (treeViewFeatureClasses.SelectedNode != null)
      {
        FeatureClass fc = treeViewFeatureClasses.SelectedNode.Tag as FeatureClass;
        TopologyFeatureClassInfo featureClassInfo;
        if (fc != null && featureClassInfos.TryGetValue(fc.ID, out featureClassInfo))
        {
          if (string.IsNullOrEmpty(cellForwardValues.Value as string))
          {
            featureClassInfo.FlowValuesForward = new string[] {};
          }
          else
          {
            featureClassInfo.FlowValuesForward = TopologyDef.ConvertStringToCollection(cellForwardValues.Value as string);
          }

          if (string.IsNullOrEmpty(cellBackwardValues.Value as string))
          {
            featureClassInfo.FlowValuesBackward = new string[] { };
          }
          else
          {
            featureClassInfo.FlowValuesBackward = TopologyDef.ConvertStringToCollection(cellBackwardValues.Value as string);
          }

          if (string.IsNullOrEmpty(cellBothValues.Value as string))
          {
            featureClassInfo.FlowValuesBoth = new string[] { };
          }
          else
          {
            featureClassInfo.FlowValuesBoth = TopologyDef.ConvertStringToCollection(cellBothValues.Value as string);
          }

          UpdateFlowControls(fc, true);
        }
      }
    }

    /// <summary>
    /// When the name is non-empty, the wrapper reports no error for it, and the caption is still
    /// empty, the caption is filled with the name in title case. Example: "water network" becomes
    /// "Water Network"; ToTitleCase leaves all-capital words as they are.
    /// </summary>
    private void tbxTopologyName_Leave(object sender, EventArgs e)
    {
      var namePropName = ReflectionUtilities.GetPropertyName<LogicalTopologyValidator, string>(logicalTopologyValidator => logicalTopologyValidator.Name);
      string name = logicalTopologyValidatorWrapper.WrappedObject.Name;
      if (!string.IsNullOrEmpty(name) && string.IsNullOrEmpty(logicalTopologyValidatorWrapper[namePropName]) && string.IsNullOrEmpty(logicalTopologyValidatorWrapper.WrappedObject.Caption))
      {
        // The caption is set through the wrapper's property descriptor, which is the binding
        // source of tbxCaption, rather than on the wrapped object.
        logicalTopologyValidatorWrapper.GetProperties()["Caption"].SetValue(logicalTopologyValidatorWrapper, System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name));
      }
    }

    #endregion

    #region common

    /// <summary>
    /// Removes the class's type keys, then removes those types from the lists of all remaining
    /// keys, so no connection to the class is left in either direction. The keys are copied into a
    /// list first so the map is not changed while its key collection is being enumerated. A class
    /// without an info is ignored.
    /// </summary>
    private void RemoveFeatureClass(FeatureClass fc)
    {
      List<TopologyFeatureType> topologyFeatureTypesToRemove = new List<TopologyFeatureType>();
      TopologyFeatureClassInfo topologyFeatureClassInfo;
      if (featureClassInfos.TryGetValue(fc.ID, out topologyFeatureClassInfo))
      {
        foreach (TopologyFeatureType topologyFeatureType in topologyFeatureClassInfo.TopologyFeatureTypes)
        {
          topologyFeatureTypesToRemove.Add(topologyFeatureType);
        }

        foreach (TopologyFeatureType topologyFeatureType in topologyFeatureTypesToRemove)
        {
          allowedConnections.Remove(topologyFeatureType);
        }

        List<TopologyFeatureType> parentsWhichAreUpdated = new List<TopologyFeatureType>();
        foreach (TopologyFeatureType topologyFeatureType in allowedConnections.Keys)
        {
          parentsWhichAreUpdated.Add(topologyFeatureType);
        }

        foreach (TopologyFeatureType parentTopologyFeatureType in parentsWhichAreUpdated)
        {
          foreach (TopologyFeatureType topologyFeatureType in topologyFeatureTypesToRemove)
          {
            allowedConnections.RemoveValue(parentTopologyFeatureType, topologyFeatureType);
          }
        }

        featureClassInfos.Remove(fc.ID);

        // The schematics warning is shown only after the form exists, so nothing appears while the
        // constructor loads the definition.
        if (isUsedInSchematics && Created)
        {
          MessageBox.Show(string.Format(Resources.TopologyDangerousFCRemovement, schemaPlanName),
            Resources.Topologies, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
    }

    /// <summary>
    /// Precondition: the class is not already in featureClassInfos, which every caller checks
    /// through DefiningFeatureClasses. A predefined info is preferred, so stored split types and
    /// flow settings are kept, and because the same type objects are reused, the connection diff on
    /// OK matches them with the baseline.
    /// </summary>
    private TopologyFeatureClassInfo AddFeatureClass(FeatureClass fc)
    {
      TopologyFeatureClassInfo fcNew;
      // Simple typed FeatureClass
      if (!predefinedSplitValues.TryGetValue(fc.ID, out fcNew))
      {
        fcNew = new SimpleTopologyFeatureClassInfo(fc);
      }

      featureClassInfos.Add(fc.ID, fcNew);

      // Each type gets an empty key, so RemoveFeatureClass and the enumeration of keys cover it
      // even when it has no connection.
      foreach (TopologyFeatureType topologyFeatureType in fcNew.TopologyFeatureTypes)
      {
        allowedConnections.Add(topologyFeatureType);
      }
      return fcNew;
    }

    /// <summary>
    /// One direction is enough because AddConnection always stores both.
    /// </summary>
    private bool ConnectionAllowed(TopologyFeatureType topologyFeatureType1, TopologyFeatureType topologyFeatureType2)
    {
      return allowedConnections.ContainsValue(topologyFeatureType1, topologyFeatureType2);
    }

    /// <summary>
    /// Stores the pair both ways; a self-connection is stored once. Example: AddConnection(L, P)
    /// gives L:{P} and P:{L}, while AddConnection(L, L) gives L:{L}.
    /// </summary>
    private void AddConnection(TopologyFeatureType topologyFeatureType1, TopologyFeatureType topologyFeatureType2)
    {
      allowedConnections.AddValue(topologyFeatureType1, topologyFeatureType2);
      if (topologyFeatureType1 != topologyFeatureType2)
      {
        allowedConnections.AddValue(topologyFeatureType2, topologyFeatureType1);
      }

      // The schematics check is skipped while the form is being constructed, during bulk default
      // connections, and when no schema plan uses the topology.
      if (Created && !isAddingDefaultConnections && isUsedInSchematics)
      {
        if (!global::Autodesk.Map.IM.Schematics.Core.Facade.Instance.IsConnectionValid(topologyFeatureType1.Parent.FeatureClass,
              topologyFeatureType2.Parent.FeatureClass))
        {
          MessageBox.Show(string.Format(Resources.TopologyNoLongerValidForSchematic, schemaPlanName),
            Resources.Topologies, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
    }

    /// <summary>
    /// For a self-connection the second call finds nothing left to remove.
    /// </summary>
    private void RemoveConnection(TopologyFeatureType topologyFeatureType1, TopologyFeatureType topologyFeatureType2)
    {
      allowedConnections.RemoveValue(topologyFeatureType1, topologyFeatureType2);
      allowedConnections.RemoveValue(topologyFeatureType2, topologyFeatureType1);
    }

    /// <summary>
    /// Rebuilds editable infos from each base class's stored definition. A class without a split
    /// attribute becomes a simple info whose single type maps to the split stored under a null
    /// value; any other number of splits shows an error. A class with a split attribute gets one
    /// type per stored split, with its value and caption. These infos become predefined, so
    /// checking the defining classes picks them up. The stored matrix is then turned into
    /// connections, and the result becomes the baseline.
    /// </summary>
    private void InitializeAllowedConnections(LogicalTopology logicalTopology)
    {
      HashMap<TopologyFcSplit, TopologyFeatureType> predefinedTypes = new HashMap<TopologyFcSplit, TopologyFeatureType>();
      foreach (FeatureClass baseClass in logicalTopology.BaseClasses)
      {
        TopologyDef topologyDef = logicalTopology.TopologyDefs[baseClass];
        TopologyFeatureClassInfo fcInfo;
        Autodesk.Map.IM.Data.Attribute attribute = null;

        if (topologyDef.SplitAttributeName != null)
        {
          attribute = baseClass.Attributes[topologyDef.SplitAttributeName];
        }

        if (null == attribute)
        {
          fcInfo = new SimpleTopologyFeatureClassInfo(baseClass);
          if (topologyDef.TopologyFcSplitList.Count == 1 && topologyDef.TopologyFcSplitList[(string)null] != null)
          {
            predefinedTypes.Add(topologyDef.TopologyFcSplitList[(string)null], ((SimpleTopologyFeatureClassInfo)fcInfo).TopologyFeatureType);
          }
          else
          {
            MessageBox.Show(Resources.WrongTopologyDefinition);
          }
        }
        else
        {
          fcInfo = new SplitTopologyFeatureClassInfo(baseClass, attribute);
          foreach (TopologyFcSplit topologyFcSplit in topologyDef.TopologyFcSplitList)
          {
            TopologyFeatureType topologyFeatureType = ((SplitTopologyFeatureClassInfo)fcInfo).AddTopologyFeatureType(
              topologyFcSplit.AttributeValue, topologyFcSplit.Caption);

            predefinedTypes.Add(topologyFcSplit, topologyFeatureType);
          }
        }

        // The flow attribute is looked up by its stored name, and the flow values are copied only
        // when it resolves.
        fcInfo.FlowAttribute = topologyDef.FlowAttributeName == null ? null : fcInfo.FeatureClass.Attributes[topologyDef.FlowAttributeName];
        if (fcInfo.FlowAttribute != null)
        {
          fcInfo.FlowValuesForward = topologyDef.FlowValuesForward;
          fcInfo.FlowValuesBackward = topologyDef.FlowValuesBackward;
          fcInfo.FlowValuesBoth = topologyDef.FlowValuesBoth;
        }
        predefinedSplitValues.Add(baseClass.ID, fcInfo);
      }

      foreach (FeatureClass fc in logicalTopology.DefiningFeatureClasses)
      {
        AddFeatureClass(fc);
      }

      // Each stored split's allowed partners are mapped back to feature types; partners without a
      // type, such as those of a class with an invalid definition, are skipped. The matrix reaches
      // each pair from both ends, so the ConnectionAllowed guard stops the second visit from
      // adding it again.
      foreach (KeyValuePair<TopologyFcSplit, TopologyFeatureType> predefinedType in predefinedTypes)
      {
        TopologyFcSplit topologyFcSplit1 = predefinedType.Key;
        TopologyFeatureType topologyFeatureType = predefinedType.Value;

        foreach (TopologyFcSplit topologyFcSplit2 in logicalTopology.GetAllowedTopologySplitFc(topologyFcSplit1))
        {
          TopologyFeatureType topologyFeatureType2;
          if (predefinedTypes.TryGetValue(topologyFcSplit2, out topologyFeatureType2)
            && !ConnectionAllowed(topologyFeatureType, topologyFeatureType2))
          {
            AddConnection(topologyFeatureType, topologyFeatureType2);
          }
        }
      }

      // Taken while Created is still false, so the loading above showed no schematics warnings.
      existingAllowedConnections = allowedConnections.Clone();
      existingFeatureClassInfos = featureClassInfos.Clone();
    }

    /// <summary>
    /// Builds the class tree from root topics sorted by caption, leaving out any class that is a
    /// support class of some topology. It then creates the three flow rows, binds the setting
    /// controls to the validator wrapper, applies the locks for existing topologies and utility
    /// mode, and finally fills the connection lists and shows the flow controls disabled.
    /// </summary>
    private void InitializeGUI()
    {
      treeViewFeatureClasses.Nodes.Clear();

      Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> supportFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
      // Support classes of every topology in the connection are collected so
      // CreateNodeForFeatureClass can leave them out.
      foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in connection.Topologies)
      {
        foreach (FeatureClass fc in topology.SupportFeatureClasses)
        {
          supportFeatureClasses.Add(fc);
        }
      }

      List<Topic> topics = new List<Topic>(connection.Topics);
      topics.Sort(delegate(Topic x, Topic y)
        { return StringComparer.CurrentCulture.Compare(x.Caption, y.Caption); });

      foreach (Topic topic in topics)
      {
        if (!topic.HasParentTopic)
        {
          TreeNode node = CreateTopicNode(supportFeatureClasses, topic);
          if (node != null)
          {
            treeViewFeatureClasses.Nodes.Add(node);
          }
        }
      }
      // Everything is expanded first; when the tree is disabled, ExpandNodesWhenNeededOnly
      // collapses it again below.
      treeViewFeatureClasses.ExpandAll();

      // Each row pairs a read-only localized flow name with the shared value cell field, so the
      // flow handlers see the user's edits.
      DataGridViewTextBoxCell cellFlowForward = new DataGridViewTextBoxCell();
      cellFlowForward.Value = EnumLocalize.GetEnumDescription(LogicalTopology.Flow.Forward);
      DataGridViewRow rowForward = new DataGridViewRow();
      rowForward.Cells.Add(cellFlowForward);
      rowForward.Cells.Add(cellForwardValues);
      cellFlowForward.ReadOnly = true;

      DataGridViewTextBoxCell cellFlowBackward = new DataGridViewTextBoxCell();
      cellFlowBackward.Value = EnumLocalize.GetEnumDescription(LogicalTopology.Flow.Backward);
      DataGridViewRow rowBackward = new DataGridViewRow();
      rowBackward.Cells.Add(cellFlowBackward);
      rowBackward.Cells.Add(cellBackwardValues);
      cellFlowBackward.ReadOnly = true;

      DataGridViewTextBoxCell cellFlowBoth = new DataGridViewTextBoxCell();
      cellFlowBoth.Value = EnumLocalize.GetEnumDescription(LogicalTopology.Flow.Both);
      DataGridViewRow rowBoth = new DataGridViewRow();
      rowBoth.Cells.Add(cellFlowBoth);
      rowBoth.Cells.Add(cellBothValues);
      cellFlowBoth.ReadOnly = true;

      gridViewFlowValues.Rows.Add(rowForward);
      gridViewFlowValues.Rows.Add(rowBackward);
      gridViewFlowValues.Rows.Add(rowBoth);

      errProvider.DataSource = logicalTopologyValidatorWrapper;

      // None is not offered as a default flow.
      List<KeyValuePair<System.Enum, string>> flowList = EnumLocalize.GetList(typeof(LogicalTopology.Flow)).Where(pair => (LogicalTopology.Flow)pair.Key != LogicalTopology.Flow.None).ToList();
      // The combo shows localized names and stores the enum value through Key.
      cbxDefaultFlow.DataSource = flowList;
      cbxDefaultFlow.ValueMember = "Key";
      cbxDefaultFlow.DisplayMember = "Value";
      // The binding pushes the new default flow to the wrapper as soon as the selection changes.
      cbxDefaultFlow.DataBindings.Add(new Binding("SelectedValue", logicalTopologyValidatorWrapper, "DefaultFlow", false, DataSourceUpdateMode.OnPropertyChanged));

      var namePropName = ReflectionUtilities.GetPropertyName<LogicalTopology, string>(logicalTopology => logicalTopology.Name);
      tbxTopologyName.DataBindings.Add(new Binding("Text", logicalTopologyValidatorWrapper, "Name", false, DataSourceUpdateMode.OnPropertyChanged));
      // The limit comes from the stored attribute's field length; when none is known,
      // GetValueOrDefault gives 0, which a TextBox treats as no specific limit.
      tbxTopologyName.MaxLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(connection, typeof(LogicalTopology), namePropName)).GetValueOrDefault();

      var captionPropName = ReflectionUtilities.GetPropertyName<LogicalTopology, string>(logicalTopology => logicalTopology.Caption);
      tbxCaption.DataBindings.Add(new Binding("Text", logicalTopologyValidatorWrapper, "Caption", false, DataSourceUpdateMode.OnPropertyChanged));
      tbxCaption.MaxLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(connection, typeof(LogicalTopology), captionPropName)).GetValueOrDefault();
      
      var pointSnapPropName = ReflectionUtilities.GetPropertyName<LogicalTopology, double>(logicalTopology => logicalTopology.PointSnap);
      // This binding keeps the default update mode, so the text is converted to a number when the
      // box is validated rather than on each keystroke.
      tbxSearchTolerance.DataBindings.Add(new Binding("Text", logicalTopologyValidatorWrapper, "PointSnap"));
      tbxSearchTolerance.MaxLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(connection, typeof(LogicalTopology), pointSnapPropName)).GetValueOrDefault();
      // The unit label shows the symbol of the connection's length unit.
      Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDef = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(connection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length));
      lblUnit.Text = string.Format(Resources.UnitSymbolFormat, unitDef.DefaultSymbol);

      if (!logicalTopologyValidatorWrapper.WrappedObject.IsNew)
      {
        // The name of an existing topology cannot be changed.
        tbxTopologyName.Enabled = false;
      }

      if (utilityMode)
      {
        cbxDefaultFlow.Enabled = false;
        treeViewFeatureClasses.Enabled = false;
      }

      // When the tree is read-only, only the branches that lead to checked nodes stay open.
      if (!treeViewFeatureClasses.Enabled)
      {
        foreach (TreeNode node in treeViewFeatureClasses.Nodes)
        {
          ExpandNodesWhenNeededOnly(node);
        }
      }

      UpdateConnectionListViews();

      UpdateFlowControls(null, false);
    }

    /// <summary>
    /// Recursive: a node is expanded only if some descendant reports true, and it reports true when
    /// it was expanded or is itself checked. Example: topic &gt; class A (checked) &gt; child B
    /// (unchecked): B collapses and returns false, A collapses and returns true, and the topic
    /// expands.
    /// </summary>
    private bool ExpandNodesWhenNeededOnly(TreeNode treeNode)
    {
      bool expandNode = false;
      foreach (TreeNode node in treeNode.Nodes)
      {
        if (ExpandNodesWhenNeededOnly(node))
        {
          expandNode = true;
        }
      }

      if (expandNode)
      {
        treeNode.Expand();
        return true;
      }
      else
      {
        treeNode.Collapse();
        return treeNode.Checked;
      }
    }

    /// <summary>
    /// Child topics come first, then the topic's root classes sorted by caption. This never returns
    /// null, so a topic with no remaining classes still appears.
    /// </summary>
    private TreeNode CreateTopicNode(Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> supportFeatureClasses, Topic topic)
    {
      TreeNode topicNode = new TreeNode(topic.Caption);
      foreach (Topic childTopic in topic.ChildTopics)
      {
        TreeNode childTopicNode = CreateTopicNode(supportFeatureClasses, childTopic);
        if (childTopicNode != null)
        {
          topicNode.Nodes.Add(childTopicNode);
        }
      }

      List<FeatureClass> featureClasses = new List<FeatureClass>(topic.FeatureClasses);
      featureClasses.Sort(delegate(FeatureClass x, FeatureClass y) { return StringComparer.CurrentCulture.Compare(x.Caption, y.Caption); });

      foreach (FeatureClass fc in featureClasses)
      {
        // Classes that have a parent class are skipped here and added under that parent by
        // CreateNodeForFeatureClass.
        if (!fc.HasParentFeatureClass)
        {
          TreeNode fcNode = CreateNodeForFeatureClass(supportFeatureClasses, fc);
          if (fcNode != null)
          {
            topicNode.Nodes.Add(fcNode);
          }
        }
      }

      return topicNode;
    }

    /// <summary>
    /// Returns null for a filtered class, which drops its whole subtree. The node is pre-checked
    /// when the class is already defining, and child classes are added recursively in caption
    /// order.
    /// </summary>
    private TreeNode CreateNodeForFeatureClass(Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> filterFeatureClasses, FeatureClass fc)
    {
      if (filterFeatureClasses.Contains(fc))
      {
        return null;
      }

      TreeNode fcNode = new TreeNode(fc.Caption);
      fcNode.Tag = fc;
      if (DefiningFeatureClasses.Contains(fc))
      {
        fcNode.Checked = true;
      }

      List<FeatureClass> featureClasses = new List<FeatureClass>(fc.ChildFeatureClasses);
      featureClasses.Sort(delegate(FeatureClass x, FeatureClass y) { return StringComparer.CurrentCulture.Compare(x.Caption, y.Caption); });

      foreach (FeatureClass childFc in featureClasses)
      {
        TreeNode child = CreateNodeForFeatureClass(filterFeatureClasses, childFc);
        if (child != null)
        {
          fcNode.Nodes.Add(child);
        }
      }

      return fcNode;
    }

    /// <summary>
    /// Refills the first list with all types of the checked classes, sorted by caption. The
    /// selection is cleared and then set to the first item, so SelectedIndexChanged fires and the
    /// second list is rebuilt for that type.
    /// </summary>
    private void UpdateConnectionListViews()
    {
      lstViewConnSelectFirst.Items.Clear();

      List<TopologyFeatureType> topologyFeatureTypes = new List<TopologyFeatureType>();
      foreach (TopologyFeatureClassInfo topologyFeatureClassInfo in TopologyFeatureClassInfos)
      {
        foreach (TopologyFeatureType topologyFeatureType in topologyFeatureClassInfo.TopologyFeatureTypes)
        {
          topologyFeatureTypes.Add(topologyFeatureType);
        }
      }

      topologyFeatureTypes.Sort(new TopologyFeatureTypeComparer());

      foreach (TopologyFeatureType topologyFeatureType in topologyFeatureTypes)
      {
        ListViewItem item = lstViewConnSelectFirst.Items.Add(topologyFeatureType.Caption);
        item.Tag = topologyFeatureType;
      }

      lstViewConnSelectFirst.SelectedIndices.Clear();
      if (lstViewConnSelectFirst.Items.Count > 0)
      {
        lstViewConnSelectFirst.SelectedIndices.Add(0);
      }
    }

    /// <summary>
    /// The first list allows only one selection, so the first selected item is the only one.
    /// </summary>
    private TopologyFeatureType GetSelectedConnFeatureClass()
    {
      ListView.SelectedListViewItemCollection items = lstViewConnSelectFirst.SelectedItems;
      if (items.Count == 0)
      {
        return null;
      }
      else
      {
        return items[0].Tag as TopologyFeatureType;
      }
    }

    /// <summary>
    /// Checks that the flow values of all defining feature classes are valid for their flow attributes.
    /// </summary>
    /// <returns></returns>
    private bool ValidateDefiningFeatureClassesSettings()
    {
      // Stops at the first class with a stored flow value its flow attribute cannot hold and
      // attaches the error to the selected-class label, naming that class. Classes using the
      // default flow are not checked.
      errProvider.Clear();
      foreach (FeatureClass fc in DefiningFeatureClasses)
      {
        TopologyFeatureClassInfo featureClassInfo;
        if (featureClassInfos.TryGetValue(fc.ID, out featureClassInfo))
        {
          Autodesk.Map.IM.Data.Attribute attribute = featureClassInfo.FlowAttribute;
          if (attribute != null)
          {
            if (featureClassInfo.FlowValuesForward != null)
            {
              foreach (string value in featureClassInfo.FlowValuesForward)
              {
                if (!TopologyDef.IsPossibleStringValue(attribute, value))
                {
                  errProvider.SetError(lblSelectedFeatureClass, string.Format(Resources.BadFlowValuesForFeatureClass, fc.Caption));
                  return false;
                }
              }
            }

            if (featureClassInfo.FlowValuesBackward != null)
            {
              foreach (string value in featureClassInfo.FlowValuesBackward)
              {
                if (!TopologyDef.IsPossibleStringValue(attribute, value))
                {
                  errProvider.SetError(lblSelectedFeatureClass, string.Format(Resources.BadFlowValuesForFeatureClass, fc.Caption));
                  return false;
                }
              }
            }

            if (featureClassInfo.FlowValuesBoth != null)
            {
              foreach (string value in featureClassInfo.FlowValuesBoth)
              {
                if (!TopologyDef.IsPossibleStringValue(attribute, value))
                {
                  errProvider.SetError(lblSelectedFeatureClass, string.Format(Resources.BadFlowValuesForFeatureClass, fc.Caption));
                  return false;
                }
              }
            }
          }
        }
      }
      return true;
    }

    #endregion

    #region Private classes

    /// <summary>
    /// Holds editable copies of the topology's settings; the validation attributes on its
    /// properties are evaluated through the wrapper. Its IExposeConnection connection lets the name
    /// rule reach the connection's topologies.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    private class LogicalTopologyValidator : IExposeConnection
    {
      private readonly TBConnection connection;

      #region Constructor
      /// <summary>
      /// For a new topology the values come from a freshly constructed topology object.
      /// </summary>
      public LogicalTopologyValidator(TBConnection connection, LogicalTopology logicalTopology, bool isNew)
      {
        this.connection = connection;
        IsNew = isNew;
        LogicalTopology = logicalTopology;
        Name = logicalTopology.Name;
        Caption = logicalTopology.Caption;
        PointSnap = logicalTopology.PointSnap;
        DefaultFlow = logicalTopology.DefaultFlow;
      }
      #endregion

      #region Public properties
      /// <summary>
      /// The name must pass both the per-field rule and the rule that rejects names already used by
      /// another topology.
      /// </summary>
      [LogicalTopologyNameExistenceValidationRule(ErrorMessageKey = "TopologyNameExists")]
      [UnderlyingLayerValidationRule(typeof(LogicalTopology), "Name")]
      public string Name { get; set; }

      [UnderlyingLayerValidationRule(typeof(LogicalTopology), "Caption")]
      public string Caption { get; set; }

      /// <summary>
      /// Because PointSnap is a double, the binding converts the text of tbxSearchTolerance, and
      /// the per-field rule then checks the result.
      /// </summary>
      [UnderlyingLayerValidationRule(typeof(LogicalTopology), "PointSnap")]
      public double PointSnap { get; set; }
      
			[UnderlyingLayerValidationRule(typeof(LogicalTopology), "DefaultFlow")]
			public LogicalTopology.Flow DefaultFlow { get; set; }
      
			/// <summary>
			/// The topology being edited; butOK_Click writes the changes into it.
			/// </summary>
			public LogicalTopology LogicalTopology { get; private set; }

      /// <summary>
      /// Decides whether the name rule applies, whether the name box is editable, and whether OK
      /// writes to the database.
      /// </summary>
      public bool IsNew { get; private set; }

      #endregion

      #region IExposeConnection Members

      public Connection Connection
      {
        get { return connection; }
      }
      #endregion
    }

    /// <summary>
    /// TargetInstance points at the object being validated, either the validator itself or its
    /// wrapper. Caching is turned off so each target builds its own delegate with its own
    /// connection.
    /// </summary>
    private class LogicalTopologyNameExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
      public WeakReference TargetInstance { get; set; }

      #region Constructor
      public LogicalTopologyNameExistenceValidationRuleAttribute()
      {
        CanValidationRulesBeCached = false;
      }
      #endregion

      #region Protected methods
      protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
      {
        // The wrapper is unwrapped to get at IsNew and the connection.
        LogicalTopologyValidator areaTopologyValidator = TargetInstance.Target is IWrapper ? ((IWrapper<LogicalTopologyValidator>)TargetInstance.Target).WrappedObject : (LogicalTopologyValidator)TargetInstance.Target;

        return delegate(object sender, CustomValidationEventArgs e)
        {
          TBConnection connection = (TBConnection)areaTopologyValidator.Connection;
          // Only new topologies are checked; the comparison ignores case, so "Water" is rejected
          // when "WATER" exists.
          if (areaTopologyValidator.IsNew && connection.Topologies.Any(topology => string.Equals(topology.Name, (string)e.TargetValue, StringComparison.InvariantCultureIgnoreCase)))
          {
            e.IsValid = false;
          }
          else
          {
            e.IsValid = true;
          }
        };
      }
      #endregion
    }

    /// <summary>
    /// Sorts feature types by caption using ordinal comparison, so "B" (66) comes before "b" (98).
    /// A null type or an empty caption compares equal to anything, which leaves the position of
    /// such entries to List.Sort.
    /// </summary>
    private class TopologyFeatureTypeComparer : IComparer<TopologyFeatureType>
    {
      #region IComparer<TopologyFeatureType> Members

      public int Compare(TopologyFeatureType x, TopologyFeatureType y)
      {
        if (x == null || y == null)
        {
          return 0;
        }
        if (string.IsNullOrEmpty(x.Caption) || string.IsNullOrEmpty(y.Caption))
        {
          return 0;
        }
        return string.Compare(x.Caption, y.Caption, System.StringComparison.Ordinal);
      }

      #endregion
    }
    #endregion
  }
}
