/*
 * Gathers the settings for a new template built from selected features: a name, a tracking flag,
 * the access-enabled feature classes and a reference row for each feature. The constructor indexes
 * the template features by FID and derives their relations. It then fills four tabs: a grid of
 * features, connectivity pairs, other relations and access classes. Removing a feature or changing
 * a reference row rebuilds the shared feature map and redraws the tabs. btnSave_Click checks the
 * input before closing with OK, and the caller reads the results through the public properties.
 */
using System;
using System.Collections.Generic;
using AMC = Autodesk.Map.IM.Collections.Generic;
using AMD = Autodesk.Map.IM.Data;
using AMF = Autodesk.Map.IM.Forms;
using SWF = System.Windows.Forms;
using AMFE = Autodesk.Map.IM.Forms.Events;
using AMG = Autodesk.Map.IM.Graphic;
using AMMapL = Autodesk.Map.IM.Map.MapLogic;
using AMP = Autodesk.Map.IM.Data.Provider;
using AMU = Autodesk.Map.IM.Data.UnitSupport;
using AMDD = Autodesk.Map.IM.Data.Doc;
using AMDDTO = Autodesk.Map.IM.Data.Doc.Topologies;
using AMTS = Autodesk.Map.IM.Templates.Forms.Web.Tabs;

namespace Autodesk.Map.IM.Templates.Forms.Web
{
    public class TemplateFormCreateWeb : Autodesk.Map.IM.Forms.DocumentForm
    {
        #region Constructors
        /// <summary>
        /// Derives the template features from the selected features through TemplateAdministration,
        /// then hands everything to the main constructor.
        /// </summary>
        [Obsolete]
        public TemplateFormCreateWeb(AMF.Document document, AMD.FeatureClass accessFeatureClass, ICollection<AMD.Feature> selectedFeatures, AMG.Point originPoint, AMU.MathOrientation originOrientation)
            : this(document, accessFeatureClass, selectedFeatures, TemplateAdministration.GetFeaturesForTemplate(document.Connection, selectedFeatures, false, true), originPoint, originOrientation)
        {
        }

        #endregion


        public TemplateFormCreateWeb(AMF.Document document, AMD.FeatureClass accessFeatureClass, ICollection<AMD.Feature> selectedFeatures, ICollection<TemplateFeatureInformation> templateFeatures, AMG.Point originPoint, AMU.MathOrientation originOrientation)
            : base(document)
        {
            if (selectedFeatures == null)
            {
                throw new ArgumentNullException("selectedFeatures");
            }
            if (templateFeatures == null)
            {
                throw new ArgumentNullException("templateFeatures");
            }
            if (accessFeatureClass == null)    
            {
                throw new ArgumentNullException("accessFeatureClass");
            }

            // Stored by reference, so removals in InteractionRemoveFeature also change the
            // collection the caller passed in.
            this.rootFeatures = selectedFeatures;
            this.originPoint = originPoint;
            this.orienation = originOrientation;

            foreach (TemplateFeatureInformation templateFeature in templateFeatures)
            {
                // Keyed by FID so that later rebuilds can find and reuse an existing entry for the
                // same feature.
                this.templateFeatures.Add(templateFeature.Feature.FID, templateFeature);
            }
            // Relations are derived before any tab is filled, because the connectivity and
            // relations tabs read them.
            this.templateRelations = TemplateAdministration.GetTemplateRelations(this.templateFeatures.Values);

            InitializeComponent();
            // Tabs are created after InitializeComponent, because that method creates the
            // tabControl that holds them.
            tabGeneral = new AMTS.TabGeneral();
            tabAccess = new AMTS.TabAccess();
            tabConnectivity = new AMTS.TabConnectivity();
            tabRelations = new AMTS.TabRelations();
            tabControl.TabPages.Add(tabGeneral);
            tabControl.TabPages.Add(tabAccess);
            tabControl.TabPages.Add(tabConnectivity);
            tabControl.TabPages.Add(tabRelations);

            // Feature tracking starts enabled; TemplateFeatureTrackingEnabled reports the box's
            // final state.
            tabGeneral.chkBoxFeatureTracking.Checked = true;
            tabGeneral.btnHighlightFeature.Click += new System.EventHandler(this.btnHighlightFeature_Click);
            tabGeneral.btnRemoveFeature.Click += new System.EventHandler(this.btnRemoveFeature_Click);

            UpdateDataGrid();
            UpdateConnectivityRelationTab();
            // Passing the initial class enables access for that class alone; later calls pass null
            // to keep the user's choices.
            UpdateAccessFeatureClasses(accessFeatureClass);

            // Set after InitializeComponent has applied the resource settings to the form, so
            // these values override the stored size.
            this.Width = 335;
            this.Height = 485;
            
        }


