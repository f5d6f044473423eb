/*
 * A WinForms user control that shows one template on four tabs: a name box with an edit button, a
 * feature grid with a grouping check box, a checked access list, and read-only connection and
 * relation text boxes. Hosting code fills and reads these controls through the exposed properties,
 * and sets Connection to size the name box. Edits are reported through UiValueChanged, whose
 * property name is one of the four string constants, so a subscriber knows which area changed.
 * Access-list checks are not reported while a tab switch is pending.
 */
namespace Autodesk.Map.IM.Templates.Forms {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq.Expressions;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.Templates;
    using Autodesk.Map.IM.Templates.Properties;
    using Autodesk.Map.IM.Tools;
    using Autodesk.Map.IM.ImageResources;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Data.DataValidation;

    public class TemplateManagementControl : UserControl {

        /// <summary>
        /// These are the PropertyName values sent with UiValueChanged, so subscribers should
        /// compare against these constants.
        /// </summary>
        public const string TemplateName = "TemplateName";
        public const string FeatureGrouping = "FeatureGrouping";
        public const string TemplateFeature = "TemplateFeature";
        public const string AccessSetting = "AccessSetting";

        HashSet<ComboBox> knownComboBoxes = new HashSet<ComboBox>();
        /// <summary>
        /// Set by HandleTabSelected and cleared by HandleSelectedIndexChanged; while it is true,
        /// HandleAccessSettingChanged reports nothing.
        /// </summary>
        bool tabSwitchPending;
        TBConnection connection;

        private IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private TabControl tabControl;
		private TabPage tabPageGeneral;
		private GroupBox groupBox1;
		private Panel panel2;
		private Panel panel4;
		private DataGridView dataGridView;
		private DataGridViewTextBoxColumn ColFeature;
		private DataGridViewTextBoxColumn ColRefRecord;
		private Panel panel3;
		private CheckBox chkBoxFeatureTracking;
		private TabPage tabPageAccess;
		private GroupBox gbxAccess;
		private ListView lstViewAccess;
		private System.Windows.Forms.Label lblAccessFeatureClass;
		private System.Windows.Forms.Label lblAccessDescription;
		private TabPage tabPageConnectivity;
		private GroupBox groupBox2;
		private RichTextBox rtbxConnections;
		private TabPage tabPageRelations;
		private GroupBox gbxRelations;
		private RichTextBox rtbxRelations;
		private Panel panel1;
		private System.Windows.Forms.Label label1;
		private TextBox txtTemplateName;
		private Button btnTemplateNameEdit;

		public TemplateManagementControl() {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // The edit icon is loaded here at run time rather than by InitializeComponent.
            this.btnTemplateNameEdit.Image = IconAsImage.GetIconAsImage("Edit");
        }

        /// <summary>
        /// These accessors hand out the live inner controls, so the host fills them and reads them
        /// back directly.
        /// </summary>
        public DataGridView TemplateFeaturesView {
            get {
                return this.dataGridView;
            }
        }

        public CheckBox FeatureGroupingCheckBox {
            get {
                return this.chkBoxFeatureTracking;
            }
        }

        public DataGridViewTextBoxColumn GridViewFeatureColumn {
            get {
                return this.ColFeature;
            }
        }

        public DataGridViewTextBoxColumn GridViewRefRecordColumn {
            get {
                return this.ColRefRecord;
            }
        }

        public RichTextBox RelationsTextBox {
            get {
                return this.rtbxRelations;
            }
        }

        public RichTextBox ConnectionsTextBox {
            get {
                return this.rtbxConnections;
            }
        }

        public ListView AccessListView {
            get {
                return this.lstViewAccess;
            }
        }

        public TextBox TemplateNameTextBox {
            get {
                return this.txtTemplateName;
            }
        }

        public Button TemplateNameEditButton {
            get {
                return this.btnTemplateNameEdit;
            }
        }

        public TBConnection Connection {
            get {
                return connection;
            }
            // Setting null keeps the previous MaxLength.
            set {
                connection = value;
                if (connection != null) {
                    // Caps the name box at the maximum length the data model gives for
                    // Template.Name; GetValueOrDefault yields 0 when no maximum is set.
                    TemplateNameTextBox.MaxLength = AttributeCache.GetAttribute(connection, typeof(Template), ReflectionUtilities.GetPropertyName<Template, string>(template => template.Name)).GetMaxLength().GetValueOrDefault();
                }
            }
        }

        public event EventHandler<PropertyChangedEventArgs> UiValueChanged;

        /// <summary>
        /// Copying the handler is not needed here because events are only raised on the UI thread
        /// by these control handlers.
        /// </summary>
        void OnUiValueChanged(PropertyChangedEventArgs eventArgs) {
            if (UiValueChanged != null) {
                UiValueChanged(this, eventArgs);
            }
        }

