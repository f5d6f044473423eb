/*
 * Shows a dialog where the user picks one Primavera P6 project from a list view. The constructor
 * builds the designer controls, swaps their resource-key text for localised text, and adds one row
 * per project, keeping the Project object in each row's Tag. It preselects the project named in
 * the identification string, or else the first row. If the list is empty, the Select button is
 * disabled. After the dialog closes, SelectedProject reads back the chosen row, and both the Help
 * button and F1 lead to ShowHelp.
 */
namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using Primavera.Ws.P6.Project;
	
	/// <summary>
	/// Interface for a list view of projects from the Primavera community P6 project database
	/// </summary>
    public class ProjectListDlg : System.Windows.Forms.Form, Autodesk.Pelvotor.Gui.Interface.IHelp
    {
        #region Designer variables
        private System.Windows.Forms.ListView m_projectList;
        private System.Windows.Forms.ColumnHeader m_colId;
        private System.Windows.Forms.ColumnHeader m_colName;
        private System.Windows.Forms.ColumnHeader m_colGUID;
        private System.Windows.Forms.ColumnHeader m_colProjectId;
        public System.Windows.Forms.Button m_btnSelect;
        public System.Windows.Forms.Button m_btnCancel;
        private Button m_btnHelp;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor and destructors
        /// <summary>
        /// Call this form to get the project that the user wants to use
        /// </summary>
        public ProjectListDlg(List<Project> projects, string identificationString)
        {
			InitializeComponent();

            // The designer texts are resource keys such as tlplug_PrimaveraWS_ProjList_Select. The
            // form and its controls go through LocaliseControl, while each column header's text is
            // passed through LocaliseString on its own.
            ProjectProviderPrimaveraP6 provider = ProjectProviderPrimaveraP6.Provider;
            provider.LocaliseControl(this);
            m_colId.Text = provider.LocaliseString(m_colId.Text);
            m_colName.Text = provider.LocaliseString(m_colName.Text);
            m_colGUID.Text = provider.LocaliseString(m_colGUID.Text);
            m_colProjectId.Text = provider.LocaliseString(m_colProjectId.Text);

            // The value stays -1 when the string is null or does not split into exactly six
            // colon-separated parts. If it does, TryParse writes the sixth field into it, so
            // "a:b:c:d:e:42" selects ObjectId 42, and a sixth field that is not a number leaves 0.
            int selectedProjectID = -1;
            if (identificationString != null)
            {
                string[] parts = identificationString.Split(new char[] { ':' });
                if (parts.Length == 6)
                {
                    int.TryParse(parts[5], out selectedProjectID);
                }
            }
            foreach (Project p in projects)
            {
                // The row's text and subitems fill the four columns in the order they were added
                // in InitializeComponent: Id, Name, GUID, ObjectId.
                ListViewItem item = new ListViewItem(p.Id);
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, p.Name));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, p.GUID.ToString()));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, p.ObjectId.ToString()));
                // SelectedProject reads this Tag back, so each row must carry its Project.
                item.Tag = p;
                m_projectList.Items.Add(item);
                if (p.ObjectId == selectedProjectID)
                    item.Selected = true;
            }
            // This makes sure a non-empty list always opens with a selected row, so Select can be
            // pressed at once.
            if (m_projectList.Items.Count > 0)
            {
                if (m_projectList.SelectedItems.Count == 0)
                    m_projectList.Items[0].Selected = true;
            }
            else
            {
                this.m_btnSelect.Enabled = false;
            }
        }
        #endregion

        #region Event handlers
        private void SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Select can only be pressed while a row is selected, and SelectedProject relies on
            // that.
            this.m_btnSelect.Enabled = m_projectList.SelectedItems.Count > 0;
        }
        #endregion

        
        #region Public accessors
        /// <summary>
        /// Get which project was selected
        /// </summary>
        public Project SelectedProject
        {
            get
            {
                // The getter throws when nothing is selected, so read it only after the dialog
                // returns OK.
                return m_projectList.SelectedItems[0].Tag as Project;
            }
        }
        #endregion

        #region Form event handlers
        /// <summary>
        /// Focus the list and scroll the selected project into view
        /// </summary>
        private void ProjectListDlg_Shown(object sender, System.EventArgs e)
        {
            // Focus and scrolling only make sense when there is a selected row to show.
            if (m_projectList.SelectedItems.Count > 0)
            {
                m_projectList.Focus();
                m_projectList.EnsureVisible(m_projectList.SelectedItems[0].Index);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_projectList = new System.Windows.Forms.ListView();
            this.m_colId = new System.Windows.Forms.ColumnHeader();
            this.m_colName = new System.Windows.Forms.ColumnHeader();
            this.m_colGUID = new System.Windows.Forms.ColumnHeader();
            this.m_colProjectId = new System.Windows.Forms.ColumnHeader();
            this.m_btnHelp = new System.Windows.Forms.Button();
            System.Windows.Forms.Panel panel1 = new System.Windows.Forms.Panel();
            System.Windows.Forms.Panel panel2 = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label m_lblPrompt = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(this.m_btnHelp);
            panel1.Controls.Add(this.m_btnSelect);
            panel1.Controls.Add(this.m_btnCancel);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 236);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(596, 48);
            panel1.TabIndex = 1;
            // 
            // m_btnSelect
            // 
            this.m_btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnSelect.Location = new System.Drawing.Point(428, 13);
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.Size = new System.Drawing.Size(75, 23);
            this.m_btnSelect.TabIndex = 1;
            this.m_btnSelect.Text = "tlplug_PrimaveraWS_ProjList_Select";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(509, 13);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_ProjList_Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.Controls.Add(m_lblPrompt);
            panel2.Dock = System.Windows.Forms.DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(596, 32);
            panel2.TabIndex = 2;
            // 
            // m_lblPrompt
            // 
            m_lblPrompt.AutoSize = true;
            m_lblPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_lblPrompt.Location = new System.Drawing.Point(4, 13);
            m_lblPrompt.Name = "m_lblPrompt";
            m_lblPrompt.Size = new System.Drawing.Size(224, 13);
            m_lblPrompt.TabIndex = 0;
            m_lblPrompt.Text = "tlplug_PrimaveraWS_ProjList_Heading";
            // 
            // m_projectList
            // 
            this.m_projectList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colId,
            this.m_colName,
            this.m_colGUID,
            this.m_colProjectId});
            this.m_projectList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_projectList.FullRowSelect = true;
            this.m_projectList.Location = new System.Drawing.Point(0, 32);
            this.m_projectList.MultiSelect = false;
            this.m_projectList.Name = "m_projectList";
            this.m_projectList.Size = new System.Drawing.Size(596, 204);
            this.m_projectList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_projectList.TabIndex = 0;
            this.m_projectList.UseCompatibleStateImageBehavior = false;
            this.m_projectList.View = System.Windows.Forms.View.Details;
            this.m_projectList.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
            // 
            // m_colId
            // 
            this.m_colId.Text = "tlplug_PrimaveraWS_ProjList_ProjectId";
            this.m_colId.Width = 140;
            // 
            // m_colName
            // 
            this.m_colName.Text = "tlplug_PrimaveraWS_ProjList_ProjectName";
            this.m_colName.Width = 240;
            // 
            // m_colGUID
            // 
            this.m_colGUID.Text = "tlplug_PrimaveraWS_ProjList_GUID";
            this.m_colGUID.Width = 140;
            // 
            // m_colProjectId
            // 
            this.m_colProjectId.Text = "tlplug_PrimaveraWS_ProjList_ID";
            this.m_colProjectId.Width = 40;
            // 
            // m_btnHelp
            // 
            this.m_btnHelp.Location = new System.Drawing.Point(12, 13);
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Size = new System.Drawing.Size(75, 23);
            this.m_btnHelp.TabIndex = 6;
            this.m_btnHelp.Text = "tlplug_PrimaveraWS_Dlg_Help";
            this.m_btnHelp.UseVisualStyleBackColor = true;
            this.m_btnHelp.Click += new System.EventHandler(this.HelpClicked);
            // 
            // ProjectListDlg
            // 
            this.AcceptButton = this.m_btnSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(596, 284);
            this.ControlBox = false;
            this.Controls.Add(this.m_projectList);
            this.Controls.Add(panel2);
            this.Controls.Add(panel1);
            this.MaximumSize = new System.Drawing.Size(1000, 776);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ProjectListDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_ProjList_Title";
            this.Shown += new System.EventHandler(this.ProjectListDlg_Shown);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void HelpClicked(object sender, EventArgs e)
        {
            // The Help button and F1 (OnHelpRequested) both run ShowHelp, so they behave the same.
            ShowHelp();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
        }

        #region IHelp Members
        /// <summary>
        /// The setter does nothing, and the getter always returns the default help file.
        /// </summary>
        public string HelpFile
        {
            get
            {
                return Autodesk.Pelvotor.Gui.NWHelp.DefaultHelpFile;
            }
            set
            {
            }
        }

        public string HelpID
        {
            get
            {
                // HelpID is a fixed topic key, and assigning it has no effect.
                return "dlg_P6_WEBSERVICES_PROJECT_SELECT";
            }
            set
            {
            }
        }

        public event Autodesk.Pelvotor.Gui.Interface.OverrideHelpHandler OverrideHelpEvent;
        /// <summary>
        /// Handlers of OverrideHelpEvent run first, and if any of them sets Handled, the default
        /// help viewer is not opened.
        /// </summary>
        public void ShowHelp()
        {
            Autodesk.Pelvotor.Gui.Interface.OverrideHelpArgs args = new Autodesk.Pelvotor.Gui.Interface.OverrideHelpArgs();
            if (OverrideHelpEvent != null)
            {
                OverrideHelpEvent(this, args);
            }
            if (!args.Handled)
            {
                Autodesk.Pelvotor.Gui.NWHelp.ShowHelp(this);
            }
        }

        /// <summary>
        /// Returning false reports that no help is given for a screen point.
        /// </summary>
        public bool TryShowHelpAtScreenPoint(System.Drawing.Point screenPos)
        {
            return false;
        }

        /// <summary>
        /// Returning false reports that no help is given for the highlighted item.
        /// </summary>
        public bool TryShowHelpForHighlight()
        {
            return false;
        }
        #endregion
    }
}
