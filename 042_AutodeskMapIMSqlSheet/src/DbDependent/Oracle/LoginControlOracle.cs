/*
 * Lets a user enter Oracle login details and turns them into connection identifiers: a main login
 * and an optional system login that share one service name. Init must run first, because it stores
 * the SqlEngine and restores the last-used entries from per-user "SqlSheet" disk settings.
 * GetConnectionIdentifiers writes the current entries back to disk before it builds the
 * identifiers. Passwords are encrypted when saved and decrypted when loaded, and only when their
 * save checkbox is ticked. Opening the username drop-down logs in with the system credentials to
 * list database users.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.Oracle
{
	internal class LoginControlOracle : UserControl, ILoginControl
	{
		/// <summary>
		/// Set only by Init and used by GetConnectionIdentifiers, SaveLastEntries and Fill, so
		/// those need Init to have run.
		/// </summary>
		private SqlEngine _SqlEngine;

		private IContainer components;

		private GroupBox groupBox2;

		private CheckBox checkBoxSysPassword;

		private TextBox textBoxSysUsername;

		private Label label4;

		private Label label5;

		private PasswordBox textBoxSysPassword;

		private CheckBox checkBoxPassword;

		private Label label1;

		private GroupBox groupBox1;

		private ComboBox comboBoxUsername;

		private PasswordBox textBoxPassword;

		private Label label2;

		private Label label3;

		private TextBox textBoxService;

		private Disk _diskSettings = new Disk();

		/// <summary>
		/// When not empty, this overrides the username restored from disk settings.
		/// </summary>
		private string _DefaultUsername = "";

		public LoginControlOracle()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Saving comes first, so an empty password box can be filled from LoginUsers before the
		/// password is read into the identifier.
		/// </summary>
		public void GetConnectionIdentifiers(ref ConnectionIdentifier connectionIdentifier, ref ConnectionIdentifier sysConnectionIdentifier)
		{
			SaveLastEntries();
			ConnectionIdentifier.Oracle connectionIdentifier2 = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
			connectionIdentifier2.UserName = comboBoxUsername.Text;
			connectionIdentifier2.Password = textBoxPassword.Text;
			connectionIdentifier2.ServiceName = textBoxService.Text;
			// Ticking the save box also stores the main password in the engine's LoginUsers for
			// this user and service.
			if (checkBoxPassword.Checked)
			{
				_SqlEngine.LoginUsers.SetPassword(connectionIdentifier2.UserName, connectionIdentifier2.ServiceName, connectionIdentifier2.Password);
			}
			connectionIdentifier = connectionIdentifier2;
			// A blank or whitespace-only system username yields a null system identifier, so
			// callers must allow for it.
			if (textBoxSysUsername.Text.Trim().Length > 0)
			{
				ConnectionIdentifier.Oracle connectionIdentifier3 = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
				connectionIdentifier3.UserName = textBoxSysUsername.Text;
				connectionIdentifier3.Password = textBoxSysPassword.Text;
				connectionIdentifier3.ServiceName = textBoxService.Text;
				if (checkBoxSysPassword.Checked)
				{
					LoginUser loginUser = _SqlEngine.LoginUsers.SetPassword(connectionIdentifier3.UserName, connectionIdentifier3.ServiceName, connectionIdentifier3.Password);
					// SetPassword may return null, and then the user is not flagged as a system
					// user.
					if (loginUser != null)
					{
						loginUser.IsSystemUser = true;
					}
				}
				sysConnectionIdentifier = connectionIdentifier3;
			}
			else
			{
				sysConnectionIdentifier = null;
			}
		}

		/// <summary>
		/// Restores saved entries first, so values taken from the command line then replace them.
		/// </summary>
		public void Init(string commandLine, string username, SqlEngine sqlEngine)
		{
			_DefaultUsername = username;
			_SqlEngine = sqlEngine;
			LoadLastEntries();
			if (commandLine.Length > 1)
			{
				string user = "";
				string password = "";
				string service = "";
				// The first argument after the program path is split into user, password and
				// service. For "u/p@s", splitting at "/" gives "u" and "p@s", and splitting that
				// at "@" gives "p" and "s". "u@s" gives user "u@s" with an empty password and
				// service.
				user = Environment.GetCommandLineArgs()[1];
				StrSplit(ref user, ref password, "/");
				StrSplit(ref password, ref service, "@");
				comboBoxUsername.Text = user;
				textBoxPassword.Text = password;
				textBoxService.Text = service;
			}
			else if (!checkBoxPassword.Checked)
			{
				// With password saving off, any stored password that was decrypted is cleared from
				// the box.
				textBoxPassword.Text = "";
			}
		}

		private void LoadLastEntries()
		{
			textBoxService.Text = _diskSettings.ReadString("SqlSheet", "Service", Dependency.CurrentUser);
			comboBoxUsername.Text = _diskSettings.ReadString("SqlSheet", "Username", Dependency.CurrentUser);
			if (_DefaultUsername != "")
			{
				comboBoxUsername.Text = _DefaultUsername;
			}
			checkBoxPassword.Checked = _diskSettings.ReadBoolean("SqlSheet", "SavePassword", Dependency.CurrentUser, false);
			// An empty stored value means nothing was saved, so decryption is skipped.
			string input = _diskSettings.ReadString("SqlSheet", "Password", Dependency.CurrentUser);
			if (input != "")
			{
				textBoxPassword.Text = Cryptography.Decrypt(input);
			}
			textBoxSysUsername.Text = _diskSettings.ReadString("SqlSheet", "SysUsername", Dependency.CurrentUser);
			checkBoxSysPassword.Checked = _diskSettings.ReadBoolean("SqlSheet", "SaveSysPassword", Dependency.CurrentUser, false);
			input = _diskSettings.ReadString("SqlSheet", "SysPassword", Dependency.CurrentUser);
			if (input != "")
			{
				textBoxSysPassword.Text = Cryptography.Decrypt(input);
			}
		}

		/// <summary>
		/// An unticked save box writes an empty password, which removes any value stored before.
		/// </summary>
		private void SaveLastEntries()
		{
			_diskSettings.Write("SqlSheet", "Username", Dependency.CurrentUser, comboBoxUsername.Text);
			_diskSettings.Write("SqlSheet", "SavePassword", Dependency.CurrentUser, checkBoxPassword.Checked);
			if (checkBoxPassword.Checked)
			{
				_diskSettings.Write("SqlSheet", "Password", Dependency.CurrentUser, Cryptography.Encrypt(textBoxPassword.Text));
			}
			else
			{
				_diskSettings.Write("SqlSheet", "Password", Dependency.CurrentUser, "");
			}
			_diskSettings.Write("SqlSheet", "Service", Dependency.CurrentUser, textBoxService.Text);
			_diskSettings.Write("SqlSheet", "SysUsername", Dependency.CurrentUser, textBoxSysUsername.Text);
			_diskSettings.Write("SqlSheet", "SaveSysPassword", Dependency.CurrentUser, checkBoxSysPassword.Checked);
			if (checkBoxSysPassword.Checked)
			{
				_diskSettings.Write("SqlSheet", "SysPassword", Dependency.CurrentUser, Cryptography.Encrypt(textBoxSysPassword.Text));
			}
			else
			{
				_diskSettings.Write("SqlSheet", "SysPassword", Dependency.CurrentUser, "");
			}
			// An empty box is filled from LoginUsers for the current user and service, which may
			// hold a password saved in an earlier session.
			if (textBoxPassword.Text == "")
			{
				textBoxPassword.Text = _SqlEngine.LoginUsers.GetPassword(comboBoxUsername.Text, textBoxService.Text);
			}
		}

		/// <summary>
		/// The list of users is queried through the system login fields, not the main ones.
		/// </summary>
		private void comboBoxUsername_DropDown(object sender, EventArgs e)
		{
			Fill(comboBoxUsername, textBoxSysUsername.Text, textBoxSysPassword.Text, textBoxService.Text);
		}

		/// <summary>
		/// Items load only while the list is empty, so the query runs at most once per filled list.
		/// The typed text is saved and put back afterwards, because loading items can change it.
		/// </summary>
		public void Fill(ComboBox comboBox, string username, string password, string service)
		{
			if (comboBox.Items.Count != 0)
			{
				return;
			}
			string text = comboBox.Text;
			Cursor.Current = Cursors.WaitCursor;
			comboBox.Items.Clear();
			try
			{
				ConnectionIdentifier.Oracle connectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
				connectionIdentifier.UserName = username;
				connectionIdentifier.Password = password;
				connectionIdentifier.ServiceName = service;
				// Any failure while connecting or reading is swallowed, which leaves the list
				// empty so the next drop-down tries again.
				Connection connection = new Connection(connectionIdentifier, false);
				connection.Open();
				RecordReader recordReader = new RecordReader(connection);
				recordReader.Open("select username from all_users order by username");
				while (recordReader.Read())
				{
					comboBox.Items.Add(recordReader.StrValue(0));
				}
				recordReader.Close();
				connection.Close();
			}
			catch
			{
			}
			Cursor.Current = Cursors.Default;
			comboBox.Text = text;
		}

		/// <summary>
		/// A different user makes the password entered so far stale, so it is cleared.
		/// </summary>
		private void comboBoxUsername_SelectedIndexChanged(object sender, EventArgs e)
		{
			textBoxPassword.Text = "";
		}

		private void All_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			}
		}

		/// <summary>
		/// Splits value1 at the first ordinal match of splitCharacter. value2 gets the text after
		/// the match, and value1 keeps the text before it. With no match, value1 stays as it is and
		/// value2 becomes empty.
		/// </summary>
		private void StrSplit(ref string value1, ref string value2, string splitCharacter)
		{
			value2 = "";
			int separatorIndex = value1.IndexOf(splitCharacter, StringComparison.Ordinal);
			if (separatorIndex != -1)
			{
				value2 = value1.Substring(separatorIndex + splitCharacter.Length);
				value1 = value1.Substring(0, separatorIndex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.SqlSheet.DbDependent.Oracle.LoginControlOracle));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxSysPassword = new System.Windows.Forms.CheckBox();
			this.textBoxSysUsername = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxSysPassword = new Autodesk.Map.IM.Forms.Desktop.PasswordBox();
			this.checkBoxPassword = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxService = new System.Windows.Forms.TextBox();
			this.comboBoxUsername = new System.Windows.Forms.ComboBox();
			this.textBoxPassword = new Autodesk.Map.IM.Forms.Desktop.PasswordBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			this.groupBox2.Controls.Add(this.checkBoxSysPassword);
			this.groupBox2.Controls.Add(this.textBoxSysUsername);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.textBoxSysPassword);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			resources.ApplyResources(this.checkBoxSysPassword, "checkBoxSysPassword");
			this.checkBoxSysPassword.Name = "checkBoxSysPassword";
			this.checkBoxSysPassword.UseVisualStyleBackColor = true;
			this.textBoxSysUsername.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.textBoxSysUsername, "textBoxSysUsername");
			this.textBoxSysUsername.Name = "textBoxSysUsername";
			this.textBoxSysUsername.KeyDown += new System.Windows.Forms.KeyEventHandler(All_KeyDown);
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			resources.ApplyResources(this.textBoxSysPassword, "textBoxSysPassword");
			this.textBoxSysPassword.Name = "textBoxSysPassword";
			this.textBoxSysPassword.UseSystemPasswordChar = true;
			this.textBoxSysPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(All_KeyDown);
			resources.ApplyResources(this.checkBoxPassword, "checkBoxPassword");
			this.checkBoxPassword.Name = "checkBoxPassword";
			this.checkBoxPassword.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.groupBox1.Controls.Add(this.textBoxService);
			this.groupBox1.Controls.Add(this.checkBoxPassword);
			this.groupBox1.Controls.Add(this.comboBoxUsername);
			this.groupBox1.Controls.Add(this.textBoxPassword);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label3);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			resources.ApplyResources(this.textBoxService, "textBoxService");
			this.textBoxService.Name = "textBoxService";
			this.comboBoxUsername.DropDownHeight = 500;
			this.comboBoxUsername.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxUsername, "comboBoxUsername");
			this.comboBoxUsername.Name = "comboBoxUsername";
			this.comboBoxUsername.Sorted = true;
			this.comboBoxUsername.SelectedIndexChanged += new System.EventHandler(comboBoxUsername_SelectedIndexChanged);
			this.comboBoxUsername.KeyDown += new System.Windows.Forms.KeyEventHandler(All_KeyDown);
			this.comboBoxUsername.DropDown += new System.EventHandler(comboBoxUsername_DropDown);
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.UseSystemPasswordChar = true;
			this.textBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(All_KeyDown);
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			resources.ApplyResources(this, "$this");
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox1);
			base.Name = "LoginControlOracle";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
