/*
 * Provides an administration page for profile definitions: a tree view of definitions with Create,
 * Edit, Delete and Help buttons, plus a WPF validation rule that rejects empty titles. Handlers
 * are attached and the tree is filled only when the page is first activated. Each tree selection
 * stores its node in a shared field, which Edit and Delete walk up to find the enclosing
 * Definition. Create and Edit open a ProfileDesigner dialog whose closing refreshes the tree.
 * Delete asks for confirmation, then runs a job under a status form that removes profiles,
 * sub-details, details and finally the definition, and refreshes the tree.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Profile;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Profile.API;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// This represents the ProfileAdmin option page provided as part of the ProfileAdministration plugin.
    /// </summary>
    public class ProfileAdminPage : DocumentAdminPage
    {
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.GroupBox groupBoxProfileAdmin;
        /// <summary>
        /// Last node reported by the tree view's selection event. Edit and Delete both start from
        /// it, and it stays null until the first selection.
        /// </summary>
        private TreeNode selectedNode;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnDelete;
        private ProfileTreeView profileTreeView;
        /// <summary>
        /// Holds the most recent designer dialog and is replaced on each Create or Edit.
        /// </summary>
        private ProfileDesigner dlg;

        /// <summary>
        /// Creates a new instance of ProfileAdmin
        /// </summary>
        public ProfileAdminPage()
        {
            this.InitializeComponent();
            groupBoxProfileAdmin.Text = Properties.Resources.ProfileDesignerTitle;

            // The remaining wiring, which reads Document.Connection, is done in the
            // first-activation handler, so the handlers are attached only once.
            this.ActivatedFirstTime += new EventHandler(ProfileAdminPage_ActivatedFirstTime);           
        }

        /// <summary>
        /// The below override returns if the license is availabe for the current plugin or not       
        /// </summary>
        public override bool LicenseAvailable()
        {
            Data.DAL.Schema.ITable dummy;

            // Both conditions must hold: the connection offers the "Profile" topic, and the schema
            // contains TB_PROFILE_DEFINITION. The table found is discarded, because only its
            // existence matters.
            return this.Document.Connection.Topics.Contains("Profile") && Document.Connection.GetSchemaInfo().TryGetTable("TB_PROFILE_DEFINITION", out dummy);
        }
        public override bool IsPlugInAvailable
        {
            get
            {
                // The page is offered only on connections running in enterprise mode.
                return Document.Connection.EnterpriseMode;
            }
        }

        /// <summary>
        /// Event Handler for the first time when the Document gets activated
        /// </summary>
        /// <param name="sender">
        /// Sender</param>
        /// <param name="e">
        /// Event Args</param>
        void ProfileAdminPage_ActivatedFirstTime(object sender, EventArgs e)
        {
            // The connection must be set before RefreshTreeView at the end of this handler, which
            // fills the tree from it. The tree's create menu item shares btnCreate_Click with the
            // button.
            profileTreeView.Connection = this.Document.Connection;
            profileTreeView.TreeViewNodeSelected += UpdateButtonState;
            profileTreeView.CreateProfileMenuClicked += btnCreate_Click;
            profileTreeView.DeleteProfileMenuClicked += DeleteProfileMenuClicked;
            btnCreate.Click += btnCreate_Click;
            btnEdit.Click += btnEdit_Click;
            btnDelete.Click += btnDelete_Click;
            btnHelp.Click += btnHelp_Click;
            profileTreeView.RefreshTreeView();
        }

        /// <summary>
        /// Builds the layout: a group box filling the page, four buttons along its top, and the
        /// tree below anchored on all sides so it grows with the page. Edit and Delete start
        /// disabled until a selection enables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxProfileAdmin = new System.Windows.Forms.GroupBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.profileTreeView = new ProfileTreeView();
            this.groupBoxProfileAdmin.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxProfileAdmin
            // 
            this.groupBoxProfileAdmin.Controls.Add(this.btnHelp);
            this.groupBoxProfileAdmin.Controls.Add(this.btnDelete);
            this.groupBoxProfileAdmin.Controls.Add(this.profileTreeView);
            this.groupBoxProfileAdmin.Controls.Add(this.btnEdit);
            this.groupBoxProfileAdmin.Controls.Add(this.btnCreate);
            this.groupBoxProfileAdmin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxProfileAdmin.Location = new System.Drawing.Point(0, 0);
            this.groupBoxProfileAdmin.Name = "groupBoxProfileAdmin";
            this.groupBoxProfileAdmin.Size = new System.Drawing.Size(486, 363);
            this.groupBoxProfileAdmin.TabIndex = 0;
            this.groupBoxProfileAdmin.TabStop = false;
            this.groupBoxProfileAdmin.Text = Properties.Resources.ProfileDesignerTitle;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(405, 29);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = Properties.Resources.AdminProfileDesignerButtonHelp;
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(168, 29);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = Properties.Resources.AdminProfileDesignerButtonDelete;
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // btnEdit
            // 
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(87, 29);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(75, 23);
            this.btnEdit.TabIndex = 1;
            this.btnEdit.Text = Properties.Resources.AdminProfileDesignerButtonEdit;
            this.btnEdit.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.Enabled = true;
            this.btnCreate.Location = new System.Drawing.Point(6, 29);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(75, 23);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = Properties.Resources.AdminProfileDesignerButtonCreate;
            this.btnCreate.UseVisualStyleBackColor = true;
            // 
            // profileTreeView
            // 
            this.profileTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.profileTreeView.Location = new System.Drawing.Point(6, 68);
            this.profileTreeView.Name = "profileTreeView";
            this.profileTreeView.Size = new System.Drawing.Size(474, 289);
            this.profileTreeView.TabIndex = 2;
            // 
            // ProfileAdminPage
            // 
            this.Controls.Add(this.groupBoxProfileAdmin);
            this.Name = "ProfileAdminPage";
            this.Size = new System.Drawing.Size(486, 363);
            this.Text = Properties.Resources.ProfileDesignerTitle;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.groupBoxProfileAdmin.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void UpdateButtonState(object sender, TreeViewEventArgs e)
        {
            selectedNode = e.Node;

            // Nodes whose Tag is null or a Data.Topic act as grouping nodes and disable Edit and
            // Delete. Any other tag, such as a Definition or an item below one, enables both.
            if (null != e.Node.Tag && !(e.Node.Tag is Data.Topic))
            {
                btnEdit.Enabled = true;
                btnDelete.Enabled = true;
            }
            else
            {
                btnEdit.Enabled = false;
                btnDelete.Enabled = false;
            }
        }
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // A context without a definition makes the designer start a new profile definition.
            var context = UiContextData.CreateUiContextDataWithoutDefinition(this.Document);

            dlg = CreateProfileDesignerDialog(context);
            dlg.ShowDialog();
        }
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (selectedNode.Tag != null)
            {
                TreeNode node = selectedNode;
                // Climbs from the selected node, for example a detail node under a definition, to
                // the first node (itself or an ancestor) whose Tag is a Definition, and edits that
                // definition.
                while (!(node.Tag is Definition))
                {
                    node = node.Parent;
                }
                if (node != null)
                {
                    Definition profileDefinition = node.Tag as Definition;

                    if (profileDefinition != null)
                    {
                        var context = UiContextData.CreateUiContextDataWithDefinition(this.Document, profileDefinition);
                        // The dialog's Closed handler refreshes the tree once editing ends.
                        dlg = CreateProfileDesignerDialog(context);
                        dlg.ShowDialog();
                    }
                }
            }
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (null != selectedNode && selectedNode.Tag != null)
            {
                TreeNode node = selectedNode;
                // Uses the same upward walk as Edit, so deleting from a child node removes its
                // whole parent definition.
                while (!(node.Tag is Definition))
                {
                    node = node.Parent;
                }
                // DeleteDefinition asks the user for confirmation before anything is removed.
                DeleteDefinition(node.Tag as Definition);
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.Document.ApplicationObject.ShowHelp(Properties.Resources.Help_ProfileDesignerAdmin);
        }
        private void DeleteDefinition(Definition definition)
        {
            // Confirmation comes first. The tree is reloaded only when DeleteProfileDefinition
            // returns true.
            if (null != definition && MakeSureToDelete(definition))
            {
                if (DeleteProfileDefinition(definition, true))
                    profileTreeView.RefreshTreeView();
            }
        }
        private void DeleteProfileMenuClicked(object sender, TreeViewEventArgs e)
        {
            if (null != e.Node)
            {
                if (e.Node.Tag != null)
                {
                    // The context menu uses the node's own tag without walking up. For a
                    // non-Definition tag, "as" yields null and DeleteDefinition then does nothing.
                    DeleteDefinition(e.Node.Tag as Definition);
                }
            }
        }

        /// <summary>
        /// Makes sure the user wants to delete the definition
        /// </summary>
        /// <param name="def">
        /// Profile Definition
        /// </param>
        private bool MakeSureToDelete(Definition def)
        {
            string promptMessage;
            // The definition's title fills the placeholder in the localized prompt.
            promptMessage = string.Format(Properties.Resources.AdminDeleteProfileDefinitionPromptMessage, def.Title);

            // Show the Message Box with Yes / No options
            TaskDialogResult messageBoxResult = TaskDialog.Show(this, promptMessage, TaskDialogButtons.YesNo, TaskDialogIcons.Warning);

            // Any result other than Yes is treated as a refusal.
            if (messageBoxResult == TaskDialogResult.Yes)
                return true;
            else
                return false;
        }
        #region Profile Delete

        /// <summary>
        /// With a status form, the job runs inside a modal StatusForm showing a progress bar.
        /// Without one, it runs directly with no display. Both paths return true once the job has
        /// returned.
        /// </summary>
        private bool DeleteProfileDefinition(Definition definition, bool withStatusForm)
        {
            bool retValue = false;

            if (withStatusForm)
            {
                using (StatusForm<Definition> status = new StatusForm<Definition>(DeleteProfileDefinitionBackgroundJob))
                {
                    status.Type = ProgressBarType.ProgressBar;
                    status.Parameters = new Definition[]
                    {
                        definition,
                    };
                    // With Cancel hidden, a started deletion runs to completion while the form is
                    // shown.
                    status.CancelButtonVisible = false;
                    status.ShowDialog();
                    retValue = true;
                }

            }
            else
            {
                // Passing a null display makes the job substitute a DummyStatusDisplay.
                DeleteProfileDefinitionBackgroundJob(null, new Definition[]
                    {
                        definition,
                    });
                retValue = true;
            }

            return retValue;
        }

        private void DeleteProfileDefinitionBackgroundJob(IStatusDisplay display, Definition[] parameters)
        {
            if (display == null)
                display = new DummyStatusDisplay();

            // Only the first parameter is used; StatusForm passes the one-element array built
            // above.
            Definition definition = parameters[0];

            if(null != definition)
            {
                // Maximum is details + 3. For example, with 4 details the maximum is 7, while this
                // method itself performs 4 + 1 + 1 = 6 steps. ProfileManager also receives the
                // display while deleting profile features.
                display.Maximum = definition.Details.Count + 3;
                var profileDefinitionDao = new DefinitionDao<Definition>(definition.Connection);
                var profileDefinitionDetailDao = new DefinitionDao<DefinitionDetail>(definition.Connection);
                var profileDefinitionSubDetailDao = new DefinitionDao<DefinitionSubDetail>(definition.Connection);

                // Profiles built from this definition are removed first. For each profile, its
                // features, then its axis feature, then the profile itself are deleted, before any
                // definition rows go.
                FeatureItemCollection<API.Profile> profiles = Profile.API.Profile.GetProfilesByDefinition(definition);
                
                if(profiles.Count >0)
                {
                    foreach (API.Profile profile in profiles)
                    {
                        ProfileManager.DeleteProfileFeaturesByProfile(profile, display);
                        ProfileManager.DeleteAxisFeatureByProfile(profile);
                        profile.Delete();
                    }
                }

                if (definition.Details.Count > 0)
                {
                    foreach (DefinitionDetail profileDetail in definition.Details)
                    {
                        // For each detail, the sub-detail rows whose PROFILE_DETAIL_ID equals the
                        // detail's ID are deleted before the detail rows, so children go before
                        // their parents.
                        profileDefinitionSubDetailDao.DeleteByParentID(profileDetail.ID, "PROFILE_DETAIL_ID");
                        display.Status = string.Format(Properties.Resources.AdminProfileDesignerDeleteSubdetailStatusMessage, profileDetail.Title);
                        display.PerformStep();
                    }
                    // All detail rows of the definition are removed in one call by
                    // PROFILE_DEFINITION_ID, after their sub-details.
                    profileDefinitionDetailDao.DeleteByParentID(definition.ID, "PROFILE_DEFINITION_ID");
                    display.Status = string.Format(Properties.Resources.AdminProfileDesignerDeleteDetailStatusMessage, definition.Title);
                    display.PerformStep();
                }

                // The definition row is deleted last, after every row that refers to it.
                profileDefinitionDao.DeleteByID(definition.ID);

                display.Status = string.Format(Properties.Resources.AdminProfileDesignerDeleteDefinitionStatusMessage, definition.Title);
                display.PerformStep();
            }
        }

        #endregion

        /// <summary>
        /// CreateProfileDesignerDialog attaches this handler, so the tree reloads after every
        /// designer dialog closes, whether or not anything changed.
        /// </summary>
        private void dialogClosed(object sender, EventArgs e)
        {
            profileTreeView.RefreshTreeView();
        }

        /// <summary>
        /// Creates a profile designer dialog
        /// </summary>
        /// <param name="context">
        /// UiContextData which holds the profileDefinition
        /// </param>
        /// <returns>
        /// Returns back a instance of ProfileDesigner already initialized with the correct resources
        /// </returns>
        private ProfileDesigner CreateProfileDesignerDialog(UiContextData context)
        {
            ProfileDesigner dlg = new ProfileDesigner(context);
            // This lets the WPF designer window receive keyboard input when it is opened from this
            // Windows Forms page.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(dlg);
            // Handlers are attached here, before the caller shows the dialog, so the close is
            // always observed.
            dlg.Closed += new EventHandler(dialogClosed);
            return dlg;
        }
    }

    /// <summary>
    /// Validation rule for the ProfileDefinitionTitle
    /// </summary>
    public class ProfileDefinitionTitleValidationRule : Tools.DataValidation.ValidationRule
    {
        /// <summary>
        /// Creates a new instance of the validation rule
        /// </summary>
        public ProfileDefinitionTitleValidationRule()
            : base(null, Properties.Resources.AdminNumericStringValidationMessage)
        {
        }

        /// <summary>
        /// IsEquivalent method compares validation rules to determine if two rules are equivalent.
        /// 
        /// This is important because the base-class' constructor (i.e. Tools.DataValidation.ValidationRule)
        /// registers validation rules globally.
        /// </summary>
        /// <param name="validationRule">
        /// The validation rule
        /// </param>
        /// <returns>
        /// If true the validation rules are identical, else they are not equal.
        /// </returns>
        public override bool IsEquivalent(Tools.DataValidation.ValidationRule validationRule)
        {
            // First check to see if the other rule is of the same type...
            if (!(validationRule is ProfileDefinitionTitleValidationRule))
                return false;

            // Cast the rule...
            ProfileDefinitionTitleValidationRule rule = validationRule as ProfileDefinitionTitleValidationRule;

            // Two rules match when they share this type and the same error message. Since the
            // constructor always passes the same resource string, any two instances compare equal.
            if (!rule.ErrorMessage.Equals(this.ErrorMessage))
                return false;

            return true;
        }

        /// <summary>
        /// The actual method that does the validation
        /// </summary>
        /// <param name="value">
        /// Value
        /// </param>
        /// <param name="cultureInfo">
        /// CultureInfo
        /// </param>
        /// <returns>
        /// Validation Results
        /// </returns>
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The result starts valid and is replaced only when the title text is empty.
            System.Windows.Controls.ValidationResult validationResult = new System.Windows.Controls.ValidationResult(true, null);

            // If value is null, then convert it to an empty string...
            String titleValue = (value == null) ? string.Empty : value.ToString();

            // Check to see if the title is null or empty...
            if (String.IsNullOrEmpty(titleValue))
            {
                // Null becomes "" and fails, as does "". A title of spaces such as "  " passes,
                // because IsNullOrEmpty does not trim. The message is the one given to the base
                // constructor.
                validationResult = new System.Windows.Controls.ValidationResult(false, base.ErrorMessage);
            }

            return validationResult;
        }
    }
}
