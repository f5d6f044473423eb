/*
 * A modal logon dialog that collects a site, a user name and a password. Load fills the site
 * drop-down with the URIs from SiteExplorer.RecentSites, and the first Activated event copies the
 * stored site name into the combo box and chooses which field gets focus. Typing in the user name
 * and password boxes copies the text into the fields that the properties return. Changing the site
 * text looks up a matching recent entry and fills in its user name. OK trims the site name, writes
 * it back without triggering that lookup, and closes the dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace Autodesk.MisaLor.Studio.Site.UI
{
	/// <summary>
	/// Summary description for AuthenticationForm.
	/// </summary>
	public class AuthenticationForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.ComboBox comboBoxSite;
        private System.Windows.Forms.Label labelSite;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelPassword;
        private SiteCaptionBar captionBarLogon;
        /// <summary>
        /// Makes AuthenticationForm_Activated do its setup only on the first activation, not each
        /// time the dialog regains focus.
        /// </summary>
        private bool hasAlreadyBeenActivated;
        private System.Windows.Forms.HelpProvider helpProvider;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // authentication properties
        private string siteName;
        /// <summary>
        /// userName and password are kept in step with the text boxes by their TextChanged handlers
        /// and by the property setters.
        /// </summary>
        private string userName;
        private string password;
        /// <summary>
        /// When true, the first activation focuses the user name box even if a user name is already
        /// known.
        /// </summary>
        private bool retry;

        /// <summary>
        /// Cleared briefly while the OK handler rewrites the site text, so comboBoxSite_TextChanged
        /// does not replace the typed user name with the one stored for that site.
        /// </summary>
        private bool updateSiteEntryUsername = true;

		public AuthenticationForm() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            hasAlreadyBeenActivated = false;
            
            this.helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthenticationForm));
            this.labelSite = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxSite = new System.Windows.Forms.ComboBox();
            this.captionBarLogon = new Autodesk.MisaLor.Studio.Site.UI.SiteCaptionBar();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // labelSite
            // 
            resources.ApplyResources(this.labelSite, "labelSite");
            this.labelSite.Name = "labelSite";
            this.helpProvider.SetShowHelp(this.labelSite, ((bool)(resources.GetObject("labelSite.ShowHelp"))));
            // 
            // labelUserName
            // 
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.labelUserName.Name = "labelUserName";
            this.helpProvider.SetShowHelp(this.labelUserName, ((bool)(resources.GetObject("labelUserName.ShowHelp"))));
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            this.helpProvider.SetShowHelp(this.labelPassword, ((bool)(resources.GetObject("labelPassword.ShowHelp"))));
            // 
            // textBoxUserName
            // 
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            this.helpProvider.SetShowHelp(this.textBoxUserName, ((bool)(resources.GetObject("textBoxUserName.ShowHelp"))));
            this.textBoxUserName.TextChanged += new System.EventHandler(this.textBoxUserName_TextChanged);
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.helpProvider.SetShowHelp(this.textBoxPassword, ((bool)(resources.GetObject("textBoxPassword.ShowHelp"))));
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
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
            // comboBoxSite
            // 
            resources.ApplyResources(this.comboBoxSite, "comboBoxSite");
            this.comboBoxSite.Name = "comboBoxSite";
            this.helpProvider.SetShowHelp(this.comboBoxSite, ((bool)(resources.GetObject("comboBoxSite.ShowHelp"))));
            this.comboBoxSite.TextChanged += new System.EventHandler(this.comboBoxSite_TextChanged);
            // 
            // captionBarLogon
            // 
            resources.ApplyResources(this.captionBarLogon, "captionBarLogon");
            this.captionBarLogon.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarLogon.HelpButtonVisible = true;
            this.captionBarLogon.HelpKeyword = "HelpID_AuthenticationForm.htm";
            this.captionBarLogon.HelpNamespace = null;
            this.captionBarLogon.Name = "captionBarLogon";
            this.helpProvider.SetShowHelp(this.captionBarLogon, ((bool)(resources.GetObject("captionBarLogon.ShowHelp"))));
            this.captionBarLogon.TabStop = false;
            // 
            // AuthenticationForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.captionBarLogon);
            this.Controls.Add(this.comboBoxSite);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.labelSite);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthenticationForm";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.AuthenticationForm_Activated);
            this.Load += new System.EventHandler(this.AuthenticationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        /// <summary>
        /// Order matters here. The SiteName getter reads the combo text, and its setter stores the
        /// trimmed value, or the first recent site if it is empty, in siteName. Only then is that
        /// value pushed back into the combo box.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Update SiteName first
            this.SiteName = this.SiteName.Trim();
            this.updateSiteEntryUsername = false;
            this.comboBoxSite.Text = this.siteName;
            this.updateSiteEntryUsername = true;
            // Assigning DialogResult on a modal form closes it, which ends ShowDialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reading returns the live combo box text, while writing only stores siteName, which
        /// reaches the combo box on first activation or when OK is pressed. With value "" and a
        /// first recent entry whose URI is S, siteName becomes S; a null value is stored as null.
        /// </summary>
        public string SiteName
        {
            get { return this.comboBoxSite.Text; }
            set
            {
                string site = "";
                if (SiteExplorer.RecentSites != null && SiteExplorer.RecentSites.Count > 0)
                {
                    SiteEntry siteEntry = (SiteEntry)SiteExplorer.RecentSites[0];
                    site = siteEntry.SiteURI;
                }
                this.siteName = (value != "") ? value : site;
            }
        }

        public string UserName
        {
            get { return this.userName; }
            set
            {
                this.userName = value;
                this.textBoxUserName.Text = this.userName;
            }
        }

        public string Password
        {
            get { return this.password; }
            set
            {
                this.password = value;
                this.textBoxPassword.Text = this.password;
            }
        }

        public bool Retry
        {
            get { return this.retry; }
            set { this.retry = value; }
        }

        private void textBoxUserName_TextChanged(object sender, System.EventArgs e)
        {
            this.userName = this.textBoxUserName.Text;
        }

        private void textBoxPassword_TextChanged(object sender, System.EventArgs e)
        {
            this.password = this.textBoxPassword.Text;
        }

        private void comboBoxSite_TextChanged(object sender, System.EventArgs e)
        {
            if (SiteExplorer.RecentSites != null && updateSiteEntryUsername)
            {
                // IndexOf compares a SiteEntry built from the typed text alone, so a match depends
                // on how SiteEntry equality treats such an entry; with no match the user name box
                // is left as it is.
                int i = SiteExplorer.RecentSites.IndexOf(new SiteEntry(this.comboBoxSite.Text));
                if (i != -1)
                {
                    SiteEntry siteEntry = (SiteEntry)SiteExplorer.RecentSites[i];
                    this.textBoxUserName.Text = siteEntry.UserName;
                }
            }
        }

        private void AuthenticationForm_Activated(object sender, System.EventArgs e)
        {
            // Set focus on the WinForm if it is the first time called
            if (!this.hasAlreadyBeenActivated)
            {
                this.hasAlreadyBeenActivated = true;
                // Writing the site text here fires comboBoxSite_TextChanged, which can overwrite
                // the user name from a matching recent entry before the focus choice below reads
                // UserName.
                this.comboBoxSite.Text = this.siteName;
                if (this.SiteName != null && this.SiteName != string.Empty)
                {
                    // Focus goes to the user name box on a retry or when no user name is known,
                    // otherwise to the password box; with an empty site name nothing is selected.
                    if (this.retry || this.UserName == string.Empty || this.UserName == null)
                        this.textBoxUserName.Select();
                    else
                        this.textBoxPassword.Select();
                }
            }
        }

        private void AuthenticationForm_Load(object sender, System.EventArgs e)
        {
            // Items hold only the URIs, in RecentSites order, so picking one sets exactly the text
            // that the site lookup matches against.
            this.comboBoxSite.Items.Clear();
            if (SiteExplorer.RecentSites != null)
            {
                foreach (SiteEntry siteEntry in SiteExplorer.RecentSites)
                {
                    this.comboBoxSite.Items.Add(siteEntry.SiteURI);
                }
            }
        }
	}
}
