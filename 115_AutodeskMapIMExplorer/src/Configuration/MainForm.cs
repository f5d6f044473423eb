/*
 * Provides the administration page for explorer profiles. It lists the tree groups of the
 * document's explorer. For the chosen group it edits which tree definitions the group holds, their
 * priority order, and which user groups may use it, while a SqlTreeView previews the resulting
 * tree. Work starts at first activation, which takes the explorer from the document connection and
 * fills the profile combo box. Changing the combo box selection sets SelectedGroup, whose setter
 * rebuilds the definition lists, the preview and the user-group lists under the isInitializing
 * flag. The selected definitions are mirrored in a local prioritized collection of
 * PrioritizedGroupDefItem wrappers, which cache priority changes and write only modified ones back
 * to their TreeGroupDef.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using PictureBox = System.Windows.Forms.PictureBox;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools;
using SpecificForms = Autodesk.Map.IM.Forms.UserControls;

namespace Autodesk.Map.IM.Explorer.Configuration
{
	public partial class MainForm : DocumentAdminPage
	{
		/// <summary>
		/// btnRemoveGroup_Click refuses to delete the profile with this ID.
		/// </summary>
		public const long DefaultExplorerGroupID = 1;

		/// <summary>
		/// Set in MainForm_ActivatedFirstTime. RefreshGroups, RefreshAvailable, the permission
		/// properties and the edit methods read it, so they assume first activation has already
		/// happened.
		/// </summary>
		private Autodesk.Map.IM.Data.Explorer.TreeExplorer explorer;
		/// <summary>
		/// Backing field of SelectedGroup. Assign through the property so the panels and the
		/// preview follow; SwitchPriorities reads the field directly.
		/// </summary>
		private TreeGroup selectedGroup;

		/// <summary>
		/// True while the SelectedGroup setter rebuilds the lists, so
		/// lbxGroups_SelectedIndexChanged does not re-enter the setter.
		/// </summary>
		private bool isInitializing;

		/// <summary>
		/// Mirror of the selected group's group definitions that have a Definition. RefreshSelected
		/// rebuilds it, and AddDefinition and SwitchPriorities use it to compute and reorder
		/// priorities.
		/// </summary>
		private readonly Autodesk.Map.IM.Collections.Generic.PrioritizedCollection<PrioritizedGroupDefItem>
			prioritizedSelectedGroupDefs;

		private System.ComponentModel.Container components;
		private Autodesk.Map.IM.Forms.Desktop.Controls.ListBox lbxAvailableDefinitions;
		private Autodesk.Map.IM.Forms.Desktop.Controls.ListBox lbxSelectedDefinitions;

		private Button btnRemoveDefinition;
		private Button btnAddDefinition;
		private Button btnSaveTree;
		private Button btnUpDefinition;
		private Button btnDownDefinition;
		private Panel pnlProfileSettings;
		private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView sqlTV;
		private Button btnAddProfile;
		private Button btnRemoveProfile;
		private Button btnRenameProfile;
		private GroupBox gbxMain;
		private Label lblNodes;
		private Panel pnlHeader;
		private Label lblDefinitionsInProfile;
		private Label label3;
		private Button buttonHelp;
		private Label lblExplorerProfile;
		private ComboBox lbxProfiles;
		private ListBox lbxUsergroupWithoutAccess;
		private ListBox lbxUserGroupWithAccess;
		private Label labelUsergroupWithoutAccess;
		private Label lblUserGroupWithAccess;
		private Button btnRemoveUsergroup;
		private Button btnAddUsergroup;
		private SpecificForms.LineLabel lblProfileSecurity;
		private Panel pnlProfileSecurity;
		private Splitter splitter1;
		private SpecificForms.LineLabel lblProfileSettings;


		/// <summary>
		/// The collection gets the bounds 0 and 0x3FFFFFFF and compares items by their TreeGroupDef
		/// ID, so two wrappers of the same group definition count as one item.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			SetButtonsImage();

			prioritizedSelectedGroupDefs = new Autodesk.Map.IM.Collections.Generic.PrioritizedCollection<PrioritizedGroupDefItem>(
				0, 0x3FFFFFFF, PrioritizedGroupDefItemEqualityComparer.Default);
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			Text = Resources.ExplorerManager;
			this.MenuItemText = Resources.MenuItemExplorerManager;
		}

		/// <summary>
		/// The explorer of the page's document is taken on first activation, as the explorer's
		/// configurator page does; the tree preview is attached to the document and the profiles are listed.
		/// </summary>
		private void MainForm_ActivatedFirstTime(object sender, System.EventArgs e)
		{
			// The three subscriptions rebuild both definition lists whenever the explorer's
			// definitions are added, updated or removed.
			explorer = Document.Connection.TreeExplorer;
			explorer.Definitions.AfterAdd += Definitions_Added;
			explorer.Definitions.AfterUpdate += Definitions_Updated;
			explorer.Definitions.AfterRemove += Definitions_Removed;
			sqlTV.Document = Document;
			RefreshGroups();
			// For a guest user the whole page is disabled.
			Enabled = !Document.Connection.IsGuestUser;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void SetButtonsImage()
		{
			btnAddDefinition.Image = IconAsImage.Right;
			btnAddUsergroup.Image = IconAsImage.Right;
			btnRemoveDefinition.Image = IconAsImage.Left;
			btnRemoveUsergroup.Image = IconAsImage.Left;
			btnDownDefinition.Image = IconAsImage.Down;
			btnUpDefinition.Image = IconAsImage.Up;
		}

		private void RefreshTree()
		{
			sqlTV.RefreshTree();
		}

		/// <summary>
		/// Rebuilds the profile combo box with a depth-first walk that starts at every group
		/// without a parent, so each group is listed once, under its root. The combo box is sorted,
		/// so it shows the groups alphabetically rather than in walk order. Setting SelectedIndex
		/// raises SelectedIndexChanged, which assigns SelectedGroup unless isInitializing is true.
		/// With no groups, nothing is selected.
		/// </summary>
		private void RefreshGroups()
		{
			lbxProfiles.Items.Clear();
			for (int i = 0; i < explorer.Groups.Count; ++i)
			{
				var group = explorer.Groups[i];
				if (!group.HasParentGroup)
				{
					RefreshGroups(group);
				}
			}

			if (lbxProfiles.Items.Count > 0)
				lbxProfiles.SelectedIndex = 0;
		}

		/// <summary>
		/// Adds the group and reselects it when its ID matches the current SelectedGroup, comparing
		/// by ID rather than by reference, then recurses into its child groups.
		/// </summary>
		private void RefreshGroups(TreeGroup group)
		{
			lbxProfiles.Items.Add(group);
			if (SelectedGroup != null && SelectedGroup.ID == group.ID)
			{
				lbxProfiles.SelectedItem = group;
			}

			foreach (var child in group.ChildGroups)
			{
				RefreshGroups(child);
			}
		}

		/// <summary>
		/// Sorts every user group of the application connection into the two lists, by whether the
		/// selected profile's UserGroups contains it. Each button is enabled only with Select plus
		/// Update, or Select plus Delete, rights on that table. With no profile both lists stay
		/// empty and both buttons are disabled.
		/// </summary>
		private void RefreshUserGroups()
		{
			lbxUserGroupWithAccess.Items.Clear();
			lbxUsergroupWithoutAccess.Items.Clear();

			if (SelectedGroup != null)
			{
				foreach (Autodesk.Map.IM.Data.Sys.UserGroup usergroup in Application.Connection.UserGroups)
				{
					if (SelectedGroup.UserGroups.Contains(usergroup))
						lbxUserGroupWithAccess.Items.Add(usergroup);
					else
						lbxUsergroupWithoutAccess.Items.Add(usergroup);
				}

				lblUserGroupWithAccess.Text = string.Format(Resources.UserGroupWithAccessTo, SelectedGroup.Name);
				labelUsergroupWithoutAccess.Text = string.Format(Resources.UserGroupWithNoAccessTo, SelectedGroup.Name);

				btnAddUsergroup.Enabled = SelectedGroup.UserGroups.Table.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Update);
				btnRemoveUsergroup.Enabled = SelectedGroup.UserGroups.Table.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Delete);
				return;
			}

			btnAddUsergroup.Enabled = btnRemoveUsergroup.Enabled = false;
		}

		/// <summary>
		/// Rebuilds the selected list and the prioritized mirror together from the group's
		/// GroupDefs, skipping entries whose Definition is null. Each entry's key is the definition
		/// ID as text, and its tag is the wrapper that SelectedGroupDef reads back. The previous
		/// selection is restored if its key was not empty.
		/// </summary>
		private void RefreshSelected()
		{
			string currSelected = lbxSelectedDefinitions.Items.SelectedKey;
			lbxSelectedDefinitions.Items.Clear();
			PrioritizedSelectedGroupDefs.Clear();

			if (SelectedGroup != null)
			{
				foreach (var groupdef in SelectedGroup.GroupDefs)
				{
					if (groupdef.Definition != null)
					{
						var prioritizedGroupDefItem = new PrioritizedGroupDefItem(groupdef);
						lbxSelectedDefinitions.Items.Add(
							groupdef.Definition.ID.ToString(), groupdef.Definition.Name, prioritizedGroupDefItem);
						PrioritizedSelectedGroupDefs.Add(prioritizedGroupDefItem);
					}
				}
			}

			// Removing needs at least one entry plus Select and Delete rights on the group
			// definitions.
			btnRemoveDefinition.Enabled = lbxSelectedDefinitions.Items.Count > 0 && canRemoveDefinition;
			if (currSelected.Length > 0)
				lbxSelectedDefinitions.Items.SelectedKey = currSelected;
		}

		/// <summary>
		/// Offers every definition that the selected group does not hold yet; a child group is only
		/// offered definitions its parent already holds. Example: the parent holds definitions 3
		/// and 7 and the child holds 3, so only 7 is offered.
		/// </summary>
		private void RefreshAvailable()
		{
			string currSelected = lbxAvailableDefinitions.Items.SelectedKey;
			lbxAvailableDefinitions.Items.Clear();

			if (SelectedGroup != null)
			{
				foreach (var def in explorer.Definitions)
				{
					if (!SelectedGroup.HasParentGroup || SelectedGroup.ParentGroup.GroupDefs.Any(a => a.DefinitionID == def.ID))
					{
						if (!SelectedGroup.GroupDefs.Any(a => a.DefinitionID == def.ID))
						{
							lbxAvailableDefinitions.Items.Add(def.ID.ToString(), def.Name);
						}
					}
				}
			}

			// Adding needs at least one offered entry plus Select, Update and Insert rights.
			btnAddDefinition.Enabled = lbxAvailableDefinitions.Items.Count > 0 && canAddDefinition;
			if (currSelected.Length > 0)
				lbxAvailableDefinitions.Items.SelectedKey = currSelected;
		}

		/// <summary>
		/// Assigning this brings the whole page in line with a profile. Null hides the settings
		/// panel; otherwise the selected list, the available list, the preview and the user groups
		/// are rebuilt in that order.
		/// </summary>
		private TreeGroup SelectedGroup
		{
			get { return selectedGroup; }
			set
			{
				selectedGroup = value;
				// The preview is pointed at the group before the early return, so it also receives
				// null.
				sqlTV.SelectedGroup = selectedGroup;
				if (selectedGroup == null)
				{
					pnlProfileSettings.Visible = false;
					return;
				}

				try
				{
					pnlProfileSettings.Visible = true;
					// Rebuilding the list boxes can raise selection events; this flag makes
					// lbxGroups_SelectedIndexChanged ignore them. The flag is cleared even if a
					// refresh throws.
					isInitializing = true;
					RefreshSelected();
					RefreshAvailable();
					RefreshTree();
					RefreshUserGroups();
					lblDefinitionsInProfile.Text = string.Format(Resources.MainFormDefinitions, selectedGroup.Name);

					isInitializing = false;
				}
				catch (Autodesk.Map.IM.Exception.IMException ex)
				{
					// Only IMException is caught and shown here; any other exception propagates
					// after the finally block clears the flag.
					MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					isInitializing = false;
				}
			}
		}

		/// <summary>
		/// The wrapper behind the highlighted entry of the selected list, or null when the selected
		/// key is empty.
		/// </summary>
		private PrioritizedGroupDefItem SelectedGroupDef
		{
			get
			{
				if (lbxSelectedDefinitions.Items.SelectedKey.Length > 0)
					return lbxSelectedDefinitions.Items.SelectedTag as PrioritizedGroupDefItem;

				return null;
			}
		}

		/// <summary>
		/// Parses the highlighted key, which RefreshAvailable set to the definition ID, back into a
		/// long and looks up that definition; null when nothing is highlighted.
		/// </summary>
		private TreeDefinition AvailableDefinition
		{
			get
			{
				if (lbxAvailableDefinitions.Items.SelectedKey.Length > 0)
				{
					return
						explorer.Definitions[System.Convert.ToInt64(lbxAvailableDefinitions.Items.SelectedKey)];
				}
				return null;
			}
		}

		private Autodesk.Map.IM.Collections.Generic.PrioritizedCollection<PrioritizedGroupDefItem> PrioritizedSelectedGroupDefs
		{
			get { return prioritizedSelectedGroupDefs; }
		}

		private bool canAddDefinition
		{
			get { return explorer.GroupDefs.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Update, PrivilegeType.Insert); }
		}

		private bool canRemoveDefinition
		{
			get { return explorer.GroupDefs.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Delete); }
		}

		/// <summary>
		/// Gives a new profile its starting content: definition ID 1 at priority 1 and definition
		/// ID 2 at priority 0, each only if it exists. It reads SelectedGroup, so the caller must
		/// set that first, and it does nothing without add rights.
		/// </summary>
		private void AddDefaultDefinitions()
		{
			if (!canAddDefinition)
			{
				return;
			}

			var rsDef = explorer.Definitions[1L];
			if (rsDef != null)
				explorer.GroupDefs.Add(SelectedGroup, rsDef, 1);

			var mapbookDef = explorer.Definitions[2L];
			if (mapbookDef != null)
				explorer.GroupDefs.Add(SelectedGroup, mapbookDef, 0);

			RefreshAvailable();
			RefreshSelected();
			RefreshTree();
		}

		/// <summary>
		/// Adds the highlighted available definition to the selected group and refreshes the lists
		/// and the preview; it does nothing without rights, a highlighted definition or a group.
		/// </summary>
		private void AddDefinition()
		{
			if (!canAddDefinition || AvailableDefinition == null || this.SelectedGroup == null)
				return;

			PrioritizedCollection<PrioritizedGroupDefItem> itemCol = PrioritizedSelectedGroupDefs;
			PrioritizedGroupDefItem newItem = null;
			try
			{
				// Example: if the collection's First item has priority 5, the new group definition
				// is created with priority 4; in an empty group it gets 0.
				int priority = 0;

				// search highest priority
				if (itemCol.Count > 0)
					priority = (int)itemCol.First.Priority - 1;

				// add groupdef to group
				TreeGroupDef groupDef = explorer.GroupDefs.Add(SelectedGroup, AvailableDefinition, priority);
				// add groupdef to local collection, too
				newItem = new PrioritizedGroupDefItem(groupDef);
				// From here on newItem is set, so a later failure is rolled back instead of
				// rethrown.
				itemCol.Add(newItem);

				// Priority changes on a PrioritizedGroupDefItem are only cached, so the database
				// sees them only through the persist call that follows.
				itemCol.MakePrioritiesUnique();
				itemCol.MakePriorityChangesPersistent();

				RefreshSelected();
				RefreshAvailable();
				RefreshTree();
			}
			catch (Autodesk.Map.IM.Exception.IndustryModelException ex)
			{
				// A failure before the wrapper exists, for example in GroupDefs.Add, is rethrown
				// to the caller.
				if (newItem == null)
					throw;

				MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Rollback: the wrapper leaves the local collection and its group definition
				// leaves the group before the lists are rebuilt.
				itemCol.Remove(newItem);
				SelectedGroup.GroupDefs.Remove(newItem.GroupDef);
				RefreshSelected();
				RefreshAvailable();
				RefreshTree();
			}
		}

		/// <summary>
		/// Removes the highlighted entry's Definition through explorer.GroupDefs and drops its
		/// wrapper from the local collection. The lists and the preview are refreshed even when
		/// nothing was highlighted.
		/// </summary>
		private void RemoveDefinition()
		{
			if (!canRemoveDefinition)
				return;

			try
			{
				if (SelectedGroupDef != null && SelectedGroup != null)
				{
					if (SelectedGroupDef.GroupDef.Definition != null)
					{
						explorer.GroupDefs.Remove(SelectedGroupDef.GroupDef.Definition);
					}

					PrioritizedSelectedGroupDefs.Remove(SelectedGroupDef);
				}

				RefreshSelected();
				RefreshAvailable();
				RefreshTree();
			}
			catch (Autodesk.Map.IM.Exception.IMException ex)
			{
				MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Moves the highlighted entry one step with MoveUp when next is true and MoveDown
		/// otherwise, then persists the changed priorities. The up button passes false and the down
		/// button passes true. The available list is not rebuilt, because reordering changes no
		/// membership.
		/// </summary>
		private void SwitchPriorities(bool next)
		{
			try
			{
				if (selectedGroup != null && SelectedGroupDef != null)
				{
					var itemCol = PrioritizedSelectedGroupDefs;

					if (next)
						itemCol.MoveUp(SelectedGroupDef);
					else
						itemCol.MoveDown(SelectedGroupDef);

					itemCol.MakePriorityChangesPersistent();

					RefreshSelected();
					RefreshTree();
				}
			}
			catch (Autodesk.Map.IM.Exception.IMException ex)
			{
				MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Eventhandler

		#region Definitionen

		private void btnAddDefinition_Click(object sender, System.EventArgs e)
		{
			AddDefinition();
		}

		private void lbxAvailableDefinitions_DoubleClick(object sender, System.EventArgs e)
		{
			AddDefinition();
		}

		private void btnRemoveDefinition_Click(object sender, System.EventArgs e)
		{
			RemoveDefinition();
		}

		private void lbxSelectedDefinitions_DoubleClick(object sender, System.EventArgs e)
		{
			RemoveDefinition();
		}

		private void btnUpDefinitions_Click(object sender, System.EventArgs e)
		{
			SwitchPriorities(false);
		}

		private void btnDownDefinition_Click(object sender, System.EventArgs e)
		{
			SwitchPriorities(true);
		}

		/// <summary>
		/// This handler, Definitions_Added and Definitions_Removed all rebuild both lists, since a
		/// definition change can alter which definitions are offered and which names are shown.
		/// </summary>
		private void Definitions_Updated(object sender,
			Data.MetaData.MetaDataList<TreeDefinition>.MetaTableEventArgs e)
		{
			RefreshAvailable();
			RefreshSelected();
		}

		private void Definitions_Added(object sender,
			Data.MetaData.MetaDataList<TreeDefinition>.MetaTableEventArgs e)
		{
			RefreshAvailable();
			RefreshSelected();
		}

		private void Definitions_Removed(object sender,
			Data.MetaData.MetaDataList<TreeDefinition>.MetaTableEventArgs e)
		{
			RefreshAvailable();
			RefreshSelected();
		}

		#endregion

		#region Benutzergruppen

		/// <summary>
		/// Takes the highlighted user group out of the profile's UserGroups, so the refresh shows
		/// it in the without-access list.
		/// </summary>
		private void btnAddUsergroup_Click(object sender, System.EventArgs e)
		{
			if (lbxUserGroupWithAccess.SelectedItem != null)
			{
				var selectedUserGroup = (Data.Sys.UserGroup)lbxUserGroupWithAccess.SelectedItem;
				SelectedGroup.UserGroups.Remove(selectedUserGroup);
				RefreshUserGroups();
			}
		}

		/// <summary>
		/// Puts the highlighted user group from the without-access list into the profile's
		/// UserGroups, which grants it access.
		/// </summary>
		private void btnRemoveUsergroup_Click(object sender, System.EventArgs e)
		{
			if (lbxUsergroupWithoutAccess.SelectedItem != null)
			{
				var selectedUserGroup = (Data.Sys.UserGroup)lbxUsergroupWithoutAccess.SelectedItem;
				SelectedGroup.UserGroups.Add(selectedUserGroup);
				RefreshUserGroups();
			}
		}

		#endregion

		#region Profile

		/// <summary>
		/// Creates a profile. The dialog proposes a new name, every existing name is added to its
		/// forbidden list in upper case, and the name length is capped by the Name attribute's
		/// maximum length.
		/// </summary>
		private void btnAddGroup_Click(object sender, System.EventArgs e)
		{
			var dialog = new CreateNameDialog();

			dialog.Text = Resources.CreateExplorerProfile;
			dialog.TextBoxName.Text = TreeGroup.GetNewName(explorer);

			// default stuff to open help
			dialog.HelpFilename = "AdministratorGuide.chm";
			dialog.HelpContext = Resources.help_CreateExplorerGroup;

			dialog.ForbiddenNames.Clear();

			for (int i = 0; i < explorer.Groups.Count; i++)
			{
				var tmp = explorer.Groups[i];
				dialog.ForbiddenNames.Add(tmp.Name.ToUpper());
			}

			var propName = ReflectionUtilities.GetPropertyName<TreeGroup, string>(group => group.Name);
			// GetValueOrDefault yields 0 when the attribute defines no maximum length.
			dialog.TextBoxName.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(RuleGroup), propName).GetMaxLength().GetValueOrDefault();

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					var nameString = dialog.TextBoxName.Text;
					TreeGroup treeGroup = new TreeGroup(explorer, nameString);
					DynamicValidationBaseNotifyWrapper<TreeGroup> wrapper =
						new DynamicValidationBaseNotifyWrapper<TreeGroup>(treeGroup, this.Document.Connection);
					// An invalid group is only reported and is never added to the explorer.
					if (!wrapper.IsValid)
					{
						TaskDialog.Show(this, Resources.InputValidationError, Resources.CreateExplorerProfile, TaskDialogButtons.OK,
							TaskDialogIcons.Error, wrapper.Error);
						return;
					}

					// The order matters: the group must be stored and listed before it becomes
					// SelectedGroup, and AddDefaultDefinitions reads SelectedGroup. The last step
					// reselects the group in the combo box by its name.
					explorer.Groups.Add(treeGroup);
					RefreshGroups();
					SelectedGroup = treeGroup;
					AddDefaultDefinitions();
					lbxProfiles.SelectedItem = explorer.Groups[nameString];
				}
				catch (IMException ex)
				{
					// A unique-constraint violation means the name already exists and gets its own
					// message; any other IM error shows its own text.
					if (ex is Exception.DbException.UniqueConstraintViolatedException)
					{
						MessageBox.Show(Resources.Exception_ExplorerProfileNameAlreadyExists,
							Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Deletes the selected profile after a yes/no question, refusing the one with
		/// DefaultExplorerGroupID. Afterwards the first remaining group, or null, becomes the
		/// selection.
		/// </summary>
		private void btnRemoveGroup_Click(object sender, System.EventArgs e)
		{
			if (SelectedGroup != null)
			{
				if (SelectedGroup.ID == DefaultExplorerGroupID)
				{
					Document.ApplicationObject.MessageBox(Resources.DefaultProfileCanNotRemove);
					return;
				}

				string removeProfileStr = string.Format(Resources.ReallyDeleteTheExplorerProfile, SelectedGroup.Name);
				string displayName = Resources.RemoveExplorerProfile;
				var result = MessageBox.Show(this,
					removeProfileStr,
					displayName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					try
					{
						explorer.Groups.Remove(SelectedGroup);
						RefreshGroups();
						if (explorer.Groups.Count > 0)
						{
							SelectedGroup = explorer.Groups[0];
						}
						else
						{
							SelectedGroup = null;
						}
					}
					catch (Autodesk.Map.IM.Exception.IMException ex)
					{
						MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Renames the selected profile. Its current name is kept out of the forbidden list by an
		/// exact comparison, and every other name is added in upper case.
		/// </summary>
		private void btnRenameGroup_Click(object sender, System.EventArgs e)
		{
			if (SelectedGroup != null)
			{
				var dialog = new CreateNameDialog();
				dialog.Text = Resources.RenameExplorerProfile;
				dialog.TextBoxName.Text = SelectedGroup.Name;

				// default stuff to open help
				dialog.HelpFilename = "AdministratorGuide.chm";
				dialog.HelpContext = Resources.help_RenameExplorerGroup;

				dialog.ForbiddenNames.Clear();
				for (int i = 0; i < explorer.Groups.Count; i++)
				{
					var tmp = explorer.Groups[i];
					if (tmp.Name != SelectedGroup.Name)
					{
						// sure does not contain itself
						dialog.ForbiddenNames.Add(tmp.Name.ToUpper());
					}
				}

				var propName = ReflectionUtilities.GetPropertyName<TreeGroup, string>(group => group.Name);
				dialog.TextBoxName.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(RuleGroup), propName).GetMaxLength().GetValueOrDefault();

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						var oldName = SelectedGroup.Name;
						// The trimmed name is set on the object first so that the validation
						// wrapper sees it. If it is invalid, the old name is put back before any
						// Update call.
						SelectedGroup.Name = dialog.TextBoxName.Text.Trim();
						DynamicValidationBaseNotifyWrapper<TreeGroup> wrapper =
							new DynamicValidationBaseNotifyWrapper<TreeGroup>(SelectedGroup, this.Document.Connection);
						if (!wrapper.IsValid)
						{
							TaskDialog.Show(this, Resources.InputValidationError, Resources.CreateExplorerProfile, TaskDialogButtons.OK,
								TaskDialogIcons.Error, wrapper.Error);
							SelectedGroup.Name = oldName;
							return;
						}

						// Update stores the new name; RefreshGroups then rebuilds the combo box
						// and the profile is reselected.
						SelectedGroup.Update();
						RefreshGroups();
						lbxProfiles.SelectedItem = SelectedGroup;
					}
					catch (Autodesk.Map.IM.Exception.IMException ex)
					{
						// reset old name
						try
						{
							// An exception thrown by the reset is swallowed, so the original error
							// is still reported below.
							SelectedGroup.Collection.Reset();
						}
						catch (Exception.IMException)
						{
						}

						if (ex is Exception.DbException.UniqueConstraintViolatedException)
						{
							MessageBox.Show(Resources.Exception_ExplorerProfileNameAlreadyExists,
								Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else
						{
							MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Ignored while isInitializing is true. An empty combo box clears the selection; otherwise
		/// its selected item, possibly null, becomes SelectedGroup. The user groups are refreshed
		/// in both cases, which also covers the null case that the setter returns from early.
		/// </summary>
		private void lbxGroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (isInitializing == false)
			{
				if (lbxProfiles.Items.Count > 0)
				{
					var group = lbxProfiles.SelectedItem as TreeGroup;
					SelectedGroup = group;
				}
				else
				{
					SelectedGroup = null;
				}

				RefreshUserGroups();
			}
		}

		#endregion

		/// <summary>
		/// Saves the preview tree's check states through UpdateCheckStates and shows any IM error.
		/// </summary>
		private void btnSaveTree_Click(object sender, System.EventArgs e)
		{
			try
			{
				sqlTV.UpdateCheckStates(false);
			}
			catch (Exception.IMException ex)
			{
				MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void stvExplorerLostFocus(object sender, System.EventArgs e)
		{
			sqlTV.Document.IsAdminPreview = false;
		}

		/// <summary>
		/// Releasing the mouse in the tree marks the preview document as an admin preview;
		/// stvExplorerLostFocus clears the mark when the tree loses focus.
		/// </summary>
		private void stvExplorer_MouseUp(object sender, MouseEventArgs e)
		{
			if (sqlTV.Document != null)
			{
				sqlTV.Document.IsAdminPreview = true;
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			Application.ShowHelp(Resources.help_MainForm);
		}

		#endregion Eventhandler

		#region Desginer Generated Code

		/// <summary>
		/// Creates and lays out the controls and wires their events. lbxProfiles is set to sorted
		/// and drop-down-only, and the Load and ActivatedFirstTime handlers are hooked here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.lbxSelectedDefinitions = new Autodesk.Map.IM.Forms.Desktop.Controls.ListBox();
			this.btnDownDefinition = new System.Windows.Forms.Button();
			this.btnUpDefinition = new System.Windows.Forms.Button();
			this.lbxAvailableDefinitions = new Autodesk.Map.IM.Forms.Desktop.Controls.ListBox();
			this.btnRemoveDefinition = new System.Windows.Forms.Button();
			this.btnAddDefinition = new System.Windows.Forms.Button();
			this.btnSaveTree = new System.Windows.Forms.Button();
			this.sqlTV = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
			this.lblNodes = new System.Windows.Forms.Label();
			this.pnlProfileSettings = new System.Windows.Forms.Panel();
			this.lblProfileSettings = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			this.label3 = new System.Windows.Forms.Label();
			this.lblDefinitionsInProfile = new System.Windows.Forms.Label();
			this.btnRemoveUsergroup = new System.Windows.Forms.Button();
			this.btnAddUsergroup = new System.Windows.Forms.Button();
			this.lbxUsergroupWithoutAccess = new System.Windows.Forms.ListBox();
			this.lbxUserGroupWithAccess = new System.Windows.Forms.ListBox();
			this.lblUserGroupWithAccess = new System.Windows.Forms.Label();
			this.labelUsergroupWithoutAccess = new System.Windows.Forms.Label();
			this.btnAddProfile = new System.Windows.Forms.Button();
			this.btnRemoveProfile = new System.Windows.Forms.Button();
			this.btnRenameProfile = new System.Windows.Forms.Button();
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.lbxProfiles = new System.Windows.Forms.ComboBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.lblExplorerProfile = new System.Windows.Forms.Label();
			this.pnlProfileSecurity = new System.Windows.Forms.Panel();
			this.lblProfileSecurity = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			this.pnlProfileSettings.SuspendLayout();
			this.gbxMain.SuspendLayout();
			this.pnlHeader.SuspendLayout();
			this.pnlProfileSecurity.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbxSelectedDefinitions
			// 
			resources.ApplyResources(this.lbxSelectedDefinitions, "lbxSelectedDefinitions");
			this.lbxSelectedDefinitions.Name = "lbxSelectedDefinitions";
			this.lbxSelectedDefinitions.DoubleClick += new System.EventHandler(this.lbxSelectedDefinitions_DoubleClick);
			// 
			// btnDownDefinition
			// 
			resources.ApplyResources(this.btnDownDefinition, "btnDownDefinition");
			this.btnDownDefinition.Name = "btnDownDefinition";
			this.btnDownDefinition.Click += new System.EventHandler(this.btnDownDefinition_Click);
			// 
			// btnUpDefinition
			// 
			resources.ApplyResources(this.btnUpDefinition, "btnUpDefinition");
			this.btnUpDefinition.Name = "btnUpDefinition";
			this.btnUpDefinition.Click += new System.EventHandler(this.btnUpDefinitions_Click);
			// 
			// lbxAvailableDefinitions
			// 
			resources.ApplyResources(this.lbxAvailableDefinitions, "lbxAvailableDefinitions");
			this.lbxAvailableDefinitions.Name = "lbxAvailableDefinitions";
			this.lbxAvailableDefinitions.DoubleClick += new System.EventHandler(this.lbxAvailableDefinitions_DoubleClick);
			// 
			// btnRemoveDefinition
			// 
			resources.ApplyResources(this.btnRemoveDefinition, "btnRemoveDefinition");
			this.btnRemoveDefinition.Name = "btnRemoveDefinition";
			this.btnRemoveDefinition.Click += new System.EventHandler(this.btnRemoveDefinition_Click);
			// 
			// btnAddDefinition
			// 
			resources.ApplyResources(this.btnAddDefinition, "btnAddDefinition");
			this.btnAddDefinition.Name = "btnAddDefinition";
			this.btnAddDefinition.Click += new System.EventHandler(this.btnAddDefinition_Click);
			// 
			// btnSaveTree
			// 
			resources.ApplyResources(this.btnSaveTree, "btnSaveTree");
			this.btnSaveTree.Name = "btnSaveTree";
			this.btnSaveTree.Click += new System.EventHandler(this.btnSaveTree_Click);
			// 
			// sqlTV
			// 
			resources.ApplyResources(this.sqlTV, "sqlTV");
			this.sqlTV.Application = null;
			this.sqlTV.CheckParentsChildren = true;
			this.sqlTV.Connection = null;
			this.sqlTV.Document = null;
			this.sqlTV.Name = "sqlTV";
			this.sqlTV.ReloadMetaTablesBeforeRefresh = false;
			this.sqlTV.SelectedGroup = null;
			this.sqlTV.SelectedTreeItem = null;
			this.sqlTV.ShowDefaultContextMenu = true;
			this.sqlTV.ShowDefaultSearchMenu = true;
			this.sqlTV.ShowWhereClauses = false;
			this.sqlTV.UserRelevant = false;
			this.sqlTV.LostFocus += new System.EventHandler(this.stvExplorerLostFocus);
			this.sqlTV.MouseUp += new System.Windows.Forms.MouseEventHandler(this.stvExplorer_MouseUp);
			// 
			// lblNodes
			// 
			resources.ApplyResources(this.lblNodes, "lblNodes");
			this.lblNodes.Name = "lblNodes";
			// 
			// pnlProfileSettings
			// 
			resources.ApplyResources(this.pnlProfileSettings, "pnlProfileSettings");
			this.pnlProfileSettings.Controls.Add(this.lblProfileSettings);
			this.pnlProfileSettings.Controls.Add(this.btnUpDefinition);
			this.pnlProfileSettings.Controls.Add(this.btnDownDefinition);
			this.pnlProfileSettings.Controls.Add(this.sqlTV);
			this.pnlProfileSettings.Controls.Add(this.btnSaveTree);
			this.pnlProfileSettings.Controls.Add(this.lbxSelectedDefinitions);
			this.pnlProfileSettings.Controls.Add(this.btnRemoveDefinition);
			this.pnlProfileSettings.Controls.Add(this.lbxAvailableDefinitions);
			this.pnlProfileSettings.Controls.Add(this.btnAddDefinition);
			this.pnlProfileSettings.Controls.Add(this.label3);
			this.pnlProfileSettings.Controls.Add(this.lblDefinitionsInProfile);
			this.pnlProfileSettings.Controls.Add(this.lblNodes);
			this.pnlProfileSettings.Name = "pnlProfileSettings";
			// 
			// lblProfileSettings
			// 
			resources.ApplyResources(this.lblProfileSettings, "lblProfileSettings");
			this.lblProfileSettings.LineColor = System.Drawing.Color.Black;
			this.lblProfileSettings.LineWidth = 1F;
			this.lblProfileSettings.Name = "lblProfileSettings";
			this.lblProfileSettings.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			this.lblProfileSettings.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// lblDefinitionsInProfile
			// 
			resources.ApplyResources(this.lblDefinitionsInProfile, "lblDefinitionsInProfile");
			this.lblDefinitionsInProfile.Name = "lblDefinitionsInProfile";
			// 
			// btnRemoveUsergroup
			// 
			resources.ApplyResources(this.btnRemoveUsergroup, "btnRemoveUsergroup");
			this.btnRemoveUsergroup.Name = "btnRemoveUsergroup";
			this.btnRemoveUsergroup.Click += new System.EventHandler(this.btnRemoveUsergroup_Click);
			// 
			// btnAddUsergroup
			// 
			resources.ApplyResources(this.btnAddUsergroup, "btnAddUsergroup");
			this.btnAddUsergroup.Name = "btnAddUsergroup";
			this.btnAddUsergroup.Click += new System.EventHandler(this.btnAddUsergroup_Click);
			// 
			// lbxUsergroupWithoutAccess
			// 
			resources.ApplyResources(this.lbxUsergroupWithoutAccess, "lbxUsergroupWithoutAccess");
			this.lbxUsergroupWithoutAccess.FormattingEnabled = true;
			this.lbxUsergroupWithoutAccess.Name = "lbxUsergroupWithoutAccess";
			// 
			// lbxUserGroupWithAccess
			// 
			resources.ApplyResources(this.lbxUserGroupWithAccess, "lbxUserGroupWithAccess");
			this.lbxUserGroupWithAccess.FormattingEnabled = true;
			this.lbxUserGroupWithAccess.Name = "lbxUserGroupWithAccess";
			// 
			// lblUserGroupWithAccess
			// 
			this.lblUserGroupWithAccess.AutoEllipsis = true;
			resources.ApplyResources(this.lblUserGroupWithAccess, "lblUserGroupWithAccess");
			this.lblUserGroupWithAccess.Name = "lblUserGroupWithAccess";
			// 
			// labelUsergroupWithoutAccess
			// 
			resources.ApplyResources(this.labelUsergroupWithoutAccess, "labelUsergroupWithoutAccess");
			this.labelUsergroupWithoutAccess.Name = "labelUsergroupWithoutAccess";
			// 
			// btnAddProfile
			// 
			resources.ApplyResources(this.btnAddProfile, "btnAddProfile");
			this.btnAddProfile.Name = "btnAddProfile";
			this.btnAddProfile.Click += new System.EventHandler(this.btnAddGroup_Click);
			// 
			// btnRemoveProfile
			// 
			resources.ApplyResources(this.btnRemoveProfile, "btnRemoveProfile");
			this.btnRemoveProfile.Name = "btnRemoveProfile";
			this.btnRemoveProfile.Click += new System.EventHandler(this.btnRemoveGroup_Click);
			// 
			// btnRenameProfile
			// 
			resources.ApplyResources(this.btnRenameProfile, "btnRenameProfile");
			this.btnRenameProfile.Name = "btnRenameProfile";
			this.btnRenameProfile.Click += new System.EventHandler(this.btnRenameGroup_Click);
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.splitter1);
			this.gbxMain.Controls.Add(this.pnlProfileSettings);
			this.gbxMain.Controls.Add(this.pnlHeader);
			this.gbxMain.Controls.Add(this.pnlProfileSecurity);
			resources.ApplyResources(this.gbxMain, "gbxMain");
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.TabStop = false;
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// pnlHeader
			// 
			this.pnlHeader.Controls.Add(this.lbxProfiles);
			this.pnlHeader.Controls.Add(this.buttonHelp);
			this.pnlHeader.Controls.Add(this.btnRenameProfile);
			this.pnlHeader.Controls.Add(this.btnRemoveProfile);
			this.pnlHeader.Controls.Add(this.btnAddProfile);
			this.pnlHeader.Controls.Add(this.lblExplorerProfile);
			resources.ApplyResources(this.pnlHeader, "pnlHeader");
			this.pnlHeader.Name = "pnlHeader";
			// 
			// lbxProfiles
			// 
			this.lbxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lbxProfiles.FormattingEnabled = true;
			resources.ApplyResources(this.lbxProfiles, "lbxProfiles");
			this.lbxProfiles.Name = "lbxProfiles";
			this.lbxProfiles.Sorted = true;
			this.lbxProfiles.SelectedIndexChanged += new System.EventHandler(this.lbxGroups_SelectedIndexChanged);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// lblExplorerProfile
			// 
			resources.ApplyResources(this.lblExplorerProfile, "lblExplorerProfile");
			this.lblExplorerProfile.Name = "lblExplorerProfile";
			// 
			// pnlProfileSecurity
			// 
			this.pnlProfileSecurity.Controls.Add(this.btnRemoveUsergroup);
			this.pnlProfileSecurity.Controls.Add(this.lblProfileSecurity);
			this.pnlProfileSecurity.Controls.Add(this.btnAddUsergroup);
			this.pnlProfileSecurity.Controls.Add(this.lbxUsergroupWithoutAccess);
			this.pnlProfileSecurity.Controls.Add(this.lbxUserGroupWithAccess);
			this.pnlProfileSecurity.Controls.Add(this.lblUserGroupWithAccess);
			this.pnlProfileSecurity.Controls.Add(this.labelUsergroupWithoutAccess);
			resources.ApplyResources(this.pnlProfileSecurity, "pnlProfileSecurity");
			this.pnlProfileSecurity.Name = "pnlProfileSecurity";
			// 
			// lblProfileSecurity
			// 
			resources.ApplyResources(this.lblProfileSecurity, "lblProfileSecurity");
			this.lblProfileSecurity.LineColor = System.Drawing.Color.Black;
			this.lblProfileSecurity.LineWidth = 1F;
			this.lblProfileSecurity.Name = "lblProfileSecurity";
			this.lblProfileSecurity.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			this.lblProfileSecurity.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.gbxMain);
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ActivatedFirstTime += new System.EventHandler(this.MainForm_ActivatedFirstTime);
			this.pnlProfileSettings.ResumeLayout(false);
			this.pnlProfileSettings.PerformLayout();
			this.gbxMain.ResumeLayout(false);
			this.pnlHeader.ResumeLayout(false);
			this.pnlHeader.PerformLayout();
			this.pnlProfileSecurity.ResumeLayout(false);
			this.pnlProfileSecurity.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#region Helper class PrioritizedGroupDefItem

		/// <summary>
		/// Wraps a TreeGroupDef for the prioritized collection and keeps its priority in a cache.
		/// Setting Priority only stores the value and sets the modified flag.
		/// MakePriorityChangePersistent copies the cached value to the group definition, calls
		/// Update once and clears the flag, so unmodified items cause no write.
		/// </summary>
		private class PrioritizedGroupDefItem : Autodesk.Map.IM.Collections.Generic.IPrioritizedItem
		{
			private readonly Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef;
			private int cachedPriority;
			private bool modified;

			#region Constructor

			public PrioritizedGroupDefItem(Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef)
			{
				if (groupDef == null)
					throw new ArgumentNullException("groupDef");

				this.groupDef = groupDef;
				// The cache starts from the stored priority, so the item stays unmodified until
				// Priority is set.
				this.cachedPriority = groupDef.Priority;
			}

			#endregion Constructor

			#region Properties

			internal Autodesk.Map.IM.Data.Explorer.TreeGroupDef GroupDef
			{
				get { return groupDef; }
			}

			public void MakePriorityChangePersistent()
			{
				if (modified)
				{
					groupDef.Priority = cachedPriority;
					groupDef.Update();
					modified = false;
				}
			}

			public long? Priority
			{
				get { return cachedPriority; }
				set
				{
					// The collection's bounds, 0 to 0x3FFFFFFF, fit in an int; a null value makes
					// the cast throw InvalidOperationException.
					cachedPriority = (int)value;
					modified = true;
				}
			}

			public bool PriorityModified
			{
				get { return modified; }
			}

			#endregion Properties
		}

		/// <summary>
		/// Treats two wrappers as equal when their group definitions have the same ID; null equals
		/// only null and hashes to 0. Default is created on first use and reused afterwards.
		/// </summary>
		private class PrioritizedGroupDefItemEqualityComparer : System.Collections.Generic.IEqualityComparer<PrioritizedGroupDefItem>
		{
			private static PrioritizedGroupDefItemEqualityComparer _default;

			public static PrioritizedGroupDefItemEqualityComparer Default
			{
				get
				{
					if (_default == null)
						_default = new PrioritizedGroupDefItemEqualityComparer();
					return _default;
				}
			}

			private PrioritizedGroupDefItemEqualityComparer()
			{
			}

			#region IEqualityComparer Members

			public bool Equals(PrioritizedGroupDefItem x, PrioritizedGroupDefItem y)
			{
				if (x == null)
					return (y == null);
				if (y == null)
					return false;
				return x.GroupDef.ID == y.GroupDef.ID;
			}

			public int GetHashCode(PrioritizedGroupDefItem obj)
			{
				if (obj == null)
					return 0;
				return obj.GroupDef.ID.GetHashCode();
			}

			#endregion
		}

		#endregion Helper class PrioritizedGroupDefItem
	}
}
