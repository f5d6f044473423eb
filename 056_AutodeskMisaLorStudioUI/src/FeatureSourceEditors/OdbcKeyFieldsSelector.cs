/*
 * Shows a fixed dialog that lists a feature class's properties as check boxes labelled by column,
 * each pre-checked from its key flag, and reports which ones end up checked. Callers fill it with
 * SetFeatureClass before showing it and read GetResults after it closes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// This dialog contains a list of ListViewItems that represent the properties
    /// belonging to a selected FeatureSource/FeatureClass/schema.
    /// </summary>
    public class OdbcKeyFieldsSelector : Form
    {
        private IContainer components;
        private Autodesk.Gis.Forms.CaptionBar captionBarSelectionList;
        private HelpProvider helpProvider;
        private ListView listViewKeyFields;
        private ColumnHeader columnHeader;
        private Button buttonCancel;
        private Button buttonOK;

        public OdbcKeyFieldsSelector()
        {
            InitializeComponent();
        }

        public void SetFeatureClass(OdbcConfig.OFeatureClass featureClass)
        {
            // Clearing first lets the dialog be refilled for another feature class without keeping
            // old rows.
            listViewKeyFields.Items.Clear();
            ListViewItem li;
            foreach (OdbcConfig.OProperty op in featureClass.Properties)
            {
                li = new ListViewItem();
                li.Text = op.Column;
                // Tag holds the property itself, so GetResults can map each row back even though
                // the list re-sorts rows by column text.
                li.Tag = op;
                li.Checked = op.IsKey;
                listViewKeyFields.Items.Add(li);
            }
        }

        public Dictionary<OdbcConfig.OProperty, bool> GetResults()
        {
            Dictionary<OdbcConfig.OProperty, bool> resultDict = new Dictionary<OdbcConfig.OProperty, bool>();
            foreach(ListViewItem li in listViewKeyFields.Items)
            {
                // Keys are property objects, so Add throws if two rows carry the same property.
                resultDict.Add(li.Tag as OdbcConfig.OProperty, li.Checked);
            }
            return resultDict;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OdbcKeyFieldsSelector));
            this.captionBarSelectionList = new Autodesk.Gis.Forms.CaptionBar();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.listViewKeyFields = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // captionBarSelectionList
            // 
            resources.ApplyResources(this.captionBarSelectionList, "captionBarSelectionList");
            this.captionBarSelectionList.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarSelectionList.HelpButtonVisible = true;
            this.captionBarSelectionList.HelpKeyword = "HelpID_OdbcFeatureSourceEditor_SelectionKeyFieldsDialog.htm";
            this.captionBarSelectionList.HelpNamespace = null;
            this.captionBarSelectionList.Name = "captionBarSelectionList";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            // 
            // listViewKeyFields
            // 
            this.listViewKeyFields.CheckBoxes = true;
            this.listViewKeyFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.listViewKeyFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.listViewKeyFields, "listViewKeyFields");
            this.listViewKeyFields.Name = "listViewKeyFields";
            this.listViewKeyFields.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewKeyFields.UseCompatibleStateImageBehavior = false;
            this.listViewKeyFields.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader
            // 
            resources.ApplyResources(this.columnHeader, "columnHeader");
            // 
            // OdbcKeyFieldsSelector
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listViewKeyFields);
            this.Controls.Add(this.captionBarSelectionList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OdbcKeyFieldsSelector";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);

        }
    }
}
