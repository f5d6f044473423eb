using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Events.EventArgs;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Templates.Forms.Web.Tabs;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Lib;
using Autodesk.Map.IM.Map;
using System.Collections.Generic;
using static Autodesk.Map.IM.FeatureRules.RulesUtil;

namespace Autodesk.Map.IM.Templates.Forms.Web
{
    public class TemplateFormManageWeb : DocumentForm
    {
        private TabAccess tabAccess;
        private TabGeneral tabGeneral;
        private TabConnectivity tabConnectivity;
        private TabRelations tabRelations;
        private Template lastSelectedTemplate;
        private bool featureGroupAvailable = false;

        /// <summary>
        /// Constructs the Templates Explorer for the passed document and an indicator whether feature tracking is available or not.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="featureGroupAvailable"></param>
        public TemplateFormManageWeb(Document document, bool featureGroupAvailable)
            : base(document)
        {
            this.featureGroupAvailable = featureGroupAvailable;
            InitializeComponent();

            tabGeneral = new TabGeneral();
            tabAccess = new TabAccess();
            tabConnectivity = new TabConnectivity();
            tabRelations = new TabRelations();

            this.tabControl.TabPages.Add(tabGeneral);
            this.tabControl.TabPages.Add(tabAccess);
            this.tabControl.TabPages.Add(tabConnectivity);
            this.tabControl.TabPages.Add(tabRelations);
            this.tabGeneral.btnHighlightFeature.Visible = false;
            this.tabGeneral.btnRemoveFeature.Visible = false;
            this.tabGeneral.chkBoxFeatureTracking.Enabled = false;

            InitializeTemplatesComboBox();

            Width = 335;
            Height = 500;
        }

        private readonly HashMap<int, TemplateFeature> rowIndexToTemplateFeature = new HashMap<int, TemplateFeature>();

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (cbxTemplateName.Items.SelectedItem != null)
            {
                if (this.tabAccess.AccessEnabledFeatureClasses.Count == 0)
                {
                    this.tabControl.SelectedTab = this.tabAccess;

                    Application.MessageBox(Resources.NoAccessFeatureClassSelected);
                    return;
                }

                SaveAccessFeatureClasses();
            }

            Close(System.Windows.Forms.DialogResult.OK);
        }

        private void btnRemoveTemplate_Click(object sender, EventArgs e)
        {
            Application.Interaction(InteractionRemoveTemplate);
            Application.Continue(RefreshAfterInteraction);
        }

        private void RefreshAfterInteraction(object sender, InteractionEventArgs e)
        {
            Refresh();
        }

        private void InteractionRemoveTemplate(object sender, InteractionEventArgs e)
        {
            Template selectedTemplate = cbxTemplateName.Items.SelectedItem as Template;

            if (selectedTemplate != null)
            {
                if (selectedTemplate.EnableFeatureTracking)
                {
                    if (featureGroupAvailable)
                    {
                        var tbFeatureGroup = Document.Connection.FeatureClasses["TB_FEATURE_GROUP"];
                        var tbFeatureGroupFeature = Document.Connection.FeatureClasses["TB_FEATURE_GROUP_FEATURE"];

                        if (tbFeatureGroup != null && tbFeatureGroupFeature != null &&
                            (!tbFeatureGroup.ModifiableInSelectedJob || !tbFeatureGroupFeature.ModifiableInSelectedJob))
                        {
                            Application.MessageBox(String.Format(CultureInfo.CurrentCulture, Resources.TemplateNotRemovable, tbFeatureGroup.Caption,
                                tbFeatureGroupFeature.Caption));
                            return;
                        }
                    }
                    else
                    {
                        Application.MessageBox(Resources.RemoveTemplateFeatureGroupUnavailable);
                        return;
                    }
                }
                if (Application.ConfirmBox(
                    String.Format(CultureInfo.CurrentCulture, selectedTemplate.EnableFeatureTracking ? Resources.RemoveTemplateQuestionKeepRelations : Resources.RemoveTemplateQuestion, selectedTemplate.Name),
                    Resources.RemoveTemplateTitle))
                {
                    try
                    {
                        Document.Connection.Templates.Remove(selectedTemplate);
                        InitializeTemplatesComboBox();
                    }
                    catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
                    {
                        string errorMessageStart = String.Format(Resources.ErrorTemplateNotDeletedWeb, selectedTemplate.Name);
                        Application.MessageBox(errorMessageStart + "\n\n" + ex.Message);
                    }
                }
            }
        }

        private void cbxTemplateName_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            if (lastSelectedTemplate != null)
            {
                SaveAccessFeatureClasses(lastSelectedTemplate);
            }
            UpdateWithSelectedTemplate();

