/*
 * Edits, per user group, which job templates that group may use, and keeps the edits in memory
 * until Save writes them. The constructor loads every template and, for each user group, the set
 * of template ids whose restriction list names that group. Changing the combo box first stores the
 * ticks of the group shown so far through KeepShownGroup, then ticks each template not restricted
 * for the new group. Save stores the shown group once more, brings each template's restriction
 * list in line with the sets, and updates only the templates whose list changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Sys;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Document = Autodesk.Map.IM.Forms.Document;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using ComboBox = System.Windows.Forms.ComboBox;
using CheckedListBox = System.Windows.Forms.CheckedListBox;

namespace Autodesk.Map.IM.JobManager.Administrator
{
    /// <summary>
    /// The job templates' security seen from the user groups, opened by the job template admin page: for the chosen
    /// user group the templates it may use are ticked. As in the template form, a template stores the groups it is
    /// restricted for, so OK adds a restriction for each template unticked and removes it for each one ticked.
    /// </summary>
    internal class UserGroupSecurityConfigurationForm : DocumentForm
    {
        /// <summary>Per user group the ids of the templates it is restricted for, as edited so far.</summary>
        private readonly Dictionary<Guid, HashSet<long>> restricted = new Dictionary<Guid, HashSet<long>>();
        /// <summary>
        /// Item i of clbTemplates stands for templates[i], because the list box is filled in this
        /// order; every index loop below relies on this.
        /// </summary>
        private readonly List<JobTemplate> templates;
        /// <summary>
        /// The group whose ticks clbTemplates shows now. It is null until the first selection, so
        /// KeepShownGroup then has nothing to store.
        /// </summary>
        private UserGroup shownGroup;

        private Label lblUserGroup;
        private ComboBox cbxUserGroups;
        private CheckedListBox clbTemplates;
        private Button btnOK;
        private Button btnCancel;
        private Button btnHelp;

        internal UserGroupSecurityConfigurationForm(Document document)
            : base(document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            InitializeComponent();

            templates = document.Connection.JobTemplates.ToList();
            foreach (UserGroup group in document.Connection.TBSysConnection.UserGroups)
            {
                // Each group gets an entry before any selection can happen, so the restricted[...]
                // lookups in the handlers find one for every group in the combo box.
                restricted[group.ID] = new HashSet<long>(templates
                    .Where(t => t.UserGroupRestrictionList.Any(r => r.UserGroupId == group.ID))
                    .Select(t => t.ID));
                cbxUserGroups.Items.Add(group);
            }
            foreach (var template in templates)
                clbTemplates.Items.Add(template.Name);

            // Setting the index raises the selection handler, which ticks the first group's
            // templates. With no groups, no entry is selected and the templates stay unticked.
            if (cbxUserGroups.Items.Count > 0)
                cbxUserGroups.SelectedIndex = 0;
        }

        /// <summary>The user group whose templates are shown.</summary>
        internal UserGroup SelectedUserGroup
        {
            get { return cbxUserGroups.SelectedItem as UserGroup; }
            set { cbxUserGroups.SelectedItem = value; }
        }

        /// <summary>The templates ticked for <see cref="SelectedUserGroup"/>: those it may use.</summary>
        internal CheckedListBox Templates
        {
            get { return clbTemplates; }
        }

        private void cbxUserGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old group's ticks are stored before shownGroup moves on; otherwise reticking the
            // list for the new group would lose its edits.
            KeepShownGroup();
            shownGroup = SelectedUserGroup;
            if (shownGroup == null)
                return;
            var ids = restricted[shownGroup.ID];
            for (int i = 0; i < templates.Count; i++)
                clbTemplates.SetItemChecked(i, !ids.Contains(templates[i].ID));
        }

        private void KeepShownGroup()
        {
            if (shownGroup == null)
                return;
            var ids = restricted[shownGroup.ID];
            // The set is rebuilt from the list box, so ticked templates drop out and each unticked
            // one is added.
            ids.Clear();
            for (int i = 0; i < templates.Count; i++)
            {
                if (!clbTemplates.GetItemChecked(i))
                    ids.Add(templates[i].ID);
            }
        }

        /// <summary>
        /// Writes the restrictions of every template whose groups changed.
        /// </summary>
        internal void Save()
        {
            KeepShownGroup();
            foreach (var template in templates)
            {
                bool changed = false;
                var list = template.UserGroupRestrictionList;
                // ToList takes a copy because the loop removes from the same list. Restrictions
                // for groups not in the dictionary are left in place.
                foreach (var restriction in list.Where(r => restricted.ContainsKey(r.UserGroupId) && !restricted[r.UserGroupId].Contains(template.ID)).ToList())
                {
                    list.Remove(restriction);
                    changed = true;
                }
                foreach (var group in restricted.Where(g => g.Value.Contains(template.ID)).Select(g => g.Key))
                {
                    // Groups already in the list are skipped, so no duplicate restriction is added
                    // and the template is not marked changed for them.
                    if (list.Any(r => r.UserGroupId == group))
                        continue;
                    var restriction = new JobTemplateUserGroupRestriction();
                    restriction.UserGroupId = group;
                    list.Add(restriction);
                    changed = true;
                }
                if (changed)
                    Document.Connection.JobTemplates.Update(template);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Runs from the OK click; btnOK also carries DialogResult.OK, which closes the dialog.
            Save();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.Application.ShowHelp(Properties.Resources.help_UserGroupSecurityConfiguration);
        }

        private void InitializeComponent()
        {
            lblUserGroup = new Label();
            cbxUserGroups = new ComboBox();
            clbTemplates = new CheckedListBox();
            btnOK = new Button();
            btnCancel = new Button();
            btnHelp = new Button();
            SuspendLayout();

            lblUserGroup.AutoSize = true;
            lblUserGroup.Location = new System.Drawing.Point(12, 15);
            lblUserGroup.Text = Properties.Resources.TemplatesForUserGroup;

            cbxUserGroups.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxUserGroups.DisplayMember = "Name";
            cbxUserGroups.Location = new System.Drawing.Point(12, 34);
            cbxUserGroups.Size = new System.Drawing.Size(300, 21);
            cbxUserGroups.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxUserGroups.SelectedIndexChanged += cbxUserGroups_SelectedIndexChanged;

            clbTemplates.CheckOnClick = true;
            clbTemplates.Location = new System.Drawing.Point(12, 66);
            clbTemplates.Size = new System.Drawing.Size(300, 219);
            clbTemplates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(75, 296);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Click += btnOK_Click;

            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(156, 296);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            btnHelp.Text = "Help";
            btnHelp.Location = new System.Drawing.Point(237, 296);
            btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnHelp.Click += btnHelp_Click;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 331);
            Controls.AddRange(new System.Windows.Forms.Control[] { lblUserGroup, cbxUserGroups, clbTemplates, btnOK, btnCancel, btnHelp });
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Text = Properties.Resources.TemplateSecurity;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