        void HandleTemplateNameChanged(object sender, EventArgs e) {
            OnUiValueChanged(new PropertyChangedEventArgs(TemplateName));
        }

        void HandleFeatureGroupingChanged(object sender, EventArgs e) {
            OnUiValueChanged(new PropertyChangedEventArgs(FeatureGrouping));
        }

        void HandleTemplateFeatureChanged(object sender, DataGridViewCellEventArgs e) {
            OnUiValueChanged(new PropertyChangedEventArgs(TemplateFeature));
        }

        /// <summary>
        /// ItemChecked also fires for check changes the user did not make, so changes seen between
        /// the Selected event and SelectedIndexChanged are dropped.
        /// </summary>
        void HandleAccessSettingChanged(object sender, ItemCheckedEventArgs e) {
            if (!tabSwitchPending) {
                OnUiValueChanged(new PropertyChangedEventArgs(AccessSetting));
            }
        }

        void HandleTabSelected(object sender, TabControlEventArgs e) {
            tabSwitchPending = true;
        }

        void HandleSelectedIndexChanged(object sender, EventArgs e) {
            tabSwitchPending = false;
        }

        /// <summary>
        /// The name box starts read-only; this unlocks it, focuses it and puts the caret after the
        /// last character with nothing selected.
        /// </summary>
        void HandleNameEditClick(object sender, EventArgs e) {
            txtTemplateName.ReadOnly = false;

            txtTemplateName.Focus();

            txtTemplateName.SelectionStart = txtTemplateName.Text.Length;
            txtTemplateName.SelectionLength = 0;

            // Raised even though the text is unchanged, so listeners also learn when the box
            // becomes editable.
            OnUiValueChanged(new PropertyChangedEventArgs(TemplateName));
        }

