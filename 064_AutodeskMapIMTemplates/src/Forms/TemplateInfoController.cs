/*
 * Drives a template management control in one of two modes: showing a saved Template from the
 * connection, or editing unsaved template data built from a set of root features
 * (holdsNewTemplateInfo). Setting SelectedTemplate, directly or through tree selection, drops any
 * unsaved data and rebuilds the feature grid, the access list and the relation and connectivity
 * text boxes while updatingTemplateInfo holds back events; TemplateLoaded is then raised.
 * LoadNewTemplateInfo switches to unsaved mode, and RemoveSelectedTemplateFeatures recomputes that
 * data through TemplateAdministration while keeping earlier reference row choices. UI edits mark
 * the controller dirty and raise TemplateModified. Properties that expose unsaved data throw
 * InvalidOperationException in saved mode.
 */
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Shows one of three states: nothing (no current template and no unsaved data, with the
    /// control disabled), a saved template, or unsaved data. Every UI update goes through
    /// UpdateToCurrentTemplate, which picks the branch from holdsNewTemplateInfo.
    /// </summary>
    public class TemplateInfoController
    {
        /// <summary>
        /// DisplayMember of the reference-row combo cells in both grid builders; it names the
        /// property of the bound items that the combo box shows as text.
        /// </summary>
        private const string RefRowNameFieldName = "Name";
        // The current template must be used iff not holdsNewTemplateInfo.
        private TemplateManagementControl managementControl;
        /// <summary>
        /// Assigned only through the TemplateTree property, which moves the tree event
        /// subscriptions from the old instance to the new one.
        /// </summary>
        private TemplateTreeController templateTree;
        private TBConnection tbConnection;
        private Template currentTemplate;

        // State data for an unsaved template
        private bool holdsNewTemplateInfo;
        /// <summary>
        /// The features the unsaved template is built from. RemoveSelectedTemplateFeatures removes
        /// from it, and it is null outside unsaved mode.
        /// </summary>
        private ICollection<Feature> rootFeatures;
        /// <summary>
        /// Class that is pre-checked in the access list on the first build of unsaved data
        /// (checkRootFeatureClass true).
        /// </summary>
        private FeatureClass rootFeatureClass;
        /// <summary>
        /// Collects every feature removed so far, so TemplateAdministration.GetFeaturesForTemplate
        /// skips them on each later reload.
        /// </summary>
        private List<Feature> featureToIgnore;
        /// <summary>
        /// Unsaved feature information keyed by Feature.FID. UpdateReferenceRowsFromUI uses the FID
        /// of each grid row's Feature tag to find its entry.
        /// </summary>
        private HashMap<long, TemplateFeatureInformation> templateFeatures;
        /// <summary>
        /// Recomputed from templateFeatures each time that map changes, so the relations tab never
        /// lists a removed feature.
        /// </summary>
        private ICollection<TemplateRelationInformation> templateRelations;
        
        /// <summary>
        /// True only inside the SelectedTemplate setter. While it is set, the three events are held
        /// back and UI changes do not mark the controller dirty.
        /// </summary>
        private bool updatingTemplateInfo;
        /// <summary>
        /// Cleared when a template is selected and set by any UI value change made outside a
        /// programmatic update.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Lazily filled cache of the connectivity classes of every logical topology. It is built
        /// once and reused for the life of the controller.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> logicalTopologyFeatureClasses;
        /// <summary>
        /// The two fonts below set the bold and regular runs in the relations and connectivity rich
        /// text boxes.
        /// </summary>
        private  Font boldTextBoxFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        private  Font regularTextBoxFont = new Font(SystemFonts.DefaultFont, FontStyle.Regular);

        #region Construction
        /// <summary>
        /// Both arguments are required. The connection is also handed to the control, and the
        /// controller subscribes to the control's value and grid selection events.
        /// </summary>
        internal TemplateInfoController(TBConnection tbConnection, TemplateManagementControl managementControl)
        {
            if (tbConnection == null)
            {
                throw new System.ArgumentNullException("tbConnection");
                
            }
            if(managementControl == null)
            {
                throw new System.ArgumentNullException("managementControl");
            }

            this.managementControl = managementControl;
            this.managementControl.Connection = tbConnection;

            this.tbConnection = tbConnection;

            //Listen to the ui State events
            this.managementControl.UiValueChanged += new EventHandler<PropertyChangedEventArgs>(HandleUiValueChanged);
            this.managementControl.TemplateFeaturesView.SelectionChanged += new EventHandler(HandleSelectedFeatureChanged);
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised at the end of the SelectedTemplate setter, after the update flag is cleared, so
        /// it always reaches subscribers. LoadNewTemplateInfo does not raise it.
        /// </summary>
        public event EventHandler<EventArgs> TemplateLoaded;
        
        /// <summary>
        /// Raised iff the current template has been modified.
        /// </summary>
        public event EventHandler<EventArgs> TemplateModified;

        /// <summary>
        /// Raised when the grid selection changes, and with an empty list when a remove request
        /// finds no selected features.
        /// </summary>
        public event EventHandler<TemplateFeaturesSelectedEventArgs> TemplateFeaturesSelected;

        #endregion

        #region Event Invokers
        /// <summary>
        /// All three invokers return early while updatingTemplateInfo is set. Only the
        /// SelectedTemplate setter sets that flag, so grid rebuilds from LoadNewTemplateInfo and
        /// RemoveSelectedTemplateFeatures run with it cleared and any events they cause pass
        /// through.
        /// </summary>
        private void OnTemplateLoaded(EventArgs eventArgs)
        {
            if (updatingTemplateInfo)
            {
                return;
            }
            if (TemplateLoaded != null)
            {
                TemplateLoaded(this, eventArgs);
            }
        }
        private void OnTemplateModified(EventArgs eventArgs)
        {
            if (updatingTemplateInfo)
            {
                return;
            }
            if (TemplateModified != null)
            {
                TemplateModified(this, eventArgs);
            }
        }
        private void OnTemplateFeaturesSelected(TemplateFeaturesSelectedEventArgs eventArgs)
        {
            if (updatingTemplateInfo)
            {
                return;
            }
            if (TemplateFeaturesSelected != null)
            {
                TemplateFeaturesSelected(this, eventArgs);
            }
        }

        #endregion

        #region Properties

        public TemplateManagementControl ManagementControl
        {
            get { return this.managementControl; }
        }
        /// <summary>
        /// The setter detaches from the previous tree before attaching to the new one. Assigning
        /// the same instance detaches and then reattaches, and assigning null just detaches.
        /// </summary>
        public TemplateTreeController TemplateTree
        {
            get { return templateTree; }
            set
            {
                if(templateTree != null)
                {
                    HookTemplateTreeEvents(templateTree, false);
                }

                templateTree = value;

                if(value != null)
                {
                    HookTemplateTreeEvents(value, true);
                }
            }
        }
        public TBConnection Connection 
        {
            get { return tbConnection; }   
        }
        
        /// <summary>
        /// Indicated whether the selected template has been modified.
        /// </summary>
        public bool Dirty
        {
            get { return isDirty; }
        }

        /// <summary>
        /// Reads check state directly from the access list items, whose tags are FeatureClass. It
        /// is empty when nothing is shown. UpdateAccessFeatureClassesFromTemp uses it to carry
        /// checks across a rebuild.
        /// </summary>
        public ICollection<FeatureClass> CheckedFeatureClasses
        {
            get
            {
                List<FeatureClass> checkedFeatureClasses = new List<FeatureClass>();

                if (!holdsNewTemplateInfo && currentTemplate == null)
                {
                    return checkedFeatureClasses;
                }

                    ListView listView = this.managementControl.AccessListView;
                    foreach (ListViewItem item in listView.Items)
                    {
                        if (item.Checked)
                        {
                            FeatureClass featureClass = item.Tag as FeatureClass;
                            if (featureClass != null)
                            {
                                checkedFeatureClasses.Add(featureClass);
                            }
                        }
                    }
                return checkedFeatureClasses;
            }
        }

        /// <summary>
        /// Null when nothing is shown. Otherwise it returns the text box contents, which the user
        /// can edit only in unsaved mode.
        /// </summary>
        public string TemplateName
        {
            get
            {
                if(!holdsNewTemplateInfo && currentTemplate == null)
                {
                    return null;
                }
                return this.managementControl.TemplateNameTextBox.Text;
            }
        }
        
        /// <summary>
        /// Values of the FID-keyed map, so each feature appears once.
        /// </summary>
        public ICollection<TemplateFeatureInformation> TemplateFeatures
        {
            get
            {
                if (!holdsNewTemplateInfo)
                {
                    throw new InvalidOperationException();
                }
                return templateFeatures.Values;
            }
        }

        public ICollection<TemplateRelationInformation> TemplateRelations
        {
            get 
            {
                if (!holdsNewTemplateInfo)
                {
                    throw new InvalidOperationException();
                }

                return templateRelations;
            }
        }

        /// <summary>
        /// Reads the grouping checkbox, which LoadNewTemplateInfo checks and which is editable only
        /// in unsaved mode.
        /// </summary>
        public bool TemplateFeatureTrackingEnabled
        {
            get 
            {
                if (!holdsNewTemplateInfo)
                {
                    throw new InvalidOperationException();
                }
                return ManagementControl.FeatureGroupingCheckBox.Checked;
            }
        }

        public Template SelectedTemplate
        {
            get { return currentTemplate; }
            // Unsaved data is dropped first so UpdateToCurrentTemplate takes the saved-template
            // branch. Null leaves the control empty and disabled. If the rebuild throws, the
            // finally block still clears the flag, but TemplateLoaded is not raised.
            set
            {
                try
                {
                    if (holdsNewTemplateInfo)
                    {
                        UnsetTempTemplateInfo();
                    }

                    updatingTemplateInfo = true;
                    currentTemplate = value;
                    isDirty = false;
                    UpdateToCurrentTemplate(true);
                }
                finally
                {
                    updatingTemplateInfo = false;
                }
                
                OnTemplateLoaded(new EventArgs());
            }
        }

        #endregion
        /// <summary>
        /// Switches to unsaved mode. All three arguments are required, and the feature information
        /// must carry a Feature, whose FID becomes its key.
        /// </summary>
        public void LoadNewTemplateInfo(FeatureClass accessFeatureClass, FeatureList rootFeatures, ICollection<TemplateFeatureInformation> templateFeatures)
        {
            if (accessFeatureClass == null)
            {
                throw new ArgumentNullException("accessFeatureClass");
            }
            if (rootFeatures == null)
            {
                throw new ArgumentNullException("rootFeatures");
            }
            if (templateFeatures == null)
            {
                throw new ArgumentNullException("templateFeatures");
            }
            
            // Set before any rebuild so UpdateToCurrentTemplate and the property guards see
            // unsaved mode.
            holdsNewTemplateInfo = true;
            
            this.rootFeatures = rootFeatures;
            this.rootFeatureClass = accessFeatureClass;

            this.featureToIgnore = new List<Feature>();
            this.templateFeatures = new HashMap<long, TemplateFeatureInformation>();
            this.templateRelations = new List<TemplateRelationInformation>();

            foreach(TemplateFeatureInformation tempFc in templateFeatures)
            {
                this.templateFeatures.Add(tempFc.Feature.FID, tempFc);
            }
            // Relations are derived from the values just stored, so they match the keyed map
            // exactly.
            this.templateRelations = TemplateAdministration.GetTemplateRelations(this.templateFeatures.Values);
            this.managementControl.FeatureGroupingCheckBox.Checked = true;


            // True makes accessFeatureClass the only checked class in the access list.
            UpdateToCurrentTemplate(true);            

            // The name box is now editable, because UpdateToCurrentTemplate set ReadOnly from
            // holdsNewTemplateInfo.
            this.managementControl.TemplateNameTextBox.Focus();

        }
        /// <summary>
        /// Rows built from unsaved data carry a Feature tag. Rows from a saved template carry a
        /// TemplateFeature, which the as-cast in GetSelectedTags keeps only if it is a Feature.
        /// </summary>
        public ICollection<Feature> GetSelectedFeatures()
        {
            return GetSelectedTags<Feature>();
        }

        /// <summary>
        /// Lazy iterator over saved-template rows, whose tags are cast to TemplateFeature. Rows
        /// whose second cell is a text cell (missing feature class) are skipped. With modifiedOnly
        /// true, it yields only rows whose chosen reference row differs from the stored
        /// ReferenceRecordID.
        /// </summary>
        public IEnumerable<KeyValuePair<TemplateFeature, ReferenceRowWrapper>> GetFeatureToReferenceRecords(bool modifiedOnly)
        {
            // Note no updating of reference rows is done here.
            foreach (DataGridViewRow row in this.managementControl.TemplateFeaturesView.Rows)
            {
                TemplateFeature feature = (TemplateFeature)row.Tag;
                // Column 1 holds the reference-row combo, or a read-only text cell for an error.
                DataGridViewComboBoxCell cell = row.Cells[1] as DataGridViewComboBoxCell;

                if (cell != null)
                {
                    string selected = cell.Value as string;

                    ReferenceRowWrapper ReferenceRowWrapper;

                    if (String.IsNullOrEmpty(selected))
                    {
                        ReferenceRowWrapper = new ReferenceRowWrapper(string.Empty, WrappedRowType.Undefined);
                    }
                    else
                    {
                        // The matching wrapper is found with IndexOf on a wrapper built from the
                        // selected name, so lookup depends on ReferenceRowWrapper equality
                        // matching wrappers by name.
                        List<ReferenceRowWrapper> list = (List<ReferenceRowWrapper>)cell.DataSource;
                        int index = list.IndexOf(new ReferenceRowWrapper(selected, WrappedRowType.Regular));
                        ReferenceRowWrapper = list[index];
                    }

                    bool templateChanged;
                    // Undefined is not acutally a row so doesn't have an id
                    if (ReferenceRowWrapper.WrappedRowType == WrappedRowType.Regular)
                    {
                        // Unchanged only when an ID is stored and equals the chosen row's ID. For
                        // example, stored 12 with chosen ID 12 gives false, and no stored ID gives
                        // true.
                        templateChanged = !(feature.ReferenceRecordID.HasValue && feature.ReferenceRecordID.Value == ReferenceRowWrapper.ReferenceRow.ID);

                    }
                    else if ( WrappedRowType.Undefined == ReferenceRowWrapper.WrappedRowType)
                    {
                        // Choosing the empty entry counts as a change only if the feature had a
                        // reference ID stored.
                        templateChanged = feature.ReferenceRecordID.HasValue;
                    }
                    else
                    {
                        // The combo lists built in UpdateToCurrentTemplate contain only Undefined
                        // wrappers and wrappers of real rows, so any other type ends here.
                        throw new NotImplementedException("Unsupported internal reference row type");
                    }

                    if ((templateChanged) || (!modifiedOnly))
                    {
                        yield return new KeyValuePair<TemplateFeature, ReferenceRowWrapper>(feature, ReferenceRowWrapper);
                    }
                }
            }
        }

        /// <summary>
        /// Works on unsaved data only, since it uses rootFeatures, featureToIgnore and
        /// templateFeatures.
        /// </summary>
        public void RemoveSelectedTemplateFeatures()
        {
            ICollection<Feature> selectedFeatures = GetSelectedFeatures();

            // This happens when there are features with invalid references
            if(selectedFeatures.Count == 0)
            {
                this.OnTemplateFeaturesSelected(new TemplateFeaturesSelectedEventArgs(new List<Feature>()));
                return;
            }


            // Copies pending combo choices into templateFeatures before the map is rebuilt.
            // Without this step, those choices would be lost when entries are replaced.
            UpdateReferenceRowsFromUI();
            foreach(Feature feature in selectedFeatures)
            {
                rootFeatures.Remove(feature);
                featureToIgnore.Add(feature);
            }
            // Snapshot of the previous entries, used below to keep their chosen reference rows.
            HashMap<long, TemplateFeatureInformation> oldFeatures = new HashMap<long, TemplateFeatureInformation>(templateFeatures);
            templateFeatures.Clear();

            // Reloads information for the remaining root features, excluding every feature removed
            // so far.
            ICollection<TemplateFeatureInformation> loadedFeatures = TemplateAdministration.GetFeaturesForTemplate(this.Connection, rootFeatures, false, true, featureToIgnore);
            foreach (TemplateFeatureInformation feature in loadedFeatures)
            {
                TemplateFeatureInformation oldFeature;


                // Reuses the previous information object when its FID is still present, so the
                // user's reference row choice survives. For example, FID 5 keeps its chosen row,
                // and only newly found FIDs get the freshly loaded entry.
                if (oldFeatures.TryGetValue(feature.Feature.FID, out oldFeature))
                {
                    this.templateFeatures.Add(oldFeature.Feature.FID, oldFeature);
                }
                else
                {
                    this.templateFeatures.Add(feature.Feature.FID, feature);
                }
            }
            this.templateRelations = TemplateAdministration.GetTemplateRelations(templateFeatures.Values);
            
            // False keeps the access list checks taken from the current UI, not resetting them to
            // the root class.
            UpdateToCurrentTemplate(false);
        }

        
        /// <summary>
        /// Re-selects the same template, which drops unsaved data, clears the dirty flag, rebuilds
        /// from currentTemplate and raises TemplateLoaded.
        /// </summary>
        public void Refresh()
        {
            SelectedTemplate = currentTemplate;
        }

        #region Event Handlers
        /// <summary>
        /// Ignored during programmatic rebuilds. In unsaved mode, a "TemplateFeature" change also
        /// copies grid choices into templateFeatures. Any change outside a rebuild marks the
        /// controller dirty and raises TemplateModified.
        /// </summary>
        private void HandleUiValueChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!updatingTemplateInfo)
            {
                if (holdsNewTemplateInfo)
                {
                    if ("TemplateFeature" == e.PropertyName)
                    {
                        UpdateReferenceRowsFromUI();
                    }
                }



                isDirty = true;
                OnTemplateModified(new EventArgs());
            }
        }

        /// <summary>
        /// Forwards the grid selection as Feature tags, which is empty for saved-template rows
        /// unless TemplateFeature is a Feature.
        /// </summary>
        private void HandleSelectedFeatureChanged(object sender, EventArgs e)
        {
            ICollection<Feature> selected = GetSelectedFeatures();
            OnTemplateFeaturesSelected(new TemplateFeaturesSelectedEventArgs(selected));
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Collects the ConnectivityClass of every LogicalTopology among the connection's
        /// topologies. Features of these classes are left out of the grid and shown in the
        /// connectivity tab instead.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> GetLogicalTopologyFeatureClasses()
        {
                if (logicalTopologyFeatureClasses == null)
                {
                    logicalTopologyFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
                    foreach (Topology topology in tbConnection.Topologies)
                    {
                        Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology = topology as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
                        if (logicalTopology != null)
                        {
                            logicalTopologyFeatureClasses.Add(logicalTopology.ConnectivityClass);
                        }
                    }
                }
                return logicalTopologyFeatureClasses;
        }
        
        /// <summary>
        /// The as-cast drops rows whose Tag is null or of another type.
        /// </summary>
        private ICollection<T> GetSelectedTags<T>() where T:class
        {
            List<T> tags = new List<T>();
            foreach (DataGridViewRow row in this.managementControl.TemplateFeaturesView.SelectedRows)
            {
                T item = row.Tag as T;
                if (item != null)
                {
                    tags.Add(item);
                }
            }
            return tags;
        }


        /// <summary>
        /// Returns to saved mode. rootFeatureClass is left as is and is read again only after the
        /// next LoadNewTemplateInfo.
        /// </summary>
        private void UnsetTempTemplateInfo()
        {
            holdsNewTemplateInfo = false;
            rootFeatures = null;
            featureToIgnore = null;
            templateFeatures = null;
            templateRelations = null;
        }

        /// <summary>
        /// Rebuilds all UI parts from either the unsaved data or currentTemplate.
        /// checkRootFeatureClass affects only the unsaved branch.
        /// </summary>
        private void UpdateToCurrentTemplate(bool checkRootFeatureClass)
        {

                
            // Disabled only when neither unsaved data nor a saved template is present.
            this.ManagementControl.Enabled = this.holdsNewTemplateInfo || this.currentTemplate != null;
            // Enable or disable the Uis as needed.
            this.managementControl.TemplateNameTextBox.ReadOnly = !this.holdsNewTemplateInfo;
            this.managementControl.FeatureGroupingCheckBox.Enabled = this.holdsNewTemplateInfo; 

            if (this.holdsNewTemplateInfo)
            {
                UpdateDataGridFromTemp();
                UpdateConnectivityRelationTabFromTemp();
                // Passing null makes UpdateAccessFeatureClassesFromTemp keep the checks currently
                // shown.
                UpdateAccessFeatureClassesFromTemp(checkRootFeatureClass ? this.rootFeatureClass : null);
            }
            else
            {
                DataGridView view = this.managementControl.TemplateFeaturesView;
                view.Rows.Clear();

                Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> logicalTopologyFeatureClasses = GetLogicalTopologyFeatureClasses();

                if (this.currentTemplate != null)
                {
                    ((MetaDataList<TemplateFeature>)this.currentTemplate.Features).LoadLazyValues();
                    List<TemplateFeature> features = new List<TemplateFeature>(this.currentTemplate.Features);
                    features.Sort(new TemplateFeatureByToStringComparer(this.tbConnection));
                    foreach (TemplateFeature feature in features)
                    {
                        // Connectivity features of logical topologies are skipped here;
                        // UpdateConnectivityRelationTab shows them as pairs instead.
                        if (!logicalTopologyFeatureClasses.Contains(this.tbConnection.FeatureClasses[feature.FeatureClassID])) //Filter away logical connectivity features
                        {
                            DataGridViewRow row = new DataGridViewRow();
                            row.Tag = feature;

                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            DataGridViewCell cell2;
                            bool allowCell2Edits;

                            // Cache as property is slowish
                            FeatureClass featureClass = this.tbConnection.FeatureClasses[feature.FeatureClassID];
                            // A missing class gives a row with an empty caption and a read-only
                            // error text instead of a combo box.
                            if (featureClass == null)
                            {
                                // If we are gettin null then we are missing a feature class table.
                                string messageString = string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNotFound, feature.FeatureClassID);

                                MessageBox.Show(messageString, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                cell.Value = String.Empty;

                                cell2 = new DataGridViewTextBoxCell();
                                cell2.Value = messageString;

                                allowCell2Edits = false;
                            }
                            else
                            {
                                string captionString = feature.ToString(this.tbConnection);


                                // Validation - ok to load all rows because the templates feature table is not populated
                                //              at this point.
                                bool foundInitRow = feature.ReferenceRecordID.HasValue;

                                // Cant just compare across value types so save the Id for the comparison.
                                long desiredId = feature.ReferenceRecordID ?? long.MinValue;

                                ReferenceRow initReferenceRow = null;

                                //Get all valid reference rows
                                List<ReferenceRow> referenceRows = new List<ReferenceRow>();
                                // The stored row is listed even if it is not public; every other
                                // row is listed only when public. For example, rows 1 (public), 2
                                // (private) and 3 (public) with stored ID 2 give 1, 2, 3; with no
                                // stored ID they give 1, 3.
                                foreach (ReferenceRow fcReferenceRow in this.tbConnection.ReferenceRows[featureClass])
                                {
                                    if (foundInitRow && fcReferenceRow.ID == desiredId)
                                    {
                                        referenceRows.Add(fcReferenceRow);
                                        initReferenceRow = fcReferenceRow;
                                        foundInitRow = false;
                                    }
                                    else if (fcReferenceRow.IsPublic)
                                    {
                                        referenceRows.Add(fcReferenceRow);
                                    }
                                }

                                // Var used to find the init reference record (Either a proper invalid one)
                                string initReferenceRowName;

                                WrappedRowType wrappedInitRowType;

                                // With a stored ID, the initial value is that row's name, or an
                                // empty name marked Unknown when the row was not found. Without
                                // one, it is the empty Undefined entry.
                                if (feature.ReferenceRecordID.HasValue)
                                {
                                    // Will be true even if the row is invalid
                                    if (initReferenceRow != null)
                                    {
                                        initReferenceRowName = initReferenceRow.Name;
                                        wrappedInitRowType = WrappedRowType.Regular;
                                    }
                                    else
                                    {
                                        // Not found but listed in the feature table.
                                        string messageString = string.Format(CultureInfo.CurrentCulture, Resources.RefRowNotFoundForFeature, desiredId, captionString);
                                        MessageBox.Show(messageString, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                        initReferenceRowName = string.Empty; //need this in order to call override the equals in the wrapped class. / Salvage to a null
                                        wrappedInitRowType = WrappedRowType.Unknown;
                                    }
                                }
                                else
                                {
                                    // No feature tracking for this feature.
                                    initReferenceRowName = string.Empty; // Need empty name for default (undefined) row
                                    wrappedInitRowType = WrappedRowType.Undefined;
                                }

                                // Sort by name
                                referenceRows.Sort(new TemplateFeatureInformation.ReferenceRowByNameComparer());


                                List<ReferenceRowWrapper> availableReferenceRows = new List<ReferenceRowWrapper>();

                                // I cant directly support database notnulls, so Undefined value is set to "" t let the comboboxallow nulls
                                if (wrappedInitRowType == WrappedRowType.Undefined || wrappedInitRowType == WrappedRowType.Unknown)
                                {
                                    availableReferenceRows.Add(new ReferenceRowWrapper(string.Empty, WrappedRowType.Undefined));
                                }
                                // Wrap the reference rows.
                                foreach (ReferenceRow ReferenceRow in referenceRows)
                                {
                                    availableReferenceRows.Add(new ReferenceRowWrapper(ReferenceRow));
                                }


                                allowCell2Edits = true;


                                cell.Value = captionString;

                                DataGridViewComboBoxCell cell2ComboBox = new DataGridViewComboBoxCell();
                                
                                cell2ComboBox.DataSource = availableReferenceRows;
                                cell2ComboBox.DisplayMember = RefRowNameFieldName;
                                // The initial value is the row name as a string, or empty to
                                // select the Undefined entry.
                                cell2ComboBox.Value = initReferenceRowName;

                                cell2 = cell2ComboBox;
                            }

                            row.Cells.Add(cell);
                            row.Cells.Add(cell2);

                            cell.ReadOnly = true;
                            // Error rows stay read-only. Combo cells can be edited, and their
                            // values are read later by GetFeatureToReferenceRecords.
                            cell2.ReadOnly = !allowCell2Edits;
                            managementControl.TemplateFeaturesView.Rows.Add(row);
                        }
                    }
                    
                }
                // Runs after all rows are added, because the scrollbar allowance depends on the
                // total row height.
                SetDataGridViewSize();

                UpdateFeatureGroupingCheckBox();
                UpdateTemplateNameTextBox();
                UpdateAccessFeatureClasses(); 
                UpdateConnectivityRelationTab();

            }
        }

        /// <summary>
        /// Rows carry the Feature as Tag, so GetSelectedFeatures and UpdateReferenceRowsFromUI can
        /// find the entry by FID. The combo box binds the information's AvailableReferenceRows
        /// directly, and its value is the current row's name, so ReferenceRow must be set.
        /// </summary>
        private void UpdateDataGridFromTemp()
        {
            managementControl.TemplateFeaturesView.Rows.Clear();
            Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> logicalTopologyFeatureClasses = GetLogicalTopologyFeatureClasses();
            List<TemplateFeatureInformation> features = new List<TemplateFeatureInformation>(templateFeatures.Values);
            features.Sort(new TemplateFeatureInformation.NameComparer());
            foreach (TemplateFeatureInformation templateFeatureInfo in features)
            {
                if (!logicalTopologyFeatureClasses.Contains(templateFeatureInfo.Feature.FeatureClass)) //Filter away logical connectivity features
                {

                    DataGridViewRow row = new DataGridViewRow();
                    row.Tag = templateFeatureInfo.Feature;

                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                    cell.Value = templateFeatureInfo.ToString();

                    DataGridViewComboBoxCell cell2 = new DataGridViewComboBoxCell();
                    cell2.DataSource = templateFeatureInfo.AvailableReferenceRows;
                    cell2.DisplayMember = RefRowNameFieldName;
                    cell2.Value = templateFeatureInfo.ReferenceRow.Name;

                    row.Cells.Add(cell);
                    row.Cells.Add(cell2);

                    managementControl.TemplateFeaturesView.Rows.Add(row);
                }
            }
            SetDataGridViewSize();
        }

        private void UpdateFeatureGroupingCheckBox()
        {
            CheckBox FeatureGroupingCheckBox = this.managementControl.FeatureGroupingCheckBox;
            // Unchecked when no template is shown.
            FeatureGroupingCheckBox.Checked = this.currentTemplate != null && this.currentTemplate.EnableFeatureTracking;
        }

        private void UpdateTemplateNameTextBox()
        {
            TextBox templateNametextBox = this.managementControl.TemplateNameTextBox;
            templateNametextBox.Text = currentTemplate == null ? String.Empty : currentTemplate.Name;
        }

        /// <summary>
        /// Builds the relations text and the connectivity pairs for the saved template. Relations
        /// whose child is a logical-topology connectivity feature are collected by FROM and TO
        /// column into two maps keyed by that feature. A feature with both ends adds each end's
        /// caption under the other; for example, C with FROM A and TO B adds B under A and A under
        /// B. Other relations are written to the relations tab.
        /// </summary>
        private void UpdateConnectivityRelationTab()
        {
            ClearRelationsTextBox();
            Template template = currentTemplate;
            if (template != null)
            {
                HashMap<long, TemplateFeature> features = new HashMap<long, TemplateFeature>();
                foreach (TemplateFeature feature in template.Features)
                {
                    // Keyed by TemplateFeature.ID, matching the feature IDs stored on each
                    // TemplateRelation.
                    features.Add(feature.ID, feature);
                }

                MultiHashMap<object, object, List<object>> parentFeatureToConnectedFeatures = new MultiHashMap<object, object, List<object>>(ContainerManipulators.ListManipulator<object>.Instance);
                HashMap<TemplateFeature, TemplateFeature> childFeatureConnectivityMapFrom = new HashMap<TemplateFeature, TemplateFeature>();
                HashMap<TemplateFeature, TemplateFeature> childFeatureConnectivityMapTo = new HashMap<TemplateFeature, TemplateFeature>();
                Autodesk.Map.IM.Collections.Generic.HashSet<long> linetopoFeatureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                foreach (FeatureClass fc in this.GetLogicalTopologyFeatureClasses())
                {
                    linetopoFeatureClassIds.Add(fc.ID);
                }

                ((MetaDataList<TemplateRelation>)template.Relations).LoadLazyValues();
                foreach (TemplateRelation templateRelation  in template.Relations)
                {
                    Relation relation = tbConnection.Relations[templateRelation.RelationID];
                    if (relation != null)
                    {
                        TemplateFeature childFeature, parentFeature;
                        if (features.TryGetValue(templateRelation.ChildFeatureID, out childFeature) &&
                            features.TryGetValue(templateRelation.ParentFeatureID, out parentFeature))
                        {
                            if (linetopoFeatureClassIds.Contains(templateRelation.ChildFeature.FeatureClassID))
                            {
                                if (relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_FROM)
                                {
                                    childFeatureConnectivityMapFrom.Add(childFeature, parentFeature);
                                }
                                else if (relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_TO)
                                {
                                    childFeatureConnectivityMapTo.Add(childFeature, parentFeature);
                                }
                            }
                            else
                            {
                                // Note we want to swap the order for the UI
                                AddRelationToRelationsTab(parentFeature.ToString(tbConnection), childFeature.ToString(tbConnection), relation);
                            }
                        }
                        else
                        {
                            // Reports the child ID when the child was not found, and otherwise the
                            // parent ID.
                            long groupingFeatureId = childFeature == null ? templateRelation.ChildFeatureID : templateRelation.ParentFeatureID;
                            MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.TemplateFeatureNotFound, groupingFeatureId), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.RelationNotFound, templateRelation.RelationID), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                foreach (TemplateFeature feauture in template.Features)
                {
                    TemplateFeature featureFrom, featureTo;
                    if (childFeatureConnectivityMapFrom.TryGetValue(feauture, out featureFrom) &&
                        childFeatureConnectivityMapTo.TryGetValue(feauture, out featureTo))
                    {
                        // Keys and values are caption strings, so features with equal captions
                        // share one entry.
                        parentFeatureToConnectedFeatures.AddValue(featureFrom.ToString(tbConnection), featureTo.ToString(tbConnection));
                        parentFeatureToConnectedFeatures.AddValue(featureTo.ToString(tbConnection), featureFrom.ToString(tbConnection));
                    }
                    else if (childFeatureConnectivityMapFrom.TryGetValue(feauture, out featureFrom) ||
                             childFeatureConnectivityMapTo.TryGetValue(feauture, out featureTo))
                    {
                        // A connectivity feature with only one end is reported as invalid and left
                        // out.
                        MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.LogicalTopologyFeatureInvalid, feauture.ID), 
                                        ProductInfo.CurrentProductName, 
                                        MessageBoxButtons.OK, 
                                        MessageBoxIcon.Error);
                    }
                }
                SetConnectivityTextBox(parentFeatureToConnectedFeatures);
            }
        }

        /// <summary>
        /// Same grouping as UpdateConnectivityRelationTab, but uses information objects as keys and
        /// their ToString in the text, and silently skips connectivity features that have only one
        /// end.
        /// </summary>
        private void UpdateConnectivityRelationTabFromTemp()
        {
            MultiHashMap<object, object, List<object>> parentFeatureToConnectedFeatures = new MultiHashMap<object, object, List<object>>(ContainerManipulators.ListManipulator<object>.Instance);
            HashMap<TemplateFeatureInformation, TemplateFeatureInformation> childFeatureConnectivityMapFrom = new HashMap<TemplateFeatureInformation, TemplateFeatureInformation>();
            HashMap<TemplateFeatureInformation, TemplateFeatureInformation> childFeatureConnectivityMapTo = new HashMap<TemplateFeatureInformation, TemplateFeatureInformation>();

            ClearRelationsTextBox();
            foreach (TemplateRelationInformation templateRelation in templateRelations)
            {

                if (GetLogicalTopologyFeatureClasses().Contains(templateRelation.ChildFeature.Feature.FeatureClass))
                {
                    if (templateRelation.Relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_FROM)
                    {
                        childFeatureConnectivityMapFrom.Add(templateRelation.ChildFeature, templateRelation.ParentFeature);
                    }
                    else if (templateRelation.Relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_TO)
                    {
                        childFeatureConnectivityMapTo.Add(templateRelation.ChildFeature, templateRelation.ParentFeature);
                    }
                }
                else
                {
                        // Note we want to swap the order for the UI
                        AddRelationToRelationsTab(templateRelation.ParentFeature.ToString(), templateRelation.ChildFeature.ToString(), templateRelation.Relation);
                }
            }

            foreach (TemplateFeatureInformation feauture in templateFeatures.Values)
            {
                TemplateFeatureInformation featureFrom, featureTo;
                if (childFeatureConnectivityMapFrom.TryGetValue(feauture, out featureFrom) &&
                    childFeatureConnectivityMapTo.TryGetValue(feauture, out featureTo))
                {
                    parentFeatureToConnectedFeatures.PutValue(featureFrom, featureTo);
                    parentFeatureToConnectedFeatures.PutValue(featureTo, featureFrom);
                }
            }
            SetConnectivityTextBox(parentFeatureToConnectedFeatures);
        }


        /// <summary>
        /// Reads each row's displayed combo text and, when it differs from the stored row's name,
        /// stores the first available row with that name. A name with no match leaves the stored
        /// row unchanged.
        /// </summary>
        private void UpdateReferenceRowsFromUI()
        {
            foreach (DataGridViewRow row in this.managementControl.TemplateFeaturesView.Rows)
            {
                // This is called on the fly while the user is editing, because the
                // UI is updated when cell editing is finalized.
                // So there is a chance that the cell is not finalized when the user
                // then decides to save the data.


                string newRefrowName = row.Cells[1].Value.ToString();
                Feature feature = (Feature)row.Tag;
                TemplateFeatureInformation refrowInformation = templateFeatures[feature.FID];
                if (refrowInformation.ReferenceRow.Name != newRefrowName)
                {
                    foreach (ReferenceRow referenceRow in refrowInformation.AvailableReferenceRows)
                    {
                        if (referenceRow.Name == newRefrowName)
                        {
                            refrowInformation.ReferenceRow = referenceRow;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists each feature class used by the template's features once. A class is checked when
        /// one of the template's TemplateExplorers has its ID. Classes the connection cannot
        /// resolve are left out, and no template gives an empty list.
        /// </summary>
        private void UpdateAccessFeatureClasses()
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<long> accessFc2 = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            HashMap<FeatureClass, bool> accessFC = new HashMap<FeatureClass, bool>();
            Template template = currentTemplate;
            if (template != null)
            {
                foreach (TemplateExplorer templateExplorer in tbConnection.TemplateExplorers[template])
                {
                    accessFc2.Put(templateExplorer.FeatureClassId);
                }

                foreach (TemplateFeature tempFeature in template.Features)
                {
                    FeatureClass fc = tbConnection.FeatureClasses[tempFeature.FeatureClassID];
                    if (fc != null)
                    {
                        accessFC.Put(fc, accessFc2.Contains(tempFeature.FeatureClassID));
                    }
                }

            }
            SetAccessFeatureClasses(accessFC);
        }

        private void UpdateAccessFeatureClassesFromTemp(FeatureClass accessFeatureClass)
        {
            // Read before SetAccessFeatureClasses clears the list; reading it afterwards would
            // lose the current checks.
            ICollection<FeatureClass> oldCollection = CheckedFeatureClasses;
            HashMap<FeatureClass, bool> accessFC = new HashMap<FeatureClass, bool>();
            foreach (TemplateFeatureInformation tempFeature in templateFeatures.Values)
            {
                // With a root class given, only that class is checked. For example, root class P
                // checks P's item and unchecks all others; with null, each class keeps whatever
                // check it had before.
                accessFC.Put(tempFeature.Feature.FeatureClass, accessFeatureClass == null ? oldCollection.Contains(tempFeature.Feature.FeatureClass) : accessFeatureClass == tempFeature.Feature.FeatureClass);
            }
            SetAccessFeatureClasses(accessFC);
        }


        /// <summary>
        /// Replaces the whole list; item order follows the map's key enumeration, and each tag is
        /// the FeatureClass read back by CheckedFeatureClasses.
        /// </summary>
        private void SetAccessFeatureClasses(HashMap<FeatureClass, bool> featureClasses)
        {
            ListView  accessListView= this.managementControl.AccessListView;
            accessListView.Items.Clear();

            foreach (FeatureClass fc in featureClasses.Keys)
            {
                ListViewItem item = new ListViewItem(fc.Caption);
                item.Checked = featureClasses[fc];
                item.Tag = fc;
                accessListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Writes each key in bold, placed where "{0}" appears in the resource text, followed by
        /// its connected entries one per line. The text before the placeholder is written when
        /// index &gt; 0, and the text after it is written when any remains past its three
        /// characters. For example, a 12-character text with {0} at index 4 writes characters 0–3,
        /// the bold name, then characters 7–11.
        /// </summary>
        private void SetConnectivityTextBox(MultiHashMap<object, object, List<object>> featuresToConnected)
        {
            RichTextBox connectionsTextBox = this.managementControl.ConnectionsTextBox;
            connectionsTextBox.Clear();

            string connectedText = Resources.ConnTextConnected;
            int index = connectedText.IndexOf("{0}", System.StringComparison.Ordinal);

            foreach (object tempParent in featuresToConnected.Keys)
            {
                if (index > 0)
                {
                    connectionsTextBox.SelectionFont = regularTextBoxFont;
                    connectionsTextBox.AppendText(connectedText.Substring(0, index));
                }
                connectionsTextBox.SelectionFont = boldTextBoxFont;
                connectionsTextBox.AppendText(tempParent.ToString());
                connectionsTextBox.SelectionFont = regularTextBoxFont;
                if (index < connectedText.Length - 3)
                {
                    connectionsTextBox.AppendText(connectedText.Substring(index + 3));
                }
                connectionsTextBox.AppendText(Environment.NewLine);
                foreach (object feature in featuresToConnected[tempParent])
                {
                    connectionsTextBox.AppendText(feature.ToString());
                    connectionsTextBox.AppendText(Environment.NewLine);
                }
                connectionsTextBox.SelectedText = string.Empty;
                connectionsTextBox.AppendText(Environment.NewLine);
            }
        }

        /// <summary>
        /// Writes the parent caption in bold with the parent column, then the child caption with
        /// the child column, then a blank line. Callers pass the parent first.
        /// </summary>
        private void AddRelationToRelationsTab(string partentFeatureCaption, string childFeatureCaption, Relation relation)
        {
            RichTextBox relationTextBox = this.managementControl.RelationsTextBox;
            relationTextBox.SelectionFont = boldTextBoxFont;
            relationTextBox.AppendText(partentFeatureCaption);
            relationTextBox.SelectionFont = regularTextBoxFont;
            relationTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, Resources.RealtionTextHasRelation, relation.ParentColumnName));
            relationTextBox.AppendText(Environment.NewLine);

            relationTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, Resources.RelationTextFeature, childFeatureCaption, relation.ChildColumnName));
            relationTextBox.AppendText(Environment.NewLine);
            relationTextBox.AppendText(Environment.NewLine);
        }

        private void ClearRelationsTextBox()
        {
            this.managementControl.RelationsTextBox.Clear();
        }

        /// <summary>
        /// Splits the usable width evenly between the two columns, subtracting borders, row headers
        /// and, when rows overflow the visible height, the vertical scrollbar. For example, width
        /// 402, row headers 40 and scrollbar 17 give 343, so each column is (int)171.5 = 171.
        /// </summary>
        private void SetDataGridViewSize()
        {
            DataGridView dataGridView = this.managementControl.TemplateFeaturesView;

            int viewArea = dataGridView.Width - 2; // -2 for borders
            if (dataGridView.RowHeadersVisible)
            {
                viewArea -= dataGridView.RowHeadersWidth;
            }

            int verticalViewHeight = dataGridView.Height - 2 - (dataGridView.ColumnHeadersVisible ? dataGridView.ColumnHeadersHeight : 0);
            if (dataGridView.Rows.GetRowsHeight(DataGridViewElementStates.Visible) > verticalViewHeight)
            {
                viewArea -= SystemInformation.VerticalScrollBarWidth;
            }

            this.managementControl.GridViewFeatureColumn.Width = (int)(viewArea * 0.5f);
            this.managementControl.GridViewRefRecordColumn.Width = (int)(viewArea * 0.5f);
        }

        private void HookTemplateTreeEvents(TemplateTreeController templateTree, bool attach)
        {
            if(attach)
            {
                templateTree.Cleared += new EventHandler<EventArgs>(HandleTemplateTreeCleared);
                templateTree.TemplateTreeNodeSelected += new TemplateTreeNodeSelectedEventHandler(HandleTemplateTreeNodeSelected);
            }
            else
            {
                // Removing a newly created delegate works because delegates with the same target
                // and method compare equal.
                templateTree.Cleared -= new EventHandler<EventArgs>(HandleTemplateTreeCleared);
                templateTree.TemplateTreeNodeSelected -= new TemplateTreeNodeSelectedEventHandler(HandleTemplateTreeNodeSelected);
            }
        }

        private void HandleTemplateTreeNodeSelected(object sender, TemplateTreeNodeSelectedEventArgs eventArgs)
        {
            TemplateTreeNode node = eventArgs.Node;
            TemplateNode templaetNode = node as TemplateNode;
            // Selecting any node that is not a TemplateNode clears the shown template.
            this.SelectedTemplate = templaetNode == null ? null : templaetNode.Template;
        }

        private void HandleTemplateTreeCleared(object sender, EventArgs e)
        {
            // Clears the display the same way as selecting null, raising TemplateLoaded.
            this.SelectedTemplate = null;
        }

        #endregion
    }
}
