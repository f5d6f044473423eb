/*
 * Lists the members of a group in three columns (full name, user name, description) and lets the
 * caller read back the user name of the selected row. On load, the title is formatted with the
 * group's name, or "Everyone" when DisplayedGroup is null. The users come from
 * SiteConnection.GetUsers; with no connection set, the list stays empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	/// <summary>
	/// Dialog that lists the users of a group.
	/// </summary>
	public class UserEnumerationDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.ListView userList;
		private System.Windows.Forms.ColumnHeader uidColumn;
		private System.Windows.Forms.ColumnHeader descriptionColumn;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.HelpProvider helpProvider;
		private User displayedGroup;
		private SiteConnection connection;

		[Browsable(false),
		 DefaultValue(null)]
		public SiteConnection SiteConnection
		{
			get
			{
				return this.connection;
			}
			set
			{
				this.connection = value;
			}
		}

		public User DisplayedGroup
		{
			set
			{
				this.displayedGroup = value;
			}
			get
			{
				return this.displayedGroup;
			}
		}

		/// <summary>
		/// Returns the user name column (sub-item 1) of the selected row, or an empty string when
		/// no row is selected; MultiSelect is off, so at most one row can be selected.
		/// </summary>
		public string SelectedUser
		{
			get
			{
				if (this.userList.SelectedIndices.Count != 1)
				{
					return string.Empty;
				}

				int selectedIndex = this.userList.SelectedIndices[0];
				string userName = this.userList.Items[selectedIndex].SubItems[1].Text;

				return userName;
			}
		}

		public UserEnumerationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserEnumerationDialog));
			this.userList = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.uidColumn = new System.Windows.Forms.ColumnHeader();
			this.descriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.closeButton = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// userList
			// 
			resources.ApplyResources(this.userList, "userList");
			this.userList.AutoArrange = false;
			this.userList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.nameColumn,
																					   this.uidColumn,
																					   this.descriptionColumn});
			this.userList.FullRowSelect = true;
			this.userList.GridLines = true;
			this.userList.HideSelection = false;
			this.userList.MultiSelect = false;
			this.userList.Name = "userList";
			this.helpProvider.SetShowHelp(this.userList, ((bool)(resources.GetObject("userList.ShowHelp"))));
			this.userList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.userList.UseCompatibleStateImageBehavior = false;
			this.userList.View = System.Windows.Forms.View.Details;
			this.userList.DoubleClick += new System.EventHandler(this.userList_DoubleClick);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, "nameColumn");
			// 
			// uidColumn
			// 
			resources.ApplyResources(this.uidColumn, "uidColumn");
			// 
			// descriptionColumn
			// 
			resources.ApplyResources(this.descriptionColumn, "descriptionColumn");
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Name = "closeButton";
			this.helpProvider.SetShowHelp(this.closeButton, ((bool)(resources.GetObject("closeButton.ShowHelp"))));
			// 
			// UserEnumerationDialog
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.closeButton;
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.userList);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserEnumerationDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.UserEnumerationDialog_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Closes only when a row is selected, so the caller can then read SelectedUser.
		/// </summary>
		private void userList_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.userList.SelectedIndices.Count == 1)
			{
				this.Close();
			}
		}

		private void UserEnumerationDialog_Load(object sender, System.EventArgs e)
		{
			string groupName = "Everyone";
			if (this.displayedGroup != null)
			{
				groupName = this.displayedGroup.Name;
			}

			string title = SiteLocalizedStrings.GetString("UserEnumerationDialog.Title");
			this.Text = string.Format(title, groupName);

			this.userList.Items.Clear();

			// Any error while fetching or adding users is swallowed, which leaves whatever rows
			// were already added.
			try
			{
				// Starting with an empty array lets the loop below run harmlessly when no
				// connection is set.
				User[] users = new User[0];
				if (this.connection != null)
				{
					users = this.connection.GetUsers(groupName);
				}

				foreach(User user in users)
				{
					ListViewItem item = new ListViewItem(
						new string[]{ user.FullName, user.Name, user.Description });
					this.userList.Items.Add(item);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
