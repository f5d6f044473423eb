/*
 * Shows saved expression templates in a list view grouped by template type, and lets the user
 * edit, delete, import and export them or pick one to load. Every change is made directly on the
 * ExpressionTemplates collection given to the constructor. Afterwards DataChanged tells the caller
 * whether anything was altered, and in Load mode SelectedTemplateName returns the chosen name once
 * OK or a double-click closes the form. List rows are matched to collection entries by their Text,
 * which is the template name, and to groups by casting the template type to an int index. The
 * selection handler decides which toolbar buttons and OK are enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor.Xml;


namespace Autodesk.Gis.UI.ExpressionEditor
{
    internal partial class TemplateManagerUI : Form
    {
        /// <summary>
        /// Manage lets OK close the form at any time; Load enables OK only with exactly one
        /// selected row and records that row's name.
        /// </summary>
        public enum InstanceType { Manage, Load };
        
        #region Local Fields
        private ExpressionTemplates templates;
        /// <summary>
        /// Set by edit, delete and import, and never cleared within the form.
        /// </summary>
        private bool dataChanged;
        /// <summary>
        /// Used only by the edit handler, to convert content when a template's type changes.
        /// </summary>
        private TemplateExtractor templateExtractor;
        private InstanceType instanceType;
        /// <summary>
        /// Stays empty unless the form is closed by accepting a row in Load mode.
        /// </summary>
        private string selectedTemplateName = "";

        // The evaluator context
        private IEvaluatorContextBase evaluatorContext;
        #endregion

        #region Public Methods
        /// <summary>
        /// Starts with an empty collection in Manage mode, so the list stays empty and neither an
        /// extractor nor an evaluator context is set.
        /// </summary>
        public TemplateManagerUI()
        {
            InitializeComponent();
            // Must run before FillListTemplates, because it creates the groups that filled rows
            // are assigned to by index.
            UpdateControlsText();
            
            this.templates = new ExpressionTemplates();
            this.instanceType = InstanceType.Manage;
            this.FillListTemplates();
            this.btnOk.Enabled = true;
        }

        // Instantiate the form
        public TemplateManagerUI(IEvaluatorContextBase evaluatorContext, ExpressionTemplates templates, TemplateExtractor textractor, InstanceType type)
        {
            InitializeComponent();
            UpdateControlsText();
            
            this.templates = templates;
            this.templateExtractor = textractor;
            this.instanceType = type;
            // In Load mode OK starts disabled; lstTemplates_ItemSelectionChanged enables it once
            // exactly one row is selected.
            this.btnOk.Enabled = this.instanceType == InstanceType.Manage;

            this.FillListTemplates();
            this.evaluatorContext = evaluatorContext;
        }

        /// <summary>
        /// Groups are looked up elsewhere by (int)TemplateType, so the position of each group added
        /// here must match the numeric value of the type it holds.
        /// </summary>
        private void UpdateControlsText()
        {
            this.SuspendLayout();

            ListViewGroup lstTemplatesMtlG1 = new ListViewGroup(LocalizedStrings.GetString("lstTemplatesMtlG1"), HorizontalAlignment.Left);
            ListViewGroup lstTemplatesMtlG2 = new ListViewGroup(LocalizedStrings.GetString("lstTemplatesMtlG2"), HorizontalAlignment.Left);
            ListViewGroup lstTemplatesMtlG3 = new ListViewGroup(LocalizedStrings.GetString("lstTemplatesMtlG3"), HorizontalAlignment.Left);
            lstTemplatesMtlG1.Name = "listViewGroup1";
            lstTemplatesMtlG2.Name = "listViewGroup2";
            lstTemplatesMtlG3.Name = "listViewGroup3";
            this.lstTemplates.Groups.AddRange(new ListViewGroup[] {
            lstTemplatesMtlG1,
            lstTemplatesMtlG2,
            lstTemplatesMtlG3});
            
            this.lblInfo.Text = LocalizedStrings.GetString("lblInfoMtl");
            this.colName.Text = LocalizedStrings.GetString("colNameMtl");
            this.colExpressionSyntax.Text = LocalizedStrings.GetString("colExpressionSyntaxMtl");
            this.colDescription.Text = LocalizedStrings.GetString("colDescriptionMtl");
            this.btnEdit.Text = LocalizedStrings.GetString("btnEditMtl");
            this.btnDelete.Text = LocalizedStrings.GetString("btnDeleteMtl");
            this.btnImport.Text = LocalizedStrings.GetString("btnImportMtl");
            this.btnExport.Text = LocalizedStrings.GetString("btnExportMtl");
            this.btnHelp.Text = LocalizedStrings.GetString("btnHelpMtl");
            this.btnCancel.Text = LocalizedStrings.GetString("btnCancelMtl");
            this.btnOk.Text = LocalizedStrings.GetString("btnOkMtl");
            this.Text = LocalizedStrings.GetString("TemplateManagerUIMtl");

            this.ResumeLayout();
        }

        private void FillListTemplates()
        {
            ListViewItem defaultTemplate = null;

            // With no templates nothing is added or selected, which also keeps the Items[0] access
            // below from running on an empty list.
            if (this.templates.Count == 0)
            {
                return;
            }

            // First filter the templates based on their types
            this.lstTemplates.SuspendLayout();

            // One bucket per template type, indexed by the type's numeric value, so those values
            // must lie between 0 and 2.
            ArrayList[] filteredTemplates = new ArrayList[3];
            filteredTemplates[(int)ExpressionTemplateType.Template] = new ArrayList();
            filteredTemplates[(int)ExpressionTemplateType.PartialTemplate] = new ArrayList();
            filteredTemplates[(int)ExpressionTemplateType.Content] = new ArrayList();

            foreach (ExpressionTemplate template in this.templates)
            {
                filteredTemplates[(int)template.TemplateType].Add(template);
            }

            // Now sort the templates based on the name and add them to list view
            foreach (ArrayList templateLst in filteredTemplates)
            {
                if (templateLst.Count > 0)
                {
                    ExpressionTemplate[] tempCollection = new ExpressionTemplate[templateLst.Count];

                    templateLst.CopyTo(tempCollection);
                    // Each bucket is sorted on its own with ExpressionTemplateSorter, and buckets
                    // are visited in index order, so rows are added type by type.
                    Array.Sort(tempCollection, new ExpressionTemplateSorter());

                    foreach (ExpressionTemplate template in tempCollection)
                    {
                        ListViewItem item = new ListViewItem(new string[] { template.Name, template.Content, template.Description });
                        // The type is kept in Tag so the default-row check below can read the type
                        // of the row already chosen.
                        item.Tag = template.TemplateType;

                        // Picks the row to preselect. The first Template row wins and is never
                        // replaced, while a PartialTemplate row is taken only when nothing is
                        // chosen yet and gives way to a later Template row. Example: rows added as
                        // P1, T1, T2 select T1.
                        if (defaultTemplate == null || (ExpressionTemplateType)defaultTemplate.Tag != ExpressionTemplateType.Template)
                        {
                            if (template.TemplateType == ExpressionTemplateType.Template)
                            {
                                defaultTemplate = item;
                            }
                            else if (template.TemplateType == ExpressionTemplateType.PartialTemplate && defaultTemplate == null)
                            {
                                defaultTemplate = item;
                            }
                        }

                        item.Group = this.lstTemplates.Groups[(int)template.TemplateType];
                        this.lstTemplates.Items.Add(item);
                    }
                }
            }

            // Select the first item 
            if (defaultTemplate == null )
            {
                // Reached only when every template is of type Content; the list is not empty
                // because of the Count check above.
                this.lstTemplates.Items[0].Selected = true;
            }
            else
            {
                defaultTemplate.Selected = true;
            }
            this.lstTemplates.ResumeLayout();
        }

        // consumer can check if existing template data has changed
        public bool DataChanged
        {
            get
            {
                return this.dataChanged;
            }
        }

        // return the name of the template selected; works only when the instance is created for Load
        public string SelectedTemplateName
        {
            get
            {
                return this.selectedTemplateName;
            }
        }
        #endregion

        #region GUI Control Event Handlers
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.instanceType == InstanceType.Load)
            {
                // In Load mode OK is enabled only with exactly one selected row, so index 0 is
                // that row. The designer gives this button DialogResult.OK, which is what the
                // caller sees.
                this.selectedTemplateName = this.lstTemplates.SelectedItems[0].Text;

            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            SaveExpressionUI saveui = null;

            // Edit is enabled only with exactly one selected row.
            ListViewItem item = this.lstTemplates.SelectedItems[0];

            using ( saveui = new SaveExpressionUI(evaluatorContext, this.templates, item.Text))
            {
                if (saveui.ShowDialog(this) == DialogResult.OK)
                {
                    this.lstTemplates.SuspendLayout();

                    bool changeGroup = false;
                    ExpressionTemplate saveUITemplate = saveui.Template;
                    // Looked up under the row's old name, before any rename is applied.
                    ExpressionTemplate oldTemplate = this.templates[item.Text]; 
                    
                    if ( oldTemplate.Name != saveUITemplate.Name )
                    {
                        // Another template already has the new name; its row is removed so the
                        // list keeps one row per name.
                        if (this.templates[saveUITemplate.Name] != null)
                        {
                            foreach (ListViewItem itemLst in this.lstTemplates.Items)
                            {
                                if (saveUITemplate.Name == itemLst.Text)
                                {
                                    this.lstTemplates.Items.Remove(itemLst);
                                    break;
                                }
                            }
                        }
                        // The entry is removed under its old name so that the later Add stores it
                        // under the new one.
                        this.templates.Remove(oldTemplate.Name);
                    }
                    
                    // update the template fields with the the changes
                    oldTemplate.Name = saveUITemplate.Name;
                    oldTemplate.Description = saveUITemplate.Description;
                   
                    // Modify content accordingly if the type has changed
                    if (oldTemplate.TemplateType != saveUITemplate.TemplateType)
                    {
                        // Must run before the type is overwritten, because ExtractTemplate
                        // compares the template's current type with the requested one and returns
                        // the content unchanged when they match.
                        oldTemplate.Content = this.templateExtractor.ExtractTemplate(oldTemplate, saveUITemplate.TemplateType);
                        oldTemplate.TemplateType = saveUITemplate.TemplateType;
                        changeGroup = true;
                    }

                    // Add the template
                    oldTemplate.DateUpdated = DateTime.Now;
                    // The edited object itself is added back, under its current name.
                    this.templates.Add(oldTemplate);

                    // Now update the templates view
                    item.Text = oldTemplate.Name;
                    // Content changes only with the type, so the syntax column and group are
                    // refreshed only then.
                    if (changeGroup)
                    {
                        item.SubItems[1].Text = oldTemplate.Content;
                        item.Group = this.lstTemplates.Groups[(int)oldTemplate.TemplateType];
                    }
                    item.SubItems[2].Text = oldTemplate.Description;

                    this.lstTemplates.ResumeLayout();

                    this.dataChanged = true;
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            this.lstTemplates.SuspendLayout();

            // Delete is enabled with one or more selected rows; each is removed by name from the
            // collection and from the list.
            foreach (ListViewItem item in this.lstTemplates.SelectedItems)
            {
                this.templates.Remove(item.Text);
                this.lstTemplates.Items.Remove(item);
            }

            this.lstTemplates.ResumeLayout();

            this.dataChanged = true;
        }

        private void lstTemplates_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            int selectionCount = this.lstTemplates.SelectedItems.Count;

            // Export and Delete need at least one selected row and Edit needs exactly one. OK is
            // always on in Manage mode and needs exactly one row in Load mode.
            this.btnExport.Enabled = this.btnDelete.Enabled = (selectionCount > 0);
            this.btnEdit.Enabled = (selectionCount == 1);
            this.btnOk.Enabled = ( this.instanceType == InstanceType.Manage || ( this.instanceType == InstanceType.Load && selectionCount == 1 ));
            
        }

        private void lstTemplates_DoubleClick(object sender, EventArgs e)
        {
            // Raise the edit or load dialog
            if (this.lstTemplates.SelectedItems.Count == 1)
            {
                if (this.instanceType == InstanceType.Load)
                {
                    this.selectedTemplateName = this.lstTemplates.SelectedItems[0].Text;
                    
                    // DialogResult is set explicitly because this path does not go through the OK
                    // button.
                    this.DialogResult = DialogResult.OK;
                    this.Close();

                }
                else
                {
                    // In Manage mode a double-click does the same as the Edit button.
                    this.btnEdit_Click(this, new EventArgs());
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {

            // A temporary collection with only the selected templates, looked up by the rows'
            // names, so only those are written.
            ExpressionTemplates exportTemplates = new ExpressionTemplates();

            foreach (ListViewItem item in this.lstTemplates.SelectedItems)
            {
                exportTemplates.Add(templates[item.Text]);
            }
            
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = LocalizedStrings.GetString("XMLOpenSaveFilter");
                dialog.FilterIndex = 1;
                dialog.RestoreDirectory = true;

                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    string errorMsg = "";
                    this.Cursor = Cursors.WaitCursor;
                    
                    bool result = false;

                    try
                    {
                        // The extension test ignores case. A name ending in .fdq or .FDQ gets the
                        // AutoCADMAPQueries form of the collection, and any other name gets the
                        // collection itself.
                        if (String.Compare(Path.GetExtension(dialog.FileName),
                                           ".fdq" , true) == 0)
                        {
                            result = SerializableObject.SerializeObjectXML(exportTemplates.AutoCADMAPQueries, dialog.FileName, ref errorMsg);
                        }
                        else
                        {
                            result = SerializableObject.SerializeObjectXML(exportTemplates, dialog.FileName, ref errorMsg);
                        }
                    }
                    catch { }

                    // An exception leaves result false, so the error box below shows whatever
                    // errorMsg holds, which may be empty.
                    this.Cursor = Cursors.Default;

                    if (result == false)
                    {
                        MessageBox.Show(this, errorMsg, LocalizedStrings.GetString("Error"), 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }

                // Empties the temporary collection; the exported templates stay in the form's own
                // collection.
                exportTemplates.Clear();
            }
        }

        // Generate a new name based on the given base name and names hash table; 
        private static string GenerateNewName( string baseName, Hashtable names )
        {
            // Tries the base name first, then appends 0, 1, 2 and so on until the name is not a
            // key with a non-null value in names. Example: with "Roads" and "Roads0" taken, the
            // checks are "Roads", "Roads0" and "Roads1", and "Roads1" is returned.
            bool seek = true;
            string newName = baseName ;
            int i = 0 ;

            do
            {
                if ( names[newName] != null )
                {
                    newName = baseName + i.ToString();
                }
                else
                {
                    seek = false;
                }
                ++i;
            } while (seek == true);

            return newName;
        }
        private void btnImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = LocalizedStrings.GetString("XMLOpenSaveFilter");
                dialog.FilterIndex = 1;
                dialog.RestoreDirectory = true;

                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    string errorMsg = "";
                    // This local shadows the field, so the form's collection is reached through
                    // this.templates below.
                    ExpressionTemplates templates=null;

                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        // Same extension rule as export: .fdq files are read as AutoCADMAPQueries
                        // and their Templates are used, while other files are read as
                        // ExpressionTemplates directly.
                        if (String.Compare(Path.GetExtension(dialog.FileName),
                                           ".fdq", true) == 0)
                        {
                            AutoCADMAPQueries IdFdQueries = SerializableObject.LoadObjectXML(typeof(AutoCADMAPQueries), dialog.FileName, ref errorMsg) as AutoCADMAPQueries;
                            if (IdFdQueries != null)
                            {
                                templates = IdFdQueries.Templates;
                            }
                        }
                        else
                        {
                            templates = SerializableObject.LoadObjectXML(typeof(ExpressionTemplates), dialog.FileName, ref errorMsg) as ExpressionTemplates;
                        }
                    }
                    catch { }
                    this.Cursor = Cursors.Default;

                    // Null covers a failed load, a file of another type rejected by the as cast,
                    // and an exception swallowed above; each of these shows errorMsg.
                    if (templates != null)
                    {
                        this.lstTemplates.SuspendLayout();

                        foreach (ExpressionTemplate template in templates)
                        {
                            // Verify the template name; If the name exists append a number to it; 
                            // Users can rename it again; 
                            if (this.templates[template.Name] != null)
                            {
                                template.Name = GenerateNewName(template.Name, this.templates.InternalTemplates);
                            }

                            // set the latest date
                            template.DateUpdated = DateTime.Now;
                            // Add the template and add it to view
                            this.templates.Add(template);

                            // Imported rows are marked selected and appended to their group
                            // without re-sorting the list.
                            ListViewItem item = new ListViewItem(new string[] { template.Name, template.Content, template.Description });
                            item.Group = this.lstTemplates.Groups[(int)template.TemplateType];
                            item.Selected = true;
                            this.lstTemplates.Items.Add(item);
                        }

                        this.lstTemplates.ResumeLayout();
                        this.dataChanged = true;
                    }
                    else
                    {
                        MessageBox.Show(this, errorMsg, LocalizedStrings.GetString("Error"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);   
                    }
                }
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Without an evaluator context, as with the parameterless constructor, help does
            // nothing.
            if (evaluatorContext == null) return;
            HelperFunctions.ShowHelp(this, evaluatorContext, "eb_manageloadexpressions_help");
        }
        #endregion
    }
}
