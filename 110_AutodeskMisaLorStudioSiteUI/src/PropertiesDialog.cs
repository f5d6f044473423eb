/*
 * Shows a modal window with the properties of one site resource or one site folder, and lets the
 * user edit its permissions, service properties and owner. Callers must set ResourceOrFolder and
 * SiteExplorer before showing it. Properties_Load fills the General tab and adds or removes tabs
 * depending on whether the object is a folder or a resource. The other tabs fetch their data only
 * when first selected, and flags keep them from fetching again. Edits in the panels clear the
 * clean flags and enable Apply; Apply and OK upload each edited panel and mark it clean only when
 * its upload succeeds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Autodesk.Gis.Map.Forms;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	public class PropertiesDialog : Form
	{
		private TabControl tabControl1;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonApply;

		private TabPage tabPageGeneral;
		private TabPage tabPagePermissions;
		private TabPage tabPageReferences;
		private TabPage tabPageReferencedBy;

		private Label labelResourceName;
		private Label labelResourceType;
		private Label labelLocation;
		private Label labelResourceId;
		private Label label1;
		private Label label2;

		private ResourceListView resourceListViewReferences;
		private ResourceListView resourceListViewReferencedBy;

		private SiteExplorer siteExplorer;
		/// <summary>
		/// Set only after a successful fetch and reset on every load, so a failed fetch is tried
		/// again the next time the tab is selected.
		/// </summary>
		private bool referencesLoaded;
		private bool referencedByLoaded;
		/// <summary>
		/// True while Properties_Load changes tabs, so the SelectedIndexChanged events it causes
		/// skip the permissions and service panel loads.
		/// </summary>
		private bool dialogLoading;
		private PermissionsPanel permissionsPanel1;
		private Label labelOwner;
		private Button buttonChangeOwner;
		private GroupBox groupBoxDivider;
		private Label labelCreated;
		private Label labelModified;
		private HelpProvider helpProvider;
		private TextBox textBoxResourceNameValue;
		private TextBox textBoxResourceTypeValue;
		private TextBox textBoxLocationValue;
		private TextBox textBoxResourceIdValue;
		private TextBox textBoxCreatedValue;
		private TextBox textBoxModifiedValue;
		private TextBox textBoxOwnerValue;
		private TabPage tabPageServiceProperties;
		private ServicePropertiesPanel servicePropertiesPanel1;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Used to determine if the permissions are clean
		/// </summary>
		private bool permissionsClean;

		/// <summary>
		/// Used to determine if the service properties are clean
		/// </summary>
		private bool servicePropertiesClean;

		/// <summary>
		/// Can be a ResourceInfo or a FolderInfo
		/// </summary>
		private object info;

		/// <summary>
		/// The initial tab page to show.
		/// </summary>
		private int initialTabPageIndex;

		public PropertiesDialog()
		{
			InitializeComponent();

			// initialize the clean flags to true
			permissionsClean = true;
			// Both flags start clean, so Apply has nothing to upload until a panel reports an
			// edit.
			servicePropertiesClean = true;

			helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.textBoxOwnerValue = new System.Windows.Forms.TextBox();
			this.textBoxModifiedValue = new System.Windows.Forms.TextBox();
			this.textBoxCreatedValue = new System.Windows.Forms.TextBox();
			this.textBoxResourceIdValue = new System.Windows.Forms.TextBox();
			this.textBoxLocationValue = new System.Windows.Forms.TextBox();
			this.textBoxResourceTypeValue = new System.Windows.Forms.TextBox();
			this.textBoxResourceNameValue = new System.Windows.Forms.TextBox();
			this.groupBoxDivider = new System.Windows.Forms.GroupBox();
			this.buttonChangeOwner = new System.Windows.Forms.Button();
			this.labelResourceId = new System.Windows.Forms.Label();
			this.labelLocation = new System.Windows.Forms.Label();
			this.labelResourceType = new System.Windows.Forms.Label();
			this.labelResourceName = new System.Windows.Forms.Label();
			this.labelOwner = new System.Windows.Forms.Label();
			this.labelCreated = new System.Windows.Forms.Label();
			this.labelModified = new System.Windows.Forms.Label();
			this.tabPagePermissions = new System.Windows.Forms.TabPage();
			this.permissionsPanel1 = new PermissionsPanel();
			this.tabPageReferences = new System.Windows.Forms.TabPage();
			this.resourceListViewReferences = new ResourceListView();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPageReferencedBy = new System.Windows.Forms.TabPage();
			this.resourceListViewReferencedBy = new ResourceListView();
			this.label2 = new System.Windows.Forms.Label();
			this.tabPageServiceProperties = new System.Windows.Forms.TabPage();
			this.servicePropertiesPanel1 = new ServicePropertiesPanel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.tabControl1.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.tabPagePermissions.SuspendLayout();
			this.tabPageReferences.SuspendLayout();
			this.tabPageReferencedBy.SuspendLayout();
			this.tabPageServiceProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPageGeneral);
			this.tabControl1.Controls.Add(this.tabPagePermissions);
			this.tabControl1.Controls.Add(this.tabPageReferences);
			this.tabControl1.Controls.Add(this.tabPageReferencedBy);
			this.tabControl1.Controls.Add(this.tabPageServiceProperties);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.helpProvider.SetShowHelp(this.tabControl1, ((bool)(resources.GetObject("tabControl1.ShowHelp"))));
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.Controls.Add(this.textBoxOwnerValue);
			this.tabPageGeneral.Controls.Add(this.textBoxModifiedValue);
			this.tabPageGeneral.Controls.Add(this.textBoxCreatedValue);
			this.tabPageGeneral.Controls.Add(this.textBoxResourceIdValue);
			this.tabPageGeneral.Controls.Add(this.textBoxLocationValue);
			this.tabPageGeneral.Controls.Add(this.textBoxResourceTypeValue);
			this.tabPageGeneral.Controls.Add(this.textBoxResourceNameValue);
			this.tabPageGeneral.Controls.Add(this.groupBoxDivider);
			this.tabPageGeneral.Controls.Add(this.buttonChangeOwner);
			this.tabPageGeneral.Controls.Add(this.labelResourceId);
			this.tabPageGeneral.Controls.Add(this.labelLocation);
			this.tabPageGeneral.Controls.Add(this.labelResourceType);
			this.tabPageGeneral.Controls.Add(this.labelResourceName);
			this.tabPageGeneral.Controls.Add(this.labelOwner);
			this.tabPageGeneral.Controls.Add(this.labelCreated);
			this.tabPageGeneral.Controls.Add(this.labelModified);
			resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.helpProvider.SetShowHelp(this.tabPageGeneral, ((bool)(resources.GetObject("tabPageGeneral.ShowHelp"))));
			// 
			// textBoxOwnerValue
			// 
			this.textBoxOwnerValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxOwnerValue, "textBoxOwnerValue");
			this.textBoxOwnerValue.Name = "textBoxOwnerValue";
			this.textBoxOwnerValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxOwnerValue, ((bool)(resources.GetObject("textBoxOwnerValue.ShowHelp"))));
			// 
			// textBoxModifiedValue
			// 
			this.textBoxModifiedValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxModifiedValue, "textBoxModifiedValue");
			this.textBoxModifiedValue.Name = "textBoxModifiedValue";
			this.textBoxModifiedValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxModifiedValue, ((bool)(resources.GetObject("textBoxModifiedValue.ShowHelp"))));
			// 
			// textBoxCreatedValue
			// 
			this.textBoxCreatedValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxCreatedValue, "textBoxCreatedValue");
			this.textBoxCreatedValue.Name = "textBoxCreatedValue";
			this.textBoxCreatedValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxCreatedValue, ((bool)(resources.GetObject("textBoxCreatedValue.ShowHelp"))));
			// 
			// textBoxResourceIdValue
			// 
			this.textBoxResourceIdValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxResourceIdValue, "textBoxResourceIdValue");
			this.textBoxResourceIdValue.Name = "textBoxResourceIdValue";
			this.textBoxResourceIdValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxResourceIdValue, ((bool)(resources.GetObject("textBoxResourceIdValue.ShowHelp"))));
			// 
			// textBoxLocationValue
			// 
			this.textBoxLocationValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxLocationValue, "textBoxLocationValue");
			this.textBoxLocationValue.Name = "textBoxLocationValue";
			this.textBoxLocationValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxLocationValue, ((bool)(resources.GetObject("textBoxLocationValue.ShowHelp"))));
			// 
			// textBoxResourceTypeValue
			// 
			this.textBoxResourceTypeValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxResourceTypeValue, "textBoxResourceTypeValue");
			this.textBoxResourceTypeValue.Name = "textBoxResourceTypeValue";
			this.textBoxResourceTypeValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxResourceTypeValue, ((bool)(resources.GetObject("textBoxResourceTypeValue.ShowHelp"))));
			// 
			// textBoxResourceNameValue
			// 
			this.textBoxResourceNameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxResourceNameValue, "textBoxResourceNameValue");
			this.textBoxResourceNameValue.Name = "textBoxResourceNameValue";
			this.textBoxResourceNameValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxResourceNameValue, ((bool)(resources.GetObject("textBoxResourceNameValue.ShowHelp"))));
			// 
			// groupBoxDivider
			// 
			resources.ApplyResources(this.groupBoxDivider, "groupBoxDivider");
			this.groupBoxDivider.Name = "groupBoxDivider";
			this.helpProvider.SetShowHelp(this.groupBoxDivider, ((bool)(resources.GetObject("groupBoxDivider.ShowHelp"))));
			this.groupBoxDivider.TabStop = false;
			// 
			// buttonChangeOwner
			// 
			resources.ApplyResources(this.buttonChangeOwner, "buttonChangeOwner");
			this.buttonChangeOwner.Name = "buttonChangeOwner";
			this.helpProvider.SetShowHelp(this.buttonChangeOwner, ((bool)(resources.GetObject("buttonChangeOwner.ShowHelp"))));
			this.buttonChangeOwner.Click += new System.EventHandler(this.buttonChangeOwner_Click);
			// 
			// labelResourceId
			// 
			resources.ApplyResources(this.labelResourceId, "labelResourceId");
			this.labelResourceId.Name = "labelResourceId";
			this.helpProvider.SetShowHelp(this.labelResourceId, ((bool)(resources.GetObject("labelResourceId.ShowHelp"))));
			// 
			// labelLocation
			// 
			resources.ApplyResources(this.labelLocation, "labelLocation");
			this.labelLocation.Name = "labelLocation";
			this.helpProvider.SetShowHelp(this.labelLocation, ((bool)(resources.GetObject("labelLocation.ShowHelp"))));
			// 
			// labelResourceType
			// 
			resources.ApplyResources(this.labelResourceType, "labelResourceType");
			this.labelResourceType.Name = "labelResourceType";
			this.helpProvider.SetShowHelp(this.labelResourceType, ((bool)(resources.GetObject("labelResourceType.ShowHelp"))));
			// 
			// labelResourceName
			// 
			resources.ApplyResources(this.labelResourceName, "labelResourceName");
			this.labelResourceName.Name = "labelResourceName";
			this.helpProvider.SetShowHelp(this.labelResourceName, ((bool)(resources.GetObject("labelResourceName.ShowHelp"))));
			// 
			// labelOwner
			// 
			resources.ApplyResources(this.labelOwner, "labelOwner");
			this.labelOwner.Name = "labelOwner";
			this.helpProvider.SetShowHelp(this.labelOwner, ((bool)(resources.GetObject("labelOwner.ShowHelp"))));
			// 
			// labelCreated
			// 
			resources.ApplyResources(this.labelCreated, "labelCreated");
			this.labelCreated.Name = "labelCreated";
			this.helpProvider.SetShowHelp(this.labelCreated, ((bool)(resources.GetObject("labelCreated.ShowHelp"))));
			// 
			// labelModified
			// 
			resources.ApplyResources(this.labelModified, "labelModified");
			this.labelModified.Name = "labelModified";
			this.helpProvider.SetShowHelp(this.labelModified, ((bool)(resources.GetObject("labelModified.ShowHelp"))));
			// 
			// tabPagePermissions
			// 
			this.tabPagePermissions.Controls.Add(this.permissionsPanel1);
			resources.ApplyResources(this.tabPagePermissions, "tabPagePermissions");
			this.tabPagePermissions.Name = "tabPagePermissions";
			this.helpProvider.SetShowHelp(this.tabPagePermissions, ((bool)(resources.GetObject("tabPagePermissions.ShowHelp"))));
			// 
			// permissionsPanel1
			// 
			resources.ApplyResources(this.permissionsPanel1, "permissionsPanel1");
			this.permissionsPanel1.Name = "permissionsPanel1";
			this.permissionsPanel1.ResourceOrFolderInfo = null;
			this.helpProvider.SetShowHelp(this.permissionsPanel1, ((bool)(resources.GetObject("permissionsPanel1.ShowHelp"))));
			this.permissionsPanel1.PermissionsTouched += new System.EventHandler(this.permissionsPanel1_PermissionsTouched);
			// 
			// tabPageReferences
			// 
			this.tabPageReferences.Controls.Add(this.resourceListViewReferences);
			this.tabPageReferences.Controls.Add(this.label1);
			resources.ApplyResources(this.tabPageReferences, "tabPageReferences");
			this.tabPageReferences.Name = "tabPageReferences";
			this.helpProvider.SetShowHelp(this.tabPageReferences, ((bool)(resources.GetObject("tabPageReferences.ShowHelp"))));
			// 
			// resourceListViewReferences
			// 
			resources.ApplyResources(this.resourceListViewReferences, "resourceListViewReferences");
			this.resourceListViewReferences.Name = "resourceListViewReferences";
			this.helpProvider.SetShowHelp(this.resourceListViewReferences, ((bool)(resources.GetObject("resourceListViewReferences.ShowHelp"))));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// tabPageReferencedBy
			// 
			this.tabPageReferencedBy.Controls.Add(this.resourceListViewReferencedBy);
			this.tabPageReferencedBy.Controls.Add(this.label2);
			resources.ApplyResources(this.tabPageReferencedBy, "tabPageReferencedBy");
			this.tabPageReferencedBy.Name = "tabPageReferencedBy";
			this.helpProvider.SetShowHelp(this.tabPageReferencedBy, ((bool)(resources.GetObject("tabPageReferencedBy.ShowHelp"))));
			// 
			// resourceListViewReferencedBy
			// 
			resources.ApplyResources(this.resourceListViewReferencedBy, "resourceListViewReferencedBy");
			this.resourceListViewReferencedBy.Name = "resourceListViewReferencedBy";
			this.helpProvider.SetShowHelp(this.resourceListViewReferencedBy, ((bool)(resources.GetObject("resourceListViewReferencedBy.ShowHelp"))));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
			// 
			// tabPageServiceProperties
			// 
			this.tabPageServiceProperties.Controls.Add(this.servicePropertiesPanel1);
			resources.ApplyResources(this.tabPageServiceProperties, "tabPageServiceProperties");
			this.tabPageServiceProperties.Name = "tabPageServiceProperties";
			this.helpProvider.SetShowHelp(this.tabPageServiceProperties, ((bool)(resources.GetObject("tabPageServiceProperties.ShowHelp"))));
			// 
			// servicePropertiesPanel1
			// 
			resources.ApplyResources(this.servicePropertiesPanel1, "servicePropertiesPanel1");
			this.servicePropertiesPanel1.Name = "servicePropertiesPanel1";
			this.servicePropertiesPanel1.PropertyTouched += new System.EventHandler(this.servicePropertiesPanel1_PropertyTouched);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			// 
			// buttonApply
			// 
			resources.ApplyResources(this.buttonApply, "buttonApply");
			this.buttonApply.Name = "buttonApply";
			this.helpProvider.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// PropertiesDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl1);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertiesDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.Properties_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageGeneral.PerformLayout();
			this.tabPagePermissions.ResumeLayout(false);
			this.tabPageReferences.ResumeLayout(false);
			this.tabPageReferencedBy.ResumeLayout(false);
			this.tabPageServiceProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns if the permissions have been modified
		/// </summary>
		public bool Clean
		{
			// Becomes false as soon as either panel reports an edit, and turns true again only
			// after that panel's upload succeeds.
			get { return permissionsClean && servicePropertiesClean; }
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public object ResourceOrFolder
		{
			get
			{
				return info;
			}
			set
			{
				// Null fails both type tests, so assigning null throws ArgumentException just like
				// any other type.
				if (!( value is ResourceInfo || value is FolderInfo))
				{
					throw new ArgumentException();
				}
				info = value;
			}

		}

		[Browsable(false)]
		[DefaultValue(null)]
		public string ResourceOrFolderOwner
		{
			get
			{
				// Expects info to have been set: anything that is not a FolderInfo is cast to
				// ResourceInfo. An object with no owner yields an empty string.
				User u = null;
				if (info is FolderInfo)
				{
					FolderInfo folderInfo = (FolderInfo) info;
					u = folderInfo.Owner;
				}
				else
				{
					ResourceInfo resourceInfo = (ResourceInfo) info;
					u = resourceInfo.Owner;
				}
				if (u != null)
				{
					return u.Name;
				}

				return "";
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public SiteExplorer SiteExplorer
		{
			get
			{
				return siteExplorer;
			}
			set
			{
				siteExplorer = value;
			}
		}

		/// <summary>
		/// The initial tab page to show.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0)]
		public int InitialTabPageIndex
		{
			get
			{
				return initialTabPageIndex;
			}
			set
			{
				initialTabPageIndex = value;
			}
		}

		private void Properties_Load(object sender, EventArgs e)
		{
			// Raised before anything else so that every tab change below runs without loading
			// panels.
			dialogLoading = true;

			// No info no work.
			if( info == null )
				return;

			// Reset so a reload, such as the one after an owner change, fetches the reference
			// lists again.
			referencedByLoaded = false;
			referencesLoaded = false;

			if (info is FolderInfo )
			{
				// remove "References" and "Referenced By" tabs
				if( tabControl1.TabPages.Count != 2 )
				{
					tabControl1.SelectedIndex = 0;
					tabControl1.TabPages.Remove(tabPageReferences);
					tabControl1.TabPages.Remove(tabPageReferencedBy);
					if( tabControl1.TabPages.IndexOf(tabPageServiceProperties) >= 0)
					{
						tabControl1.TabPages.Remove(tabPageServiceProperties);
					}
				}

				// General tab is the initial tab selection
				int startTab = 0;
				// A folder has two tabs, so only index 0 or 1 is used; a request for 3 falls back
				// to 0.
				if (initialTabPageIndex >= 0 && initialTabPageIndex < 2)
				{
					startTab = initialTabPageIndex;
				}
				tabControl1.SelectedIndex = startTab;
	             // show general info for this folder
				FolderInfo folderInfo = info as FolderInfo;

				string s = SiteLocalizedStrings.GetString("Properties.Caption");
				this.Text = string.Format(s, folderInfo.Name);

				textBoxResourceNameValue.Text = folderInfo.Name;
				textBoxResourceTypeValue.Text = SiteLocalizedStrings.GetString("SiteExplorer.ResourceTypeFolder");
				textBoxLocationValue.Text = folderInfo.Parent.FullName;
				textBoxResourceIdValue.Text = info.ToString();
				textBoxOwnerValue.Text = (folderInfo.Owner == null) ? "" : folderInfo.Owner.Name;
				// Folder times are converted to local time here, while the resource branch shows
				// its times as returned.
				textBoxCreatedValue.Text = folderInfo.CreationTime.ToLocalTime().ToString();
				textBoxModifiedValue.Text = folderInfo.ModifiedTime.ToLocalTime().ToString();
			}
			else
			{
				// restore tabs
				if( tabControl1.TabPages.Count == 2 )
				{
					tabControl1.SelectedIndex = 0;
					tabControl1.TabPages.Add(tabPageReferences);
					tabControl1.TabPages.Add(tabPageReferencedBy);
				}

				// add in "show server information" if this is a service definition
				int index = tabControl1.TabPages.IndexOf(tabPageServiceProperties);
				// ShowServiceTabPage always returns false, so this branch is never taken, and the
				// next one removes the designer-added service tab the first time a resource is
				// loaded.
				if( index < 0 && ShowServiceTabPage() == true )
				{
					tabControl1.TabPages.Add(tabPageServiceProperties);
				}
				else if( index >= 0 && ShowServiceTabPage() == false )
				{
					tabControl1.TabPages.Remove(tabPageServiceProperties);
				}

				// General tab is the initial tab selection
				int startTab = 0;
				// Accepts 0 to 3; for example, 4 falls back to 0 because the service tab is never
				// present.
				if (initialTabPageIndex >= 0 && initialTabPageIndex < 4)
				{
					startTab = initialTabPageIndex;
				}
				tabControl1.SelectedIndex = startTab;

				// show general info for the selected resource.
				ResourceInfo resourceInfo = info as ResourceInfo;

				string s = SiteLocalizedStrings.GetString("Properties.Caption");
				this.Text = string.Format(s, resourceInfo.Name);

				textBoxResourceNameValue.Text = resourceInfo.Name;
				// The lookup key is the fixed prefix followed by the enum name of the resource
				// type.
				textBoxResourceTypeValue.Text = SiteLocalizedStrings.GetString("SiteExplorer.ResourceType" + resourceInfo.ResourceType.ToString());
				textBoxLocationValue.Text = resourceInfo.FolderName;
				textBoxResourceIdValue.Text = info.ToString();
				textBoxOwnerValue.Text = (resourceInfo.Owner == null) ? "" : resourceInfo.Owner.Name;
				textBoxCreatedValue.Text = resourceInfo.CreationTime.ToString();
				textBoxModifiedValue.Text = resourceInfo.ModifiedTime.ToString();
            }

            // Enabled only when the connection's user name equals "Administrator" exactly, using
            // case-sensitive ordinal string equality.
            buttonChangeOwner.Enabled = (SiteExplorer.SiteConnection.UserName == "Administrator");

            dialogLoading = false;
            // Called directly because giving SelectedIndex a value it already holds raises no
            // event. This loads the starting tab and sets its help keyword now that dialogLoading
            // is false.
            tabControl1_SelectedIndexChanged(tabControl1, EventArgs.Empty);
		}

        bool ShowServiceTabPage()
        {
            return false;
        }

        /// <summary>
        /// Returns the connection of whichever kind of object is held, or null if nothing has been
        /// set.
        /// </summary>
        private SiteConnection SiteConnection
        {
            get
            {
                if (info is ResourceInfo)
                {
                    return ((ResourceInfo)info).SiteConnection;
                }
                if (info is FolderInfo)
                {
                    return ((FolderInfo)info).SiteConnection;
                }
                return null;
            }
        }

		/// <summary>
		/// Marks the permissions as edited so Apply or OK will upload them.
		/// </summary>
		private void permissionsPanel1_PermissionsTouched(object sender, EventArgs e)
		{
			permissionsClean = false;
			buttonApply.Enabled = true;
		}

		private void servicePropertiesPanel1_PropertyTouched(object sender, EventArgs e)
		{
			servicePropertiesClean = false;
			buttonApply.Enabled = true;
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
			// Each panel is uploaded on its own, so a failure in one does not stop the other. A
			// failed panel stays unclean, which keeps Apply enabled for another try.
			// InvalidDataException shows the localized unauthorized message; any other error goes
			// to HandleError.
			if (! permissionsClean)
			{
				try
				{
					permissionsPanel1.UploadChanges();
					this.permissionsClean = true;
				}
				catch (InvalidDataException)
				{
					MessageBox.Show(
						SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1"));
				}
				catch (Exception ex)
				{
					siteExplorer.HandleError(this, ex);
				}
			}
			if (! servicePropertiesClean)
			{
				try
				{
					servicePropertiesPanel1.UploadChanges();
					this.servicePropertiesClean = true;
				}
				catch (InvalidDataException)
				{
					MessageBox.Show(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1"));
				}
				catch (Exception ex)
				{
					siteExplorer.HandleError(this, ex);
				}
			}

			// Apply stays enabled only while some upload is still pending or has failed.
			buttonApply.Enabled = !permissionsClean || !servicePropertiesClean;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
            // Close runs whether or not the upload succeeded, and the button's DialogResult of OK
            // is what the caller sees.
            if (! Clean)
			{
				buttonApply_Click(this, EventArgs.Empty);
			}
			Close();
		}

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// is permissions tab and we aren't loading the dialog yet
			// skip if we're initializing the object as we do this in a different way there.
			if (tabControl1.SelectedIndex == 1 && ! dialogLoading && ! permissionsPanel1.ResourceOrFolderInfoLoaded)
			{
				try
				{
					this.TopLevelControl.Cursor = Cursors.WaitCursor;
					permissionsPanel1.ResourceOrFolderInfo = this.ResourceOrFolder;
				}
				finally
				{
					this.TopLevelControl.Cursor = Cursors.Arrow;
				}
			}
			else if (tabControl1.SelectedIndex == 2 && ! referencesLoaded)
			{
				// must be done for references tab
				if (this.info is ResourceInfo)
				{
					try
					{
						ResourceInfo ri = info as ResourceInfo;

						this.TopLevelControl.Cursor = Cursors.WaitCursor;
						resourceListViewReferences.Resources = ri.GetReferencedResources();
						this.referencesLoaded = true;
					}
					catch (Exception ex)
					{
						this.SiteExplorer.HandleError(this, ex);
					}
					finally
					{
						this.TopLevelControl.Cursor = Cursors.Arrow;
					}
				}
			}
			else if (tabControl1.SelectedIndex == 3 && ! referencedByLoaded)
			{
				// must be done for referenced by tab
				if (this.info is ResourceInfo)
				{
					// Errors are reported through HandleError and the cursor is restored in finally.
					try
					{
						this.TopLevelControl.Cursor = Cursors.WaitCursor;
                        ResourceInfo ri = (ResourceInfo)info;
						resourceListViewReferencedBy.Resources = ri.GetReferencingResources();
						this.referencedByLoaded = true;
					}
					catch (Exception ex)
					{
						this.SiteExplorer.HandleError(this, ex);
					}
					finally
					{
						this.TopLevelControl.Cursor = Cursors.Arrow;
					}
				}
			}
			else if (tabControl1.SelectedIndex == 4 && ! dialogLoading && ! servicePropertiesPanel1.ResourceOrFolderInfoLoaded)
			{
				try
				{
					this.TopLevelControl.Cursor = Cursors.WaitCursor;
					servicePropertiesPanel1.ResourceInfo = this.ResourceOrFolder as ResourceInfo;
				}
				finally
				{
					this.TopLevelControl.Cursor = Cursors.Arrow;
				}
			}

            // Index 0, and any index the switch does not list, use the general help page.
            string keyword = "HelpID_Site_PropertiesDialog.htm";
            switch(tabControl1.SelectedIndex)
            {
                case 1:
                    keyword = "HelpID_Site_PropertiesDialog_Permissions.htm";
                    break;
                case 2:
                    keyword = "HelpID_Site_PropertiesDialog_References.htm";
                    break;
                case 3:
                    keyword = "HelpID_Site_PropertiesDialog_ReferencedBy.htm";
                    break;
                case 4:
                    keyword = "HelpID_Site_PropertiesDialog_Service.htm";
                    break;
            }
            helpProvider.SetHelpKeyword(this, keyword);
		}

		private void buttonChangeOwner_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog starts with the current owner's name and a blank new owner. Folders
				// may also pass the change on to their descendants.
				ChangeOwnerDialog dialog = new ChangeOwnerDialog();
				dialog.SiteConnection = this.SiteConnection;
				dialog.CurrentOwner = this.ResourceOrFolderOwner;
				dialog.NewOwner = "";
				dialog.ApplyToDescendants = false;
				dialog.IsFolder = info is FolderInfo;
				DialogResult res = dialog.ShowDialog();
				string newOwner = dialog.NewOwner;

				// Cancel or an empty name leaves the owner unchanged.
				if( res == DialogResult.OK && newOwner.Length > 0 )
				{
					bool recurse = dialog.ApplyToDescendants;

					if (info is FolderInfo)
					{
						FolderInfo fo = (FolderInfo)info;
						fo.SetOwner(newOwner, recurse);
					}
					else
					{
						ResourceInfo ri = (ResourceInfo)info;
						ri.SetOwner(newOwner);
					}

					// Reloading refreshes the shown owner and clears the reference flags so those
					// lists are fetched again.
					Properties_Load(this, EventArgs.Empty);
				}
			}
			catch (InvalidDataException)
			{
				MessageBox.Show(SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1"));
			}
			catch (Exception ex)
			{
				siteExplorer.HandleError(this, ex);
			}
		}
	}
}
