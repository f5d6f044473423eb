/*
 * A two-tab properties dialog shows read-only site details on a General tab and permissions on a
 * Permissions tab. The caller sets SiteInfo, the display strings, SiteExplorer and optionally
 * InitialTabPageIndex before showing it. Load fills the text boxes and picks the starting tab. The
 * permissions panel receives the folder only when the Permissions tab is selected outside Load,
 * and its edits clear the clean flag and enable Apply. Apply and OK upload pending changes,
 * showing a localized message for InvalidDataException and passing other errors to
 * SiteExplorer.HandleError.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	public class SitePropertiesDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.TabPage tabPagePermissions;
		/// <summary>
		/// Tab to open on Load. Only 0 and 1 are honoured; any other value opens General.
		/// </summary>
		private int				initialTabPageIndex;
		private SiteExplorer	siteExplorer;
		/// <summary>
		/// True while Load runs, so the selection handler does not give the folder to the
		/// permissions panel mid-load.
		/// </summary>
		private bool			dialogLoading;

		private PermissionsPanel permissionsPanel1;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Button buttonChangeOwner;
		private System.Windows.Forms.Label labelSiteName;
		private System.Windows.Forms.Label labelOwner;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.Label labelVersionNumber;
		private System.Windows.Forms.Label labelSiteURL;
		private System.Windows.Forms.Label labelOperatingSystem;

		private FolderInfo		info;
		/// <summary>
		/// True while no permission edits are waiting to be uploaded.
		/// </summary>
		private bool			clean;
		private string			siteURL;
		private string			displayName;
		private string			operatingSystem;
		private string			version;
		private System.Windows.Forms.TextBox textBoxSiteNameValue;
		private System.Windows.Forms.TextBox textBoxSiteURLValue;
		private System.Windows.Forms.TextBox textBoxOwnerValue;
		private System.Windows.Forms.TextBox textBoxOperatingSystemValue;
		private System.Windows.Forms.TextBox textBoxVersionNumberValue;
		
		private System.ComponentModel.Container components = null;

		public SitePropertiesDialog()
		{	
			InitializeComponent();			
			clean = true;
			// Help topics resolve against the namespace SiteExplorer provides.
			helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;			
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SitePropertiesDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.textBoxOwnerValue = new System.Windows.Forms.TextBox();
			this.textBoxOperatingSystemValue = new System.Windows.Forms.TextBox();
			this.textBoxVersionNumberValue = new System.Windows.Forms.TextBox();
			this.textBoxSiteURLValue = new System.Windows.Forms.TextBox();
			this.textBoxSiteNameValue = new System.Windows.Forms.TextBox();
			this.labelOperatingSystem = new System.Windows.Forms.Label();
			this.buttonChangeOwner = new System.Windows.Forms.Button();
			this.labelVersionNumber = new System.Windows.Forms.Label();
			this.labelSiteURL = new System.Windows.Forms.Label();
			this.labelSiteName = new System.Windows.Forms.Label();
			this.labelOwner = new System.Windows.Forms.Label();
			this.tabPagePermissions = new System.Windows.Forms.TabPage();
			this.permissionsPanel1 = new Autodesk.MisaLor.Studio.Site.UI.PermissionsPanel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.tabControl1.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.tabPagePermissions.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPageGeneral);
			this.tabControl1.Controls.Add(this.tabPagePermissions);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.helpProvider.SetShowHelp(this.tabControl1, ((bool)(resources.GetObject("tabControl1.ShowHelp"))));
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.Controls.Add(this.textBoxOwnerValue);
			this.tabPageGeneral.Controls.Add(this.textBoxOperatingSystemValue);
			this.tabPageGeneral.Controls.Add(this.textBoxVersionNumberValue);
			this.tabPageGeneral.Controls.Add(this.textBoxSiteURLValue);
			this.tabPageGeneral.Controls.Add(this.textBoxSiteNameValue);
			this.tabPageGeneral.Controls.Add(this.labelOperatingSystem);
			this.tabPageGeneral.Controls.Add(this.buttonChangeOwner);
			this.tabPageGeneral.Controls.Add(this.labelVersionNumber);
			this.tabPageGeneral.Controls.Add(this.labelSiteURL);
			this.tabPageGeneral.Controls.Add(this.labelSiteName);
			this.tabPageGeneral.Controls.Add(this.labelOwner);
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
			// textBoxOperatingSystemValue
			// 
			this.textBoxOperatingSystemValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxOperatingSystemValue, "textBoxOperatingSystemValue");
			this.textBoxOperatingSystemValue.Name = "textBoxOperatingSystemValue";
			this.textBoxOperatingSystemValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxOperatingSystemValue, ((bool)(resources.GetObject("textBoxOperatingSystemValue.ShowHelp"))));
			// 
			// textBoxVersionNumberValue
			// 
			this.textBoxVersionNumberValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxVersionNumberValue, "textBoxVersionNumberValue");
			this.textBoxVersionNumberValue.Name = "textBoxVersionNumberValue";
			this.textBoxVersionNumberValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxVersionNumberValue, ((bool)(resources.GetObject("textBoxVersionNumberValue.ShowHelp"))));
			// 
			// textBoxSiteURLValue
			// 
			this.textBoxSiteURLValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxSiteURLValue, "textBoxSiteURLValue");
			this.textBoxSiteURLValue.Name = "textBoxSiteURLValue";
			this.textBoxSiteURLValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxSiteURLValue, ((bool)(resources.GetObject("textBoxSiteURLValue.ShowHelp"))));
			// 
			// textBoxSiteNameValue
			// 
			this.textBoxSiteNameValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxSiteNameValue, "textBoxSiteNameValue");
			this.textBoxSiteNameValue.Name = "textBoxSiteNameValue";
			this.textBoxSiteNameValue.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxSiteNameValue, ((bool)(resources.GetObject("textBoxSiteNameValue.ShowHelp"))));
			// 
			// labelOperatingSystem
			// 
			resources.ApplyResources(this.labelOperatingSystem, "labelOperatingSystem");
			this.labelOperatingSystem.Name = "labelOperatingSystem";
			this.helpProvider.SetShowHelp(this.labelOperatingSystem, ((bool)(resources.GetObject("labelOperatingSystem.ShowHelp"))));
			// 
			// buttonChangeOwner
			// 
			resources.ApplyResources(this.buttonChangeOwner, "buttonChangeOwner");
			this.buttonChangeOwner.Name = "buttonChangeOwner";
			this.helpProvider.SetShowHelp(this.buttonChangeOwner, ((bool)(resources.GetObject("buttonChangeOwner.ShowHelp"))));
			this.buttonChangeOwner.Click += new System.EventHandler(this.buttonChangeOwner_Click);
			// 
			// labelVersionNumber
			// 
			resources.ApplyResources(this.labelVersionNumber, "labelVersionNumber");
			this.labelVersionNumber.Name = "labelVersionNumber";
			this.helpProvider.SetShowHelp(this.labelVersionNumber, ((bool)(resources.GetObject("labelVersionNumber.ShowHelp"))));
			// 
			// labelSiteURL
			// 
			resources.ApplyResources(this.labelSiteURL, "labelSiteURL");
			this.labelSiteURL.Name = "labelSiteURL";
			this.helpProvider.SetShowHelp(this.labelSiteURL, ((bool)(resources.GetObject("labelSiteURL.ShowHelp"))));
			// 
			// labelSiteName
			// 
			resources.ApplyResources(this.labelSiteName, "labelSiteName");
			this.labelSiteName.Name = "labelSiteName";
			this.helpProvider.SetShowHelp(this.labelSiteName, ((bool)(resources.GetObject("labelSiteName.ShowHelp"))));
			// 
			// labelOwner
			// 
			resources.ApplyResources(this.labelOwner, "labelOwner");
			this.labelOwner.Name = "labelOwner";
			this.helpProvider.SetShowHelp(this.labelOwner, ((bool)(resources.GetObject("labelOwner.ShowHelp"))));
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
			// SitePropertiesDialog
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
			this.Name = "SitePropertiesDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.Properties_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageGeneral.PerformLayout();
			this.tabPagePermissions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public bool Clean 
		{
			get { return this.clean; }
		}

		[DefaultValue(null), Browsable(false)]
		public FolderInfo SiteInfo
		{
			get { return this.info; }
			set { this.info = value; }
		}

		[DefaultValue(null), Browsable(false)]
		public string SiteURL
		{
			get { return this.siteURL;}
			set { this.siteURL = value;	}
		}

		[DefaultValue(null), Browsable(false)]
		public string DisplayName
		{
			get { return this.displayName;}
			set	{ this.displayName = value;	}
		}

		[DefaultValue(null), Browsable(false)]
		public string OperatingSystem
		{
			get { return this.operatingSystem;}
			set	{ this.operatingSystem = value;	}
		}

		[DefaultValue(null), Browsable(false)]
		public string Version
		{
			get	{ return this.version;}
			set	{ this.version = value;	}
		}

		[DefaultValue(null), Browsable(false)]
		public string SiteOwner
		{
			get	
			{ 
				// This reads info directly, so SiteInfo must be set first. A folder with no owner
				// yields an empty string.
				if (info.Owner != null)
					return info.Owner.Name;
				return "";
			}
		}

		[DefaultValue(null), Browsable(false)]
		public SiteExplorer SiteExplorer
		{
			get	{ return this.siteExplorer; }
			set	{ this.siteExplorer = value; }
		}

		[DefaultValue(0), Browsable(false)]
		public int InitialTabPageIndex
		{
			get	{ return this.initialTabPageIndex; }
			set	{ this.initialTabPageIndex = value; }
		}

		private void Properties_Load(object sender, System.EventArgs e)
		{
			dialogLoading = true;
			if (this.info == null)
				return;
			// Example: 1 opens Permissions, while 2 or -1 falls back to General.
			if (this.initialTabPageIndex >= 0 &&
				this.initialTabPageIndex < 2)
				this.tabControl1.SelectedIndex = initialTabPageIndex;
			else
				this.tabControl1.SelectedIndex = 0;
			FolderInfo info = this.info;
			string fullSite = SiteLocalizedStrings.GetString("Properties.Caption");
			// The localized caption is a format string with the display name substituted as its
			// first argument.
			this.Text = string.Format(fullSite, displayName);
			this.textBoxSiteNameValue.Text = displayName;		
			this.textBoxSiteURLValue.Text = siteURL;
			this.textBoxOwnerValue.Text = (info.Owner == null ? "" : info.Owner.Name);
			this.textBoxOperatingSystemValue.Text = operatingSystem;
			this.textBoxVersionNumberValue.Text = version;
			// The owner can be changed only when the connection's user name equals "Administrator"
			// exactly, with case counted.
			if (this.SiteExplorer.SiteConnection.UserName == "Administrator")
				this.buttonChangeOwner.Enabled = true;
			else
				this.buttonChangeOwner.Enabled = false;		
			dialogLoading = false;
			// Rerunning the selection handler after Load sets the help keyword and, if Permissions
			// ended up selected, loads the panel that Load held back.
			tabControl1_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void permissionsPanel1_PermissionsTouched(object sender, System.EventArgs e)
		{
			this.clean = false;
			this.buttonApply.Enabled = true;
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Save any changes
			if (!clean)
			{
				try
				{
					// clean becomes true only after the upload returns. If it throws, clean stays
					// false and Apply stays enabled.
					this.permissionsPanel1.UploadChanges();
					clean = true;
				}
				catch (System.IO.InvalidDataException)
				{					
					System.Windows.Forms.MessageBox.Show ( SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1") );
				}
				catch (Exception ex)
				{
					this.SiteExplorer.HandleError(this, ex);
				}
			}
			// Apply is left enabled exactly while changes are still pending.
			this.buttonApply.Enabled = ! clean;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (!this.Clean)
			{
				// Pending edits go through Apply's upload and error handling before the form
				// closes.
				this.buttonApply_Click(this, EventArgs.Empty);
			}			
			this.Close();
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The permissions panel gets its folder once, the first time the Permissions tab is
			// selected outside Load or is left selected when Load ends.
			if (tabControl1.SelectedIndex == 1 && !dialogLoading && !this.permissionsPanel1.ResourceOrFolderInfoLoaded)
			{
				// ResourceOrFolderInfoLoaded keeps later tab switches from loading the panel
				// again.
				this.permissionsPanel1.ResourceOrFolderInfo = this.SiteInfo;
			}

			//Change the help context
			string keyWord = "HelpID_Site_SitePropertiesDialog.htm";
			int nCurtab = this.tabControl1.SelectedIndex;
			switch (nCurtab)
			{
				case 0:
					keyWord = "HelpID_Site_SitePropertiesDialog.htm";
					break;
				case 1:
					keyWord = "HelpID_Site_PropertiesDialog_Permissions.htm";
					break;
			}
			this.helpProvider.SetHelpKeyword(this, keyWord);
		}

		private void buttonChangeOwner_Click(object sender, System.EventArgs e)
		{
			try 
			{
				ChangeOwnerDialog owner = new ChangeOwnerDialog();
				owner.SiteConnection = this.SiteInfo.SiteConnection;
				owner.CurrentOwner = this.SiteOwner;
				owner.NewOwner = "";
				owner.ApplyToDescendants = false;
				owner.IsFolder = true;
				DialogResult result = owner.ShowDialog();
				string newOwner = owner.NewOwner;
				// Cancelling, or confirming with an empty name, leaves the owner unchanged.
				if (result == DialogResult.OK && newOwner.Length > 0)
				{
					bool apply		 = owner.ApplyToDescendants;
					FolderInfo info	 = this.info ;
					info.SetOwner ( newOwner, apply ) ;
					// Load is rerun to refresh the owner text box. This also resets the selected
					// tab to InitialTabPageIndex.
					Properties_Load(this, EventArgs.Empty);
				}

			}
			catch (System.IO.InvalidDataException)
			{					
				System.Windows.Forms.MessageBox.Show ( SiteLocalizedStrings.GetString("SiteExplorer.UnauthorizedExceptionDescription1") );
			}
			catch (Exception ex)
			{
				this.SiteExplorer.HandleError( this, ex );
			}
		}
	}
}
