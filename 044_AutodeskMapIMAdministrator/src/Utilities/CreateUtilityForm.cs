/*
 * Dialog that creates or edits a utility: a name, one point and one linestring feature class, the
 * attribute feature classes checked for each, and a logical topology built on both geometry
 * classes. The constructors fill the combo boxes and checked lists from the connection, then push
 * any given utility's values through the public properties. Every change to a selection, a check
 * or the name goes back through CheckEnabled. CheckEnabled enables the controls that now make
 * sense and keeps a running count of ErrorProvider errors in _errors. OK closes the dialog only
 * when that check passes. Link labels open sub-dialogs that create feature classes or a topology,
 * then reload the lists while keeping the current selections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Reflection;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Util.Help;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Administrator.Utilities
{
    // Autodesk.Map.IM.Utility (a static helper) would hide the utility model inside this namespace.
    using Utility = Autodesk.Map.IM.Data.Utility;
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;

  public class CreateUtilityForm : Form
  {
    /// <summary>
    /// Source of every feature class, topology and utility list shown here; set once in the base
    /// constructor and shared by all loaders and checks.
    /// </summary>
    private TBConnection _tbConnection;
    /// <summary>
    /// Wraps the nested UtilityValidator so it can be the ErrorProvider data source and the binding
    /// target of the name box; its UtilityId also tells whether an existing utility is being
    /// edited.
    /// </summary>
    private readonly DynamicValidationBaseNotifyWrapper<UtilityValidator> utilityValidatorWrapper;
    
    /// <summary>
    /// Number of controls that currently carry an ErrorProvider message. AddError and RemoveError
    /// keep it in step, and CheckEnabled treats any non-zero value as failure.
    /// </summary>
    private int _errors = 0;
    /// <summary>
    /// Per-form cache from attribute feature class to its feature count in the geometry class,
    /// filled lazily by GetUtilityFeatureCount and never cleared.
    /// </summary>
    private Hashtable _attrFcToUtilityFeatureCount;

    #region Constructor

    /// <summary>
    /// Base constructor that every other constructor chains to; it builds the controls, loads all
    /// lists and sets the initial enabled state with no utility selected.
    /// </summary>
    public CreateUtilityForm(TBConnection connection)
    {
      if (connection == null) throw new ArgumentNullException("connection");

      InitializeComponent();
      // Passes the error provider by reference so the helper can adjust or replace it; this must
      // happen after InitializeComponent has created it.
      Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errUtility);

      _tbConnection = connection;

      // A fresh validator has a null UtilityId, so the form starts in new-utility mode and
      // ExistingUtilityModel is false.
      utilityValidatorWrapper = new DynamicValidationBaseNotifyWrapper<UtilityValidator>(new UtilityValidator(_tbConnection));

      LoadPointFCs();
      LoadLineFCs();
      LoadAttributeListBoxes();

      // Passes false so no error icons or dialogs appear before the user has done anything.
      CheckEnabled(false);
    }

    /// <summary>
    /// Edit mode: setting UtilityId first makes ExistingUtilityModel true, which locks the geometry
    /// combos and allows the name check to skip this utility.
    /// </summary>
    public CreateUtilityForm(TBConnection connection, Utility utility)
      : this(connection)
    {
      if (utility == null) throw new ArgumentNullException("utility");

      utilityValidatorWrapper.WrappedObject.UtilityId = utility.ID;
      this.UtilityName = utility.Name;
      // Point and line classes must be set before the topology. Each setter selects a combo item,
      // which fires SelectedIndexChanged and reloads the topology list; only when both are set
      // does that list hold the compatible topologies. A class missing from a combo makes the
      // setter throw ArgumentException.
      this.PointFeatureClass = utility.PointFeatureClass;
      this.LineFeatureClass = utility.LineFeatureClass;

      // Each entity is placed in the point or line attribute list by its geometry type. Checking
      // an item raises ItemCheck, which re-runs the attribute checks; a class not in the list only
      // shows an error dialog.
      foreach (UtilityEntity entity in utility.Dictionary)
      {
        if (entity.GeometryType == FeatureClassType.Point)
        {
          this.SetPointAttributeFeatureClassChecked(entity.AttrFeatureClass, true);
        }
        else
        {
          this.SetLineAttributeFeatureClassChecked(entity.AttrFeatureClass, true);
        }
      }

      // A topology ID that is not logical gives null here, which clears the selection; a logical
      // topology that is not in the filtered combo makes the setter throw.
      this.LogicalTopology = connection.Topologies[utility.TopologyID] as LogicalTopology;

      // Runs once more after all setters so the enabled state matches the final combination of
      // values.
      CheckEnabled(false);
    }

    /// <summary>
    /// Schema-utility mode: only the name is preset, from the argument or generated from the main
    /// utility. UtilityId stays null, so this is treated as a new utility.
    /// </summary>
    public CreateUtilityForm(TBConnection connection, Utility mainUtility, string proposedSchemaUtiliyName)
      : this(connection)
    {
      if (mainUtility == null) throw new ArgumentNullException("mainUtility");

      if (proposedSchemaUtiliyName == null || proposedSchemaUtiliyName.Length == 0)
        proposedSchemaUtiliyName = CreateSchemaUtilityName(mainUtility);

      this.UtilityName = proposedSchemaUtiliyName;
    }

    /// <summary>
    /// Marked obsolete with error set to true, so any call to these overloads fails to compile;
    /// they only forward to the overloads without the application.
    /// </summary>
    [Obsolete("Please use overload constructor without the Application instead",true)]
    public CreateUtilityForm(Forms.Application application, TBConnection connection)
      : this(connection)
    {
    }

    [Obsolete("Please use overload constructor without the Application instead",true)]
    public CreateUtilityForm(Forms.Application application, TBConnection connection, Utility utility)
      : this(connection, utility)
    {
    }

    [Obsolete("Please use overload constructor without the Application instead", true)]
    public CreateUtilityForm(Forms.Application application, TBConnection connection, Utility mainUtility, string proposedSchemaUtiliyName)
      : this(connection, mainUtility, proposedSchemaUtiliyName)
    {
    }

    #endregion 

    #region LinkLabel dialogs

    /// <summary>
    /// After the topology dialog is confirmed, the topology is created through a status form job.
    /// The new object comes back through an ObjectContainer, because the job cannot return a value
    /// directly.
    /// </summary>
    private void lblCreateNetTopology_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      string utilityName = this.UtilityName;
      var form = new LogicalTopologyForm(_tbConnection, utilityName, this.LineFeatureClass, this.PointFeatureClass);
      if (form.ShowDialog() == DialogResult.OK)
      {
        LogicalTopology topology = null;
        try
        {
          StatusForm<object> f = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(CreateLogicalTopologyBackground));
          f.Status = string.Format(Administrator.Properties.Resources.CreatingTopology, form.TopologyName);
          // The background job never checks for cancellation, so the cancel button is switched
          // off.
          f.CancelButtonEnabled = false;
          
          var topologyContainer = new ObjectContainer();
          f.SetParameters( new object[] { form, topologyContainer } );
          f.ShowDialog();
          
          topology = topologyContainer.O as LogicalTopology;
        }
        catch (StatusFormException ex)
        {
          // Only IndustryModelException failures inside the job are shown as a message; any other
          // StatusFormException is rethrown to the caller.
          if (ex.InnerException != null && ex.InnerException is Exception.IndustryModelException)
          {
            MessageBox.Show(this, ex.InnerException.Message, string.Format(System.Globalization.CultureInfo.CurrentCulture, Administrator.Properties.Resources.CreatingTopology, form.TopologyName), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
          {
            throw;
          }
        }

        if (topology != null)
        {
          // The feature class lists are reloaded because the new topology's support classes must
          // drop out of them. The topology list is then rebuilt with the new topology's ID so that
          // it is preselected.
          ReplaceFeatureClasses();
          LoadTopologies(topology.ID);
        }
      }
    }

    private void CreateLogicalTopologyBackground(IStatusDisplay form, params object[] parameters)
    {
      LogicalTopologyForm topoForm = (LogicalTopologyForm) parameters[0];
      ObjectContainer topologyContainer = (ObjectContainer) parameters[1];
      
      using (var maintenance = new Maintainance(_tbConnection))
      {
        //Create the topology
        topologyContainer.O = maintenance.CreateTopology(topoForm.TopologyName,
          topoForm.TopologyCaption,
          topoForm.PointSnap, topoForm.DefaultFlow,
          topoForm.TopologyFeatureClassInfos,
          topoForm.AllowedConnections);
      }
    }

    private void lblCreatePointFeatureClass_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // The proposed name is the utility name plus a resource suffix; a failed creation shows the
      // message and leaves the selection unchanged.
      FeatureClassForm form = new FeatureClassForm(_tbConnection, FeatureClassType.Point, UtilityName + Administrator.Properties.Resources.UtilityPointFcAppendix, false);
      if (form.ShowDialog() == DialogResult.OK)
      {
        FeatureClass fc = null;

        try
        {
          fc = form.CreateFeatureClass();
        }
        catch (IMException ex)
        {
          MessageBox.Show(this, ex.Message, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (fc != null)
        {
          // The connection's feature class collection is reset before reloading, so the new class
          // appears in the combos. Selecting it fires SelectedIndexChanged, which refreshes the
          // topology list.
          _tbConnection.FeatureClasses.Reset();
          ReplaceFeatureClasses();
          cbxPointFeatureClass.SelectedItem = _tbConnection.FeatureClasses[fc.ID];
        }
      }
    }

    private void lblCreateLineFeatureClass_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      FeatureClassForm form = new FeatureClassForm(_tbConnection, FeatureClassType.LineString, UtilityName + Administrator.Properties.Resources.UtilityLineFcAppendix, false);
      if (form.ShowDialog() == DialogResult.OK)
      {
        FeatureClass fc = null;

        try
        {
          fc = form.CreateFeatureClass();
        }
        catch (IMException ex)
        {
          MessageBox.Show(this, ex.Message, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (fc != null)
        {
          _tbConnection.FeatureClasses.Reset();
          ReplaceFeatureClasses();
          cbxLineFeatureClass.SelectedItem = _tbConnection.FeatureClasses[fc.ID];
        }
      }
    }

    private void lblCreateAttrFeatureClass_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // The same handler serves both attribute link labels; the parent tab page of the clicked
      // label decides which checked list receives the new class.
      Control sendingControl = sender as Control;
      CheckedListBox currentList;
      if (sendingControl.Parent == tbpPoint)
      {
        currentList = clbPointAttributeFC;
      }
      else if (sendingControl.Parent == tbpLineString)
      {
        currentList = clbLineAttributeFC;
      }
      else
      {
        return;
      }

      // Attribute classes are created with no proposed name.
      FeatureClassForm form = new FeatureClassForm(_tbConnection, FeatureClassType.Attribute, null, false);
      if (form.ShowDialog() == DialogResult.OK)
      {
        FeatureClass fc = null;

        try
        {
          fc = form.CreateFeatureClass();
        }
        catch (IMException ex)
        {
          MessageBox.Show(this, ex.Message, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (fc != null)
        {
          _tbConnection.FeatureClasses.Reset();
          ReplaceFeatureClasses();
          // If the new class is not found in the reloaded list, it is simply left unchecked.
          int index = currentList.Items.IndexOf(fc);
          if (index >= 0)
          {
            currentList.SetItemChecked(index, true);
          }
        } 
      }
    }

    #endregion
    #region Form events

    private void CreateUtilityForm_Load(object sender, EventArgs e)
    {
      //set the datasource and the binding process
      errUtility.DataSource = utilityValidatorWrapper;
      // OnPropertyChanged pushes each keystroke into the validator, so the Name change handler
      // below re-validates while the user types.
      tbxUtilityName.DataBindings.Add(new Binding("Text", utilityValidatorWrapper, "Name", false, DataSourceUpdateMode.OnPropertyChanged));

      string propertyNameUtilityName = ReflectionUtilities.GetPropertyName<Utility, string>( utility => utility.Name );
      // The limit comes from the Name property's attribute metadata for the connection; when no
      // maximum length is known, GetValueOrDefault gives 0.
      tbxUtilityName.MaxLength = (AttributeCache.GetAttribute(_tbConnection, typeof(Utility), propertyNameUtilityName).GetMaxLength()).GetValueOrDefault();

      utilityValidatorWrapper.PropertyChanged += delegate(object s, PropertyChangedEventArgs args)
      {
        if (args.PropertyName.Equals("Name"))
        {
          CheckEnabled(false);
        }
      };

    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      HelpUtility.ShowDesktopHelp(this, Administrator.Properties.Resources.help_CreateUtilityForm);
    }

    /// <summary>
    /// The form is disabled while validating. Setting DialogResult to OK closes the modal dialog
    /// only when the full check with visible errors passes. The finally block re-enables the form
    /// on every path, including the early return.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      try
      {
        Enabled = false;
        if (CheckEnabled(true) == false)
        {
          return;
        }
        DialogResult = DialogResult.OK;
      }
      finally
      {
        Enabled = true;
      }
    }

    private void cbxPointFeatureClass_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Passing -1 matches no topology ID, so nothing is preselected. When exactly one compatible
      // topology remains, it is selected automatically. Example: one logical topology contains
      // both chosen classes, so it is selected without user input.
      LoadTopologies(-1);

      LogicalTopology flagTopology = null;
      if (cbxNetTopologies.Items.Count == 1)
      {
        flagTopology = (LogicalTopology)cbxNetTopologies.Items[0];
        cbxNetTopologies.SelectedItem = flagTopology;
      }

      CheckEnabled(false);
    }

    private void cbxLineFeatureClass_SelectedIndexChanged(object sender, EventArgs e)
    {
      LoadTopologies(-1);

      LogicalTopology flagTopology = null;
      if (cbxNetTopologies.Items.Count == 1)
      {
        flagTopology = (LogicalTopology)cbxNetTopologies.Items[0];
        cbxNetTopologies.SelectedItem = flagTopology;
      }

      CheckEnabled(false);
    }

    private void cbxNetTopologies_SelectedIndexChanged(object sender, EventArgs e)
    {
      CheckEnabled(false);
    }
   
    #endregion

    #region Checking

    /// <summary>
    /// Reads the current check counts from both lists. ItemCheck cannot use this overload because
    /// the counts there are still the old ones.
    /// </summary>
    private bool CheckEnabled(bool showErrorProvider)
    {
      return CheckEnabled(clbPointAttributeFC.CheckedIndices.Count, clbLineAttributeFC.CheckedIndices.Count, showErrorProvider);
    }

    /// <summary>
    /// Checks the form in stages, and the first failing stage returns false: the validator's name
    /// rules, then both geometry classes, then a topology, then at least one checked attribute
    /// class per geometry. At the start, every dependent control is disabled and the errors on the
    /// combos and labels are cleared, so each stage re-enables only what its passing state allows.
    /// showErrorProvider decides whether errors are shown and the relevant tab is brought forward.
    /// </summary>
    private bool CheckEnabled(int numofCheckedPointAttrFCs, int numofCheckedLineAttrFCs, bool showErrorProvider)
    {
      //init the enabled state
      clbPointAttributeFC.Enabled = false;
      clbLineAttributeFC.Enabled = false;
      lblCreateAttrFeatureClassOnPoint.Enabled = false;
      lblCreateAttrFeatureClassOnLine.Enabled = false;

      this.cbxNetTopologies.Enabled = false;
      this.lblCreateNetTopology.Enabled = false;

      //init the error bench
      RemoveError(cbxPointFeatureClass);
      RemoveError(cbxLineFeatureClass);
      RemoveError(lblPointAttributeFeatureClass);
      RemoveError(lblLineAttributeFeatureClass);
      RemoveError(cbxNetTopologies);

      // validate all properties
      if (!utilityValidatorWrapper.IsValid)
      {
        // if there are new error messages, show them
        if (showErrorProvider && !utilityValidatorWrapper.NotifyInvalidProperties())
        {
          TaskDialog.Show(this, Administrator.Properties.Resources.ErrorUtilitySettingsInvalid, Config.ProductInfo.CurrentProductName,
            TaskDialogButtons.OK, TaskDialogIcons.Error, utilityValidatorWrapper.Error, false);
        }

        this.cbxPointFeatureClass.Enabled = false;
        this.cbxLineFeatureClass.Enabled = false;
        this.lblCreatePointFeatureClass.Enabled = false;
        this.lblCreateLineFeatureClass.Enabled = false;
        return false;
      }

      // When an existing utility is edited its geometry classes cannot be changed, so the combos
      // and their create links stay disabled.
      this.cbxPointFeatureClass.Enabled = !ExistingUtilityModel;
      this.cbxLineFeatureClass.Enabled = !ExistingUtilityModel;
      lblCreatePointFeatureClass.Enabled = !ExistingUtilityModel;
      lblCreateLineFeatureClass.Enabled = !ExistingUtilityModel;

      //enable the attribute fcs of width points
      if (PointFeatureClass != null)
      {
        clbPointAttributeFC.Enabled = true;
        lblCreateAttrFeatureClassOnPoint.Enabled = true;
      }
      //enable the attribute fcs of linestrings
      if (LineFeatureClass != null)
      {
        clbLineAttributeFC.Enabled = true;
        lblCreateAttrFeatureClassOnLine.Enabled = true;
      }

      #region check for each geometry type a feature class is selected
      // Example: point class chosen, line class empty. The point attribute list is enabled, the
      // line attribute list stays disabled, the method returns false, and when errors are shown
      // the linestring tab opens with an error on its combo.
      if (PointFeatureClass == null || LineFeatureClass == null)
      {
        if (showErrorProvider)
        {
          if (PointFeatureClass == null)
          {
            tbcGeometryFCs.SelectedTab = tbpPoint;
            AddError(cbxPointFeatureClass, Administrator.Properties.Resources.ErrorUtilityMissingPointFeatureClass);            
          }
          else if (LineFeatureClass == null)
          {
            tbcGeometryFCs.SelectedTab = tbpLineString;
            AddError(cbxLineFeatureClass, Administrator.Properties.Resources.ErrorUtilityMissingLineStringFeatureClass);
          }
        }
        return false;
      }
      #endregion

      this.cbxNetTopologies.Enabled = true;

      if (LogicalTopology == null)
      {
        if (showErrorProvider)
        {
          AddError(cbxNetTopologies, Administrator.Properties.Resources.ErrorUtilityMissingTopology);
        }
        // The create-topology link is enabled only in this state, when both geometry classes are
        // set but no topology is chosen.
        this.lblCreateNetTopology.Enabled = true;
        return false;
      }

      if (!this.LogicalTopology.DefiningFeatureClasses.Contains(this.PointFeatureClass) ||
          !this.LogicalTopology.DefiningFeatureClasses.Contains(this.LineFeatureClass))
      {
        // This error is recorded even when showErrorProvider is false and does not return early;
        // it fails the result through the _errors count at the end.
        AddError(cbxNetTopologies, Administrator.Properties.Resources.LogicalTopologyUtilityGeometry);
      }

      #region check for checked attribute fcs
      if (numofCheckedPointAttrFCs == 0 || numofCheckedLineAttrFCs == 0)
      {
        if (showErrorProvider)
        {
          if (numofCheckedPointAttrFCs == 0)
          {
            tbcGeometryFCs.SelectedTab = tbpPoint;
            AddError(lblPointAttributeFeatureClass, Administrator.Properties.Resources.ErrorUtilityMissingAttributeFeatureClass);
          }
          else if (numofCheckedLineAttrFCs == 0)
          {
            tbcGeometryFCs.SelectedTab = tbpLineString;
            AddError(lblLineAttributeFeatureClass, Administrator.Properties.Resources.ErrorUtilityMissingAttributeFeatureClass);
          }
        }
        return false;
      }
      #endregion

      // _errors also counts messages that CheckAttributeFCs placed on the two checked lists. This
      // method does not clear those, so they keep the result false until the attribute checks run
      // again.
      return _errors == 0;

    }

    #endregion

    #region Attribute FC CheckedListBoxes

    /// <summary>
    /// ItemCheck fires before the item's state changes, so CheckedIndices still holds the old count
    /// and is adjusted by one. Example: two point classes checked, the user checks a third, Count
    /// is 2 and is raised to 3 before CheckEnabled runs.
    /// </summary>
    private void clbAttributeFC_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      CheckedListBox sendingBox = sender as CheckedListBox;
      bool isChecked = (e.NewValue == CheckState.Checked);
      CheckAttributeFCs(sendingBox.Items[e.Index] as FeatureClass, isChecked, sender.Equals(clbPointAttributeFC));

      int numofChecked = sendingBox.CheckedIndices.Count;
      if (isChecked)
      {
        numofChecked++;
      }
      else
      {
        numofChecked--;
      }

      if (sendingBox == clbPointAttributeFC)
      {
        CheckEnabled(numofChecked, clbLineAttributeFC.CheckedIndices.Count, false);
      }
      else
      {
        CheckEnabled(clbPointAttributeFC.CheckedIndices.Count, numofChecked, false);
      }

    }

    /// <summary>
    /// Rechecks every attribute class for conflicts. The item being toggled uses its new state from
    /// the event rather than the list's stale state. The point list index is also used on the line
    /// list, which relies on LoadAttributeListBoxes adding the same classes in the same order to
    /// both lists.
    /// </summary>
    private void CheckAttributeFCs(FeatureClass selected, bool isChecked, bool isPoint)
    {
      RemoveError(clbPointAttributeFC);
      RemoveError(clbLineAttributeFC);

      foreach (FeatureClass fc in clbPointAttributeFC.Items)
      {
        if (fc != null)
        {
          int index = clbPointAttributeFC.Items.IndexOf(fc);
          bool pointChecked = clbPointAttributeFC.GetItemChecked(index);
          bool lineChecked = clbLineAttributeFC.GetItemChecked(index);

          if (fc == selected)
          {
            if (isPoint)
            {
              pointChecked = isChecked;
            }
            else
            {
              lineChecked = isChecked;
            }
          }

          if (pointChecked || lineChecked)
          {
            // A class already tied to another utility is an error on each list where it is
            // checked. When editing, an entry belonging to this same utility is allowed.
            UtilityEntity entity = _tbConnection.Utilities[fc];
            // check that attr fc does not have other utility entity
            // but skip check if it is this utility
            // ie. just rename Utility
            if (entity != null && (ExistingUtilityModel && this.utilityValidatorWrapper.WrappedObject.UtilityId ==
                                   entity.UtilityID) == false)
            {
              // attr fc already used in another utility
              string utilityCaption = entity.Utility.Name;
              string message =
                string.Format(Administrator.Properties.Resources.AttributeFeatureClassAlreadyExists,
                              utilityCaption);

              if (pointChecked)
              {
                AddError(clbPointAttributeFC, message);
              }
              if (lineChecked)
              {
                AddError(clbLineAttributeFC, message);
              }
            }
            else if (pointChecked && lineChecked)
            {
              // Check that pair of point- and linestring-fc is different
              string errorMessage = Administrator.Properties.Resources.AttributeFeatureClassSelected;
              AddError(clbPointAttributeFC, errorMessage);
              AddError(clbLineAttributeFC, errorMessage);
            }
          }
          else // check that an unchecked attr fc is not used anymore (no points, linestrings defined)
          {
            // Unchecking matters only for an existing utility. If the class is still registered
            // for it and features still reference it, removal is blocked with an error on the list
            // of that geometry type.
            if (ExistingUtilityModel)
            {
              UtilityList list = _tbConnection.Utilities;
              UtilityEntity foundUtility = null;
              foreach (UtilityEntity query in list[utilityValidatorWrapper.WrappedObject.UtilityId.Value].Dictionary)
              {
                if (query.AttrFeatureClass.ID == fc.ID)
                {
                  foundUtility = query;
                  break;
                }
              }
              // cannot remove fc if attribute exists
              if (foundUtility != null)
              {
                // Example: a count of 5 gives the "exists" message, while int.MaxValue, meaning
                // the geometry class is job enabled, gives the generic cannot-remove message.
                int utilityFeatureCount = GetUtilityFeatureCount(foundUtility.GeomFeatureClass, foundUtility.AttrFeatureClass);
                if (utilityFeatureCount > 0)
                {
                  string message = utilityFeatureCount == int.MaxValue
                                     ? Administrator.Properties.Resources.CannotRemoveFeatureClass
                                     : Administrator.Properties.Resources.CannotRemoveFeatureClassExists;

                  if (foundUtility.GeometryType == FeatureClassType.Point)
                  {
                    AddError(clbPointAttributeFC, message);
                  }
                  else
                  {
                    AddError(clbLineAttributeFC, message);
                  }
                }

              }

            }
          }
        }
      }
    }

    /// <summary>
    /// Returns how many features of the geometry class point to the attribute class through
    /// F_CLASS_ID_ATTR, caching the result per attribute class. Job-enabled classes return
    /// int.MaxValue without running a query.
    /// </summary>
    private int GetUtilityFeatureCount(FeatureClass geomFeatureClass, FeatureClass attrFeatureClass)
    {
      if (_attrFcToUtilityFeatureCount == null)
      {
        _attrFcToUtilityFeatureCount = new Hashtable();
      }

      object result = _attrFcToUtilityFeatureCount[attrFeatureClass];

      if (result == null)
      {
        // not in the cache; query the database
        //the tweak here is to get just get int.MaxValue as 
        //count if the geomFC is enhanced with jobs, so that 
        //it is considered as in use as we don't want to 
        //lock the featuretable in main branch      
        if (geomFeatureClass.IsJobEnabled)
        {
          result = int.MaxValue;
        }
        else
        {
          long queryCount = geomFeatureClass.GetFeatureCount("F_CLASS_ID_ATTR=" + (attrFeatureClass.ID).ToString());
          // Real counts are capped one below int.MaxValue so they never equal the job-enabled
          // value. Example: 3,000,000,000 becomes 2,147,483,646 and still selects the "exists"
          // message.
          if (queryCount >= int.MaxValue)
          {
            queryCount = int.MaxValue - 1;
          }
          result = (int)queryCount;

        }
        _attrFcToUtilityFeatureCount[attrFeatureClass] = result;
      }
      return (int)result;
    }


    #endregion

    #region Reloads

    /// <summary>
    /// Reloads all lists while keeping the user's choices. Combo selections are kept by ID inside
    /// the loaders. The checked attribute IDs are saved per list before LoadAttributeListBoxes
    /// unchecks everything, then checked again in the same list they came from.
    /// </summary>
    private void ReplaceFeatureClasses()
    {
      LoadPointFCs();
      LoadLineFCs();

      Collections.HashSet selectedPointFcIds = new Collections.HashSet();
      foreach (FeatureClass fc in clbLineAttributeFC.CheckedItems)
      {
        selectedPointFcIds.Add(fc.ID);
      }

      Collections.HashSet selectedLineFcIds = new Collections.HashSet();
      foreach (FeatureClass fc in clbPointAttributeFC.CheckedItems)
      {
        selectedLineFcIds.Add(fc.ID);
      }

      LoadAttributeListBoxes();

      for (int index = 0; index < clbLineAttributeFC.Items.Count; index++)
      {
        FeatureClass fc = (FeatureClass)clbLineAttributeFC.Items[index];
        if (selectedPointFcIds.Contains(fc.ID))
        {
          clbLineAttributeFC.SetItemChecked(index, true);
        }
      }

      for (int index = 0; index < clbPointAttributeFC.Items.Count; index++)
      {
        FeatureClass fc = (FeatureClass)clbPointAttributeFC.Items[index];
        if (selectedLineFcIds.Contains(fc.ID))
        {
          clbPointAttributeFC.SetItemChecked(index, true);
        }
      }
    }

    #endregion

    #region Add/Remove error messages

    /// <summary>
    /// GetError returns an empty string when a control has no error, so the count rises only on a
    /// control's first error; replacing an existing message leaves _errors unchanged.
    /// </summary>
    private void AddError(Control control, String value)
    {
      if (errUtility.GetError(control) == "")
      {
        _errors++;
      }
      errUtility.SetError(control, value);
    }

    /// <summary>
    /// Only a control that had a message lowers the count, and the count never drops below zero.
    /// </summary>
    private void RemoveError(Control control)
    {
      if (errUtility.GetError(control) != "")
      {
        if (_errors > 0)
        {
          _errors--;
        }
        errUtility.SetError(control, null);
      }
    }

    #endregion

    #region Load listboxes

    /// <summary>
    /// Rebuilds both attribute lists, unchecked and sorted by caption, from the attribute classes
    /// that are not support classes of any topology. Both lists always receive identical items in
    /// identical order.
    /// </summary>
    private void LoadAttributeListBoxes()
    {
      clbPointAttributeFC.Items.Clear();
      clbLineAttributeFC.Items.Clear();

      HashSet existingClassIds = new HashSet();
      foreach (Topology topology in _tbConnection.Topologies)
      {
        foreach (FeatureClass support in topology.SupportFeatureClasses)
        {
          existingClassIds.Add(support);
        }
      }

      var attrFeatureClasses = new List<FeatureClass>();

      foreach (FeatureClass fc in _tbConnection.FeatureClasses)
      {
        if (fc.Type == FeatureClassType.Attribute && !existingClassIds.Contains(fc))
        {
          attrFeatureClasses.Add(fc);
        }
      }

      attrFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);

      foreach (FeatureClass attributeFeatureClass in attrFeatureClasses)
      {
        clbPointAttributeFC.Items.Add(attributeFeatureClass, false);
        clbLineAttributeFC.Items.Add(attributeFeatureClass, false);
      }
    }

    /// <summary>
    /// Lists the point classes that are not a support class of any topology, sorted by caption. The
    /// previous selection is restored by ID, because the reloaded objects may be different
    /// instances from the old item; restoring it fires SelectedIndexChanged.
    /// </summary>
    private void LoadPointFCs()
    {
      long previousId = -1;
      FeatureClass lastSelectedItem = this.cbxPointFeatureClass.SelectedItem as FeatureClass;
      if (lastSelectedItem != null)
        previousId = lastSelectedItem.ID;

      cbxPointFeatureClass.Items.Clear();

      Collections.Generic.HashSet<FeatureClass> pointFeatureClasses = new Collections.Generic.HashSet<FeatureClass>();
      foreach (FeatureClass fc in _tbConnection.FeatureClasses)
      {
        if (fc.Type == FeatureClassType.Point)
        {
          pointFeatureClasses.Put(fc);
        }
      }
      foreach (Topology topology in _tbConnection.Topologies)
      {
        foreach (FeatureClass support in topology.SupportFeatureClasses)
        {
          pointFeatureClasses.Remove(support);
        }
      }

      List<FeatureClass> pfcs = new List<FeatureClass>(pointFeatureClasses);
      pfcs.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);

      FeatureClass previousSelectedItem = null;

      foreach (FeatureClass fc in pfcs)
      {
        cbxPointFeatureClass.Items.Add(fc);
        if (fc.ID == previousId)
          previousSelectedItem = fc;
      }

      if (previousSelectedItem != null)
        this.cbxPointFeatureClass.SelectedItem = previousSelectedItem;
    }

    /// <summary>
    /// Same procedure as LoadPointFCs, applied to linestring classes and the line combo.
    /// </summary>
    private void LoadLineFCs()
    {
      long previousId = -1;
      FeatureClass lastSelectedItem = this.cbxLineFeatureClass.SelectedItem as FeatureClass;
      if (lastSelectedItem != null)
        previousId = lastSelectedItem.ID;

      cbxLineFeatureClass.Items.Clear();
      Collections.Generic.HashSet<FeatureClass> lineFeatureClasses = new Collections.Generic.HashSet<FeatureClass>();
      foreach (FeatureClass fc in _tbConnection.FeatureClasses)
      {
        if (fc.Type == FeatureClassType.LineString)
        {
          lineFeatureClasses.Put(fc);
        }
      }
      foreach (Topology topology in _tbConnection.Topologies)
      {
        foreach (FeatureClass support in topology.SupportFeatureClasses)
        {
          lineFeatureClasses.Remove(support);
        }
      }

      List<FeatureClass> lfcs = new List<FeatureClass>(lineFeatureClasses);
      lfcs.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);

      FeatureClass previousSelectedItem = null;

      foreach (FeatureClass fc in lfcs)
      {
        cbxLineFeatureClass.Items.Add(fc);
        if (fc.ID == previousId)
          previousSelectedItem = fc;
      }

      if (previousSelectedItem != null)
        this.cbxLineFeatureClass.SelectedItem = previousSelectedItem;
    }

    /// <summary>
    /// Fills the topology combo only when both geometry classes are set. A topology qualifies when
    /// it is logical, Utility.IsCompatibleTopology accepts it, and its base classes include both
    /// chosen classes. topoId selects a matching entry; -1 selects none.
    /// </summary>
    private void LoadTopologies(long topoId)
    {
      cbxNetTopologies.Items.Clear();

      if (PointFeatureClass == null || LineFeatureClass == null)
      {
        return;
      }

      List<Topology> sortedTopologies = new List<Topology>();
      Topology previousSelectedItem = null;

      foreach (Topology t in _tbConnection.Topologies)
      {
        if (t.Type == TopologyType.Logical)
        {
          LogicalTopology lt = (LogicalTopology) t;
          if (Utility.IsCompatibleTopology(lt, PointFeatureClass, LineFeatureClass)
            && lt.BaseClasses.Contains(PointFeatureClass)
            && lt.BaseClasses.Contains(LineFeatureClass))
          {
            sortedTopologies.Add(lt);
          }
        }
      }

      sortedTopologies.Sort(new Topology.CaptionComparer());

      foreach (Topology lt in sortedTopologies)
      {
        cbxNetTopologies.Items.Add(lt);
        if (lt.ID == topoId)
          previousSelectedItem = lt;
      }

      if (previousSelectedItem != null)
        this.cbxNetTopologies.SelectedItem = previousSelectedItem;
    }

    #endregion

    #region Class Properties

    /// <summary>
    /// Returns null when nothing is selected. The setter matches by ID among the listed topologies
    /// only and throws ArgumentException otherwise, so the combo must already be filled.
    /// </summary>
    public LogicalTopology LogicalTopology
    {
      get
      {
        if (cbxNetTopologies.SelectedItem != null)
        {
          return cbxNetTopologies.SelectedItem as LogicalTopology;
        }
        return null;
      }
      set
      {
        if (value == null)
        {
          cbxNetTopologies.SelectedItem = null;
        }
        else
        {
          foreach (LogicalTopology topology in cbxNetTopologies.Items)
          {
            if (topology.ID == value.ID)
            {
              cbxNetTopologies.SelectedItem = topology;
              return;
            }
          }
          throw new ArgumentException("topology not found");
        }
      }
    }

    /// <summary>
    /// The getter looks the selected class up again by ID in the connection's collection instead of
    /// returning the combo item itself. The setter matches by ID and throws when the class is not
    /// listed, for example when it is a topology support class.
    /// </summary>
    public FeatureClass PointFeatureClass
    {
      get
      {
        if (cbxPointFeatureClass.SelectedItem != null)
        {
          FeatureClass fc = cbxPointFeatureClass.SelectedItem as FeatureClass;
          if (fc != null)
            return _tbConnection.FeatureClasses[fc.ID];
        }
        return null;
      }
      set
      {
        if (value == null)
        {
          cbxPointFeatureClass.SelectedItem = null;
        }
        else
        {
          foreach (FeatureClass fc in cbxPointFeatureClass.Items)
          {
            if (fc.ID == value.ID)
            {
              cbxPointFeatureClass.SelectedItem = fc;
              return;
            }
          }
          throw new ArgumentException("feature class not found");
        }
      }
    }

    public FeatureClass LineFeatureClass
    {
      get
      {
        if (cbxLineFeatureClass.SelectedItem != null)
        {
          FeatureClass fc = cbxLineFeatureClass.SelectedItem as FeatureClass;
          if (fc != null)
            return _tbConnection.FeatureClasses[fc.ID];
        }
        return null;
      }
      set
      {
        if (value == null)
        {
          cbxLineFeatureClass.SelectedItem = null;
        }
        else
        {
          foreach (FeatureClass fc in cbxLineFeatureClass.Items)
          {
            if (fc.ID == value.ID)
            {
              cbxLineFeatureClass.SelectedItem = fc;
              return;
            }
          }
          throw new ArgumentException("feature class not found");
        }
      }
    }

    /// <summary>
    /// Reads and writes the validator's Name directly; the bound text box picks up the change
    /// through the wrapper.
    /// </summary>
    public string UtilityName
    {
      get
      {
        return utilityValidatorWrapper.WrappedObject.Name;
      }
      set
      {
        utilityValidatorWrapper.WrappedObject.Name = value;
      }
    }

    /// <summary>
    /// Builds a new list on each call with the checked point attribute classes, each looked up by
    /// ID in the connection's collection; an empty result means none are checked.
    /// </summary>
    public ArrayList PointAttributeFeatureClasses
    {
      get
      {
        ArrayList unchangedList = new ArrayList();
        for (int i = 0; i < clbPointAttributeFC.Items.Count; i++)
        {
          bool isChecked = clbPointAttributeFC.GetItemChecked(i);
          FeatureClass fc = clbPointAttributeFC.Items[i] as FeatureClass;
          if (isChecked == true)
          {
            unchangedList.Add(_tbConnection.FeatureClasses[fc.ID]);
          }
        }
        return unchangedList;
      }
    }

    /// <summary>
    /// A class that is not in the list, such as one excluded as a topology support class, shows an
    /// error dialog instead of throwing.
    /// </summary>
    public void SetPointAttributeFeatureClassChecked(FeatureClass fc, bool enabled)
    {
      for (int i = 0; i < this.clbPointAttributeFC.Items.Count; i++)
      {
        FeatureClass current = (FeatureClass)this.clbPointAttributeFC.Items[i];
        if (current.ID == fc.ID)
        {
          this.clbPointAttributeFC.SetItemChecked(i, enabled);
          return;
        }
      }
      TaskDialog.Show(this, string.Format(Administrator.Properties.Resources.TableNotExists, fc.Name), Config.ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, null, false);
    }

    public ArrayList LineAttributeFeatureClasses
    {
      get
      {
        ArrayList unchangedList = new ArrayList();
        for (int i = 0; i < clbLineAttributeFC.Items.Count; i++)
        {
          bool isChecked = clbLineAttributeFC.GetItemChecked(i);
          FeatureClass fc = clbLineAttributeFC.Items[i] as FeatureClass;
          if (isChecked == true)
          {
            unchangedList.Add(_tbConnection.FeatureClasses[fc.ID]);
          }
        }
        return unchangedList;
      }
    }

    public void SetLineAttributeFeatureClassChecked(FeatureClass fc, bool enabled)
    {
      for (int i = 0; i < this.clbLineAttributeFC.Items.Count; i++)
      {
        FeatureClass current = (FeatureClass)this.clbLineAttributeFC.Items[i];
        if (current.ID == fc.ID)
        {
          this.clbLineAttributeFC.SetItemChecked(i, enabled);
          return;
        }
      }
      TaskDialog.Show(this, string.Format(Administrator.Properties.Resources.TableNotExists, fc.Name), Config.ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, null, false);
    }

    #endregion

    #region Utility Name

    /// <summary>
    /// Starts from the current number of schemas and counts up until the name is unused, with the
    /// number padded to two digits. Example: main "Water" with 2 schemas tries "Water_S03" and then
    /// "Water_S04" if the first is taken; at 100 and above the number simply has more digits.
    /// </summary>
    private string CreateSchemaUtilityName(Utility mainUtility)
    {
      int i = mainUtility.UtilitySchemas.Count;
      string candidateName;
      do
      {
        i++;
        candidateName = string.Format("{0}_S{1:00}", mainUtility.Name, i);
      } while (_tbConnection.Utilities.Contains(candidateName));
      return candidateName;
    }

    #endregion 

    #region UtilityValidator

    /// <summary>
    /// Validation target behind the name box. It holds the name being edited, the ID of the utility
    /// under edit, and the connection that the name-existence rule reads.
    /// </summary>
    [Obfuscation(Exclude = true)]
    class UtilityValidator : IExposeConnection
    {
      #region CustomValidationRule

      /// <summary>
      /// Custom rule that fails when any other utility on the connection already has exactly this
      /// name. CanValidationRulesBeCached is false because the delegate is tied to one target
      /// instance.
      /// </summary>
      private class UtilityNameExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
      {
        #region IPropertyValidationRuleWithTarget Members

        public WeakReference TargetInstance { get; set; }

        #endregion

        public UtilityNameExistenceValidationRuleAttribute()
        {
          CanValidationRulesBeCached = false;
        }

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
          // The weak reference may point at the notify wrapper or at the validator itself, and
          // both resolve to the UtilityValidator whose Name and UtilityId are checked.
          var utilityValidator = (TargetInstance.Target is Tools.Interface.IWrapper)
            ? ((Tools.Interface.IWrapper<UtilityValidator>)TargetInstance.Target).WrappedObject
            : (UtilityValidator)TargetInstance.Target;

          return delegate(object sender, CustomValidationEventArgs e)
          {
            var connection = (TBConnection) utilityValidator.Connection;

            // check all utilities for duplicates
            foreach (Utility utility in connection.Utilities)
            {
              // skip check if it is this utility ie. just rename Utility dialog
              object utilityId = utilityValidator.UtilityId;
              // In edit mode the utility being renamed is skipped, so keeping its current name is
              // not reported as a duplicate.
              if (utilityId != null && utilityId.Equals(utility.ID))
                continue;
              // verify for duplicated name
              if (utility.Name.Equals(utilityValidator.Name))
              {
                e.IsValid = false;
                return;
              }
            }
            // everyting ok
            e.IsValid = true;
          };
        }
      }

      #endregion

      private readonly TBConnection connection;

      public UtilityValidator(TBConnection connection)
      {
        this.connection = connection;
      }
      
      /// <summary>
      /// Two rules apply: the custom duplicate check and a rule taken from the Utility type's Name
      /// property.
      /// </summary>
      [UtilityNameExistenceValidationRule(ErrorMessageKey = "UtilityNameAlreadyExists")]
      [UnderlyingLayerValidationRule(typeof(Utility), "Name")]
      public string Name { get; set; }

      // null for a new utility; otherwise the name check skips this utility
      public long? UtilityId { get; set; }

      public Data.Provider.Connection Connection 
      { 
        get
        {
          return connection;
        }
      }
    }

    #endregion

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateUtilityForm));
      this.gbxGeneral = new System.Windows.Forms.GroupBox();
      this.lblName = new System.Windows.Forms.Label();
      this.tbxUtilityName = new System.Windows.Forms.TextBox();
      this.cbxPointFeatureClass = new System.Windows.Forms.ComboBox();
      this.lblPointFeatureClass = new System.Windows.Forms.Label();
      this.lblCreatePointFeatureClass = new System.Windows.Forms.LinkLabel();
      this.lblCreateLineFeatureClass = new System.Windows.Forms.LinkLabel();
      this.lblLineFeatureClass = new System.Windows.Forms.Label();
      this.cbxLineFeatureClass = new System.Windows.Forms.ComboBox();
      this.gbxFeatureClasses = new System.Windows.Forms.GroupBox();
      this.tbcGeometryFCs = new System.Windows.Forms.TabControl();
      this.tbpPoint = new System.Windows.Forms.TabPage();
      this.lblCreateAttrFeatureClassOnPoint = new System.Windows.Forms.LinkLabel();
      this.lblPointAttributeFeatureClass = new System.Windows.Forms.Label();
      this.clbPointAttributeFC = new System.Windows.Forms.CheckedListBox();
      this.tbpLineString = new System.Windows.Forms.TabPage();
      this.lblCreateAttrFeatureClassOnLine = new System.Windows.Forms.LinkLabel();
      this.lblLineAttributeFeatureClass = new System.Windows.Forms.Label();
      this.clbLineAttributeFC = new System.Windows.Forms.CheckedListBox();
      this.gbxNetTopology = new System.Windows.Forms.GroupBox();
      this.cbxNetTopologies = new System.Windows.Forms.ComboBox();
      this.lblCreateNetTopology = new System.Windows.Forms.LinkLabel();
      this.lblTopology = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.errUtility = new System.Windows.Forms.ErrorProvider(this.components);
      this.btnHelp = new System.Windows.Forms.Button();
      this.gbxGeneral.SuspendLayout();
      this.gbxFeatureClasses.SuspendLayout();
      this.tbcGeometryFCs.SuspendLayout();
      this.tbpPoint.SuspendLayout();
      this.tbpLineString.SuspendLayout();
      this.gbxNetTopology.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errUtility)).BeginInit();
      this.SuspendLayout();
      // 
      // gbxGeneral
      // 
      resources.ApplyResources(this.gbxGeneral, "gbxGeneral");
      this.gbxGeneral.Controls.Add(this.lblName);
      this.gbxGeneral.Controls.Add(this.tbxUtilityName);
      this.gbxGeneral.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbxGeneral.Name = "gbxGeneral";
      this.gbxGeneral.TabStop = false;
      // 
      // lblName
      // 
      resources.ApplyResources(this.lblName, "lblName");
      this.lblName.Name = "lblName";
      // 
      // tbxUtilityName
      // 
      resources.ApplyResources(this.tbxUtilityName, "tbxUtilityName");
      this.tbxUtilityName.Name = "tbxUtilityName";
      // 
      // cbxPointFeatureClass
      // 
      resources.ApplyResources(this.cbxPointFeatureClass, "cbxPointFeatureClass");
      this.cbxPointFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxPointFeatureClass.Name = "cbxPointFeatureClass";
      this.cbxPointFeatureClass.Sorted = true;
      this.cbxPointFeatureClass.SelectedIndexChanged += new System.EventHandler(this.cbxPointFeatureClass_SelectedIndexChanged);
      // 
      // lblPointFeatureClass
      // 
      resources.ApplyResources(this.lblPointFeatureClass, "lblPointFeatureClass");
      this.lblPointFeatureClass.Name = "lblPointFeatureClass";
      // 
      // lblCreatePointFeatureClass
      // 
      resources.ApplyResources(this.lblCreatePointFeatureClass, "lblCreatePointFeatureClass");
      this.lblCreatePointFeatureClass.Name = "lblCreatePointFeatureClass";
      this.lblCreatePointFeatureClass.TabStop = true;
      this.lblCreatePointFeatureClass.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCreatePointFeatureClass_LinkClicked);
      // 
      // lblCreateLineFeatureClass
      // 
      resources.ApplyResources(this.lblCreateLineFeatureClass, "lblCreateLineFeatureClass");
      this.lblCreateLineFeatureClass.Name = "lblCreateLineFeatureClass";
      this.lblCreateLineFeatureClass.TabStop = true;
      this.lblCreateLineFeatureClass.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCreateLineFeatureClass_LinkClicked);
      // 
      // lblLineFeatureClass
      // 
      resources.ApplyResources(this.lblLineFeatureClass, "lblLineFeatureClass");
      this.lblLineFeatureClass.Name = "lblLineFeatureClass";
      // 
      // cbxLineFeatureClass
      // 
      resources.ApplyResources(this.cbxLineFeatureClass, "cbxLineFeatureClass");
      this.cbxLineFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxLineFeatureClass.Name = "cbxLineFeatureClass";
      this.cbxLineFeatureClass.Sorted = true;
      this.cbxLineFeatureClass.SelectedIndexChanged += new System.EventHandler(this.cbxLineFeatureClass_SelectedIndexChanged);
      // 
      // gbxFeatureClasses
      // 
      resources.ApplyResources(this.gbxFeatureClasses, "gbxFeatureClasses");
      this.gbxFeatureClasses.Controls.Add(this.tbcGeometryFCs);
      this.gbxFeatureClasses.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbxFeatureClasses.Name = "gbxFeatureClasses";
      this.gbxFeatureClasses.TabStop = false;
      // 
      // tbcGeometryFCs
      // 
      resources.ApplyResources(this.tbcGeometryFCs, "tbcGeometryFCs");
      this.tbcGeometryFCs.Controls.Add(this.tbpPoint);
      this.tbcGeometryFCs.Controls.Add(this.tbpLineString);
      this.tbcGeometryFCs.Name = "tbcGeometryFCs";
      this.tbcGeometryFCs.SelectedIndex = 0;
      // 
      // tbpPoint
      // 
      this.tbpPoint.Controls.Add(this.lblCreateAttrFeatureClassOnPoint);
      this.tbpPoint.Controls.Add(this.lblPointAttributeFeatureClass);
      this.tbpPoint.Controls.Add(this.lblPointFeatureClass);
      this.tbpPoint.Controls.Add(this.lblCreatePointFeatureClass);
      this.tbpPoint.Controls.Add(this.clbPointAttributeFC);
      this.tbpPoint.Controls.Add(this.cbxPointFeatureClass);
      resources.ApplyResources(this.tbpPoint, "tbpPoint");
      this.tbpPoint.Name = "tbpPoint";
      // 
      // lblCreateAttrFeatureClassOnPoint
      // 
      resources.ApplyResources(this.lblCreateAttrFeatureClassOnPoint, "lblCreateAttrFeatureClassOnPoint");
      this.lblCreateAttrFeatureClassOnPoint.Name = "lblCreateAttrFeatureClassOnPoint";
      this.lblCreateAttrFeatureClassOnPoint.TabStop = true;
      this.lblCreateAttrFeatureClassOnPoint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCreateAttrFeatureClass_LinkClicked);
      // 
      // lblPointAttributeFeatureClass
      // 
      resources.ApplyResources(this.lblPointAttributeFeatureClass, "lblPointAttributeFeatureClass");
      this.lblPointAttributeFeatureClass.Name = "lblPointAttributeFeatureClass";
      // 
      // clbPointAttributeFC
      // 
      resources.ApplyResources(this.clbPointAttributeFC, "clbPointAttributeFC");
      this.clbPointAttributeFC.CheckOnClick = true;
      this.errUtility.SetIconAlignment(this.clbPointAttributeFC, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("clbPointAttributeFC.IconAlignment"))));
      this.clbPointAttributeFC.Name = "clbPointAttributeFC";
      this.clbPointAttributeFC.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbAttributeFC_ItemCheck);
      // 
      // tbpLineString
      // 
      this.tbpLineString.Controls.Add(this.lblCreateAttrFeatureClassOnLine);
      this.tbpLineString.Controls.Add(this.lblLineAttributeFeatureClass);
      this.tbpLineString.Controls.Add(this.clbLineAttributeFC);
      this.tbpLineString.Controls.Add(this.lblLineFeatureClass);
      this.tbpLineString.Controls.Add(this.cbxLineFeatureClass);
      this.tbpLineString.Controls.Add(this.lblCreateLineFeatureClass);
      resources.ApplyResources(this.tbpLineString, "tbpLineString");
      this.tbpLineString.Name = "tbpLineString";
      // 
      // lblCreateAttrFeatureClassOnLine
      // 
      resources.ApplyResources(this.lblCreateAttrFeatureClassOnLine, "lblCreateAttrFeatureClassOnLine");
      this.lblCreateAttrFeatureClassOnLine.Name = "lblCreateAttrFeatureClassOnLine";
      this.lblCreateAttrFeatureClassOnLine.TabStop = true;
      this.lblCreateAttrFeatureClassOnLine.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCreateAttrFeatureClass_LinkClicked);
      // 
      // lblLineAttributeFeatureClass
      // 
      resources.ApplyResources(this.lblLineAttributeFeatureClass, "lblLineAttributeFeatureClass");
      this.lblLineAttributeFeatureClass.Name = "lblLineAttributeFeatureClass";
      // 
      // clbLineAttributeFC
      // 
      resources.ApplyResources(this.clbLineAttributeFC, "clbLineAttributeFC");
      this.clbLineAttributeFC.CheckOnClick = true;
      this.errUtility.SetIconAlignment(this.clbLineAttributeFC, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("clbLineAttributeFC.IconAlignment"))));
      this.clbLineAttributeFC.Name = "clbLineAttributeFC";
      this.clbLineAttributeFC.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbAttributeFC_ItemCheck);
      // 
      // gbxNetTopology
      // 
      resources.ApplyResources(this.gbxNetTopology, "gbxNetTopology");
      this.gbxNetTopology.Controls.Add(this.cbxNetTopologies);
      this.gbxNetTopology.Controls.Add(this.lblCreateNetTopology);
      this.gbxNetTopology.Controls.Add(this.lblTopology);
      this.gbxNetTopology.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbxNetTopology.Name = "gbxNetTopology";
      this.gbxNetTopology.TabStop = false;
      // 
      // cbxNetTopologies
      // 
      resources.ApplyResources(this.cbxNetTopologies, "cbxNetTopologies");
      this.cbxNetTopologies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxNetTopologies.Name = "cbxNetTopologies";
      this.cbxNetTopologies.SelectedIndexChanged += new System.EventHandler(this.cbxNetTopologies_SelectedIndexChanged);
      // 
      // lblCreateNetTopology
      // 
      resources.ApplyResources(this.lblCreateNetTopology, "lblCreateNetTopology");
      this.lblCreateNetTopology.Name = "lblCreateNetTopology";
      this.lblCreateNetTopology.TabStop = true;
      this.lblCreateNetTopology.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCreateNetTopology_LinkClicked);
      // 
      // lblTopology
      // 
      resources.ApplyResources(this.lblTopology, "lblTopology");
      this.lblTopology.Name = "lblTopology";
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // errUtility
      // 
      this.errUtility.BlinkRate = 0;
      this.errUtility.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.errUtility.ContainerControl = this;
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.UseVisualStyleBackColor = true;
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // CreateUtilityForm
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(Forms.ControlHiPPIHelper.StandardDPIX, Forms.ControlHiPPIHelper.StandardDPIY);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.gbxNetTopology);
      this.Controls.Add(this.gbxFeatureClasses);
      this.Controls.Add(this.gbxGeneral);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CreateUtilityForm";
      this.ShowIcon = false;
      this.Load += new System.EventHandler(this.CreateUtilityForm_Load);
      this.gbxGeneral.ResumeLayout(false);
      this.gbxGeneral.PerformLayout();
      this.gbxFeatureClasses.ResumeLayout(false);
      this.tbcGeometryFCs.ResumeLayout(false);
      this.tbpPoint.ResumeLayout(false);
      this.tbpLineString.ResumeLayout(false);
      this.gbxNetTopology.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.errUtility)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private GroupBox gbxGeneral;
    private Label lblName;
    private TextBox tbxUtilityName;
    private ComboBox cbxPointFeatureClass;
    private Label lblPointFeatureClass;
    private LinkLabel lblCreatePointFeatureClass;
    private LinkLabel lblCreateLineFeatureClass;
    private Label lblLineFeatureClass;
    private ComboBox cbxLineFeatureClass;
    private GroupBox gbxFeatureClasses;    
    private Button btnCancel;
    private Button btnOK;
    private Button btnHelp;
    /// <summary>
    /// The two checked lists always hold the same items in the same order; CheckAttributeFCs and
    /// ReplaceFeatureClasses depend on it.
    /// </summary>
    private CheckedListBox clbPointAttributeFC;
    private TabControl tbcGeometryFCs;
    private TabPage tbpPoint;
    private TabPage tbpLineString;
    private Label lblPointAttributeFeatureClass;
    private Label lblLineAttributeFeatureClass;
    private CheckedListBox clbLineAttributeFC;
    /// <summary>
    /// Shows the validator's errors through its data source and the manual errors added by
    /// AddError, which _errors counts.
    /// </summary>
    private ErrorProvider errUtility;
    private Label lblTopology;
    private ComboBox cbxNetTopologies;
    private LinkLabel lblCreateNetTopology;
    private GroupBox gbxNetTopology;
    private LinkLabel lblCreateAttrFeatureClassOnPoint;
    private LinkLabel lblCreateAttrFeatureClassOnLine;
    private IContainer components;

    #region Properties

    /// <summary>
    /// This property is only true if the CreateUtilityForm is created with the constructor
    /// CreateUtilityForm(TBConnection connection, Utility utility)
    /// </summary>
    public bool ExistingUtilityModel
    {
      // True whenever a utility ID has been set; the schema constructor leaves it null, so that
      // mode counts as a new utility.
      get
      {
        return utilityValidatorWrapper.WrappedObject.UtilityId != null;
      }
    }
    #endregion
  }
}
