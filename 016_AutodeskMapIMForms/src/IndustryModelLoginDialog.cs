/*
 * A Windows Forms login dialog that collects a user name, a password and a database connection
 * through an embedded ConnectionControl, and closes with OK only after that control validates its
 * input. The constructor wires the form events and builds the controls; DoInit then reads the last
 * user name from settings, creates the connection control and decides whether the database panel
 * starts expanded. Each SelectedDatabaseChanged event switches the layout between enterprise and
 * embedded, and that choice decides whether Username and Password return text or null. Connect or
 * Enter runs CheckAndClose, which either lists the missing fields by caption or persists settings
 * and returns OK.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
	[DesignerGenerated]
	public class IndustryModelLoginDialog
		: System.Windows.Forms.Form
	{
		#region " Windows Form Designer Generated Code "

		// Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{ if (disposing)
				{
                // Detaches the handler added in DoInit, so the connection control no longer calls
                // back into this form once it is disposed.
                mConnectionControl.SelectedDatabaseChanged -= DatabaseChanged;
                if (components != null) components.Dispose();
				}
			base.Dispose(disposing);
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(IndustryModelLoginDialog));
            connectButton = new System.Windows.Forms.Button();
            quitButton = new System.Windows.Forms.Button();
            helpMeButton = new System.Windows.Forms.Button();
            optionsButton = new System.Windows.Forms.Button();
            GroupBoxTBUser = new System.Windows.Forms.GroupBox();
            Label3 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            passwordText = new Autodesk.Map.IM.Forms.Desktop.PasswordBox();
            userNameText = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            Panel1 = new System.Windows.Forms.Panel();
            Panel2 = new System.Windows.Forms.Panel();
            Panel3 = new System.Windows.Forms.Panel();
            databaseGroupBox = new System.Windows.Forms.GroupBox();
            mConnectionControl = new Autodesk.Map.IM.Forms.Desktop.ConnectionControl();
            GroupBoxTBUser.SuspendLayout();
            TableLayoutPanel1.SuspendLayout();
            Panel1.SuspendLayout();
            Panel2.SuspendLayout();
            Panel3.SuspendLayout();
            databaseGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // connectButton
            // 
            resources.ApplyResources(connectButton, "connectButton");
            connectButton.Name = "connectButton";
            connectButton.UseVisualStyleBackColor = true;
            connectButton.Top = 0;
            // 
            // quitButton
            // 
            resources.ApplyResources(quitButton, "quitButton");
            quitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            quitButton.Name = "quitButton";
            quitButton.UseVisualStyleBackColor = true;
            quitButton.Top = 0;
            // 
            // helpMeButton
            // 
            resources.ApplyResources(helpMeButton, "helpMeButton");
            helpMeButton.Name = "helpMeButton";
            helpMeButton.UseVisualStyleBackColor = true;
            helpMeButton.Top = 0;
            // 
            // optionsButton
            // 
            resources.ApplyResources(optionsButton, "optionsButton");
            optionsButton.Name = "optionsButton";
            optionsButton.UseVisualStyleBackColor = true;
            optionsButton.Top = 0;
            // 
            // GroupBoxTBUser
            // 
            GroupBoxTBUser.Controls.Add(Label3);
            GroupBoxTBUser.Controls.Add(Label2);
            GroupBoxTBUser.Controls.Add(passwordText);
            GroupBoxTBUser.Controls.Add(userNameText);
            resources.ApplyResources(GroupBoxTBUser, "GroupBoxTBUser");
            GroupBoxTBUser.Name = "GroupBoxTBUser";
            GroupBoxTBUser.TabStop = false;
            // 
            // Label3
            // 
            resources.ApplyResources(Label3, "Label3");
            Label3.Name = "Label3";
            // 
            // Label2
            // 
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            // 
            // passwordText
            // 

            resources.ApplyResources(passwordText, "passwordText");
            passwordText.Name = "passwordText";
            passwordText.UseSystemPasswordChar = true;
            // 
            // userNameText
            // 
            resources.ApplyResources(userNameText, "userNameText");
            userNameText.Name = "userNameText";
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // TableLayoutPanel1
            // 
            resources.ApplyResources(TableLayoutPanel1, "TableLayoutPanel1");
            TableLayoutPanel1.Controls.Add(Panel1, 1, 3);
            TableLayoutPanel1.Controls.Add(Panel2, 1, 1);
            TableLayoutPanel1.Controls.Add(Panel3, 1, 2);
            TableLayoutPanel1.Name = "TableLayoutPanel1";
            // 
            // Panel1
            // 
            Panel1.Controls.Add(optionsButton);
            Panel1.Controls.Add(helpMeButton);
            Panel1.Controls.Add(quitButton);
            Panel1.Controls.Add(connectButton);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // Panel2
            // 
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Controls.Add(Label1);
            Panel2.Controls.Add(GroupBoxTBUser);
            Panel2.Name = "Panel2";
            // 
            // Panel3
            // 
            resources.ApplyResources(Panel3, "Panel3");
            Panel3.Controls.Add(databaseGroupBox);
            Panel3.Name = "Panel3";
            // 
            // databaseGroupBox
            // 
            resources.ApplyResources(databaseGroupBox, "databaseGroupBox");
            databaseGroupBox.Controls.Add(mConnectionControl);
            databaseGroupBox.Name = "databaseGroupBox";
            databaseGroupBox.TabStop = false;
            // 
            // mConnectionControl
            // 
            resources.ApplyResources(mConnectionControl, "mConnectionControl");
            mConnectionControl.Name = "mConnectionControl";
            mConnectionControl.SettingsDiskTheme = "System";
            mConnectionControl.Usage = Autodesk.Map.IM.Forms.Desktop.ConnectionControl.UsageMode.Login;
            // 
            // IndustryModelLoginDialog
            // 
            AcceptButton = connectButton;
            resources.ApplyResources(this, "$this");
            CancelButton = quitButton;
            Controls.Add(TableLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "IndustryModelLoginDialog";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            GroupBoxTBUser.ResumeLayout(false);
            GroupBoxTBUser.PerformLayout();
            TableLayoutPanel1.ResumeLayout(false);
            TableLayoutPanel1.PerformLayout();
            Panel1.ResumeLayout(false);
            Panel2.ResumeLayout(false);
            Panel3.ResumeLayout(false);
            Panel3.PerformLayout();
            databaseGroupBox.ResumeLayout(false);
            databaseGroupBox.PerformLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The setter moves connectButton_Click from the old button to the new one, so the
        /// assignment in InitializeComponent is what connects the handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button connectButton
        {
            get
            {
                return _connectButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A fresh delegate still removes the earlier subscription, because delegates
                // compare equal by target and method.
                System.EventHandler value_ = new System.EventHandler(connectButton_Click);
                if (_connectButton != null)
                {
                    _connectButton.Click -= value_;
                }

                _connectButton = value;
                if (_connectButton != null)
                {
                    _connectButton.Click += value_;
                }
            }
        }
        private System.Windows.Forms.Button _connectButton;

        /// <summary>
        /// Besides this Click handler, the designer gives the button a DialogResult of Cancel and
        /// makes it the form's CancelButton, so Escape also closes the dialog as cancelled.
        /// </summary>
        internal virtual System.Windows.Forms.Button quitButton
        {
            get
            {
                return _quitButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_ = new System.EventHandler(quitButton_Click);
                if (_quitButton != null)
                {
                    _quitButton.Click -= value_;
                }

                _quitButton = value;
                if (_quitButton != null)
                {
                    _quitButton.Click += value_;
                }
            }
        }
        private System.Windows.Forms.Button _quitButton;

        internal virtual System.Windows.Forms.Button helpMeButton
        {
            get
            {
                return _helpMeButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_ = new System.EventHandler(helpMeButton_Click);
                if (_helpMeButton != null)
                {
                    _helpMeButton.Click -= value_;
                }

                _helpMeButton = value;
                if (_helpMeButton != null)
                {
                    _helpMeButton.Click += value_;
                }
            }
        }
        private System.Windows.Forms.Button _helpMeButton;

        internal virtual System.Windows.Forms.Button optionsButton
        {
            get
            {
                return _optionsButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_ = new System.EventHandler(optionsButton_Click);
                if (_optionsButton != null)
                {
                    _optionsButton.Click -= value_;
                }

                _optionsButton = value;
                if (_optionsButton != null)
                {
                    _optionsButton.Click += value_;
                }
            }
        }
        private System.Windows.Forms.Button _optionsButton;

        internal virtual System.Windows.Forms.GroupBox GroupBoxTBUser
        {
            get
            {
                return _GroupBoxTBUser;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GroupBoxTBUser = value;
            }
        }
        private System.Windows.Forms.GroupBox _GroupBoxTBUser;

        /// <summary>
        /// Enter in the password box goes to Event_KeyDown, the same handler as the form's KeyDown,
        /// and so submits the dialog.
        /// </summary>
        internal virtual Autodesk.Map.IM.Forms.Desktop.PasswordBox passwordText
        {
            get
            {
                return _passwordText;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.KeyEventHandler value_ = new System.Windows.Forms.KeyEventHandler(Event_KeyDown);
                if (_passwordText != null)
                {
                    _passwordText.KeyDown -= value_;
                }

                _passwordText = value;
                if (_passwordText != null)
                {
                    _passwordText.KeyDown += value_;
                }
            }
        }
        private Autodesk.Map.IM.Forms.Desktop.PasswordBox _passwordText;

        /// <summary>
        /// Enter in the user name box only moves focus to the password box; it does not submit.
        /// </summary>
        internal virtual System.Windows.Forms.TextBox userNameText
        {
            get
            {
                return _userNameText;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.KeyEventHandler value_ = new System.Windows.Forms.KeyEventHandler(userNameText_KeyDown);
                if (_userNameText != null)
                {
                    _userNameText.KeyDown -= value_;
                }

                _userNameText = value;
                if (_userNameText != null)
                {
                    _userNameText.KeyDown += value_;
                }
            }
        }
        private System.Windows.Forms.TextBox _userNameText;

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }
        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label3
        {
            get
            {
                return _Label3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }
        private System.Windows.Forms.Label _Label3;

        internal virtual System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }
        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.TableLayoutPanel TableLayoutPanel1
        {
            get
            {
                return _TableLayoutPanel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TableLayoutPanel1 = value;
            }
        }
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel1;

        internal virtual System.Windows.Forms.Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel1;

        internal virtual System.Windows.Forms.Panel Panel2
        {
            get
            {
                return _Panel2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel2;

        internal virtual System.Windows.Forms.Panel Panel3
        {
            get
            {
                return _Panel3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel3 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel3;

        internal virtual System.Windows.Forms.GroupBox databaseGroupBox
        {
            get
            {
                return _databaseGroupBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _databaseGroupBox = value;
            }
        }
        private System.Windows.Forms.GroupBox _databaseGroupBox;

        internal virtual Autodesk.Map.IM.Forms.Desktop.ConnectionControl mConnectionControl
        {
            get
            {
                return _mConnectionControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mConnectionControl = value;
            }
        }
        private Autodesk.Map.IM.Forms.Desktop.ConnectionControl _mConnectionControl;
        #endregion
        /// <summary>
        /// Settings store read by DoInit for the last user name; it is created before DoInit runs.
        /// </summary>
        private Disk mSettings;
        /// <summary>
        /// True while the database group box is shown; optionsButton_Click uses it to toggle.
        /// </summary>
        private bool expandOptions;
        /// <summary>
        /// Dialog height recorded in DoInit after the connection control is created;
        /// ExpandSystemUserSelection restores it.
        /// </summary>
        private int fullHeight;
		/// <summary>
		/// Prefix for the settings section: "Admin_" in the admin application, otherwise empty,
		/// giving sections "Admin_Login" or "Login".
		/// </summary>
		private string mAppType;
        /// <summary>
        /// Set only by DatabaseChanged, so it stays false, and Username and Password return null,
        /// until the control raises its first change.
        /// </summary>
        private bool isEnterprise;

		/// <summary>
		/// Defaults to true; DatabaseChanged reads it before showing the user name and password
		/// row.
		/// </summary>
		private bool mShowEnterpriseUserLogin = true;

		/// <summary>
		/// The parameterless form opens in enterprise mode.
		/// </summary>
		public IndustryModelLoginDialog() : this(true)
		{
		}

		/// <summary>
		/// Order matters here: mSettings must exist and InitializeComponent must have built the
		/// controls before DoInit reads settings and uses mConnectionControl.
		/// </summary>
		public IndustryModelLoginDialog(bool enterpriseMode)
		{
			HelpRequested += LoginDialog_HelpRequested;
			Load += LoginDialog_Load;
			Shown += LoginDialog_Shown;
			KeyDown += Event_KeyDown;
            mSettings = new Disk();

			mAppType = "";

			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Add any initialization after the InitializeComponent() call
			DoInit(enterpriseMode);

			Focus();
        }

        /// <summary>
        /// [Optional] Username entered for an enterprise connection; null otherwise.
        /// </summary>
        [CanBeNull]
        public string Username
        {
            get
            {
                return isEnterprise ? userNameText.Text : null;
            }
        }

        public string Password
        {
            get
            {
                // Same rule as Username: the password text is exposed only while the selected
                // database is enterprise.
                return isEnterprise ? passwordText.Text : null;
            }
        }

        /// <summary>
        /// Hides the database group box without changing Height; only ExpandSystemUserSelection
        /// sets the height back.
        /// </summary>
        public void ContractSystemUserSelection()
        {
            optionsButton.Text = My.Resources.Resources.OptionsContract;
            databaseGroupBox.Visible = false;
            PerformLayout();

            expandOptions = false;
        }

        public void ExpandSystemUserSelection()
        {
            optionsButton.Text = My.Resources.Resources.OptionsExpand;
            // Restores the height captured in DoInit, which includes the database group box.
            Height = fullHeight;
            databaseGroupBox.Visible = true;
            PerformLayout();

            expandOptions = true;
        }

        public ConnectionIdentifier ConnectionIdentifier
        {
            // Builds a new identifier from the control's current values on every read; nothing is
            // cached.
            get { return mConnectionControl.CreateConnectionIdentifier(); }
        }

        #region Public Interface

		public string SettingsDiskTheme
		{
			get { return mConnectionControl.SettingsDiskTheme; }
			set { mConnectionControl.SettingsDiskTheme = value; }
		}

		public bool ShowEnterpriseUserLogin
		{
			get { return mShowEnterpriseUserLogin; }
			// Applies the row change at once, whatever the current database type; a later
			// embedded-database change contracts the row again.
			set
			{
				mShowEnterpriseUserLogin = value;
				if (mShowEnterpriseUserLogin)
				{
					ExpandEnterpriseUserSelection();
				}
				else
				{
					ContractEnterpriseUserSelection();
				}
			}
		}

		private void ContractEnterpriseUserSelection()
		{
			// Row 1 of TableLayoutPanel1 holds Panel2 with the user name and password group, so a
			// height of 0 hides it.
			TableLayoutPanel1.RowStyles[1].Height = 0;
			PerformLayout();
		}

		private void ExpandEnterpriseUserSelection()
		{
			// Gives the user name and password row back its fixed height of 150.
			TableLayoutPanel1.RowStyles[1].Height = 150;
			PerformLayout();
		}

		#endregion

		#region " Private stuff "

		/// <summary>
		/// Runs once from the constructor. It subscribes to SelectedDatabaseChanged before calling
		/// Create, so any change raised while the control is being created is handled.
		/// </summary>
		private void DoInit(bool enterpriseMode)
		{
			if (IsAdminApp)
			{
		       	mAppType = "Admin_";
			}
			else
			{
				mAppType = "";
			}

            mConnectionControl.SelectedDatabaseChanged += DatabaseChanged;

            // Reads the LastUserName value at machine scope, for example from section
            // "Admin_Login" in the admin application, with an empty string as the default.
            string username = mSettings.ReadString(mAppType + "Login", "LastUserName", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, "");
            // A missing or empty stored name falls back to ProductInfo.DefaultEnterpriseUserName.
            userNameText.Text = string.IsNullOrEmpty(username) ? ProductInfo.DefaultEnterpriseUserName : username;

            optionsButton.Text = My.Resources.Resources.OptionsContract;

            // The control is created here with the enterprise flag passed to the constructor;
            // fullHeight is taken afterwards so it reflects the full layout.
            mConnectionControl.Create(enterpriseMode);

            // Remember dialog size
            fullHeight = Height;

            // If connection control is valid, don't expand the options panel
	        if (mConnectionControl.IsValid())
	        {
	            // A control that is already valid starts collapsed; an invalid one starts expanded
	            // so the user can fill it in.
	            ContractSystemUserSelection();
	        }
	        else
	        {
	            ExpandSystemUserSelection();
	        }

			// Icon choice runs in priority order: admin application first, then the server
			// product, then the default application icon.
			if (IsAdminApp)
			{
				Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.TopobaseSystemUser);
				databaseGroupBox.Text = My.Resources.Resources.TopobaseSystemUser;
			}
		    else if (Product.TopobaseServer == ProductInfo.CurrentlyRunning)
		    {
		        Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.IndustryModelServer);
		    }
			else
			{
				Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.Applicationicon);
			}
		}

        /// <summary>
        /// For enterprise databases it shows the login row only if ShowEnterpriseUserLogin is set
        /// and enables the options button. For embedded databases it hides the login row, forces
        /// the database box open and disables the options button so the box cannot be collapsed.
        /// </summary>
        private void DatabaseChanged(object sender, EventArgs<ConnectionIdentifier> eventArgs)
        {
            // This flag is what Username and Password test.
            isEnterprise = eventArgs.Value.EnterpriseMode;
            if(isEnterprise)
            {
                if (ShowEnterpriseUserLogin)
                {
                    ExpandEnterpriseUserSelection();
                }
                databaseGroupBox.Text = My.Resources.Resources.DatabaseGroupBoxTextEnterprise;
                Text = My.Resources.Resources.TitleEnterprise;
                optionsButton.Enabled = true;
            }
            else
            {
                ContractEnterpriseUserSelection();
                databaseGroupBox.Text = My.Resources.Resources.DatabaseGroupBoxTextEmbedded;
                Text = My.Resources.Resources.TitleEmbedded;
                ExpandSystemUserSelection();
                optionsButton.Enabled = false;
            }
        }

		#endregion

		#region " User events "

		private void LoginDialog_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void LoginDialog_Load(System.Object sender, System.EventArgs e)
		{
			BringToFront();
		}

		private void LoginDialog_Shown(System.Object sender, System.EventArgs e)
		{
			// Focus is set here rather than in the constructor, because the text box can only take
			// focus once the form is shown.
			userNameText.Focus();
		}

		private void connectButton_Click(System.Object sender, System.EventArgs e)
		{
            CheckAndClose();
		}

		private void quitButton_Click(System.Object sender, System.EventArgs e)
		{
			Close();
		}

		private void helpMeButton_Click(System.Object sender, System.EventArgs e)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			Autodesk.Map.IM.Util.Help.HelpUtility.ShowDesktopHelp(this, string.Empty);
		}

		private void optionsButton_Click(System.Object sender, System.EventArgs e)
		{
			// Toggles between the two layouts using expandOptions, which each layout method
			// updates.
			if (!expandOptions) ExpandSystemUserSelection(); else ContractSystemUserSelection();
		}

		#endregion

		#region " Properties "

		/// <summary>
		/// True only when ProductInfo reports the admin product; it selects the settings prefix and
		/// the icon.
		/// </summary>
		private bool IsAdminApp
		{
			get
			{
				return Product.Admin == ProductInfo.CurrentlyRunning;
			}
		}

		#endregion

        private void userNameText_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                passwordText.Focus();
            }
        }

        /// <summary>
        /// Attached both to the form's KeyDown and to the password box, so Enter in either place
        /// runs the same validation.
        /// </summary>
        private void Event_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CheckAndClose();
            }
        }

        /// <summary>
        /// Shared by the Connect button and the Enter key; the dialog closes only if validation
        /// passes.
        /// </summary>
        private void CheckAndClose()
        {
            IList<string> invalidProperties = new List<string>();
            // IsValid fills invalidProperties with the names of the properties that failed.
            if (!mConnectionControl.IsValid(ref invalidProperties))
            {
                var fields = new StringBuilder();
                var idt = mConnectionControl.CreateConnectionIdentifier();
                // Property definitions for the current authentication mode supply the user-facing
                // captions for those names.
                List<ConnectionProperty> cp = idt.GetConnectionProperties(idt.AuthenticationMode);
                foreach (var prop in invalidProperties)
                {
                    foreach (ConnectionProperty connectProp in cp)
                    {
                        // Names match case-insensitively. For example, invalid names ["server",
                        // "user"] against properties Server (caption "Server") and User (caption
                        // "User name") build "Server,User name". An invalid name with no matching
                        // property adds nothing.
                        if (string.Equals(connectProp.Name, prop, StringComparison.OrdinalIgnoreCase))
                        {
                            if (fields.Length > 0)
                            {
                                fields.Append(",");
                            }
                            fields.Append(connectProp.Attributes.Caption);
                        }
                    }
                }
                Microsoft.VisualBasic.Interaction.MsgBox(string.Format(My.Resources.Resources.PleaseEnterCredentials, fields.ToString()), MsgBoxStyle.Information, My.Resources.Resources.Information);
                // Returning leaves the dialog open with DialogResult unchanged, so the user can
                // correct the input.
                return;
            }

            // Settings are persisted only after validation succeeds, and before DialogResult is
            // set to OK and the form closes.
            mConnectionControl.PersistSettings();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