        #region public Methods

        public ICollection<AMD.FeatureClass> AccessEnabledFeatureClasses
        {
            get { return tabAccess.AccessEnabledFeatureClasses; }
        }

        /// <summary>
        /// Returns the live map values, so it reflects removals and reference row changes made
        /// while the dialog was open.
        /// </summary>
        public ICollection<TemplateFeatureInformation> TemplateFeatures
        {
            get { return templateFeatures.Values; }
        }

        public ICollection<TemplateRelationInformation> TemplateRelations
        {
            get { return templateRelations; }
        }

        public string TemplateName
        {
            get { return this.tbxTemplateName.Text;}
        }

        public bool TemplateFeatureTrackingEnabled
        {
            get { return tabGeneral.chkBoxFeatureTracking.Checked; }
        }

        public AMG.Point OriginPoint
        {
            get
            {
                return this.originPoint;
            }
        }

        public AMU.MathOrientation OriginOrientaion
        {
            get
            {
                return this.orienation;
            }
        }

        #endregion

        #region private Methods

        #region Events
        private void btnRemoveFeature_Click(object sender, EventArgs e)
        {
            // The removal runs as an application interaction, and RefreshAfterInteraction is
            // registered through Continue to redraw the form afterwards.
            Application.Interaction(new AMFE.InteractionEventHandler(InteractionRemoveFeature));
            Application.Continue(new AMFE.InteractionEventHandler(this.RefreshAfterInteraction));
        }

        private void RefreshAfterInteraction(Object sender, AMF.Events.InteractionEventArgs e)
        {
            Refresh();
        }

        private void InteractionRemoveFeature(object sender, AMF.Events.InteractionEventArgs e)
        {

            // Nothing happens unless the grid's current row maps to a feature.
            ICollection<AMD.Feature> selectedFeatures = GetSelectedFeatures();
            if (selectedFeatures.Count > 0)
            {
                string confirmText;
                // For more than one feature the count is formatted into the message; for example,
                // 3 becomes part of RemoveFeaturesQuestion.
                if (selectedFeatures.Count > 1)
                {
                    confirmText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Templates.Properties.Resources.RemoveFeaturesQuestion, selectedFeatures.Count);

                }
                else
                {
                    confirmText = Autodesk.Map.IM.Templates.Properties.Resources.RemoveFeatureQuestion;
                }
                if (Application.ConfirmBox(confirmText, Autodesk.Map.IM.Templates.Properties.Resources.RemoveFeatureTitle))
                {
                    foreach (AMD.Feature feature in selectedFeatures)
                    {
                        //Remove this from feature list
                        rootFeatures.Remove(feature);
                        // Ignored features persist across removals, so a feature removed earlier
                        // stays out when the feature set is derived again.
                        featuresToIgnore.Add(feature);
                    }

                    // The old map is copied before clearing so that features still present keep
                    // their old entry, including any reference row the user already chose. Only
                    // features new to the set get fresh entries.
                    AMC.HashMap<long, TemplateFeatureInformation> oldTemplateFeatures = new AMC.HashMap<long, TemplateFeatureInformation>(this.templateFeatures);
                    templateFeatures.Clear();
                    ICollection<TemplateFeatureInformation> newTemplateFeatures = TemplateAdministration.GetFeaturesForTemplate(Document.Connection, rootFeatures, false, true, featuresToIgnore);
                    foreach (TemplateFeatureInformation templateFeature in newTemplateFeatures)
                    {
                        TemplateFeatureInformation oldTemplateFeature;
                        if (oldTemplateFeatures.TryGetValue(templateFeature.Feature.FID, out oldTemplateFeature))
                        {
                            this.templateFeatures.Add(oldTemplateFeature.Feature.FID, oldTemplateFeature);
                        }
                        else
                        {
                            this.templateFeatures.Add(templateFeature.Feature.FID, templateFeature);
                        }
                    }
                    // Relations and all tabs are rebuilt from the new feature set. The
                    // null-argument access overload keeps earlier access choices for classes that
                    // are still present.
                    this.templateRelations = TemplateAdministration.GetTemplateRelations(this.templateFeatures.Values);
                    UpdateDataGrid();
                    UpdateConnectivityRelationTab();
                    UpdateAccessFeatureClasses();
                }
            }
        }

