/*
 * Shows and edits a spatial settings object: a 2D/3D radio pair, a grid of bound text boxes built
 * from the settings' property groups, and a coordinate system combo. LoadSpatialSettingsData
 * clones the connection's default settings and hands them to BuildSpatialSettingsControl, which
 * wraps them for validation and builds the grid; DisableControlsForEdit then locks everything
 * except, when allowed, the combo. Choosing a coordinate system updates the modified flag and info
 * label and raises SelectedCoordinateSystemChanged. UpdateSpatialSettings acts only when modified:
 * it asks the user to confirm and runs the change through a status form. The fields
 * spatialSettings, spatialSettingsWrapper, document and modified are shared by all these paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Autodesk.Map.IM.Collections;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms.UserControls.SpatialSettings
{
  using Control = System.Windows.Forms.Control;
  using ContainerControl = System.Windows.Forms.ContainerControl;
  using TextBox = System.Windows.Forms.TextBox;
  using Label = System.Windows.Forms.Label;

  /// <summary>
  /// User control for the ui representation of spatial settings
  /// </summary>
  public partial class SpatialSettingsControl : System.Windows.Forms.UserControl
  {
    #region Member
    /// <summary>
    /// Only rbn2D is subscribed to CheckedChanged, so DimensionCheckedChanged runs whenever either
    /// button toggles, since checking one unchecks the other in panel1.
    /// </summary>
    private System.Windows.Forms.RadioButton rbn2D;
    private System.Windows.Forms.RadioButton rbn3D;
    private SrsComboBox cbxSRID;
    /// <summary>
    /// The settings being edited; null until BuildSpatialSettingsControl runs, and most methods
    /// rely on it being set.
    /// </summary>
    private Autodesk.Map.IM.Data.DAL.Sys.ISpatialSettings spatialSettings;
    /// <summary>
    /// Validation wrapper around spatialSettings; it is the binding source for the text boxes and
    /// the data source for the error provider, so it must exist before BuildSpatialSettings runs.
    /// </summary>
    private Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper.DynamicValidationBaseNotifyWrapper spatialSettingsWrapper;
    /// <summary>
    /// Set only by LoadSpatialSettingsData; when null, a changed coordinate system does not show
    /// the info panel.
    /// </summary>
    Document document;
    /// <summary>
    /// True only while the combo's selection differs from the coordinate system stored in
    /// spatialSettings; UpdateSpatialSettings does nothing unless it is set.
    /// </summary>
    private bool modified;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="SpatialSettingsControl"/> class. 
    /// </summary>
    public SpatialSettingsControl()
    {
      this.InitializeComponent();
      
      // The warning picture box shows a DPI-scaled information icon, loaded once here and only
      // shown or hidden afterwards.
      this.pbxWarning.Image = (System.Drawing.Image)Images.GetDPIAwareImage(ImageNames.SmallInformation, true);
    }

    #endregion
    
    /// <summary>
    /// Builds the spatial settings control.
    /// </summary>
    /// <param name="spatialSettings">The spatial settings.</param>
    /// <exception cref="ArgumentNullException"><paramref name="spatialSettings"/> is <see langword="null" />.</exception>
    public void BuildSpatialSettingsControl([NotNull] ISpatialSettings spatialSettings)
    {
      // Guard before any state is touched, so a failed call leaves the previous settings in place.
      if (spatialSettings == null)
      {
        throw new ArgumentNullException("spatialSettings");
      }
      this.spatialSettings = spatialSettings;
      // A null coordinate system leaves the combo's default unchanged.
      if (this.spatialSettings.CoordinateSystem != null)
      {
        this.cbxSRID.DefaultCoordinateSystem = this.spatialSettings.CoordinateSystem;
      }
      // The wrapper is created before building the grid because the bindings and the error
      // provider take it as their source.
      this.spatialSettingsWrapper = DynamicValidationBaseNotifyWrapper.Create(this.spatialSettings);

      // Checking rbn3D unchecks rbn2D, which fires DimensionCheckedChanged and builds the grid for
      // dimension 3; returning here avoids building it a second time.
      if (this.spatialSettings.Dimension == 3 && !this.rbn3D.Checked)
      {
        this.rbn3D.Checked = true;
        return;
      }

      this.BuildSpatialSettings(this.spatialSettings, this.spatialSettings.Dimension);

    }

    /// <summary>
    /// Loads the spatial settings data.
    /// </summary>
    /// <param name="document">The document.</param>
    public void LoadSpatialSettingsData(Document document)
    {
      // Without a document the whole control is disabled and no settings are loaded.
      if (document == null)
      {
        this.Enabled = false;
        return;
      }

      this.document = document;
      var tbConnection = document.Connection;

      var documentSettings = tbConnection.DefaultDocumentSettings;
      // Cloned so edits in the control never change the connection's default document settings
      // directly.
      ISpatialSettings spatialSettings = (ISpatialSettings)documentSettings.SpatialSettings.Clone();
      
      this.BuildSpatialSettingsControl(spatialSettings);

      // Must come after the build, because it disables the text boxes that BuildSpatialSettings
      // placed in contentTable.
      this.DisableControlsForEdit(tbConnection);
    }

    /// <summary>
    /// Returns false if any existing feature class that is neither a plain table nor an attribute
    /// table maps to a synonym or view whose target table has a Topology attribute, where that
    /// target has another owner or is neither a feature class nor a domain of the connection. Plain
    /// tables add nothing to check, so a schema without synonyms or views yields true. The caller
    /// catches TableViewNotExistsException from this check.
    /// </summary>
    private bool CheckUpdateCoordinateSystemPossible(TBConnection tbConnection)
    {
      ISchemaInfo tbSchemaInfo = tbConnection.GetSchemaInfo();

      ITable table;
      foreach (FeatureClass featureClass in tbConnection.FeatureClasses)
      {
        if (featureClass.Exists() && !featureClass.IsTable && !featureClass.IsAttributeTable && tbSchemaInfo.TryGetTable(featureClass.Name, out table))
        {
          List<ITable> tablesToCheck = new List<ITable>();
          if (table.IsSynonym)
          {
            tablesToCheck.Add(table.SynonymTarget);
          }
          if (table.IsView)
          {
            tablesToCheck.AddRange(table.ViewTargets);
          }
          foreach (ITable tableToCheck in tablesToCheck)
          {
            // Ordinal comparison, so owner names differing only in case count as different owners.
            if (!String.Equals(tableToCheck.Owner, table.Owner, StringComparison.Ordinal) ||
                (
                 !tbConnection.FeatureClasses.Contains(tableToCheck.Name) &&
                 !tbConnection.Domains.Contains(tableToCheck.Name)
                )
              )
            {
              foreach (IAttribute attribute in tableToCheck.Attributes)
              {
                if (attribute.TopobaseDataType == DataType.Topology)
                {
                  return false;
                }
              }
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Does nothing unless a different coordinate system was chosen and the combo holds an
    /// SrsComboBoxItem; otherwise it builds a confirmation text, asks the user and runs the change
    /// as a job in a status form.
    /// </summary>
    public void UpdateSpatialSettings(Document document)
    {
      if (this.modified)
      {
        SrsComboBoxItem selection = this.cbxSRID.SelectedItem as SrsComboBoxItem;
        if (selection != null)
        {
          string sThatLengthUnitWillBeChanged;
          SrsComboBoxItem selectedSrid = (SrsComboBoxItem)this.cbxSRID.SelectedItem;
          // The "none" entry has no CoordinateSystem, so unitDef is null and the unit text says
          // the unit stays.
          UnitDefinition unitDef = selectedSrid.CoordinateSystem == null ? null : selectedSrid.CoordinateSystem.LengthUnit;
          MeasuringUnit documentUnit = document.Connection.GetUnit(MeasuringUnitType.Length);
          // Only a known unit that differs from the document's counts; for example a document in
          // meters and a selected system in feet yields the "will change" text with both captions.
          if (
            unitDef != null &&
            unitDef.Unit != MeasuringUnit.Unknown &&
            unitDef.Unit != documentUnit
            )
          {
            sThatLengthUnitWillBeChanged = string.Format(
              Resources.UpdateCoordinateSystemUnitWillChange, 
              UnitDefinitions.UnitDef(documentUnit).DefaultCaption,
              unitDef.DefaultCaption
              );
          }
          else
          {
            sThatLengthUnitWillBeChanged = Resources.UpdateCoordinateSystemUnitWillNotChange;
          }
          // Both names fall back to the "none" resource text when no coordinate system is set.
          string currentSrid =
            (document.Connection.DefaultCoordinateSystem != null) ?
              document.Connection.DefaultCoordinateSystem.Name :
              Resources.SpatialSettingsNone;
          string newSrid =
            (selectedSrid.CoordinateSystem != null) ?
              selectedSrid.CoordinateSystem.CoordinateSystem.Name :
              Resources.SpatialSettingsNone;

          string confirmationMessage = String.Format(
            Resources.UpdateCoordinateSystemConfirmation, 
            document.Name,
            currentSrid,
            newSrid,
            sThatLengthUnitWillBeChanged
            );

          //get all opened documents
          IDictionary<ICsDescription, ICollection<Autodesk.Map.IM.Data.Sys.Document>> openedDocuments = document.ApplicationObject.Workspace.GetDocumentCoordinateSystems();
          // For every other open document on a different connection, a mismatch where exactly one
          // of its coordinate system and the new selection is null wraps the message in the
          // problem text. The break leaves only the inner loop, so each collection of documents
          // can wrap it once more.
          foreach (ICollection<Autodesk.Map.IM.Data.Sys.Document> documents in openedDocuments.Values)
          {
            foreach (Autodesk.Map.IM.Data.Sys.Document doc in documents)
            {
              if (!ReferenceEquals(doc.TBConnection, document.Connection))
              {
                if(
                  (doc.TBConnection.DefaultCoordinateSystem == null) ^
                  (selectedSrid.CoordinateSystem == null)
                )
                {
                  confirmationMessage = 
                    string.Format(
                      Resources.UpdateCoordinateSystemSridProblem,
                      confirmationMessage
                    );
                  break;
                }     
              }
            }
          }
                         

          if (MessageBox.Show(confirmationMessage, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
          {
            // The job delegate receives the four values passed to SetParameters below, in that
            // order, as its parameters array.
            var job = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(ChangeCoordinateSystemBackground);

            var statusForm = StatusForm<object>.CreateContinuousForm(job);

            
            List<FeatureClass> failedFeatureClasses = new List<FeatureClass>();
            
            // With "none" selected the current document unit is passed, so the length unit is
            // kept; otherwise the selected system's length unit is used.
            if (selectedSrid.CoordinateSystem == null)
            {
              statusForm.SetParameters(document.Connection, null, documentUnit, failedFeatureClasses);
            }
            else
            {
              statusForm.SetParameters(document.Connection, selectedSrid.CoordinateSystem.CoordinateSystem, selectedSrid.CoordinateSystem.LengthUnit.Unit, failedFeatureClasses);
            }
            try
            {
              // Runs the job while the dialog is shown; failures the connection cannot handle are
              // rethrown after the finally block reports failed feature classes.
              statusForm.ShowDialog();
            }
            catch (IndustryModelException ime)
            {
              var response = ime.CanHandleException(this.document.Connection);

              // Only an AbortAction response is turned into an error message box; every other
              // response rethrows the exception.
              if (response.Response == Autodesk.Map.IM.Exception.Response.AbortAction)
              {
                MessageBox.Show(string.Format(Resources.UpdateCoordinateSystemFailed, response.GetMessageFor(Autodesk.Map.IM.Exception.Response.AbortAction)), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
              else
              {
                throw;
              }
            }
            finally
            {
              // The list is filled by the update itself, so it is reported even if the dialog
              // threw.
              if (failedFeatureClasses.Count > 0)
              {
                string sFailedFeatureClasses = string.Empty;
                StringBuilder builder = new StringBuilder();
                foreach (var outputDefinitionFailedFeatureClass in failedFeatureClasses)
                {
                  // Starts a new line when adding a caption would push the current line past 60
                  // characters. For example "Alpha, Beta, " (13) followed by a 50 character
                  // caption gives 63, so the trailing space is removed, leaving "Alpha, Beta," and
                  // a line break.
                  if (builder.Length > 0 && builder.Length + outputDefinitionFailedFeatureClass.Caption.Length > 60)
                  {
                    builder.Length--;
                    builder.Append(Environment.NewLine);
                    sFailedFeatureClasses += builder.ToString();
                    builder.Length = 0;
                  }
                  builder.Append(outputDefinitionFailedFeatureClass.Caption);
                  builder.Append(", ");
                }
                // Removes the final ", " after the last caption; the list is non-empty here, so at
                // least two characters exist.
                builder.Length -= 2;
                sFailedFeatureClasses += builder.ToString();
                MessageBox.Show(string.Format(Resources.UpdateCoordinateSystemFailedCreateIndex, sFailedFeatureClasses), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates spatial settings created with the data from the control
    /// </summary>
    /// <returns><see cref="Autodesk.Map.IM.Data.DAL.Sys.ISpatialSettings"/>.</returns>
    /// <exception cref="System.ArgumentException">LoadSpatial(ConnectionIdentifier connectionIdentifier) must be called first.</exception>
    [NotNull]
    public ISpatialSettings CreateSpatialSettings()
    {
      // The message names a method with another name; the check really requires
      // BuildSpatialSettingsControl or LoadSpatialSettingsData to have run.
      if (this.spatialSettings == null)
      {
        throw new ArgumentException("LoadSpatial(ConnectionIdentifier connectionIdentifier) must be called first");
      }

      // Returns a clone, so callers can change the result without affecting the control's own
      // settings.
      ISpatialSettings spatialSettings = (ISpatialSettings)this.spatialSettings.Clone();

      return spatialSettings;
    }


    /// <summary>
    /// Toggles both radio buttons together; it does not change which one is checked.
    /// </summary>
    public void SetDimensionRadio(bool enabled)
    {
      rbn2D.Enabled = enabled;
      rbn3D.Enabled = enabled;
    }

    /// <summary>
    /// Fills up SRID combo.
    /// </summary>
    /// <param name="selectedIdentifier">The selected identifier.</param>
    /// <param name="con">Connection.</param>
    public void FillUpSRIDCombo(ConnectionIdentifier selectedIdentifier, Connection con)
    {
      // Passes straight to the combo, which loads the coordinate system entries for the given
      // connection.
      this.cbxSRID.FillUpSRIDCombo(selectedIdentifier, con);
    }

    /// <summary>
    /// Validates the user input.
    /// </summary>
    /// <param name="errorMessage">Error message</param>
    /// <returns>True if user input is valid; otherwise false.</returns>
    public bool ValidateUserInput(out string errorMessage)
    {
      // Requires the wrapper, so BuildSpatialSettingsControl must have been called first.
      errorMessage = string.Empty;

      if (!this.spatialSettingsWrapper.IsValid)
      {
        // When the wrapper cannot notify the invalid properties itself, its Error text becomes the
        // message; either way the input is reported invalid.
        if (!this.spatialSettingsWrapper.NotifyInvalidProperties())
        {
          errorMessage = this.spatialSettingsWrapper.Error;
        }

        return false;
      }

      return true;
    }

    /// <summary>
    /// LengthUnit is null when no coordinate system is selected or its unit is Unknown.
    /// </summary>
    public class CoordinateSystemChangedEventArgs : EventArgs
    {
      public ICsDescription CoordinateSystem { get; internal set; }
      public MeasuringUnit? LengthUnit { get; internal set; }
    }

    public event EventHandler<CoordinateSystemChangedEventArgs> SelectedCoordinateSystemChanged;
    public event EventHandler<CoordinateSystemInformationLoadedEventArgs> CoordinateSystemInformationLoaded;
    
    #region Private Members
    /// <summary>
    /// The parameters array holds, in order, the connection, the coordinate system (null for none),
    /// the length unit and the list that collects failed feature classes.
    /// </summary>
    private void ChangeCoordinateSystemBackground(IStatusDisplay form, params object[] parameters)
    {
      string message;
      TBConnection connection = parameters[0] as TBConnection;
      ICsDescription coordinateSystem = parameters[1] as ICsDescription;
      MeasuringUnit unit = (MeasuringUnit)parameters[2];
      var failedFeatureClasses = (List<FeatureClass>)parameters[3];

      // A false result carries a message in the out parameter; the message box is shown through
      // Invoke so it runs on the control's UI thread.
      if (!connection.UpdateCoordinateSystem(coordinateSystem, unit, failedFeatureClasses, form, out message))
      {
        GenericDelegate method =
          delegate()
          {
            MessageBox.Show(this, message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          };
        Invoke(method);
      }
      
      return;
    }


    /// <summary>
    /// Subscribed before CoordinateSystemChanged, so it compares the selection with the coordinate
    /// system still stored in spatialSettings before that handler overwrites it. It resets the
    /// modified flag and hides the info panel each time, then sets them again only if a difference
    /// or a geographic system is found.
    /// </summary>
    private void HandleCoordinateSystemChanged(object sender, CoordinateSystemSelectedEventArgs e)
    {
      modified = false;
      tltSpatialInfo.Visible = false;

      SrsComboBoxItem selection = this.cbxSRID.SelectedItem as SrsComboBoxItem;

      if (selection == null)
      {
        return;
      }

      ICsDescription oldCs = (spatialSettings == null || spatialSettings.CoordinateSystem == null) ? null : spatialSettings.CoordinateSystem;
      ICsDescription newCs = (selection.CoordinateSystem == null) ? null : selection.CoordinateSystem.CoordinateSystem;

      bool oldIsDc = (oldCs == null);
      bool newIsDc = (newCs == null);

      // A change is either exactly one side being "none" or two non-null systems that are not
      // equal; for example old none and new system X gives true through the XOR.
      bool hasChanged = 
        (oldIsDc ^ newIsDc) || 
        (!oldIsDc && !oldCs.Equals(newCs));

      if (hasChanged)
      {
        var oldName = oldIsDc ? Resources.SpatialSettingsNone : oldCs.Name;
        var newName = newIsDc ? Resources.SpatialSettingsNone : newCs.Name;
        
        // The change message appears only when editing a document, but modified is set either way.
        tltSpatialInfo.Visible = (document != null);
        modified = true;
        pbxWarning.Visible = false;
        lblSpatialInfo.Text = string.Format(Resources.UpdateDocumentCoordinateSystem, oldName, newName);
      }

      // A non-Cartesian system overrides the text set above and shows the warning icon even
      // without a document.
      if (newCs != null && !selection.CoordinateSystem.IsCarthesian)
      {
        tltSpatialInfo.Visible = true;
        pbxWarning.Visible = true;
        lblSpatialInfo.Text = Resources.SelectedGeographicCoordinateSystem;
      }

      // Copied to a local so a handler removed in between cannot cause a null call.
      var changed = this.SelectedCoordinateSystemChanged;
      if (changed != null)
      {
        ICsDescription csd = null;
        MeasuringUnit? lengthUnit = null;
        if (selection.CoordinateSystem != null)
        {
          csd = selection.CoordinateSystem.CoordinateSystem;
          lengthUnit = selection.CoordinateSystem.LengthUnit.Unit;
          if (lengthUnit == MeasuringUnit.Unknown)
          {
            lengthUnit = null;
          }
        }
        
        changed.Invoke(this, new CoordinateSystemChangedEventArgs {CoordinateSystem = csd, LengthUnit = lengthUnit});
      }
    }

    /// <summary>
    /// Called after the grid is built: disables both radio buttons and every non-label control
    /// inside each row table of contentTable, then enables the combo only if the coordinate system
    /// may be updated.
    /// </summary>
    private void DisableControlsForEdit(TBConnection tbConnection)
    {
      this.rbn2D.Enabled = false;
      this.rbn3D.Enabled = false;
      

      foreach (Control control in this.contentTable.Controls)
      {
        foreach (Control subControl in control.Controls)
        {
          if (!(subControl is System.Windows.Forms.Label))
          {
            subControl.Enabled = false;
          }
        }
      }

      // Stays false if the check throws, so the combo ends disabled after the error is shown.
      bool enableCoordinateSystemCombo = false;

      try
      {
        enableCoordinateSystemCombo = CheckUpdateCoordinateSystemPossible(tbConnection);
      }
      catch (TableViewNotExistsException tvnee)
      {
        string sMessage = string.Format(Resources.TryDBMaintenanceFixError0,
          PlugInInfo.DBMaintenanceName, tvnee.Message);
        Application.Active.ShowErrorMessage(tvnee, Resources.ErrorDialogTitle, sMessage);
      }
      finally
      {
        // The info panel with its warning icon is shown exactly when the combo is disabled.
        this.cbxSRID.Enabled = enableCoordinateSystemCombo;
        pbxWarning.Visible = true;
        tltSpatialInfo.Visible = !enableCoordinateSystemCombo;
      }
    }

    /// <summary>
    /// Rebuilds contentTable from scratch, one row per property group, with a label and input for
    /// each property not disabled for the given dimension.
    /// </summary>
    private void BuildSpatialSettings(ISpatialSettings spatialSettings, int dimension)
    {
      this.contentTable.SuspendLayout();
      this.flowLayoutPanel.SuspendLayout();
      SuspendLayout();

      // Sizes are scaled for DPI; at 96 DPI a row is 24 + 25 = 49 pixels.
      int rowHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(24);
      int comboboxHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(25);
      int padding = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
      int finalRowHeight = rowHeight + comboboxHeight;
      System.Drawing.Size columnSize = new System.Drawing.Size(ControlHiPPIHelper.ReCalcValueUnderHiPPI(100), ControlHiPPIHelper.ReCalcValueUnderHiPPI(13));
      int iconSize = ControlHiPPIHelper.ReCalcIconSizeUnderHiPPI(16);

      //Clear existing TLPs
      this.contentTable.Controls.Clear();
      this.contentTable.RowCount = 0;
      this.contentTable.RowStyles.Clear();
      
      IDictionary<int, List<SpatialSettingProperty>> groupDefinition = spatialSettings.GetSpatialSettingProperties();
      // Each group becomes a two-row table: captions in row 0, inputs in row 1. A shown property
      // takes a percent column plus a fixed padding column; for a group of 2 shown properties the
      // columns are 50%, 16 px, 50%, 16 px, so ColumnCount ends at 4.
      foreach (var group in groupDefinition)
      {
        TableLayoutPanel tlp = new TableLayoutPanel();
        tlp.RowCount = 2;
        tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
        tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, comboboxHeight));
        tlp.Padding = new System.Windows.Forms.Padding(0);
        tlp.Margin = new System.Windows.Forms.Padding(0);
        tlp.ColumnCount = group.Value.Count;
        tlp.Dock = DockStyle.Fill;
        tlp.ColumnStyles.Clear();

        int colCount = 0;
        foreach (SpatialSettingProperty spatialSettingProperty in group.Value)
        {
          colCount++;
          tlp.ColumnCount = colCount;
          // The percent column is added even when the property is then skipped for this dimension.
          tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f/group.Value.Count));

          if (dimension != spatialSettingProperty.Attributes.DisabledDimension)
          {

            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.Location = new System.Drawing.Point(0, 0);
            label.Size = columnSize;
            label.Text = spatialSettingProperty.Attributes.Caption;
            label.Padding = new System.Windows.Forms.Padding(0);
            label.Margin = new System.Windows.Forms.Padding(0);
            label.Dock = DockStyle.Bottom;

            Control attributeControl = this.CreateAttributeControl(spatialSettingProperty);
            attributeControl.Location = new System.Drawing.Point(0, 0);
            attributeControl.Dock = DockStyle.Bottom;
            
            tlp.Controls.Add(label, colCount - 1, 0);
            tlp.Controls.Add(attributeControl, colCount - 1, 1);

            colCount++;
            tlp.ColumnCount = colCount;
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, padding));
          }
        }
        // Groups where every property is disabled for this dimension add no row.
        if (tlp.Controls.Count > 0)
        {
          this.contentTable.RowCount = this.contentTable.RowCount + 1;
          this.contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, finalRowHeight));
          this.contentTable.Controls.Add(tlp, 0, this.contentTable.RowCount - 1);
        }
      }

      ErrorProvider errorProvider = null;
      Control control = this.contentTable;
      // Walks up from contentTable to the first ContainerControl; this control is a UserControl,
      // so the loop stops here at the latest. A new error provider is created on every rebuild.
      do
      {
        if (control is ContainerControl)
        {
          errorProvider = new ErrorProvider((ContainerControl) control);
          errorProvider.Icon = Icons.ResizeIcon(errorProvider.Icon, new System.Drawing.Size(iconSize, iconSize));
        }
        control = control.Parent;
      } while (errorProvider == null);
 
      errorProvider.DataSource = this.spatialSettingsWrapper;
      // Height follows the row count, for example 3 groups give 3 × 49 = 147 pixels at 96 DPI.
      this.contentTable.Height = this.contentTable.RowCount * finalRowHeight;
      
      this.contentTable.ResumeLayout();
      this.flowLayoutPanel.ResumeLayout();
      ResumeLayout();
    }

    /// <summary>
    /// Forwards the combo's event with this control as sender and the same event arguments.
    /// </summary>
    private void HandleCoordinateSystemInformationLoaded(object sender, CoordinateSystemInformationLoadedEventArgs e)
    {
      if (this.CoordinateSystemInformationLoaded != null)
      {
        this.CoordinateSystemInformationLoaded.Invoke(this, e);
      }
    }

    /// <summary>
    /// Only the TextBox type gets a real input, bound with formatting to the wrapper property of
    /// the same name; any other type yields an empty plain Control.
    /// </summary>
    private Control CreateAttributeControl(SpatialSettingProperty spatialSettingProperty)
    {
      Control control = new Control();

      SpatialSettingProperty.UiType uiType = spatialSettingProperty.Attributes.GuiRepresentation;
      switch (uiType)
      {
        case SpatialSettingProperty.UiType.TextBox:
          TextBox textBox = new TextBox();
          textBox.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
          textBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.spatialSettingsWrapper, spatialSettingProperty.Name, true));
          control = textBox;
          break;
        default:
          break;
      }

      control.Padding = new System.Windows.Forms.Padding(0);
      control.Margin = new System.Windows.Forms.Padding(0);

      return control;
    }

    private void DimensionCheckedChanged(object sender, EventArgs e)
    {
      // BuildSpatialSettings takes the dimension as an argument, so the grid is rebuilt before the
      // settings' Dimension is updated; the combo is told the new dimension after both.
      int dimension = this.rbn2D.Checked ? 2 : 3;
      this.BuildSpatialSettings(this.spatialSettings, dimension);

      this.spatialSettings.Dimension = dimension;
      this.cbxSRID.NumberOfDimensions = dimension;
    }

    private void CoordinateSystemChanged(object sender, EventArgs e)
    {
      // Runs after HandleCoordinateSystemChanged for the same selection; an item without details
      // stores null as the coordinate system.
      CoordinateSystemDetails cs = this.cbxSRID.SelectedValue as CoordinateSystemDetails;

      this.spatialSettings.CoordinateSystem = (cs == null) ? null : cs.CoordinateSystem;
    }
    #endregion
  }
}
