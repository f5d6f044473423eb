using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.Gis.UI.CoordinateSystem;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.CoordSys;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// This is the control that allows the user to see which Spatial Contexts are available for the
    /// selected Feature Source, what Coordinate Systems are assigned to each Spatial Context, and
    /// to override the Coordinate System assignment.
    /// </summary>
    [ToolboxItem(true)]
    public class SpatialContextCoordSysControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The amount of space to place between the right edge of the ListView and the Error Icon
        /// </summary>
        public const int ERRORPROVIDER_SPACING = 24;

        private string helpContextID;
        private CustomEditorBase customEditorBase;
        private FeatureSource featureSource;
        private FeatureSourceEditor featureSourceEditor;
        private CoordinateSystemSelector coordinateSystemSelectorDialog;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ListView listViewSpatialContexts;
        private System.Windows.Forms.ColumnHeader columnHeaderSpatialContextName;
        private System.Windows.Forms.ColumnHeader columnHeaderCoordinateSystem;
        private System.Windows.Forms.ColumnHeader columnHeaderOverride;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Label labelControlDisabled;

        /// <summary>
        /// class constructor
        /// </summary>
        public SpatialContextCoordSysControl()
        {
            InitializeComponent();
            // Owned here rather than by the designer container, so Dispose frees it separately.
            coordinateSystemSelectorDialog = new CoordinateSystemSelector();
            // The table starts disabled and stays so until a Refresh finds at least one spatial
            // context.
            DisableCoordSysControl();
        }

        /// <summary>
        /// Sets the context in which this control is used.
        /// </summary>
        /// <param name="ceb"></param>
        /// <param name="helpContextID"></param>
        public void SetContext(CustomEditorBase ceb, string helpContextID)
        {
            this.customEditorBase = ceb;
            this.featureSource = ceb.FeatureSource;
            this.featureSourceEditor = ceb.FeatureSourceEditor;
            // SetContext must run before any toolbar click or model event, because every handler
            // reads these fields.
            this.featureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            this.helpContextID = helpContextID;
        }

        /// <summary>
        /// Listens for FeatureSource events and handles the refresh of the Coordinate System table
        /// when necessary.
        /// </summary>
        /// <param name="arg"></param>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // The flag is set while Refresh rewrites the supplemental contexts, so those writes
            // don't reach the table.
            if (customEditorBase.IgnoreModelEvents == false)
            {
                // For the two spatial-context change types, arg.Data must be a SpatialContext;
                // it is read without a null check.
                SpatialContext sc = arg.Data as SpatialContext;
                switch (arg.ChangeType)
                {
                case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated:
                    UpdateCooordSysTable(sc.Name, sc.CoordinateSystem);
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextRemoved:
                    // A removed context has no override left, so its override column is blanked.
                    UpdateCooordSysTable(sc.Name, "");
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ClassRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.PropertyRemoved:
                    // A schema change may alter which contexts exist, so the table is cleared and
                    // the user must refresh it.
                    DisableCoordSysControl();
                    break;
                default:
                    break;
                }
            }
        }

        /// <summary>
        /// Updates the row in the table that has the matching Spatial Context.
        /// </summary>
        /// <param name="spatialContext"></param>
        /// <param name="coordSys"></param>
        protected void UpdateCooordSysTable(string spatialContext, string coordSys)
        {
            // Rows match by displayed name; only the first row with that name is updated.
            foreach (ListViewItem lvi in listViewSpatialContexts.Items)
            {
                if (lvi.Text == spatialContext)
                {
                    // Column 2 is the override column; an empty system stays empty rather than
                    // "Unknown", so UpdateStatus sees no override.
                    lvi.SubItems[2].Text = GetCoordinateSystemDisplayName(coordSys, false);
                    break;
                }
            }
            UpdateStatus();
        }

        /// <summary>
        /// Takes an ESRI WKT and returns a "Name(Description)" value for the Coordinate System. 
        /// If the ESRI WKT is invalid, then it simply returns the ESRI WKT. 
        /// If the ESRI WKT is an empty string, then it returns empty string or "Unknown", 
        /// depending on the returnUnknown flag which is passed in.
        /// </summary>
        /// <param name="coordinateSystem"></param>
        /// <returns></returns>
        private string GetCoordinateSystemDisplayName(string coordinateSystem, bool returnUnknown)
        {
            string strReturn = string.Empty;
            // A null system is handled like an empty one.
            string coordSys = (coordinateSystem == null)? string.Empty : coordinateSystem;

            if (coordSys != string.Empty)
            {
                try 
                {
                    MapCoordinateSystem mcs = new MapCoordinateSystem(coordSys);
                    if (mcs != null)
                    {
                        // For example, a code "LL84" with description "WGS84" shows as "LL84
                        // (WGS84)".
                        strReturn = mcs.Code + " (" + mcs.Description + ")";
                    }
                }
                catch (Exception) 
                {
                    // Text that can't be parsed as a system is shown raw instead of failing the
                    // refresh.
                    strReturn = coordSys;
                }
            }
            else if (returnUnknown)
            {
                // UpdateErrorStatus compares cells against this same localized text, so both must
                // use the same key.
                strReturn = LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown");
            }

            return strReturn;
        }

        /// <summary>
        /// Searches the Feature Source for all available Spatial Contexts and adds them to the
        /// Coordinate System table.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            // The previous value is restored at the end, so a caller that already suppresses model
            // events keeps suppressing them.
            bool bIgnore = customEditorBase.IgnoreModelEvents;
            customEditorBase.IgnoreModelEvents = true;

            FeatureSourceInfo fsi = featureSourceEditor.GetSessionFeatureSourceInfo();
            if (fsi == null)
            {
                fsi = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
            }
            if (fsi != null)
            {
                // Disable helper overrides while scanning for spatial contexts,
                // and then enable as needed afterwards
                List<SpatialContext> helperScList = featureSource.GetSupplementalSpatialContextInfos();
                // Overrides are saved before removal because the loops below need them both to
                // fill column 2 and to restore them.
                bool bChangedFS = helperScList.Count > 0;
                if (bChangedFS)
                {
                    featureSource.RemoveAllSupplementalSpatialContextInfos();
                    Stream stream = featureSource.WriteXml();
                    // The stripped document is saved before GetSpatialContexts runs, so column 1
                    // shows the provider's own systems.
                    fsi.Save(stream);
                }

                try
                {
                    MemoryStream ms = new MemoryStream();
                    fsi.GetSpatialContexts(ms);

                    XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
                    XmlTextReader reader = new XmlTextReader(ms);
                    // With no resolver, external entities and DTDs named in the returned XML are
                    // not fetched.
                    reader.XmlResolver = null;
                    FdoSpatialContextList list = (FdoSpatialContextList)ser.Deserialize(reader);

                    // When the provider returns no contexts, the existing rows are left as they
                    // were.
                    if (list.SpatialContext != null)
                    {
                        listViewSpatialContexts.Items.Clear();
                        // For each FDO Spatial Context, add a row to the table
                        foreach (FdoSpatialContextListSpatialContext context in list.SpatialContext)
                        {
                            // First see if helper overrides has a spatial context for this name
                            string strCoordSys = "";
                            if (bChangedFS)
                            {
                                foreach (SpatialContext sc in helperScList)
                                {
                                    if (sc.Name == context.Name)
                                    {
                                        strCoordSys = sc.CoordinateSystem;
                                        break;
                                    }
                                }
                            }
                            // If no helper spatial context then show yellow error symbol on row if no FDO spatial context
                            if (context.CoordinateSystemWkt == String.Empty && strCoordSys == String.Empty)
                            {
                                // A single row lacking both a provider system and an override is
                                // enough to flag the whole list.
                                errorProvider1.SetError(listViewSpatialContexts, LocalizedStrings.GetString("SpatialContextCoordSysControl.CoordinateSystemsRequired"));
                            }

                            // Show "Unknown", if FDO Spatial Context is missing
                            ListViewItem lvi = new ListViewItem(
                                   new string[] {
                                        context.Name,
                                        GetCoordinateSystemDisplayName(context.CoordinateSystemWkt, true),
                                        GetCoordinateSystemDisplayName(strCoordSys, false)
                                   }
                                   , 0);

                            listViewSpatialContexts.Items.Add(lvi);
                        }
                    }

                    // Restore the helper overrides that were disabled while scanning
                    if (bChangedFS)
                    {
                        // Restore only the previous helper spatial contexts which overlap the new one based on name
                        foreach (SpatialContext sc in helperScList)
                        {
                            // When the provider reports no contexts, every override is kept.
                            if (list.SpatialContext == null)
                            {
                                featureSource.AddSupplementalSpatialContextInfo(sc);
                                continue;
                            }
                            // Overrides for contexts the provider no longer reports are not added
                            // back, so this save drops them.
                            foreach (FdoSpatialContextListSpatialContext context in list.SpatialContext)
                            {
                                if (sc.Name == context.Name)
                                {
                                    featureSource.AddSupplementalSpatialContextInfo(sc);
                                    break;
                                }
                            }
                        }
                        Stream stream = featureSource.WriteXml();
                        fsi.Save(stream);
                    }

                    // With no rows, the table stays disabled.
                    if (listViewSpatialContexts.Items.Count > 0)
                    {
                        EnableCoordSysControl();
                    }

                    UpdateStatus();
                }
                catch (Exception ex)
                {
                    // if anything goes wrong, put back the saved overrides and bail out
                    if (bChangedFS)
                    {
                        featureSource.RemoveAllSupplementalSpatialContextInfos();
                        foreach (SpatialContext sc in helperScList)
                        {
                            featureSource.AddSupplementalSpatialContextInfo(sc);
                        }
                        fsi.Save(featureSource.WriteXml());
                    }
                    MessageBox.Show(this, ex.Message);
                    listViewSpatialContexts.Items.Clear();
                    // Any failure in the scan or parse leaves an empty, disabled table.
                    DisableCoordSysControl();
                }
            }

            customEditorBase.IgnoreModelEvents = bIgnore;
        }

        /// <summary>
        /// Enable the controls for the Coordinate System table.
        /// </summary>
        private void EnableCoordSysControl()
        {
            listViewSpatialContexts.Enabled = true;
            labelControlDisabled.Visible = false;
        }

        /// <summary>
        /// Disable the controls for the Coordinate System table.
        /// </summary>
        private void DisableCoordSysControl()
        {
            listViewSpatialContexts.Items.Clear();
            listViewSpatialContexts.Enabled = false;
            toolStripButtonEdit.Enabled = false;
            toolStripButtonRemove.Enabled = false;

            labelControlDisabled.Visible = true;
        }

        /// <summary>
        /// Allows the user to override the Coordinate System assignment for each Spatial Context.
        /// If the Spatial Context has no assigned Coordinate at all, then it looks up the
        /// FDO WKT in order to set a default for the user to edit.
        /// Otherwise, it takes the Override and puts it into the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            // Find the currently selected Spatial Context in the UI
            if (listViewSpatialContexts.SelectedItems.Count == 0)
            {
                // Edit is enabled only when the list has rows and at most one is selected, so with
                // no selection the first row is edited.
                listViewSpatialContexts.Items[0].Selected = true;
            }
            string strSpatialContext = listViewSpatialContexts.SelectedItems[0].Text;
            
            // Try to look up the current Override CoordinateSystem value from the
            // supplemental spatial contexts if any
            List<SpatialContext> list = featureSource.GetSupplementalSpatialContextInfos();
            // The existing override takes precedence over the provider's system when seeding the
            // dialog.
            string strCoordSys = "";
            foreach (SpatialContext sc in list)
            {
                if (sc.Name == strSpatialContext)
                {
                    strCoordSys = sc.CoordinateSystem;
                    break;
                }
            }
            
            // If the Override value is empty, then look up the FDO CoordinateSystem, and
            // try to set that into the Coordinate System Selector dialog.
            if (strCoordSys == String.Empty)
            {
                FeatureSourceInfo fsi = featureSourceEditor.GetSessionFeatureSourceInfo();
                if (fsi == null)
                {
                    fsi = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
                }
                if (fsi != null)
                {
                    try 
                    {
                        MemoryStream ms = new MemoryStream();
                        fsi.GetSpatialContexts(ms);
                        XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
                        XmlTextReader reader = new XmlTextReader(ms);
                        reader.XmlResolver = null;
                        FdoSpatialContextList fdoList = (FdoSpatialContextList)ser.Deserialize(reader);
                        if (fdoList.SpatialContext != null)
                        {
                            foreach (FdoSpatialContextListSpatialContext context in fdoList.SpatialContext)
                            {
                                if (context.Name == strSpatialContext)
                                {
                                    strCoordSys = context.CoordinateSystemWkt;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception) {}
                }
            }
            // With neither an override nor a provider system, the dialog opens on a non-earth
            // local system measured in meters.
            coordinateSystemSelectorDialog.CoordinateSystem = (strCoordSys == string.Empty) ? 
                "LOCAL_CS[\"Non-Earth (Meter)\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\", 1],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]" : 
                strCoordSys;
            
            if (coordinateSystemSelectorDialog.ShowDialog() == DialogResult.OK)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                // The old value is whatever seeded the dialog, which may be the provider's system
                // rather than a previous override.
                commandHandler.AddCommand(new ChangeSupplementalSpatialContextCommand(featureSource, strSpatialContext, coordinateSystemSelectorDialog.CoordinateSystem, strCoordSys, LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemChange")));
                // Only selected rows are checked, so this reflects the row just edited.
                UpdateErrorStatus();
            }
        }

        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            // All removals share one composite command, so a single Undo restores every selected
            // override.
            CompositeCommand compositeCommand = new CompositeCommand(LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemRemove"));
            // Go through each selected row and delete the entry, if it's an override entry
            List<SpatialContext> scList = featureSource.GetSupplementalSpatialContextInfos();
            foreach (ListViewItem lvi in listViewSpatialContexts.SelectedItems)
            {
                foreach (SpatialContext sc in scList)
                {
                    // Entries with an empty system are not real overrides and are skipped.
                    if (sc.Name == lvi.Text && sc.CoordinateSystem != string.Empty)
                    {
                        compositeCommand.AddCommand(new RemoveSupplementalSpatialContextCommand(featureSource, sc, LocalizedStrings.GetString("SpatialContextCoordSysControl.SpatialContextCoordinateSystemRemove")));
                        break;
                    }
                }
            }
            // An empty composite is not added, so a selection without overrides adds no undo step.
            if (!compositeCommand.Empty) commandHandler.AddCommand(compositeCommand);

            UpdateErrorStatus();
        }

        /// <summary>
        /// Called when the user clicks on a different row in the table. This enables/disables
        /// the Remove button as appropriate.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listViewSpatialContexts_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        // Updates the disabled/enabled status of the toolbar buttons
        private void UpdateStatus()
        {
            // Zero selected rows is allowed; Edit then falls back to the first row.
            toolStripButtonEdit.Enabled = (listViewSpatialContexts.Items.Count > 0 && listViewSpatialContexts.SelectedItems.Count <= 1);

            // See if any have a Coordinate System Override, and if so then enable the Remove button
            toolStripButtonRemove.Enabled = false;
            if (listViewSpatialContexts.SelectedItems.Count > 0)
            {
                foreach (ListViewItem lvi in listViewSpatialContexts.SelectedItems)
                {
                    // See that there is a Coordinate System override value in the Coordinate System column
                    if (lvi.SubItems[2].Text != string.Empty && !toolStripButtonRemove.Enabled)
                    {
                        toolStripButtonRemove.Enabled = true;
                        break;
                    }
                }
            }
        }

        // Updates the error status of the listView control
        private void UpdateErrorStatus()
        {
            // Clear the error
            errorProvider1.SetError(listViewSpatialContexts, null);
            // The error is cleared and then re-raised only if a selected row has neither a
            // provider system nor an override.
            foreach (ListViewItem lvi in listViewSpatialContexts.SelectedItems)
            {
                if (lvi.SubItems[1].Text == LocalizedStrings.GetString("SpatialContextCoordSysControl.Unknown") 
                    && lvi.SubItems[2].Text == string.Empty)
                {
                    errorProvider1.SetError(listViewSpatialContexts, LocalizedStrings.GetString("SpatialContextCoordSysControl.CoordinateSystemsRequired"));
                    break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The selector dialog is not in the components container, so it is disposed here by
            // hand, on an explicit Dispose only.
            if (disposing && coordinateSystemSelectorDialog != null)
            {
                coordinateSystemSelectorDialog.Dispose();
                coordinateSystemSelectorDialog = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpatialContextCoordSysControl));
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.listViewSpatialContexts = new System.Windows.Forms.ListView();
            this.columnHeaderSpatialContextName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCoordinateSystem = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderOverride = new System.Windows.Forms.ColumnHeader();
            this.labelControlDisabled = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.errorProvider1.SetIconAlignment(this.toolStrip1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("toolStrip1.IconAlignment"))));
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefresh,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripButtonRemove});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonRefresh
            // 
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonEdit
            // 
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);
            // 
            // toolStripButtonRemove
            // 
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // listViewSpatialContexts
            // 
            resources.ApplyResources(this.listViewSpatialContexts, "listViewSpatialContexts");
            this.listViewSpatialContexts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSpatialContextName,
            this.columnHeaderCoordinateSystem,
            this.columnHeaderOverride});
            this.listViewSpatialContexts.FullRowSelect = true;
            this.listViewSpatialContexts.GridLines = true;
            this.listViewSpatialContexts.HideSelection = false;
            this.errorProvider1.SetIconAlignment(this.listViewSpatialContexts, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("listViewSpatialContexts.IconAlignment"))));
            this.listViewSpatialContexts.Name = "listViewSpatialContexts";
            this.listViewSpatialContexts.UseCompatibleStateImageBehavior = false;
            this.listViewSpatialContexts.View = System.Windows.Forms.View.Details;
            this.listViewSpatialContexts.SelectedIndexChanged += new System.EventHandler(this.listViewSpatialContexts_SelectedIndexChanged);
            // 
            // columnHeaderSpatialContextName
            // 
            resources.ApplyResources(this.columnHeaderSpatialContextName, "columnHeaderSpatialContextName");
            // 
            // columnHeaderCoordinateSystem
            // 
            resources.ApplyResources(this.columnHeaderCoordinateSystem, "columnHeaderCoordinateSystem");
            // 
            // columnHeaderOverride
            // 
            resources.ApplyResources(this.columnHeaderOverride, "columnHeaderOverride");
            // 
            // labelControlDisabled
            // 
            resources.ApplyResources(this.labelControlDisabled, "labelControlDisabled");
            this.labelControlDisabled.Name = "labelControlDisabled";
            // 
            // SpatialContextCoordSysControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlDisabled);
            this.Controls.Add(this.listViewSpatialContexts);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SpatialContextCoordSysControl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region ChangeCommands
        /// <summary>
        /// Execute updates the first supplemental context with a matching name, or adds one when
        /// none exists. Undo only writes OldValue back and never removes an entry that Execute
        /// added.
        /// </summary>
        private class ChangeSupplementalSpatialContextCommand : DataCommand
        {
            private string spatialContext;
            private FeatureSource featureSource;

            /// <summary>
            /// Changes the coordinate system of a supplemental spatial context in the feature source.
            /// </summary>
            /// <param name="featureSource"></param>
            /// <param name="spatialContext"></param>
            /// <param name="newValue"></param>
            /// <param name="oldValue"></param>
            /// <param name="description"></param>
            public ChangeSupplementalSpatialContextCommand(FeatureSource featureSource, string spatialContext, string newValue, string oldValue, string description)
                : base(newValue, oldValue, description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }

            public override void Execute()
            {
                base.Execute();

                // Try to find the supplemental spatial context in the feature source and update
                // its coordinate system value
                bool bFound = false;
                List<SpatialContext> list = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in list)
                {
                    if (sc.Name == spatialContext)
                    {
                        sc.CoordinateSystem = NewValue as string;
                        bFound = true;
                        break;
                    }
                }

                // If a spatial context record was not found in the custom spatial contexts,
                // then add one
                if (!bFound)
                {
                    SpatialContext sc = new SpatialContext();
                    sc.Name = spatialContext;
                    sc.CoordinateSystem = NewValue as string;
                    featureSource.AddSupplementalSpatialContextInfo(sc);
                }
            }

            public override void Undo()
            {
                base.Undo();

                // Find the supplemental spatial context in the feature source and set its
                // coordinate system value back to the old one
                List<SpatialContext> list = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in list)
                {
                    if (sc.Name == spatialContext)
                    {
                        sc.CoordinateSystem = OldValue as string;
                        break;
                    }
                }
            }
        }
        #endregion

        #region RemoveCommands
        /// <summary>
        /// Undo re-adds the same SpatialContext object passed to the constructor, so the restored
        /// entry keeps its original coordinate system.
        /// </summary>
        private class RemoveSupplementalSpatialContextCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private SpatialContext spatialContext;
            private FeatureSource featureSource;

            /// <summary>
            /// Remove the designated supplemental spatial context from the feature source.
            /// </summary>
            /// <param name="featureSource"></param>
            /// <param name="spatialContext"></param>
            /// <param name="description"></param>
            public RemoveSupplementalSpatialContextCommand(FeatureSource featureSource, SpatialContext spatialContext, string description)
                : base(description)
            {
                this.spatialContext = spatialContext;
                this.featureSource = featureSource;
            }

            public override void Execute()
            {
                base.Execute();
                List<SpatialContext> list = featureSource.GetSupplementalSpatialContextInfos();
                foreach (SpatialContext sc in list)
                {
                    // Matching is by name, so the removed entry need not be the captured object
                    // itself.
                    if (sc.Name == spatialContext.Name)
                    {
                        featureSource.RemoveSupplementalSpatialContextInfo(sc);
                        break;
                    }
                }
            }

            public override void Undo()
            {
                base.Undo();
                featureSource.AddSupplementalSpatialContextInfo(spatialContext);
            }
        }
        #endregion
    }
}