            //Inplace update of template member variable
            lastSelectedTemplate = cbxTemplateName.Items.SelectedItem as Template;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Document.ApplicationObject.ShowHelp(Resources.Help_TemplateFormContext);
        }

        private void SaveAccessFeatureClasses()
        {
            Template selectedTemplate = cbxTemplateName.Items.SelectedItem as Template;
            if (selectedTemplate != null)
            {
                SaveAccessFeatureClasses(selectedTemplate);
            }
        }

        private void SaveAccessFeatureClasses(Template selectedTemplate)
        {
            if (selectedTemplate.ID != null)
            {
                foreach (TemplateFeature templateFeature in selectedTemplate.Features)
                {
                    var featureClass = Document.Connection.FeatureClasses[templateFeature.FeatureClassID];
                    if (tabAccess.AccessEnabledFeatureClasses.Contains(featureClass))
                    {
                        bool foundExistingTemplateExplorer = false;
                        //Important: Use Document.Connection not Document here! Else templateExplorers will be null when template is not in current job!
                        foreach (TemplateExplorer templateExplorer in Document.Connection.TemplateExplorers[selectedTemplate])
                        {
                            if (templateExplorer.FeatureClassId == featureClass.ID)
                            {
                                foundExistingTemplateExplorer = true;
                                break;
                            }
                        }

                        if (!foundExistingTemplateExplorer)
                        {
                            TemplateExplorer newTemplateExplorer = new TemplateExplorer(featureClass.ID, selectedTemplate.ID.Value);
                            Document.Connection.TemplateExplorers.Add(newTemplateExplorer);
                        }
                    }
                    else
                    {
                        TemplateExplorer deleteTemplateExplorer = null;

                        //Important: Use Document.Connection not Document here! Else templateExplorers will be null when template is not in current job!
                        foreach (TemplateExplorer templateExplorer in Document.Connection.TemplateExplorers[selectedTemplate])
                        {
                            if (templateExplorer.FeatureClassId == featureClass.ID)
                            {
                                deleteTemplateExplorer = templateExplorer;
                                break;
                            }
                        }
                        if (deleteTemplateExplorer != null)
                        {
                            Document.Connection.TemplateExplorers.Remove(deleteTemplateExplorer);
                        }
                    }
                }
            }
        }

        private ICollection<TemplateFeature> GetSelectedTemplateFeatures()
        {
            List<TemplateFeature> features = new List<TemplateFeature>();

            // Get the selected Cell.
            int rowIndex = tabGeneral.matrixFeatures.SelectedCell.Row;

            if (rowIndex > 0 && rowIndexToTemplateFeature.TryGetValue(rowIndex, out TemplateFeature templateFeature))
            {
                features.Add(templateFeature);
            }

            return features;
        }

        private void UpdateWithSelectedTemplate()
        {
            rowIndexToTemplateFeature.Clear();

            // Adding Features
            tabGeneral.matrixFeatures.Clear();

            // Adding Columns to Features Matrix
            tabGeneral.matrixFeatures.ColCount = 2;
            tabGeneral.matrixFeatures.set_ColWidth(1, 200);
            tabGeneral.matrixFeatures.set_ColWidth(2, 200);

            HashSet<FeatureClass> logicalTopologyFeatureClasses = GetLogicalTopologyFeatureClasses();

            int rowIndex = 1;
            Template selectedTemplate = cbxTemplateName.Items.SelectedItem as Template;
            if (selectedTemplate != null)
            {
                List<TemplateFeature> features = new List<TemplateFeature>(selectedTemplate.Features);
                features.Sort(new TemplateFeatureByToStringComparer(base.Document.Connection));

                foreach (TemplateFeature feature in features)
                {
                    //Do not display connectivity relation table in templates explorer!
                    if (logicalTopologyFeatureClasses.Contains(Document.Connection.FeatureClasses[feature.FeatureClassID]))
                    {
                        continue;
                    }

                    tabGeneral.matrixFeatures.RowCount = rowIndex;

                    rowIndexToTemplateFeature.Add(rowIndex, feature);

                    tabGeneral.matrixFeatures.Cell(rowIndex, 1).Text = feature.ToString(base.Document.Connection);
                    FeatureClass featureClass = Document.Connection.FeatureClasses[feature.FeatureClassID];
                    if (featureClass != null)
                    {
                        if (feature.ReferenceRecordID != null)
                        {
                            // First, make sure that the reference record is for the correct feature class. Since the ID's are (for most pratical cases)(and will be)
                            // the same for reference recrods in different feature classes, one must make sure that the current feature class id(of the selected
                            // template feature)is the same as for the given reference recrod.  
                            ReferenceRow refRow = null;
                            foreach (ReferenceRow row in base.Document.Connection.ReferenceRows[featureClass])
                            {
                                if (row.ID == (long)feature.ReferenceRecordID)
                                {
                                    refRow = row;
                                    break;
                                }
                            }

                            if (refRow != null)
                            {
                                tabGeneral.matrixFeatures.Cell(rowIndex, 2).Text = refRow.Name;
                            }
                            else
                            {
                                string errorMessage = String.Format(CultureInfo.CurrentCulture,
                                    Resources.RefRowNotFound,
                                    feature.ReferenceRecordID);
                                Application.MessageBox(errorMessage);
                                tabGeneral.matrixFeatures.Cell(rowIndex, 2).Text = errorMessage;
                            }
                        }
                        else
                        {
                            tabGeneral.matrixFeatures.Cell(rowIndex, 2).Text = "";
                        }
                    }
                    else
                    {
                        Application.MessageBox(String.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNotFound, feature.FeatureClassID));
                        tabGeneral.matrixFeatures.Cell(rowIndex,2).Text = string.Empty;
                    }
                    rowIndex++;
                }

                tabGeneral.chkBoxFeatureTracking.Checked = selectedTemplate.EnableFeatureTracking;
            }
            
            //Invalidate DataGrid.
            tabGeneral.matrixFeatures.Refresh();

            UpdateAccessFeatureClasses();

            UpdateConnectivityRelationTab();
        }

        private void UpdateConnectivityRelationTab()
        {
            tabRelations.ClearRelationsTextBox();

            Template selectedTemplate = cbxTemplateName.Items.SelectedItem as Template;
            if (selectedTemplate != null)
            {
                HashMap<long, TemplateFeature> templateFeatures = new HashMap<long, TemplateFeature>();
                foreach (TemplateFeature templateFeature in selectedTemplate.Features)
                {
                    templateFeatures.Add(templateFeature.ID, templateFeature);
                }

                MultiHashMap<object, object, List<object>> featureToConnectedFeatures = new MultiHashMap<object, object, List<object>>(ContainerManipulators.ListManipulator<object>.Instance);

                HashMap<TemplateFeature, TemplateFeature> fromFeatures = new HashMap<TemplateFeature, TemplateFeature>();
                HashMap<TemplateFeature, TemplateFeature> toFeatures = new HashMap<TemplateFeature, TemplateFeature>();

                //Include connectivity relation feature classes which belong to topology and history containing the template relation feature classe.
                HashSet<long> connectivityFeatureClassIds = new HashSet<long>();
                foreach (FeatureClass fc in GetLogicalTopologyFeatureClasses())
                {
                    connectivityFeatureClassIds.Add(fc.ID);
                }

                //Important: Load lazy values first. Since ToString(document) uses connection and thus
                //the "Active" job, the access elements would not be loaded, since lazy loading does only
                //work when active job is jobID of access elements.
                selectedTemplate.Relations.LoadLazyValues();

                foreach (TemplateRelation templateRelation in selectedTemplate.Relations)
                {
                    // Important: Use Document.Connection here not Document! In case of templateRelation.Relation to be null.
                    Relation relation = Document.Connection.Relations[templateRelation.RelationID];
                    if (relation != null)
                    {
                        TemplateFeature from, to;
                        if (templateFeatures.TryGetValue(templateRelation.ChildFeatureID, out from) && templateFeatures.TryGetValue(templateRelation.ParentFeatureID, out to))
                        {
                            if (connectivityFeatureClassIds.Contains(templateRelation.ChildFeature.FeatureClassID))
                            {
                                if (relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_FROM)
                                {
                                    fromFeatures.Add(from, to);
                                }
                                else if (relation.ChildColumnName == AttributeNames.LogicalToplogyConnectivtyClass.ATTR_FID_TO)
                                {
                                    toFeatures.Add(from, to);
                                }
                            }
                            else
                            {
                                tabRelations.AddRelationToRelationsTab(to.ToString(Document.Connection), from.ToString(Document.Connection), relation);
                            }
                        }
                        else
                        {
                            long featureId;
                            if (from == null)
                            {
                                featureId = templateRelation.ChildFeatureID;
                            }
                            else
                            {
                                featureId = templateRelation.ParentFeatureID;
                            }
                            Application.MessageBox(String.Format(CultureInfo.CurrentCulture, Resources.TemplateFeatureNotFound, featureId));
                        }
                    }
                    else
                    {
                        Application.MessageBox(String.Format(CultureInfo.CurrentCulture, Resources.RelationNotFound, templateRelation.RelationID));
                    }
                }

                foreach (TemplateFeature fromFeature in selectedTemplate.Features)
                {
                    TemplateFeature fromTarget, toTarget;

                    if (fromFeatures.TryGetValue(fromFeature, out fromTarget) && toFeatures.TryGetValue(fromFeature, out toTarget))
                    {
                        featureToConnectedFeatures.AddValue(fromTarget.ToString(Document.Connection), toTarget.ToString(Document.Connection));
                        featureToConnectedFeatures.AddValue(toTarget.ToString(Document.Connection), fromTarget.ToString(Document.Connection));
                    }
                    else if (fromFeatures.TryGetValue(fromFeature, out fromTarget) || toFeatures.TryGetValue(fromFeature, out toTarget))
                    {
                        Application.MessageBox(String.Format(CultureInfo.CurrentCulture, Resources.LogicalTopologyFeatureInvalid, fromFeature.ID));
                    }

                }
                tabConnectivity.SetConnectivityTextBox(featureToConnectedFeatures);
            }
        }

        #region TEMPLATES COMBOBOX

        /// <summary>
        /// Fill ComboBox with Templates and select the first one if available.
        /// </summary>
        private void InitializeTemplatesComboBox()
        {
            cbxTemplateName.Items.Clear();

            List<Template> templates = new List<Template>();
            templates.AddRange(base.Document.Connection.Templates);
            templates.Sort(new Template.TemplateNameComparer());

            foreach (Template template in templates)
            {
                cbxTemplateName.Items.Add(template);
            }

            if (cbxTemplateName.Items.Count > 0)
            {
                cbxTemplateName.Items.SelectedIndex = 0;
            }

            UpdateWithSelectedTemplate();
        }


        /// <summary>
        /// Updates the Access tab and displays all featureclasses of all templatefeatures with the 
        /// information about accessibility of features via the web. If no templates
        /// are selected no featureclasses are displayed.
        /// </summary>
        private void UpdateAccessFeatureClasses()
        {
            var accessableFeatureClassIds = new HashSet<long>();
            var accessFeatureClasses = new HashMap<FeatureClass, bool>();
            Template selectedTemplate = cbxTemplateName.Items.SelectedItem as Template;
            if (selectedTemplate != null)
            {
                foreach (var templateExplorer in base.Document.Connection.TemplateExplorers[selectedTemplate])
                {
                    accessableFeatureClassIds.Put(templateExplorer.FeatureClassId);
                }
                foreach (TemplateFeature templateFeature in selectedTemplate.Features)
                {
                    var featureClass = base.Document.Connection.FeatureClasses[templateFeature.FeatureClassID];
                    if (featureClass != null)
                    {
                        accessFeatureClasses.Put(featureClass, accessableFeatureClassIds.Contains(templateFeature.FeatureClassID));
                    }
                }
            }
            tabAccess.SetAccessFeatureClasses(accessFeatureClasses);
        }

        private HashSet<FeatureClass> GetLogicalTopologyFeatureClasses()
        {
            var logicalTopologyFeatureClasses = new HashSet<FeatureClass>();

            foreach (Topology topology in Document.Connection.Topologies)
            {
                LogicalTopology logicalTopology = topology as LogicalTopology;
                if (logicalTopology != null)
                {
                    logicalTopologyFeatureClasses.Add(logicalTopology.ConnectivityClass);
                }
            }

            return logicalTopologyFeatureClasses;
        }

        #endregion

        #region IFormWithDocument Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code   

        private System.ComponentModel.IContainer components;

        private TabControl tabControl;
        private Button btnHelp;
        private Button btnClose;
        private Label lblText;
        private ComboBox cbxTemplateName;
        private Button btnDelete;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateFormManageWeb));
            this.tabControl = new Autodesk.Map.IM.Forms.TabControl();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            this.btnClose = new Autodesk.Map.IM.Forms.Button();
            this.lblText = new Autodesk.Map.IM.Forms.Label();
            this.cbxTemplateName = new Autodesk.Map.IM.Forms.ComboBox();
            this.btnDelete = new Autodesk.Map.IM.Forms.Button();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            // 
            // cbxTemplateName
            // 
            this.cbxTemplateName.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxTemplateName, "cbxTemplateName");
            this.cbxTemplateName.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbxTemplateName_SelectionChanged);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.PictureFile = "Delete.gif";
            this.btnDelete.Click += new System.EventHandler(this.btnRemoveTemplate_Click);
            // 
            // TemplateFormManageWeb
            // 
            this.ContainerName = "tabControl";
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.cbxTemplateName);
            this.Controls.Add(this.btnDelete);
            resources.ApplyResources(this, "$this");

        }

        #endregion
        #endregion
    }
}
