/*
 * Lets the user pick a database type and enter login data in that type's own login control, inside
 * a fixed modal dialog. The constructor fills the drop-down with each DbProperties from the engine
 * that has a LoginControl. It then restores the last chosen index from per-user disk settings, and
 * setting SelectedIndex fires the change handler, which saves the index and swaps the shown login
 * control. After the dialog closes, callers read the result through GetConnectionIdentifiers,
 * which forwards to whichever login control is current.
 */
#region Using directives

using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Settings;

#endregion

namespace Autodesk.Map.IM.SqlSheet
{
	/// <summary>
	/// Summary description for LoginForm.
	/// </summary>
	internal class LoginForm : System.Windows.Forms.Form
	{
		#region >> Private Members <<
		#region >> Controls <<
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.ComboBox listDatabaseTypes;
        private Panel panelDatabaseType;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private string _CommandLine = "";
        private readonly SqlEngine _SqlEngine;
        private string _DefaultUsername = "";
		private Autodesk.Map.IM.Settings.Disk _diskSettings = new Autodesk.Map.IM.Settings.Disk();

		private DbDependent.ILoginControl _CurrentLoginControl = null;
		#endregion

        public LoginForm(string defaultUsername, SqlEngine sqlEngine)
		{
			_SqlEngine = sqlEngine;
		    _DefaultUsername =defaultUsername;

            InitializeComponent();
            Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(
                Autodesk.Map.IM.ImageResources.Desktop.IconNames.GeneralCommandDropDownIcon);


		    listDatabaseTypes.Items.Clear();
		    foreach (DbProperties dbProperties in _SqlEngine.DbTools.GetAllDbProperties())
		    {
                // Types without a login control are left out, so list indexes count only the types
                // that can be logged in to.
                if (dbProperties.LoginControl != null)
                    listDatabaseTypes.Items.Add(dbProperties);
		    }

		    int loginType = _diskSettings.ReadInt32("SqlSheet",
                "LastDataBaseTypeIndex", Dependency.CurrentUser, 0);
		    // A saved index past the end falls back to the first entry; e.g. a stored 3 with only
		    // two listed types becomes 0.
		    if (loginType > listDatabaseTypes.Items.Count - 1)
		        loginType = 0;
		    
		    // Assigning the index raises SelectedIndexChanged, which builds the login area; no
		    // login control is shown until this runs.
		    listDatabaseTypes.SelectedIndex = loginType;
        }

	    public DialogResult ShowDialog(string commandLine)
		{
			_CommandLine = commandLine;
			return ShowDialog();
		}

		public void GetConnectionIdentifiers(ref Autodesk.Map.IM.Data.Provider.ConnectionIdentifier connectionIdentifier,
            ref Autodesk.Map.IM.Data.Provider.ConnectionIdentifier sysConnectionIdentifier)
		{
            _CurrentLoginControl.GetConnectionIdentifiers(ref connectionIdentifier, ref sysConnectionIdentifier);
		}


		#region Event Handlers
		private void LoginForm_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		private void listDatabaseTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Writing on each change keeps the stored index in step with the list, including the
            // first assignment made by the constructor.
            _diskSettings.Write("SqlSheet", "LastDataBaseTypeIndex",
                Dependency.CurrentUser, listDatabaseTypes.SelectedIndex);

            var dbProperties = (DbProperties)listDatabaseTypes.SelectedItem;

			_CurrentLoginControl = dbProperties.LoginControl;

			RefreshLoginControl();
		}

		private void RefreshLoginControl()
		{
			_CurrentLoginControl.Init("", _DefaultUsername, _SqlEngine);

			// Goes through object because the interface and UserControl are unrelated at compile
			// time; a login control that is not a UserControl throws InvalidCastException here.
			var control = (System.Windows.Forms.UserControl)(object)_CurrentLoginControl;

            tableLayoutPanel1.AutoSize = true;
            // Clearing first drops the previous login control so only one is hosted; the type
            // panel and the buttons are re-added around the new one in columns 0, 1 and 2 of row
            // 0.
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.Controls.Add(panelDatabaseType, 0, 0);
            tableLayoutPanel1.Controls.Add(control, 1, 0);
            tableLayoutPanel1.Controls.Add(panelButtons, 2, 0);

		    // With only one type there is nothing to choose, so the selector panel is hidden.
		    panelDatabaseType.Visible = listDatabaseTypes.Items.Count > 1;
		}


        #region Windows Form-Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.listDatabaseTypes = new System.Windows.Forms.ComboBox();
            this.panelDatabaseType = new System.Windows.Forms.Panel();
            this.panelButtons.SuspendLayout();
            this.panelDatabaseType.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOk);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // listDatabaseTypes
            // 
            this.listDatabaseTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listDatabaseTypes.FormattingEnabled = true;
            resources.ApplyResources(this.listDatabaseTypes, "listDatabaseTypes");
            this.listDatabaseTypes.Name = "listDatabaseTypes";
            this.listDatabaseTypes.SelectedIndexChanged += new System.EventHandler(this.listDatabaseTypes_SelectedIndexChanged);
            // 
            // panelDatabaseType
            // 
            this.panelDatabaseType.Controls.Add(this.listDatabaseTypes);
            resources.ApplyResources(this.panelDatabaseType, "panelDatabaseType");
            this.panelDatabaseType.Name = "panelDatabaseType";
            // 
            // LoginForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelDatabaseType);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.TopMost = true;
            this.panelButtons.ResumeLayout(false);
            this.panelDatabaseType.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
