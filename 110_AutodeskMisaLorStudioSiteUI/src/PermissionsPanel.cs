/*
 * A user control that shows and edits the access list of one folder or resource. Assigning
 * ResourceOrFolderInfo reads the object's security and fills permissionsTable, which maps each
 * user to a permission. Through FillListView it also fills the list view and groupsUsersTable,
 * which maps each list item to a user, so every later lookup goes from item to user to permission.
 * Selection, the radio buttons, the add and remove buttons and the inherit check boxes edit that
 * table and raise PermissionsTouched. UploadChanges writes the result back through SetSecurity or
 * the InheritPermissions property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	/// <summary>
	/// Summary description for PermissionsPanel.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
    public class PermissionsPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Indexes into imageList1, whose images are keyed user.png at 0 and group.png at 1.
		/// </summary>
		private const int USER_ICON_INDEX = 0;
		private const int GROUP_ICON_INDEX = 1;

		private System.Windows.Forms.CheckBox inheritFromParentCheck;
		private System.Windows.Forms.Label groupOrUserLabel;
		private System.Windows.Forms.GroupBox selectedEntityPermissionGroup;
		private System.Windows.Forms.RadioButton readWriteRadio;
		private System.Windows.Forms.RadioButton readOnlyRadio;
		private System.Windows.Forms.RadioButton noAccessRadio;
		private System.Windows.Forms.ListView entityListView;
		private System.Windows.Forms.CheckBox inheritToChildCheck;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader mainColumn;

		/// <summary>
		/// One dialog instance is reused for every Add click, and its Clean flag also decides
		/// whether the inherit-to-children box raises PermissionsTouched.
		/// </summary>
		private GroupsAndUsersDialog groupUserDialog;

		public PermissionsPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			permissionsTable = new System.Collections.Hashtable();
			groupsUsersTable = new System.Collections.Hashtable();
			groupUserDialog = new GroupsAndUsersDialog();

			// Initialize the whole permissions UI as unavailable
			// until the user selects a folder or a resource
			EnableInterface(false, true);

            // Becomes true only when a ResourceOrFolderInfo assignment gets a non-null permission
            // array back.
            infoLoaded = false;
		}

		/// <summary>
		/// Also raised when the ResourceOrFolderInfo setter changes the inherit-from-parent box,
		/// because that runs its CheckedChanged handler.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("Occurs when the user has added, removed, or changed a permission.")]
		public event System.EventHandler PermissionsTouched;

        // Searches all the way up the folder tree until
        // a folder that does not have a related parent
        private FolderInfo SeekUnrelatedParent(FolderInfo start)
        {
            // Climbs while the current folder inherits and has a parent, so it stops at the first
            // folder that keeps its own permissions, or at the root. Example: C inherits from B, B
            // inherits from A, and A does not inherit; starting at C returns A. start must not be
            // null.
            FolderInfo unrelatedParent = null;
            while (start.Parent != null && start.InheritPermissions)
            {
                start = start.Parent;
            }
            unrelatedParent = start;
            return unrelatedParent;
        }

        public bool ResourceOrFolderInfoLoaded
        {
            get
            {
                return this.infoLoaded;
            }
        }

		public object ResourceOrFolderInfo
		{
			set
			{ 
				if (value == null)
					return;

				FolderInfo parent = null;
				bool inheritFromParent = false;
				Permission[] permissions = null;

				// This flag decides which cast the getter and UploadChanges use, and whether the
				// inherit-to-children box is shown.
				objectIsFolder = (value is FolderInfo);
				infoObject = value;
				inheritToChildCheck.Visible = inheritToChildCheck.Enabled = objectIsFolder;

				entityListView.Items.Clear();

				if (objectIsFolder == false)
				{
					ResourceInfo resourceInfo = (ResourceInfo) infoObject;
					inheritFromParent = resourceInfo.InheritPermissions;
					parent = resourceInfo.Folder;
					permissions = null;
					bool success = false;
					// Only whether permissions comes back non-null decides what follows; the
					// success flag is not read.
					resourceInfo.GetSecurity(out success, out permissions);
				}
				else
				{
					FolderInfo folderInfo = (FolderInfo) infoObject;
					inheritFromParent = folderInfo.InheritPermissions; 
					parent = folderInfo.Parent;
					permissions = null;
					bool success = false;			
					
					// There is an issue with the site server when the original 
					// request is made on a folder that inherits permission through
					// several nested folders. It is not capable of going up
					// all the way itself, so we need to do this here.
					if (inheritFromParent)
					{
						// A folder that inherits must have a non-null parent here. If that parent
						// is itself nested, permissions come from the nearest ancestor that does
						// not inherit; if the parent is the root, the folder itself is asked.
						if (parent.Parent != null)
						{
							FolderInfo unrelatedParent = SeekUnrelatedParent(parent);
							unrelatedParent.GetSecurity(out success, out permissions);
						}
						else
						{
							folderInfo.GetSecurity(out success, out permissions);
						}
					}
					else
					{
						folderInfo.GetSecurity(out success, out permissions);
					}
				}

				
				// Checks if security information could be retrieved
				// successfully and fill the UI accordingly
				if (permissions != null)
				{
                    // An empty array still counts as loaded and still sets up the inherit box;
                    // only a null array leaves the panel unchanged and infoLoaded false.
                    if (permissions.Length > 0)
                    {
                        FillTablesAndLists(permissions);
                    }

					if (parent != null)
					{
						inheritFromParentCheck.Text = string.Format(SiteLocalizedStrings.GetString("Properties.InheritCheckText"), parent.Name);
						// If this changes Checked to true, inheritFromParentCheck_CheckedChanged
						// replaces the table with the ancestor's permissions and raises
						// PermissionsTouched.
						inheritFromParentCheck.Checked = inheritFromParent;
					}
					else
					{
						inheritFromParentCheck.Text = string.Format(SiteLocalizedStrings.GetString("Properties.InheritCheckText"), "");
						// With no parent there is nothing to inherit from, so the box shows an
						// empty name and is disabled.
						inheritFromParentCheck.Enabled = false;
					}

                    this.infoLoaded = true;
				}
			}
			get
			{
				if (infoObject != null)
				{
					if (objectIsFolder)
						return (FolderInfo) infoObject;
					else
						return (ResourceInfo) infoObject;
				}
				return null;
			}
		} 

		private void FillTablesAndLists(Permission[] permissions)
		{	
			// Hashtable.Add throws ArgumentException if two permissions carry users that compare
			// equal as keys.
			foreach (Permission currPerm in permissions)
				permissionsTable.Add(currPerm.User, currPerm);

			FillListView(permissionsTable.Keys.GetEnumerator());
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionsPanel));
			this.inheritFromParentCheck = new System.Windows.Forms.CheckBox();
			this.selectedEntityPermissionGroup = new System.Windows.Forms.GroupBox();
			this.noAccessRadio = new System.Windows.Forms.RadioButton();
			this.readOnlyRadio = new System.Windows.Forms.RadioButton();
			this.readWriteRadio = new System.Windows.Forms.RadioButton();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.inheritToChildCheck = new System.Windows.Forms.CheckBox();
			this.groupOrUserLabel = new System.Windows.Forms.Label();
			this.entityListView = new System.Windows.Forms.ListView();
			this.mainColumn = new System.Windows.Forms.ColumnHeader();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.selectedEntityPermissionGroup.SuspendLayout();
			this.SuspendLayout();
            // 
            // inheritFromParentCheck
            // 
            resources.ApplyResources(this.inheritFromParentCheck, "inheritFromParentCheck");
            this.inheritFromParentCheck.Name = "inheritFromParentCheck";
            this.inheritFromParentCheck.CheckedChanged += new System.EventHandler(this.inheritFromParentCheck_CheckedChanged);
            // 
            // selectedEntityPermissionGroup
            // 
            resources.ApplyResources(this.selectedEntityPermissionGroup, "selectedEntityPermissionGroup");
            this.selectedEntityPermissionGroup.Controls.Add(this.noAccessRadio);
            this.selectedEntityPermissionGroup.Controls.Add(this.readOnlyRadio);
            this.selectedEntityPermissionGroup.Controls.Add(this.readWriteRadio);
            this.selectedEntityPermissionGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.selectedEntityPermissionGroup.Name = "selectedEntityPermissionGroup";
            this.selectedEntityPermissionGroup.TabStop = false;
            // 
            // noAccessRadio
            // 
            resources.ApplyResources(this.noAccessRadio, "noAccessRadio");
            this.noAccessRadio.Name = "noAccessRadio";
            this.noAccessRadio.CheckedChanged += new System.EventHandler(this.noAccessRadio_CheckedChanged);
            // 
            // readOnlyRadio
            // 
            resources.ApplyResources(this.readOnlyRadio, "readOnlyRadio");
            this.readOnlyRadio.Name = "readOnlyRadio";
            this.readOnlyRadio.CheckedChanged += new System.EventHandler(this.readOnlyRadio_CheckedChanged);
            // 
            // readWriteRadio
            // 
            resources.ApplyResources(this.readWriteRadio, "readWriteRadio");
            this.readWriteRadio.Name = "readWriteRadio";
            this.readWriteRadio.CheckedChanged += new System.EventHandler(this.readWriteRadio_CheckedChanged);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // inheritToChildCheck
            // 
            resources.ApplyResources(this.inheritToChildCheck, "inheritToChildCheck");
            this.inheritToChildCheck.Name = "inheritToChildCheck";
            this.inheritToChildCheck.CheckedChanged += new System.EventHandler(this.inheritToChildCheck_CheckedChanged);
            // 
            // groupOrUserLabel
            // 
            resources.ApplyResources(this.groupOrUserLabel, "groupOrUserLabel");
            this.groupOrUserLabel.Name = "groupOrUserLabel";
            // 
            // entityListView
            // 
            resources.ApplyResources(this.entityListView, "entityListView");
            this.entityListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mainColumn});
            this.entityListView.FullRowSelect = true;
            this.entityListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.entityListView.HideSelection = false;
            this.entityListView.LargeImageList = this.imageList1;
            this.entityListView.MultiSelect = false;
            this.entityListView.Name = "entityListView";
            this.entityListView.SmallImageList = this.imageList1;
            this.entityListView.UseCompatibleStateImageBehavior = false;
            this.entityListView.View = System.Windows.Forms.View.Details;
            this.entityListView.SelectedIndexChanged += new System.EventHandler(this.entityListView_SelectedIndexChanged);
            // 
            // mainColumn
            // 
            resources.ApplyResources(this.mainColumn, "mainColumn");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "user.png");
            this.imageList1.Images.SetKeyName(1, "group.png");
            // 
            // PermissionsPanel
            // 
            this.Controls.Add(this.entityListView);
            this.Controls.Add(this.groupOrUserLabel);
            this.Controls.Add(this.inheritToChildCheck);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.selectedEntityPermissionGroup);
            this.Controls.Add(this.inheritFromParentCheck);
            this.Name = "PermissionsPanel";
            resources.ApplyResources(this, "$this");
            this.selectedEntityPermissionGroup.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary> 
		/// Takes a IEnumerator to the object keys inserted in the Hash table. 
		/// Fills both the ListView in the UI and its corresponding Hashtable entries for 
		/// future retrieval 
		/// </summary>
		private void FillListView(System.Collections.IEnumerator enumer)
		{
			// Both the list and the item-to-user table are rebuilt from scratch, so ListViewItem
			// keys from an earlier build do not remain.
			groupsUsersTable.Clear();
			entityListView.Items.Clear();

			System.Collections.Stack groupsParent = new System.Collections.Stack();
			System.Collections.Stack usersParent = new System.Collections.Stack();
						
			enumer.Reset();
			System.Windows.Forms.ListViewItem newItem = null;

			while (enumer.MoveNext())
			{
				//create the new item for the list view
				User user = (User) enumer.Current;
				newItem = new System.Windows.Forms.ListViewItem(user.Name);
				if (user.IsGroup)
				{
					newItem.ImageIndex = GROUP_ICON_INDEX;
					groupsParent.Push(newItem);
				}
				else
				{
					newItem.ImageIndex = USER_ICON_INDEX;
					usersParent.Push(newItem);
				}

				// Keyed by the ListViewItem instance itself, which is how the selection handlers
				// find the user.
				groupsUsersTable.Add(newItem, user);
			}

			// Step 1.- We need to add groups first to sort them up
			while (groupsParent.Count > 0)
			{
				// Groups go in before users. Within each kind, the stack pops items in reverse of
				// the key enumeration, and Hashtable keys come in no defined order, so only
				// groups-before-users is guaranteed.
				entityListView.Items.Add((System.Windows.Forms.ListViewItem) groupsParent.Pop());
			}

			// Step 2.- Then we add the users
			while (usersParent.Count > 0)
			{
				entityListView.Items.Add((System.Windows.Forms.ListViewItem) usersParent.Pop());
			}
		}

		private void RebuildUI()
		{
			// FillListView leaves nothing selected, so EnableInterface takes its no-selection
			// branch, which unchecks and disables the radios and the remove button.
			FillListView(permissionsTable.Keys.GetEnumerator());
			EnableInterface(false, true);
		}

		public void UploadChanges()
		{
			// The array is sized from the table and filled in the table's enumeration order.
			Permission[] permissionValues = new Permission[permissionsTable.Values.Count];
			bool inheritFromParent = inheritFromParentCheck.Checked;
			int i = 0;

			foreach (Permission value in permissionsTable.Values)
			{
				permissionValues[i++] = value;
			}
			
			if (objectIsFolder)
			{
				FolderInfo folderInfo = (FolderInfo) ResourceOrFolderInfo;
				// When inheriting, only the InheritPermissions flag is set and the local table is
				// not sent; otherwise the table goes out through SetSecurity.
				if (inheritFromParentCheck.Checked)
				{
					folderInfo.InheritPermissions = true;
				} 
				else
				{
					folderInfo.SetSecurity(inheritFromParent, permissionValues);
				}
			}
			else
			{
				ResourceInfo resourceInfo = (ResourceInfo) ResourceOrFolderInfo;
				if (inheritFromParentCheck.Checked)
				{
					resourceInfo.InheritPermissions = true;
				} 
				else
				{
					resourceInfo.SetSecurity(inheritFromParent, permissionValues);			
				}
			}
		}

		private SiteConnection SiteConnection
		{
			get
			{
				// Returns the connection of whichever type infoObject is, or null before any
				// object has been assigned.
				ResourceInfo resInfo = infoObject as ResourceInfo;
				if (resInfo != null)
				{
					return resInfo.SiteConnection;
				}
				else
				{
					FolderInfo folderInfo = infoObject as FolderInfo;
					if (folderInfo != null)
					{
						return folderInfo.SiteConnection;
					}
				}
				return null;
			}
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Cancel;

			try
			{
				groupUserDialog.SiteConnection = this.SiteConnection; 
				// The dialog receives the current table and its ResultTable replaces it wholesale.
				// If any of these calls throws, the error text is shown and dialogResult stays
				// Cancel unless ShowDialog had already returned.
				dialogResult = groupUserDialog.ShowDialog(permissionsTable);
				permissionsTable = groupUserDialog.ResultTable;			
			} 
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(this, ex.ToString());
			}

			if (dialogResult == System.Windows.Forms.DialogResult.OK)
			{
				RebuildUI();
				
				// The event fires only when the dialog reports changes by having Clean false.
				if (!groupUserDialog.Clean && PermissionsTouched != null)
				{
					PermissionsTouched(this, System.EventArgs.Empty);
				}

				if (entityListView.Items.Count >= 0)
				{
					removeButton.Enabled = true;
				}
			}
		}

		private void removeButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListViewItem currListItem = SelectedListItem;

			if (currListItem != null)
			{
				// index is captured before removal so selection can move to the item that slides
				// into the same place, or to the previous one when the last item went. Example:
				// with three items, removing index 2 leaves two, so index becomes 1 and that item
				// is selected. Removing the only item gives -1, and nothing is selected.
				int index = currListItem.Index;
				User user = (User) groupsUsersTable[currListItem];
				
				//Remove them from the tables and the list
				permissionsTable.Remove(user);

				currListItem.Remove();
				if (entityListView.Items.Count <= index)
				{
					index--;
				}
				
				if (index >= 0)
				{
					entityListView.Items[index].Selected = true;
					entityListView.Items[index].Focused = true;
				}
			
				if (PermissionsTouched != null)
				{
					PermissionsTouched(this, System.EventArgs.Empty);
				}

				if (entityListView.Items.Count <= 0)
				{
					removeButton.Enabled = false;
				}
			}
		}

		public System.Windows.Forms.ListViewItem SelectedListItem
		{
			get
			{
				if (entityListView.SelectedItems.Count > 0)
				{
					return entityListView.SelectedItems[0];			
				}
				return null;
			}
		}

		private void EnableInterface(bool available, bool radioOnly)
		{
			// perm is looked up only when something is selected, because the radioOnly branch
			// reads perm.User.IsGroup.
			bool itemSelected = (SelectedListItem != null);
			Permission perm = null;
			
			if (itemSelected)
			{
				perm = (Permission) permissionsTable[(User) groupsUsersTable[SelectedListItem]];
			}
			
			if (!available)
			{
				selectedEntityPermissionGroup.Text = SiteLocalizedStrings.GetString("PermissionsPanel.UnavailablePermissions");
			}

			/** The idea behind the radioOnly parameter is that when it is used, only
			 * the radio buttons which stand for the Security setting will be enabled 
			 * or disabled according to availability.
			 * If radioOnly is false, all controls in the WinForm except
			 * the inherit from parent CheckBox will be enabled or disabled
			 * depending on availability. This is used at the beginning of 
			 * the execution, when all the interface is set uo for the first time. */

			if (radioOnly)
			{
				// With radioOnly, available is ignored and only the selection matters, and
				// no-access is refused for groups. Example: selecting a group enables read-only
				// and read-write but leaves no-access disabled.
				if (itemSelected)
				{
					noAccessRadio.Enabled = !perm.User.IsGroup;
					readOnlyRadio.Enabled = true;
					readWriteRadio.Enabled = true;
					removeButton.Enabled = true;
					selectedEntityPermissionGroup.Enabled = true;
				}
				else
				{
					// Unchecking the radios fires their handlers, but UpdateResourceAccess finds
					// no selected item and changes nothing.
					noAccessRadio.Checked = false;
					readOnlyRadio.Checked = false;
					readWriteRadio.Checked = false;
					noAccessRadio.Enabled = false;
					readOnlyRadio.Enabled = false;
					readWriteRadio.Enabled = false;
					removeButton.Enabled = false;
					selectedEntityPermissionGroup.Enabled = false;
				}
			}
			else
			{
				// Without radioOnly, every control except the inherit-from-parent box follows
				// available. In the end no-access is enabled only when available is true, an item
				// is selected and its user is not a group.
				groupOrUserLabel.Enabled = available;
				addButton.Enabled = available;
				selectedEntityPermissionGroup.Enabled = available;
				inheritToChildCheck.Enabled = available;

				noAccessRadio.Enabled = ((available) && (itemSelected) && (!objectIsFolder));
				readOnlyRadio.Enabled = (!available) ? false : itemSelected;
				readWriteRadio.Enabled = (!available) ? false : itemSelected;
				removeButton.Enabled = (!available) ? false : itemSelected;
	
				if (perm != null)
				{
					noAccessRadio.Enabled = ((available) && (itemSelected) && (!perm.User.IsGroup));
				}
				else
				{
					noAccessRadio.Enabled = false;
				}
			}
		}

		private void inheritFromParentCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			// We'll have to get parent permissions if Checked
			// and restore our own if unchecked

			EnableInterface(!inheritFromParentCheck.Checked, false);
			// Checking replaces the table with the permissions of the nearest ancestor that keeps
			// its own, then rebuilds the list; for a resource the search starts at its folder.
			if (inheritFromParentCheck.Checked)
			{
				FolderInfo parentFolder = null;
				if (objectIsFolder)
				{
					parentFolder = ((FolderInfo) ResourceOrFolderInfo).Parent;
				}
				else
				{
					parentFolder = ((ResourceInfo) ResourceOrFolderInfo).Folder;
				}

                // Gets the source folder with a different permission entry that
                // the visible one is using.
                parentFolder = SeekUnrelatedParent(parentFolder);

				if (parentFolder != null)
				{
					Permission[] permissionsArray = null;
					bool success = false;
					parentFolder.GetSecurity(out success, out permissionsArray);
					// The local table is cleared only after the ancestor's permissions have been
					// fetched.
					permissionsTable.Clear();
					for (int i = 0; i < permissionsArray.Length; i++)
					{
						permissionsTable.Add(permissionsArray[i].User, permissionsArray[i]);
					}
					RebuildUI();
				}
			}
			else
			{
				// control access variables may have been changed while we 
				// were in "unalterable" state. Resync the UI.
				if (SelectedListItem != null)
				{
					// The radio states are rewritten from the stored access of the selected item,
					// and each change passes through UpdateResourceAccess.
					Permission perm = (Permission) permissionsTable[(User) 
						groupsUsersTable[SelectedListItem]];
					noAccessRadio.Checked = 
						(perm.ResourceAccess == ResourceAccess.None);
					readOnlyRadio.Checked =
						(perm.ResourceAccess == ResourceAccess.ReadOnly);
					readWriteRadio.Checked =
						(perm.ResourceAccess == ResourceAccess.ReadWrite);

					selectedEntityPermissionGroup.Text = 
						string.Format(SiteLocalizedStrings.GetString("Properties.PermissionGroupText"), SelectedListItem.Text);
				}
			}

			// Send Touched event
			if (PermissionsTouched != null)
			{
				// Raised on every toggle, in either direction.
				PermissionsTouched(this, System.EventArgs.Empty);
			}
		}

		private void UpdateResourceAccess()
		{
			// The access comes from the first checked radio, in the order read-write, read-only,
			// no-access. If none is checked the method returns. PermissionsTouched is raised only
			// when the selected user's stored access actually changes.
			ResourceAccess newAccess = ResourceAccess.ReadOnly;

			if (readWriteRadio.Checked)
			{
				newAccess = ResourceAccess.ReadWrite;
			} 
			else if (readOnlyRadio.Checked)
			{
				newAccess = ResourceAccess.ReadOnly;
			}
			else if (noAccessRadio.Checked)
			{
				newAccess = ResourceAccess.None;
			}
			else
			{
				return;
			}

			System.Windows.Forms.ListViewItem selItem = SelectedListItem;
			if (selItem != null)
			{
				User user = null;

				user = (User) groupsUsersTable[selItem];
				
				if (user !=  null)
				{
					Permission perm = (Permission) permissionsTable[(User) user];
									
					if (perm != null && (perm.ResourceAccess != newAccess))
					{
						perm.ResourceAccess = newAccess;
						// perm is the object already held in the table, so the in-place change is
						// what updates it; this assignment stores the same reference.
						permissionsTable[user] = perm;
						
						if (PermissionsTouched != null)
						{
							PermissionsTouched(this, System.EventArgs.Empty);
						}
					}
				}
			}
		}

		private void readWriteRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateResourceAccess();
		}

		private void readOnlyRadio_CheckedChanged(object sender, System.EventArgs e)
		{	
			UpdateResourceAccess();
		}

		private void noAccessRadio_CheckedChanged(object sender, System.EventArgs e)
		{	
			UpdateResourceAccess();
		}

		private void entityListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListViewItem selItem = SelectedListItem;

			// While inheriting, selection changes still refresh the displayed radios but leave the
			// controls disabled.
			if (!inheritFromParentCheck.Checked)
			{
				EnableInterface(true, true);
				removeButton.Enabled = true;
			}

			if (selItem != null)
			{
				// Setting the radios here runs UpdateResourceAccess for the newly selected item.
				Permission perm = (Permission) permissionsTable[(User) groupsUsersTable[selItem]];
				noAccessRadio.Checked = (perm.ResourceAccess == ResourceAccess.None);
				readOnlyRadio.Checked = (perm.ResourceAccess == ResourceAccess.ReadOnly);
				readWriteRadio.Checked = (perm.ResourceAccess == ResourceAccess.ReadWrite);
				selectedEntityPermissionGroup.Text = string.Format(SiteLocalizedStrings.GetString("Properties.PermissionGroupText"), selItem.Text);
			}
			else
			{
				// With no selection, the radios are cleared and disabled.
				EnableInterface(false, true);
			}
		}

		private void inheritToChildCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			// Raises the event only when the shared add dialog's Clean flag is false.
			if (!groupUserDialog.Clean && PermissionsTouched != null)
			{
				PermissionsTouched(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Maps each User to its Permission; this is the set UploadChanges sends.
		/// </summary>
		private System.Collections.Hashtable permissionsTable;
		/// <summary>
		/// Maps each displayed ListViewItem to its User; every FillListView call rebuilds it.
		/// </summary>
		private System.Collections.Hashtable groupsUsersTable;
		private bool objectIsFolder;
		private object infoObject;
        private bool infoLoaded;
	}
}