        private void btnHighlightFeature_Click(object sender, EventArgs e)
        {
            ICollection<AMD.Feature> selectedFeatures = GetSelectedFeatures();
            if (selectedFeatures.Count > 0)
            {
                // Highlighting only happens when the map cache is valid; otherwise the click does
                // nothing.
                if (Document.Map.IsValid(AMMapL.Members.Cache))
                {
                    List<long> highlightFIDs = new List<long>();
                    foreach (AMD.Feature feature in selectedFeatures)
                    {
                        // Attribute-table features have no geometry of their own, so their FID is
                        // not highlighted; the geometry features found below are highlighted
                        // instead.
                        if (!feature.FeatureClass.IsAttributeTable)
                        {
                            highlightFIDs.Add(feature.FID);
                        }
                        //Also highlight Geometry
                        foreach (AMD.Utility utility in Document.Connection.Utilities)
                        {
                            foreach (AMD.UtilityEntity entity in utility.Dictionary)
                            {
                                // Within one utility, only the first entity whose attribute class
                                // matches is used and then the loop breaks; other utilities are
                                // still searched.
                                if (feature.FeatureClass.Equals(entity.AttrFeatureClass))
                                {
                                    // Example: an attribute feature with FID 42 whose class
                                    // matches an entity yields every feature of that entity's
                                    // geometry class with FID_ATTR 42, and each of them is added
                                    // to the list.
                                    foreach (AMD.Feature geomFeature in entity.GeomFeatureClass.GetFeatures("FID_ATTR = :fid", new AMP.DataParameter[] { new AMP.DataParameter("fid", AMP.DbDataType.BigInt, feature.FID, System.Data.ParameterDirection.Input) }))
                                    {
                                        highlightFIDs.Add(geomFeature.FID);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    Document.Map.HighlightFeatures(highlightFIDs.ToArray(), AMMapL.HighlightModes.Pan, false);
                }

            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Checks run in this order and stop at the first failure: blank name, name over 255
            // characters, no access class, duplicate name, then no features.
            if (this.tbxTemplateName.Text.Trim().Length < 1)
            {
                Application.MessageBox(Autodesk.Map.IM.Templates.Properties.Resources.SetNameForTemplate, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
                return;
            }
            // The length limit counts the untrimmed text, including leading or trailing spaces.
            if (this.tbxTemplateName.Text.Length > 255)
            {
                Application.MessageBox(Autodesk.Map.IM.Templates.Properties.Resources.NameTooLong, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
                return;
            }
            if (this.AccessEnabledFeatureClasses.Count < 1)
            {
                Application.MessageBox(Autodesk.Map.IM.Templates.Properties.Resources.NoAccessFeatureClassSelectedWeb, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
                return;
            }
            foreach (AMDD.Templates.Template existingTemplate in Document.Connection.Templates)
            {
                // An exact, case-sensitive comparison of the untrimmed text against every existing
                // template.
                if (existingTemplate.Name == this.tbxTemplateName.Text)
                {
                    Application.MessageBox(Autodesk.Map.IM.Templates.Properties.Resources.TemplateNameAlreadyExist, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
                    return;
                }
            }
            // Unlike the other checks, an empty feature grid closes the dialog with Abort instead
            // of letting the user correct the input.
            if (tabGeneral.matrixFeatures.RowCount < 1)
            {
                Application.MessageBox(Autodesk.Map.IM.Templates.Properties.Resources.NotEnoughFeaturesForTemplate, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
                Close(SWF.DialogResult.Abort);
                return;
            }
            this.Close(SWF.DialogResult.OK);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close(SWF.DialogResult.Cancel);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.Document.ApplicationObject.ShowHelp(Autodesk.Map.IM.Templates.Properties.Resources.Help_TemplateFormContext);
        }

        #endregion Events


        #region Datagrid

        private ICollection<AMD.Feature> GetSelectedFeatures()
        {
            List<AMD.Feature> selectedFeatures = new List<AMD.Feature>();
            // Row 0 is the header, so only rows from 1 up map to features; the result has zero or
            // one element.
            int curRow = tabGeneral.matrixFeatures.SelectedCell.Row;
            if (curRow > 0)
            {
                TemplateFeatureInformation templateFeature;
                if (rowIndexToTemplateFeature.TryGetValue(curRow, out templateFeature))
                {
                    selectedFeatures.Add(templateFeature.Feature);
                }
            }
            return selectedFeatures;
        }


        private void UpdateDataGrid()
        {
            // The row map is rebuilt together with the grid so that row numbers keep matching the
            // features shown.
            rowIndexToTemplateFeature.Clear();
            //Update DataGrid
            tabGeneral.matrixFeatures.Clear();
            tabGeneral.matrixFeatures.ColCount = 2;//Name and Ref Row name
            // fix width cols
            tabGeneral.matrixFeatures.set_ColWidth(1, 200);
            tabGeneral.matrixFeatures.set_ColWidth(2, 200);
            // Features of logical topology connectivity classes are left out of the grid; they
            // appear as pairs on the connectivity tab instead.
            AMC.HashSet<AMD.FeatureClass> logicalTopologyFeatureClasses = GetLogicalTopologyFeatureClasses();
            int curRow = 1; //Row[0] is Header Row
            List<TemplateFeatureInformation> sortedTemplateFeatures = new List<TemplateFeatureInformation>(templateFeatures.Values);
            sortedTemplateFeatures.Sort(new TemplateFeatureInformation.NameComparer());
            foreach (TemplateFeatureInformation templateFeature in sortedTemplateFeatures)
            {
                if (!logicalTopologyFeatureClasses.Contains(templateFeature.Feature.FeatureClass))
                {
                    // RowCount grows by one for each feature shown. Example: features A and B plus
                    // a connectivity feature C give rows 1 and 2 mapped to A and B, with C
                    // skipped.
                    tabGeneral.matrixFeatures.RowCount = curRow;
                    rowIndexToTemplateFeature.Add(curRow, templateFeature);
                    tabGeneral.matrixFeatures.Cell(curRow, 1).Text = templateFeature.ToString();
                    tabGeneral.matrixFeatures.Cell(curRow, 2).Text = templateFeature.ReferenceRow.Name;
                    // The reference row cell is a button; its click opens the selection dialog for
                    // that row's feature.
                    tabGeneral.matrixFeatures.Cell(curRow, 2).Button = true;
                    tabGeneral.matrixFeatures.Cell(curRow, 2).ButtonClick += new EventHandler(TemplateFormWebCreate_ButtonClick);
                    curRow++;
                }
            }
            //Refresh Datagrid
            tabGeneral.matrixFeatures.Refresh();
        }

        private void TemplateFormWebCreate_ButtonClick(object sender, EventArgs e)
        {
            AMF.MatrixCell cell = sender as AMF.MatrixCell;
            if (cell != null)
            {
                int row = cell.Row;
                TemplateFeatureInformation templateFeature;
                if (rowIndexToTemplateFeature.TryGetValue(row, out templateFeature))
                {
                    // The dialog is opened with Show and answered through its Confirmed event. It
                    // writes the chosen reference row straight into this shared
                    // TemplateFeatureInformation.
                    SelectReferenceRowFormWeb selectReferenceRowForm = new SelectReferenceRowFormWeb(this.Document, templateFeature);
                    selectReferenceRowForm.Confirmed += new AMFE.ConfirmedEventHandler(selectRefRowForm_Confirmed);
                    selectReferenceRowForm.Show();
                }
            }
        }

        private void selectRefRowForm_Confirmed(object sender, AMFE.ConfirmedEventArgs e)
        {
            if (e.Result == SWF.DialogResult.OK)
            {
                // Rebuilding the grid is what makes the new reference row name appear, since the
                // child dialog changed the object, not the cell.
                this.UpdateDataGrid();
                Refresh();
            }
        }
        #endregion Datagrid

        #region Connectivity and Relation

        private AMC.HashSet<AMD.FeatureClass> GetLogicalTopologyFeatureClasses()
        {
            // Built on the first call and reused for the life of the form, so the topologies are
            // read only once.
            if (logicalTopologyFeatureClasses == null)
            {
                this.logicalTopologyFeatureClasses = new AMC.HashSet<AMD.FeatureClass>();
                foreach (AMDDTO.Topology topo in Document.Connection.Topologies)
                {
                    AMDDTO.LogicalTopology logicalTopo = topo as AMDDTO.LogicalTopology;
                    if (logicalTopo != null)
                    {
                        // Only logical topologies contribute, each through its connectivity class.
                        this.logicalTopologyFeatureClasses.Add(logicalTopo.ConnectivityClass);
                    }
                }
            }
            return this.logicalTopologyFeatureClasses;
        }

        private void UpdateAccessFeatureClasses()
        {
            this.UpdateAccessFeatureClasses(null);
        }

        private void UpdateAccessFeatureClasses(AMD.FeatureClass accessFeatureClass)
        {
            // Read before the tab is reset so that earlier choices survive; classes no longer
            // among the features drop out of the new map.
            ICollection<AMD.FeatureClass> oldAccessFeatureClasses = this.tabAccess.AccessEnabledFeatureClasses;
            AMC.HashMap<AMD.FeatureClass, bool> accessFeatureClassMap = new AMC.HashMap<AMD.FeatureClass, bool>();
            foreach (TemplateFeatureInformation templateFeature in this.templateFeatures.Values)
            {
                // With no class given, a class stays enabled only if it was enabled before; with a
                // class given, only that class is enabled. Several features of one class collapse
                // into one key. Example: features of Pipe, Pipe and Valve with Valve given produce
                // Pipe false and Valve true.
                accessFeatureClassMap.Put(templateFeature.Feature.FeatureClass, accessFeatureClass == null ? oldAccessFeatureClasses.Contains(templateFeature.Feature.FeatureClass) : accessFeatureClass == templateFeature.Feature.FeatureClass);
            }
            this.tabAccess.SetAccessFeatureClasses(accessFeatureClassMap);
        }

        private void UpdateConnectivityRelationTab()
        {

            // Maps each connected feature to the list of features it connects with; it is filled
            // below.
            AMC.MultiHashMap<object, object, List<object>> connectivityMappingTemplateInfoClasses = new AMC.MultiHashMap<object, object, List<object>>(AMC.ContainerManipulators.ListManipulator<object>.Instance);
            AMC.HashMap<TemplateFeatureInformation, TemplateFeatureInformation> connectivityFromMappingTemplateInfoClasses = new AMC.HashMap<TemplateFeatureInformation, TemplateFeatureInformation>();
            AMC.HashMap<TemplateFeatureInformation, TemplateFeatureInformation> connectivityToMappingTemplateInfoClasses = new AMC.HashMap<TemplateFeatureInformation, TemplateFeatureInformation>();
            tabRelations.ClearRelationsTextBox();
            foreach (TemplateRelationInformation relationTemplateInfo in this.templateRelations)
            {

                // Relations whose child belongs to a connectivity class are split by the child
                // column into from and to ends. All other relations go to the relations tab as
                // text.
                if (GetLogicalTopologyFeatureClasses().Contains(relationTemplateInfo.ChildFeature.Feature.FeatureClass))
                {
                    if (relationTemplateInfo.Relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_FROM)
                    {
                        connectivityFromMappingTemplateInfoClasses.Add(relationTemplateInfo.ChildFeature, relationTemplateInfo.ParentFeature);
                    }
                    else if (relationTemplateInfo.Relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_TO)
                    {
                        connectivityToMappingTemplateInfoClasses.Add(relationTemplateInfo.ChildFeature, relationTemplateInfo.ParentFeature);
                    }
                }
                else
                {
                    tabRelations.AddRelationToRelationsTab(relationTemplateInfo.ParentFeature.ToString(), relationTemplateInfo.ChildFeature.ToString(), relationTemplateInfo.Relation);
                }
            }
            foreach (TemplateFeatureInformation templateFeature in this.templateFeatures.Values)
            {
                TemplateFeatureInformation connectivityFromTemplateInfoClass;
                TemplateFeatureInformation connectivityToTemplateInfoClass;
                // A connectivity feature is shown only when both its from end and its to end are
                // known, and the two parents are then linked in both directions. Example:
                // connectivity feature C with from Pipe1 and to Valve2 adds Pipe1 to Valve2 and
                // Valve2 to Pipe1.
                if (connectivityFromMappingTemplateInfoClasses.TryGetValue(templateFeature, out connectivityFromTemplateInfoClass) && connectivityToMappingTemplateInfoClasses.TryGetValue(templateFeature, out connectivityToTemplateInfoClass))
                {
                    connectivityMappingTemplateInfoClasses.PutValue(connectivityFromTemplateInfoClass, connectivityToTemplateInfoClass);
                    connectivityMappingTemplateInfoClasses.PutValue(connectivityToTemplateInfoClass, connectivityFromTemplateInfoClass);

                }
            }
            tabConnectivity.SetConnectivityTextBox(connectivityMappingTemplateInfoClasses);
        }
        #endregion Connectivity and Relation


        #endregion private Methods

        #region Windows-generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateFormCreateWeb));
            this.tabControl = new Autodesk.Map.IM.Forms.TabControl();
            this.tbxTemplateName = new Autodesk.Map.IM.Forms.TextBox();
            this.lblTemplate = new Autodesk.Map.IM.Forms.Label();
            this.btnSave = new Autodesk.Map.IM.Forms.Button();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            resources.ApplyResources(this.tabControl, "tabControl");
            resources.ApplyResources(this.tbxTemplateName, "tbxTemplateName");
            resources.ApplyResources(this.lblTemplate, "lblTemplate");
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.ContainerName = "btnSave";
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.tbxTemplateName);
            this.Controls.Add(this.lblTemplate);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            resources.ApplyResources(this, "$this");

        }

        #endregion


        #region Private Field

        #region Tab Pages
        private AMTS.TabAccess tabAccess;
        private AMTS.TabGeneral tabGeneral;
        private AMTS.TabConnectivity tabConnectivity;
        private AMTS.TabRelations tabRelations;
        #endregion Tab Pages

        /// <summary>
        /// The features from which the template feature set is derived again whenever a feature is
        /// removed.
        /// </summary>
        private ICollection<AMD.Feature> rootFeatures;
        private AMG.Point originPoint;
        private AMU.MathOrientation orienation;
        private ICollection<TemplateRelationInformation> templateRelations;
        /// <summary>
        /// Template features keyed by FID; this is the single store the tabs read, and it is
        /// rebuilt on removal.
        /// </summary>
        private AMC.HashMap<long, TemplateFeatureInformation> templateFeatures = new AMC.HashMap<long, TemplateFeatureInformation>();
        /// <summary>
        /// Maps each grid row number, starting at 1, to the feature shown there; UpdateDataGrid
        /// rebuilds it.
        /// </summary>
        private AMC.HashMap<int, TemplateFeatureInformation> rowIndexToTemplateFeature = new AMC.HashMap<int, TemplateFeatureInformation>();
        /// <summary>
        /// Collects every feature removed so far and is passed on each rederivation of the feature
        /// set.
        /// </summary>
        private List<AMD.Feature> featuresToIgnore = new List<AMD.Feature>();
        /// <summary>
        /// Null until GetLogicalTopologyFeatureClasses first fills it.
        /// </summary>
        private AMC.HashSet<AMD.FeatureClass> logicalTopologyFeatureClasses;
        #endregion Private Field

        private System.ComponentModel.IContainer components;
        private AMF.TabControl tabControl;
        private AMF.TextBox tbxTemplateName;
        private AMF.Label lblTemplate;
        private AMF.Button btnSave;
        private AMF.Button btnCancel;
        private AMF.Button btnHelp;
    }
}
