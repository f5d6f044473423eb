/*
 * Modal dialog that shows an item's current owner and lets the user pick a new one. The caller
 * sets CurrentOwner, IsFolder and SiteConnection, shows the dialog, and after an OK result reads
 * NewOwner and ApplyToDescendants. The new-owner box is read-only, so its text changes only
 * through the NewOwner setter. The Change button calls that setter with the user picked in a
 * user-enumeration dialog, which is handed this dialog's SiteConnection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI {
	public class ChangeOwnerDialog : System.Windows.Forms.Form {
		private SiteCaptionBar captionBar1;
		private System.Windows.Forms.Label labelCurrentOwner;
		private System.Windows.Forms.Label labelCurrentOwnerValue;
		private System.Windows.Forms.Label labelChangeOwner;
		private System.Windows.Forms.TextBox textBoxChangeOwner;
		private System.Windows.Forms.Button buttonChangeOwner;
		private System.Windows.Forms.CheckBox checkBoxChildChangeOwner;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		bool isFolder;
		SiteConnection connection;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.Container components = null;

		public ChangeOwnerDialog() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Explicitly set HelpNamespace -- works around a bug in the .NET generated code.
			helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeOwnerDialog));
			this.captionBar1 = new SiteCaptionBar();
			this.labelCurrentOwner = new System.Windows.Forms.Label();
			this.labelCurrentOwnerValue = new System.Windows.Forms.Label();
			this.labelChangeOwner = new System.Windows.Forms.Label();
			this.textBoxChangeOwner = new System.Windows.Forms.TextBox();
			this.buttonChangeOwner = new System.Windows.Forms.Button();
			this.checkBoxChildChangeOwner = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();

			this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
			resources.ApplyResources(this.captionBar1, "captionBar1");
			this.captionBar1.HelpButtonVisible = true;
			this.captionBar1.HelpKeyword = "HelpID_Site_ChangeOwnerDialog.htm";
			this.captionBar1.HelpNamespace = null;
			this.captionBar1.Name = "captionBar1";
			this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
			resources.ApplyResources(this.labelCurrentOwner, "labelCurrentOwner");
			this.labelCurrentOwner.Name = "labelCurrentOwner";
			this.helpProvider.SetShowHelp(this.labelCurrentOwner, ((bool)(resources.GetObject("labelCurrentOwner.ShowHelp"))));
			resources.ApplyResources(this.labelCurrentOwnerValue, "labelCurrentOwnerValue");
			this.labelCurrentOwnerValue.Name = "labelCurrentOwnerValue";
			this.helpProvider.SetShowHelp(this.labelCurrentOwnerValue, ((bool)(resources.GetObject("labelCurrentOwnerValue.ShowHelp"))));
			resources.ApplyResources(this.labelChangeOwner, "labelChangeOwner");
			this.labelChangeOwner.Name = "labelChangeOwner";
			this.helpProvider.SetShowHelp(this.labelChangeOwner, ((bool)(resources.GetObject("labelChangeOwner.ShowHelp"))));
			resources.ApplyResources(this.textBoxChangeOwner, "textBoxChangeOwner");
			this.textBoxChangeOwner.Name = "textBoxChangeOwner";
			this.textBoxChangeOwner.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.textBoxChangeOwner, ((bool)(resources.GetObject("textBoxChangeOwner.ShowHelp"))));
			this.textBoxChangeOwner.TabStop = false;
			resources.ApplyResources(this.buttonChangeOwner, "buttonChangeOwner");
			this.buttonChangeOwner.Name = "buttonChangeOwner";
			this.helpProvider.SetShowHelp(this.buttonChangeOwner, ((bool)(resources.GetObject("buttonChangeOwner.ShowHelp"))));
			this.buttonChangeOwner.Click += new System.EventHandler(this.buttonChangeOwner_Click);
			resources.ApplyResources(this.checkBoxChildChangeOwner, "checkBoxChildChangeOwner");
			this.checkBoxChildChangeOwner.Name = "checkBoxChildChangeOwner";
			this.helpProvider.SetShowHelp(this.checkBoxChildChangeOwner, ((bool)(resources.GetObject("checkBoxChildChangeOwner.ShowHelp"))));
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.checkBoxChildChangeOwner);
			this.Controls.Add(this.buttonChangeOwner);
			this.Controls.Add(this.textBoxChangeOwner);
			this.Controls.Add(this.labelCurrentOwner);
			this.Controls.Add(this.captionBar1);
			this.Controls.Add(this.labelCurrentOwnerValue);
			this.Controls.Add(this.labelChangeOwner);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangeOwnerDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		[Browsable( false )]
		[DefaultValue( null )]
		public SiteConnection SiteConnection {
			get {
				return connection;
			}
			set {
				connection = value;
			}
		}

		public string CurrentOwner {
			set {
				labelCurrentOwnerValue.Text = value;
			}
			get {
				return labelCurrentOwnerValue.Text;
			}
		}

		/// <summary>
		/// Setting true enables the descendants check box, but setting false never disables it; the
		/// box then keeps whatever enabled state it already had.
		/// </summary>
		public bool IsFolder {
			set {
				isFolder = value;

				if ( value ) {
					checkBoxChildChangeOwner.Enabled = true;
				}
			}
			get {
				return isFolder;
			}
		}

		/// <summary>
		/// Backed directly by the read-only text box, so the value is whatever was last set here,
		/// or the text the designer resources applied.
		/// </summary>
		public string NewOwner {
			set {
				textBoxChangeOwner.Text = value;
			}
			get {
				return textBoxChangeOwner.Text;
			}
		}

		public bool ApplyToDescendants {
			set {
				checkBoxChildChangeOwner.Checked = value;
			}
			get {
				return checkBoxChildChangeOwner.Checked;
			}
		}

		public string HelpNamespace {
			get {
				return helpProvider.HelpNamespace;
			}

			set {
				helpProvider.HelpNamespace = value;
			}
		}


		private void buttonChangeOwner_Click(object sender, System.EventArgs e) {
			UserEnumerationDialog userEnum = new UserEnumerationDialog();
			userEnum.SiteConnection = SiteConnection;
			// The picker's DialogResult is not checked: the choice is taken from SelectedUser
			// alone, and an empty string leaves NewOwner as it was.
			userEnum.ShowDialog();

			// take the selected user if one was chosen
			if ( userEnum.SelectedUser != String.Empty ) {
				NewOwner = userEnum.SelectedUser;
			}
			// Dialogs shown with ShowDialog are not disposed when they close, so the picker is
			// disposed explicitly.
			userEnum.Dispose();
		}

		private void buttonOK_Click(object sender, System.EventArgs e) {
			// buttonOK has no DialogResult of its own, unlike buttonCancel, so the result is set
			// here before closing.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
