using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	/// <summary>
	/// Lists the server's groups and users with checkboxes over a User-to-Permission table; only
	/// entries whose check actually changes are added to or removed from that table.
	/// </summary>
	public class GroupsAndUsersDialog : System.Windows.Forms.Form
	{
		#region member variables

		const int GROUP_TAB_INDEX = 0;
		const int USER_TAB_INDEX = 1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.TabPage groupsTab;
		private System.Windows.Forms.TabPage usersTab;
		private System.Windows.Forms.ToolBar userToolbar;
		private System.Windows.Forms.ToolBarButton userToolbarClearAll;
		private System.Windows.Forms.ToolBar groupToolbar;
		private System.Windows.Forms.ToolBarButton groupToolbarMembers;
		private System.Windows.Forms.ToolBarButton groupToolbarClearAll;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ListView groupListView;
		private System.Windows.Forms.ListView userListView;
		private System.Windows.Forms.ColumnHeader groupNameColumn;
		private System.Windows.Forms.ColumnHeader groupDescriptioncColumn;
		private System.Windows.Forms.ColumnHeader userIDcolumn;
		private System.Windows.Forms.ColumnHeader userDescriptionColumn;
		private System.Windows.Forms.ColumnHeader userNameColumn;
		private System.Windows.Forms.TabControl groupsUsersTabControl;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBarButton groupToolbarSelectAll;
		private System.Windows.Forms.ToolBarButton userToolbarSelectAll;
		private Autodesk.MisaLor.Studio.Site.UI.SiteCaptionBar captionBar1;
		private System.Windows.Forms.HelpProvider helpProvider;

		//one thing we're going to use:
		//if ((object)listView1.Items[0] == (object)q)
		//the ListView.Item will be a thunk, each access will return a *new* object that
		//will not compare successfully with our associated entity object.

		private Hashtable groupsTable;  //ListViewItem to Group
		private Hashtable usersTable;   //ListViewItem to User
		private Hashtable permissionsTable; //User to Permission
		private SiteConnection connection;
		private bool clean;
		private bool ignoreCheckEvents;

		#endregion member variables

		#region constructors & destructor

		public GroupsAndUsersDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// We want "empty" icons
			groupToolbar.ButtonSize = Size.Empty;
			userToolbar.ButtonSize = Size.Empty;

			//initialize member variables
			groupsTable = new Hashtable();
            usersTable = new Hashtable();
			ignoreCheckEvents = false;

			helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		#endregion constructors & destructor

		#region properties

		/// <summary>
		/// Connection object from which users and groups can be enumerated.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DefaultValue(null)]
		public SiteConnection SiteConnection
		{
			get
			{
				return connection;
			}
			//This is the only place where this should be set.
			set
			{
				connection = value;
			}
		}

		/// <summary>
		/// Return the users and groups in the current state. Used after showing the dialog
		/// </summary>
		public Hashtable ResultTable
		{
			get
			{
				return permissionsTable;
			}
		}

		/// <summary>
		/// Show the dialog with the specified initial permissions table
		/// </summary>
		/// <param name="initialTable"></param>
		/// <returns></returns>
		public DialogResult ShowDialog( Hashtable initialTable )
		{
			//can't replace this because members are readonly. Damn it.
			permissionsTable = new Hashtable( initialTable ); 
			// The dialog edits a copy of initialTable, so the caller's table keeps its entries
			// until it reads ResultTable. A null initialTable throws here.
			return ShowDialog();
		}

		/// <summary>
		/// Return true if the dialog was not changed interactively
		/// </summary>
		public bool Clean {
			get {
				return clean;
			}
		}

		#endregion properties

		/// <summary>
		/// Content in here can't be in InitializeComponent and must be called later
		/// because it depends upon the instantiation of the dataset object.
		/// </summary>
		private void PopulateTablesLists()
		{
			// Without an initial table the lists stay empty and ResultTable is null.
			if ( permissionsTable == null ) {
				return;
			}
			// Check events are ignored while filling the lists, so restoring the saved checks is
			// not recorded as an edit and leaves Clean true.
			SuspendCheckEvents();
			//first off, we're going to need to ask the connection object for the users and groups
			User[] users = new User[0];
			if ( connection != null ) {
				users = connection.GetUsers();
			}
			//and I'm going to need these things again later if the user cancels
			usersTable.Clear();
			groupsTable.Clear();
			userListView.Items.Clear();
			groupListView.Items.Clear();
			for ( int i = 0; i < users.Length; i ++ ) {
				//groups go into a different list from users but the same table because
				//behaviorally, they're otherwise identical
				if ( users[i].IsGroup ) {
					ListViewItem item = new ListViewItem( users[i].Name );
					item.Checked = permissionsTable.Contains( users[i] );
					item.SubItems.Add( users[i].Description );
					groupListView.Items.Add( item );
					groupsTable.Add( item, users[i] );
				}
				else {
					ListViewItem item = new ListViewItem( users[i].FullName );
					item.Checked = permissionsTable.Contains( users[i] );
					item.SubItems.Add( users[i].Name );
					item.SubItems.Add( users[i].Description );
					userListView.Items.Add( item );
					usersTable.Add( item, users[i] );
				}
			}
			ResumeCheckEvents();
		}

		/// <summary>
		/// Return the listview panel that's currently active.
		/// This will be either the group list or the user list.
		/// </summary>
		private ListView SelectedListView
		{
			get {
				if ( groupsUsersTabControl.SelectedIndex == GROUP_TAB_INDEX ) {
					return groupListView;
				}
				// Any other index, such as -1 with no tab selected, throws.
				if ( groupsUsersTabControl.SelectedIndex == USER_TAB_INDEX ) {
					return userListView;
				}
				//this code should not be reachable.
				throw new Exception( "GroupsAndUsersDialog.SelectedListView: Invalid tab index!" );
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsAndUsersDialog));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.groupsUsersTabControl = new System.Windows.Forms.TabControl();
			this.groupsTab = new System.Windows.Forms.TabPage();
			this.groupListView = new System.Windows.Forms.ListView();
			this.groupNameColumn = new System.Windows.Forms.ColumnHeader();
			this.groupDescriptioncColumn = new System.Windows.Forms.ColumnHeader();
			this.groupToolbar = new System.Windows.Forms.ToolBar();
			this.groupToolbarSelectAll = new System.Windows.Forms.ToolBarButton();
			this.groupToolbarClearAll = new System.Windows.Forms.ToolBarButton();
			this.groupToolbarMembers = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.usersTab = new System.Windows.Forms.TabPage();
			this.userListView = new System.Windows.Forms.ListView();
			this.userNameColumn = new System.Windows.Forms.ColumnHeader();
			this.userIDcolumn = new System.Windows.Forms.ColumnHeader();
			this.userDescriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.userToolbar = new System.Windows.Forms.ToolBar();
			this.userToolbarSelectAll = new System.Windows.Forms.ToolBarButton();
			this.userToolbarClearAll = new System.Windows.Forms.ToolBarButton();
			this.captionBar1 = new Autodesk.MisaLor.Studio.Site.UI.SiteCaptionBar();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.groupsUsersTabControl.SuspendLayout();
			this.groupsTab.SuspendLayout();
			this.usersTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
			// 
			// groupsUsersTabControl
			// 
			resources.ApplyResources(this.groupsUsersTabControl, "groupsUsersTabControl");
			this.groupsUsersTabControl.Controls.Add(this.groupsTab);
			this.groupsUsersTabControl.Controls.Add(this.usersTab);
			this.groupsUsersTabControl.Name = "groupsUsersTabControl";
			this.groupsUsersTabControl.SelectedIndex = 0;
			this.helpProvider.SetShowHelp(this.groupsUsersTabControl, ((bool)(resources.GetObject("groupsUsersTabControl.ShowHelp"))));
			// 
			// groupsTab
			// 
			this.groupsTab.Controls.Add(this.groupListView);
			this.groupsTab.Controls.Add(this.groupToolbar);
			resources.ApplyResources(this.groupsTab, "groupsTab");
			this.groupsTab.Name = "groupsTab";
			this.helpProvider.SetShowHelp(this.groupsTab, ((bool)(resources.GetObject("groupsTab.ShowHelp"))));
			// 
			// groupListView
			// 
			this.groupListView.CheckBoxes = true;
			this.groupListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.groupNameColumn,
																							this.groupDescriptioncColumn});
			resources.ApplyResources(this.groupListView, "groupListView");
			this.groupListView.FullRowSelect = true;
			this.groupListView.GridLines = true;
			this.groupListView.HideSelection = false;
			this.groupListView.Name = "groupListView";
			this.helpProvider.SetShowHelp(this.groupListView, ((bool)(resources.GetObject("groupListView.ShowHelp"))));
			this.groupListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.groupListView.UseCompatibleStateImageBehavior = false;
			this.groupListView.View = System.Windows.Forms.View.Details;
			this.groupListView.SelectedIndexChanged += new System.EventHandler(this.groupListView_SelectedIndexChanged);
			this.groupListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_ItemCheck);
			// 
			// groupNameColumn
			// 
			resources.ApplyResources(this.groupNameColumn, "groupNameColumn");
			// 
			// groupDescriptioncColumn
			// 
			resources.ApplyResources(this.groupDescriptioncColumn, "groupDescriptioncColumn");
			// 
			// groupToolbar
			// 
			resources.ApplyResources(this.groupToolbar, "groupToolbar");
			this.groupToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.groupToolbarSelectAll,
																							 this.groupToolbarClearAll,
																							 this.groupToolbarMembers});
			this.groupToolbar.ImageList = this.imageList1;
			this.groupToolbar.Name = "groupToolbar";
			this.helpProvider.SetShowHelp(this.groupToolbar, ((bool)(resources.GetObject("groupToolbar.ShowHelp"))));
			this.groupToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.groupToolbar_ButtonClick);
			// 
			// groupToolbarSelectAll
			// 
			resources.ApplyResources(this.groupToolbarSelectAll, "groupToolbarSelectAll");
			this.groupToolbarSelectAll.Name = "groupToolbarSelectAll";
			// 
			// groupToolbarClearAll
			// 
			resources.ApplyResources(this.groupToolbarClearAll, "groupToolbarClearAll");
			this.groupToolbarClearAll.Name = "groupToolbarClearAll";
			// 
			// groupToolbarMembers
			// 
			resources.ApplyResources(this.groupToolbarMembers, "groupToolbarMembers");
			this.groupToolbarMembers.Name = "groupToolbarMembers";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "clear_all.png");
			this.imageList1.Images.SetKeyName(1, "select_all.png");
			this.imageList1.Images.SetKeyName(2, "group.png");
			// 
			// usersTab
			// 
			this.usersTab.Controls.Add(this.userListView);
			this.usersTab.Controls.Add(this.userToolbar);
			resources.ApplyResources(this.usersTab, "usersTab");
			this.usersTab.Name = "usersTab";
			this.helpProvider.SetShowHelp(this.usersTab, ((bool)(resources.GetObject("usersTab.ShowHelp"))));
			// 
			// userListView
			// 
			this.userListView.CheckBoxes = true;
			this.userListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.userNameColumn,
																							this.userIDcolumn,
																							this.userDescriptionColumn});
			resources.ApplyResources(this.userListView, "userListView");
			this.userListView.FullRowSelect = true;
			this.userListView.GridLines = true;
			this.userListView.HideSelection = false;
			this.userListView.Name = "userListView";
			this.helpProvider.SetShowHelp(this.userListView, ((bool)(resources.GetObject("userListView.ShowHelp"))));
			this.userListView.UseCompatibleStateImageBehavior = false;
			this.userListView.View = System.Windows.Forms.View.Details;
			this.userListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_ItemCheck);
			// 
			// userNameColumn
			// 
			resources.ApplyResources(this.userNameColumn, "userNameColumn");
			// 
			// userIDcolumn
			// 
			resources.ApplyResources(this.userIDcolumn, "userIDcolumn");
			// 
			// userDescriptionColumn
			// 
			resources.ApplyResources(this.userDescriptionColumn, "userDescriptionColumn");
			// 
			// userToolbar
			// 
			resources.ApplyResources(this.userToolbar, "userToolbar");
			this.userToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.userToolbarSelectAll,
																							this.userToolbarClearAll});
			this.userToolbar.ImageList = this.imageList1;
			this.userToolbar.Name = "userToolbar";
			this.helpProvider.SetShowHelp(this.userToolbar, ((bool)(resources.GetObject("userToolbar.ShowHelp"))));
			this.userToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.userToolbar_ButtonClick);
			// 
			// userToolbarSelectAll
			// 
			resources.ApplyResources(this.userToolbarSelectAll, "userToolbarSelectAll");
			this.userToolbarSelectAll.Name = "userToolbarSelectAll";
			// 
			// userToolbarClearAll
			// 
			resources.ApplyResources(this.userToolbarClearAll, "userToolbarClearAll");
			this.userToolbarClearAll.Name = "userToolbarClearAll";
			// 
			// captionBar1
			// 
			resources.ApplyResources(this.captionBar1, "captionBar1");
			this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.captionBar1.HelpButtonVisible = true;
			this.captionBar1.HelpKeyword = "HelpID_Site_GroupsAndUsersDialog.htm";
			this.captionBar1.HelpNamespace = null;
			this.captionBar1.Name = "captionBar1";
			this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
			// 
			// GroupsAndUsersDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.captionBar1);
			this.Controls.Add(this.groupsUsersTabControl);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GroupsAndUsersDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.GroupsAndUsersDialog_Load);
			this.groupsUsersTabControl.ResumeLayout(false);
			this.groupsTab.ResumeLayout(false);
			this.usersTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void groupToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if ( e.Button == groupToolbarSelectAll ) {
				//there is an event suspension API that I can use
				//but it doesn't really matter at this point
				foreach ( ListViewItem i in groupListView.Items ) {
					// Each assignment raises ItemCheck, so every group not yet in the table is
					// added with read access.
					i.Checked = true;
				}
			}
			else if ( e.Button == groupToolbarClearAll ) {
				foreach ( ListViewItem i in groupListView.Items ) {
					// Removes every group in this list from the permissions table.
					i.Checked = false;
				}
			}
			else if ( e.Button == groupToolbarMembers ) {
				// Needs a selection; with several selected, only the first one is shown.
				if ( groupListView.SelectedItems.Count == 0 ) {
					return;
				}
				ListViewItem item = groupListView.SelectedItems[0];
				User user = (User) groupsTable[ item ];
				UserEnumerationDialog dialog = new UserEnumerationDialog();
				//in this case it doesn't totally make sense that I should retrieve
				//usernames from the server and concern myself with their presence
				//in the permissions table. This dialog is informational only.
				dialog.SiteConnection = this.SiteConnection;
				dialog.DisplayedGroup = user;
				dialog.ShowDialog();
				// A form shown with ShowDialog is hidden, not disposed, when it closes.
				dialog.Dispose();
			}
		}

		private void userToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if ( e.Button == userToolbarSelectAll ) {
				foreach ( ListViewItem i in userListView.Items ) {
					i.Checked = true;
				}
			}
			else if ( e.Button == userToolbarClearAll ) {
				foreach ( ListViewItem i in userListView.Items ) {
					i.Checked = false;
				}
			}
		}

		/// <summary>
		/// Only the flag is reset; ResultTable still holds any edits made before cancelling.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			//discard changes made interactively to the users and groups
			clean = true;
			// incidentally this also marks a successful replacement in the parent dialog,
			// which is what we want - if you discard changes in this dialog, those
			// changes should also be discarded in the containing dialog.
		}

		private void SuspendCheckEvents()
		{
			ignoreCheckEvents = true;
		}

		private void ResumeCheckEvents()
		{
			ignoreCheckEvents = false;
		}

		private void listView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if ( ignoreCheckEvents ) {
				return;
			}
			// Only a real change counts; re-asserting the current state must not add an entry or
			// clear the Clean flag.
			if ( e.NewValue == e.CurrentValue ) {
				return;
			}
			//we're going to need this
			ListView list = SelectedListView;

			//which list are we probing and which table is it going to need?
			Hashtable table = (list == groupListView) ? groupsTable : usersTable;
			
			//we have a table mapping ListViewItem to User
			//and we want to in/activate the permission on the relevant user

			//first, we need to look up the user associated with this item.
			User user = null;
			if ( permissionsTable != null ) {
				// e.Index is the item's position in the list, and the group list sorts ascending,
				// so the position can differ from the order of GetUsers.
				user = (User) table[ list.Items[ e.Index ] ];

				if ( e.NewValue == CheckState.Checked ) {
					//this is an addition.
					if ( ! permissionsTable.Contains(user) ) {
						clean = false;
						//we don't know permissions yet.
						Permission permission = new Permission();
						permission.User = user;
						// An existing entry keeps its Permission. Unchecking drops it, so checking
						// the same user again gives READ, not the earlier access.
						permission.ResourceAccess = (ResourceAccess) ((int) ResourceAccess.ReadOnly); //default read
						permissionsTable.Add( user, permission );
					}
				}
				else {
					if ( permissionsTable.Contains(user) ) {
						clean = false;
						permissionsTable.Remove( user );
					}
				}
			}
		}

		private void GroupsAndUsersDialog_Load(object sender, System.EventArgs e)
		{
			//this can't be done in InitializeComponent.
			//this garbage about ignoring check events is because
			//putting checks from the table in the child report dialog
			//will happen whenever it chooses to do so, which is always on startup,
			//but we aren't in a position to handle it yet because we're not connected
			//to the table yet - and when the dialog data is loaded - during the Load
			//event - the datasource is only loaded, not really attached. So, this can only
			//be done in the Load event. Cool.

			clean = true;
			PopulateTablesLists();
		}

		private void groupListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			groupToolbarMembers.Enabled = ( groupListView.SelectedItems.Count > 0 );
		}

	}
}