        /// <summary>
        /// A DataGridView normally raises CellValueChanged only when the cell edit ends. Committing
        /// as soon as the cell turns dirty makes HandleTemplateFeatureChanged fire right away. For
        /// example, it fires when a check box is clicked.
        /// </summary>
        void HandleCurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (this.dataGridView.IsCurrentCellInEditMode && this.dataGridView.IsCurrentRowDirty) {
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing ) {
			// components is never assigned in InitializeComponent, so it stays null and only the
			// base disposal runs.
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        void InitializeComponent() {
            var generatedResources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateManagementControl));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.ColFeature = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColRefRecord = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panel3 = new System.Windows.Forms.Panel();
			this.chkBoxFeatureTracking = new System.Windows.Forms.CheckBox();
			this.tabPageAccess = new System.Windows.Forms.TabPage();
			this.gbxAccess = new System.Windows.Forms.GroupBox();
			this.lstViewAccess = new System.Windows.Forms.ListView();
			this.lblAccessFeatureClass = new System.Windows.Forms.Label();
			this.lblAccessDescription = new System.Windows.Forms.Label();
			this.tabPageConnectivity = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rtbxConnections = new System.Windows.Forms.RichTextBox();
			this.tabPageRelations = new System.Windows.Forms.TabPage();
			this.gbxRelations = new System.Windows.Forms.GroupBox();
			this.rtbxRelations = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnTemplateNameEdit = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTemplateName = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.panel3.SuspendLayout();
			this.tabPageAccess.SuspendLayout();
			this.gbxAccess.SuspendLayout();
			this.tabPageConnectivity.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPageRelations.SuspendLayout();
			this.gbxRelations.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			generatedResources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.tabControl, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageGeneral);
			this.tabControl.Controls.Add(this.tabPageAccess);
			this.tabControl.Controls.Add(this.tabPageConnectivity);
			this.tabControl.Controls.Add(this.tabPageRelations);
			generatedResources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.HandleTabSelected);
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.HandleSelectedIndexChanged);
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.Controls.Add(this.groupBox1);
			generatedResources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panel2);
			generatedResources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel4);
			this.panel2.Controls.Add(this.panel3);
			generatedResources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.dataGridView);
			generatedResources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			generatedResources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColFeature,
            this.ColRefRecord});
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.HandleTemplateFeatureChanged);
			this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.HandleCurrentCellDirtyStateChanged);
			// 
			// ColFeature
			// 
			generatedResources.ApplyResources(this.ColFeature, "ColFeature");
			this.ColFeature.Name = "ColFeature";
			this.ColFeature.ReadOnly = true;
			// 
			// ColRefRecord
			// 
			generatedResources.ApplyResources(this.ColRefRecord, "ColRefRecord");
			this.ColRefRecord.Name = "ColRefRecord";
			this.ColRefRecord.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ColRefRecord.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.chkBoxFeatureTracking);
			generatedResources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// chkBoxFeatureTracking
			// 
			generatedResources.ApplyResources(this.chkBoxFeatureTracking, "chkBoxFeatureTracking");
			this.chkBoxFeatureTracking.Name = "chkBoxFeatureTracking";
			this.chkBoxFeatureTracking.UseVisualStyleBackColor = true;
			this.chkBoxFeatureTracking.CheckStateChanged += new System.EventHandler(this.HandleFeatureGroupingChanged);
			// 
			// tabPageAccess
			// 
			this.tabPageAccess.Controls.Add(this.gbxAccess);
			generatedResources.ApplyResources(this.tabPageAccess, "tabPageAccess");
			this.tabPageAccess.Name = "tabPageAccess";
			this.tabPageAccess.UseVisualStyleBackColor = true;
			// 
			// gbxAccess
			// 
			this.gbxAccess.Controls.Add(this.lstViewAccess);
			this.gbxAccess.Controls.Add(this.lblAccessFeatureClass);
			this.gbxAccess.Controls.Add(this.lblAccessDescription);
			generatedResources.ApplyResources(this.gbxAccess, "gbxAccess");
			this.gbxAccess.Name = "gbxAccess";
			this.gbxAccess.TabStop = false;
			// 
			// lstViewAccess
			// 
			generatedResources.ApplyResources(this.lstViewAccess, "lstViewAccess");
			this.lstViewAccess.CheckBoxes = true;
			this.lstViewAccess.Name = "lstViewAccess";
			this.lstViewAccess.UseCompatibleStateImageBehavior = false;
			this.lstViewAccess.View = System.Windows.Forms.View.List;
			this.lstViewAccess.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.HandleAccessSettingChanged);
			// 
			// lblAccessFeatureClass
			// 
			generatedResources.ApplyResources(this.lblAccessFeatureClass, "lblAccessFeatureClass");
			this.lblAccessFeatureClass.Name = "lblAccessFeatureClass";
			// 
			// lblAccessDescription
			// 
			generatedResources.ApplyResources(this.lblAccessDescription, "lblAccessDescription");
			this.lblAccessDescription.Name = "lblAccessDescription";
			// 
			// tabPageConnectivity
			// 
			this.tabPageConnectivity.Controls.Add(this.groupBox2);
			generatedResources.ApplyResources(this.tabPageConnectivity, "tabPageConnectivity");
			this.tabPageConnectivity.Name = "tabPageConnectivity";
			this.tabPageConnectivity.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rtbxConnections);
			generatedResources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// rtbxConnections
			// 
			generatedResources.ApplyResources(this.rtbxConnections, "rtbxConnections");
			this.rtbxConnections.DetectUrls = false;
			this.rtbxConnections.Name = "rtbxConnections";
			this.rtbxConnections.ReadOnly = true;
			// 
			// tabPageRelations
			// 
			this.tabPageRelations.Controls.Add(this.gbxRelations);
			generatedResources.ApplyResources(this.tabPageRelations, "tabPageRelations");
			this.tabPageRelations.Name = "tabPageRelations";
			this.tabPageRelations.UseVisualStyleBackColor = true;
			// 
			// gbxRelations
			// 
			this.gbxRelations.Controls.Add(this.rtbxRelations);
			generatedResources.ApplyResources(this.gbxRelations, "gbxRelations");
			this.gbxRelations.Name = "gbxRelations";
			this.gbxRelations.TabStop = false;
			// 
			// rtbxRelations
			// 
			generatedResources.ApplyResources(this.rtbxRelations, "rtbxRelations");
			this.rtbxRelations.DetectUrls = false;
			this.rtbxRelations.Name = "rtbxRelations";
			this.rtbxRelations.ReadOnly = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnTemplateNameEdit);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.txtTemplateName);
			generatedResources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnTemplateNameEdit
			// 
			generatedResources.ApplyResources(this.btnTemplateNameEdit, "btnTemplateNameEdit");
			this.btnTemplateNameEdit.Name = "btnTemplateNameEdit";
			this.btnTemplateNameEdit.UseVisualStyleBackColor = true;
			this.btnTemplateNameEdit.Click += new System.EventHandler(this.HandleNameEditClick);
			// 
			// label1
			// 
			generatedResources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txtTemplateName
			// 
			generatedResources.ApplyResources(this.txtTemplateName, "txtTemplateName");
			this.txtTemplateName.Name = "txtTemplateName";
			this.txtTemplateName.ReadOnly = true;
			this.txtTemplateName.TextChanged += new System.EventHandler(this.HandleTemplateNameChanged);
			// 
			// TemplateManagementControl
			// 
			generatedResources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TemplateManagementControl";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.panel3.ResumeLayout(false);
			this.tabPageAccess.ResumeLayout(false);
			this.gbxAccess.ResumeLayout(false);
			this.tabPageConnectivity.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tabPageRelations.ResumeLayout(false);
			this.gbxRelations.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
