/*
 * Collects the settings for an Oracle dump import in a dialog: the imp executable path and its
 * arguments, the default, temporary and index tablespaces, and a new database user name and
 * password. On load it fills the three tablespace lists by querying user_tablespaces over the
 * application connection and restores the last-used values from per-user settings. On closing it
 * writes those values back. Some control properties rewire event handlers in their setters, so the
 * designer's assignments in InitializeComponent hook up the clicks and text-change checks. Each
 * edit of the user name or password re-runs a check that sets error icons and enables OK only when
 * the name is valid and unused and a password is present.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Validation;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using Control = System.Windows.Forms.Control;
    using GroupBox = System.Windows.Forms.GroupBox;
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

	/// <summary>
	/// Modal dialog; ButtonOK and ButtonCancel carry DialogResult values, so clicking them closes
	/// the form with that result.
	/// </summary>
	internal class DumpImportForm : ApplicationForm
	{
		/// <summary>
		/// Connection whose identifier CheckForErrors clones to ask the database whether the typed
		/// user already exists; set in both constructors.
		/// </summary>
		private SysConnection connection;

		/// <summary>
		/// Container that owns the ErrorProvider created in InitializeComponent, disposed in
		/// Dispose.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Backing fields marked AccessedThroughProperty are assigned through the matching
		/// properties below, so any setter logic runs when the designer code creates the controls.
		/// </summary>
		[AccessedThroughProperty("GroupBoxParameter")]
		private GroupBox _GroupBoxParameter;

		[AccessedThroughProperty("GroupBoxTabelspaces")]
		private GroupBox _GroupBoxTabelspaces;

		[AccessedThroughProperty("LabelExecutable")]
		private Label _LabelExecutable;

		[AccessedThroughProperty("LabelArguments")]
		private Label _LabelArguments;

		[AccessedThroughProperty("TextExecutable")]
		private TextBox _TextExecutable;

		[AccessedThroughProperty("TextArguments")]
		private TextBox _TextArguments;

		[AccessedThroughProperty("LabelDefault")]
		private Label _LabelDefault;

		[AccessedThroughProperty("LabelTemporary")]
		private Label _LabelTemporary;

		[AccessedThroughProperty("LabelIndex")]
		private Label _LabelIndex;

		[AccessedThroughProperty("ListDefaultTS")]
		private Desktop.Controls.ComboBox _ListDefaultTS;

		[AccessedThroughProperty("ListTempTS")]
		private Desktop.Controls.ComboBox _ListTempTS;

		[AccessedThroughProperty("ListIndexTS")]
		private Desktop.Controls.ComboBox _ListIndexTS;

		[AccessedThroughProperty("ButtonOK")]
		private Button _ButtonOK;

		[AccessedThroughProperty("ButtonCancel")]
		private Button _ButtonCancel;

		[AccessedThroughProperty("LabelDumpFile")]
		private Label _LabelDumpFile;

		[AccessedThroughProperty("ButtonImpExe")]
		private Button _ButtonImpExe;

		[AccessedThroughProperty("LabelDumpFileL")]
		private Label _LabelDumpFileL;

		[AccessedThroughProperty("GroupUser")]
		private GroupBox _GroupUser;

		[AccessedThroughProperty("TextUsername")]
		private TextBox _TextUsername;

		[AccessedThroughProperty("TextPassword")]
		private PasswordBox _TextPassword;

		[AccessedThroughProperty("LabelUsername")]
		private Label _LabelUsername;

		[AccessedThroughProperty("ButtonHelp")]
		private Button _ButtonHelp;

		[AccessedThroughProperty("ErrorProvider")]
		private System.Windows.Forms.ErrorProvider _ErrorProvider;

		[AccessedThroughProperty("LabelPassword")]
		private Label _LabelPassword;

		internal virtual GroupBox GroupBoxParameter
		{
			get
			{
				return _GroupBoxParameter;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_GroupBoxParameter = value;
			}
		}

		internal virtual GroupBox GroupBoxTabelspaces
		{
			get
			{
				return _GroupBoxTabelspaces;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_GroupBoxTabelspaces = value;
			}
		}

		internal virtual Label LabelExecutable
		{
			get
			{
				return _LabelExecutable;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelExecutable = value;
			}
		}

		internal virtual Label LabelArguments
		{
			get
			{
				return _LabelArguments;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelArguments = value;
			}
		}

		internal virtual TextBox TextExecutable
		{
			get
			{
				return _TextExecutable;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextExecutable = value;
			}
		}

		internal virtual TextBox TextArguments
		{
			get
			{
				return _TextArguments;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextArguments = value;
			}
		}

		internal virtual Label LabelDefault
		{
			get
			{
				return _LabelDefault;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelDefault = value;
			}
		}

		internal virtual Label LabelTemporary
		{
			get
			{
				return _LabelTemporary;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelTemporary = value;
			}
		}

		internal virtual Label LabelIndex
		{
			get
			{
				return _LabelIndex;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelIndex = value;
			}
		}

		internal virtual Desktop.Controls.ComboBox ListDefaultTS
		{
			get
			{
				return _ListDefaultTS;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListDefaultTS = value;
			}
		}

		internal virtual Desktop.Controls.ComboBox ListTempTS
		{
			get
			{
				return _ListTempTS;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListTempTS = value;
			}
		}

		internal virtual Desktop.Controls.ComboBox ListIndexTS
		{
			get
			{
				return _ListIndexTS;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListIndexTS = value;
			}
		}

		internal virtual Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ButtonOK = value;
			}
		}

		internal virtual Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ButtonCancel = value;
			}
		}

		internal virtual Label LabelDumpFile
		{
			get
			{
				return _LabelDumpFile;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelDumpFile = value;
			}
		}

		internal virtual Button ButtonImpExe
		{
			get
			{
				return _ButtonImpExe;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The handler is removed from the old button before the new one is stored, so
				// replacing the button never leaves ImpExe_Click attached twice, and assigning
				// null simply unhooks it.
				EventHandler handler = ImpExe_Click;
				Button buttonImpExe = _ButtonImpExe;
				if (buttonImpExe != null)
				{
					buttonImpExe.Click -= handler;
				}
				_ButtonImpExe = value;
				buttonImpExe = _ButtonImpExe;
				if (buttonImpExe != null)
				{
					buttonImpExe.Click += handler;
				}
			}
		}

		internal virtual Label LabelDumpFileL
		{
			get
			{
				return _LabelDumpFileL;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelDumpFileL = value;
			}
		}

		internal virtual GroupBox GroupUser
		{
			get
			{
				return _GroupUser;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_GroupUser = value;
			}
		}

		internal virtual TextBox TextUsername
		{
			get
			{
				return _TextUsername;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Same rewiring as ButtonImpExe, but for TextChanged, so every edit of the user
				// name re-runs CheckForErrors.
				EventHandler handler = TextUsername_TextChanged;
				TextBox textUsername = _TextUsername;
				if (textUsername != null)
				{
					((Control)textUsername).TextChanged -= handler;
				}
				_TextUsername = value;
				textUsername = _TextUsername;
				if (textUsername != null)
				{
					((Control)textUsername).TextChanged += handler;
				}
			}
		}

		internal virtual PasswordBox TextPassword
		{
			get
			{
				return _TextPassword;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Password edits also run CheckForErrors, keeping the OK state in step with both
				// fields.
				EventHandler handler = TextPassword_TextChanged;
				PasswordBox textPassword = _TextPassword;
				if (textPassword != null)
				{
					((Control)textPassword).TextChanged -= handler;
				}
				_TextPassword = value;
				textPassword = _TextPassword;
				if (textPassword != null)
				{
					((Control)textPassword).TextChanged += handler;
				}
			}
		}

		internal virtual Label LabelUsername
		{
			get
			{
				return _LabelUsername;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelUsername = value;
			}
		}

		internal virtual Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Moves ButtonHelp_Click from the old help button to the new one.
				EventHandler handler = ButtonHelp_Click;
				Button buttonHelp = _ButtonHelp;
				if (buttonHelp != null)
				{
					buttonHelp.Click -= handler;
				}
				_ButtonHelp = value;
				buttonHelp = _ButtonHelp;
				if (buttonHelp != null)
				{
					buttonHelp.Click += handler;
				}
			}
		}

		internal virtual System.Windows.Forms.ErrorProvider ErrorProvider
		{
			get
			{
				return _ErrorProvider;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ErrorProvider = value;
			}
		}

		internal virtual Label LabelPassword
		{
			get
			{
				return _LabelPassword;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelPassword = value;
			}
		}

		/// <summary>
		/// Marked obsolete with error set to true, so any call to this constructor fails to
		/// compile; it binds to Application.Active and keeps the connection it is given.
		/// </summary>
		[Obsolete("Use constructor New(application) instead.", true)]
		public DumpImportForm(SysConnection connection)
			: base(Autodesk.Map.IM.Forms.Application.Active)
		{
			((Form)this).Load += DumpImportForm_Load;
			Closing += DumpImportForm_Closing;
			InitializeComponent();
			// The ErrorProvider goes by ref so the helper can change it, then goes back through
			// the property; this must follow InitializeComponent, which creates the provider.
			System.Windows.Forms.ErrorProvider error_Icon = ErrorProvider;
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref error_Icon);
			ErrorProvider = error_Icon;
			this.connection = connection;
		}

		/// <summary>
		/// Supported constructor; the validation connection is the application's own connection.
		/// </summary>
		public DumpImportForm(Application application)
			: base(application)
		{
			((Form)this).Load += DumpImportForm_Load;
			Closing += DumpImportForm_Closing;
			InitializeComponent();
			System.Windows.Forms.ErrorProvider error_Icon = ErrorProvider;
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref error_Icon);
			ErrorProvider = error_Icon;
			this.connection = application.Connection;
		}

		/// <summary>
		/// Disposes the designer container (and so the ErrorProvider) before the base form.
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
		/// Designer-generated layout: text and positions come from the form's resources, OK and
		/// Cancel also act as AcceptButton and CancelButton for Enter and Escape, and the user name
		/// box forces upper case.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DumpImportForm));
			GroupBoxParameter = new GroupBox();
			TextArguments = new TextBox();
			TextExecutable = new TextBox();
			ButtonImpExe = new Button();
			LabelArguments = new Label();
			LabelExecutable = new Label();
			GroupBoxTabelspaces = new GroupBox();
			ListIndexTS = new Desktop.Controls.ComboBox();
			ListTempTS = new Desktop.Controls.ComboBox();
			ListDefaultTS = new Desktop.Controls.ComboBox();
			LabelIndex = new Label();
			LabelTemporary = new Label();
			LabelDefault = new Label();
			ButtonOK = new Button();
			ButtonCancel = new Button();
			LabelDumpFile = new Label();
			LabelDumpFileL = new Label();
			GroupUser = new GroupBox();
			TextPassword = new PasswordBox();
			TextUsername = new TextBox();
			LabelPassword = new Label();
			LabelUsername = new Label();
			ButtonHelp = new Button();
			ErrorProvider = new System.Windows.Forms.ErrorProvider(components);
			((Control)GroupBoxParameter).SuspendLayout();
			((Control)GroupBoxTabelspaces).SuspendLayout();
			((Control)GroupUser).SuspendLayout();
			((ISupportInitialize)ErrorProvider).BeginInit();
			((Control)this).SuspendLayout();
			((Control)GroupBoxParameter).Controls.Add((Control)TextArguments);
			((Control)GroupBoxParameter).Controls.Add((Control)TextExecutable);
			((Control)GroupBoxParameter).Controls.Add((Control)ButtonImpExe);
			((Control)GroupBoxParameter).Controls.Add((Control)LabelArguments);
			((Control)GroupBoxParameter).Controls.Add((Control)LabelExecutable);
			resources.ApplyResources(GroupBoxParameter, "GroupBoxParameter");
			((Control)GroupBoxParameter).Name = "GroupBoxParameter";
			GroupBoxParameter.TabStop = false;
			resources.ApplyResources(TextArguments, "TextArguments");
			((Control)TextArguments).Name = "TextArguments";
			resources.ApplyResources(TextExecutable, "TextExecutable");
			((Control)TextExecutable).Name = "TextExecutable";
			resources.ApplyResources(ButtonImpExe, "ButtonImpExe");
			((Control)ButtonImpExe).Name = "ButtonImpExe";
			resources.ApplyResources(LabelArguments, "LabelArguments");
			((Control)LabelArguments).Name = "LabelArguments";
			resources.ApplyResources(LabelExecutable, "LabelExecutable");
			((Control)LabelExecutable).Name = "LabelExecutable";
			((Control)GroupBoxTabelspaces).Controls.Add((Control)ListIndexTS);
			((Control)GroupBoxTabelspaces).Controls.Add((Control)ListTempTS);
			((Control)GroupBoxTabelspaces).Controls.Add((Control)ListDefaultTS);
			((Control)GroupBoxTabelspaces).Controls.Add((Control)LabelIndex);
			((Control)GroupBoxTabelspaces).Controls.Add((Control)LabelTemporary);
			((Control)GroupBoxTabelspaces).Controls.Add((Control)LabelDefault);
			resources.ApplyResources(GroupBoxTabelspaces, "GroupBoxTabelspaces");
			((Control)GroupBoxTabelspaces).Name = "GroupBoxTabelspaces";
			GroupBoxTabelspaces.TabStop = false;
			resources.ApplyResources(ListIndexTS, "ListIndexTS");
			((Control)ListIndexTS).Name = "ListIndexTS";
			resources.ApplyResources(ListTempTS, "ListTempTS");
			((Control)ListTempTS).Name = "ListTempTS";
			resources.ApplyResources(ListDefaultTS, "ListDefaultTS");
			((Control)ListDefaultTS).Name = "ListDefaultTS";
			resources.ApplyResources(LabelIndex, "LabelIndex");
			((Control)LabelIndex).Name = "LabelIndex";
			resources.ApplyResources(LabelTemporary, "LabelTemporary");
			((Control)LabelTemporary).Name = "LabelTemporary";
			resources.ApplyResources(LabelDefault, "LabelDefault");
			((Control)LabelDefault).Name = "LabelDefault";
			ButtonOK.DialogResult = DialogResult.OK;
			resources.ApplyResources(ButtonOK, "ButtonOK");
			((Control)ButtonOK).Name = "ButtonOK";
			ButtonCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			((Control)ButtonCancel).Name = "ButtonCancel";
			((Control)LabelDumpFile).ForeColor = Color.Black;
			resources.ApplyResources(LabelDumpFile, "LabelDumpFile");
			((Control)LabelDumpFile).Name = "LabelDumpFile";
			resources.ApplyResources(LabelDumpFileL, "LabelDumpFileL");
			((Control)LabelDumpFileL).Name = "LabelDumpFileL";
			((Control)GroupUser).Controls.Add((Control)TextPassword);
			((Control)GroupUser).Controls.Add((Control)TextUsername);
			((Control)GroupUser).Controls.Add((Control)LabelPassword);
			((Control)GroupUser).Controls.Add((Control)LabelUsername);
			resources.ApplyResources(GroupUser, "GroupUser");
			((Control)GroupUser).Name = "GroupUser";
			GroupUser.TabStop = false;
			resources.ApplyResources(TextPassword, "TextPassword");
			((Control)TextPassword).Name = "TextPassword";
			TextUsername.CharacterCasing = CharacterCasing.Upper;
			resources.ApplyResources(TextUsername, "TextUsername");
			((Control)TextUsername).Name = "TextUsername";
			resources.ApplyResources(LabelPassword, "LabelPassword");
			((Control)LabelPassword).Name = "LabelPassword";
			resources.ApplyResources(LabelUsername, "LabelUsername");
			((Control)LabelUsername).Name = "LabelUsername";
			resources.ApplyResources(ButtonHelp, "ButtonHelp");
			((Control)ButtonHelp).Name = "ButtonHelp";
			((ButtonBase)ButtonHelp).UseVisualStyleBackColor = true;
			ErrorProvider.ContainerControl = this;
			AcceptButton = (IButtonControl)(object)ButtonOK;
			resources.ApplyResources(this, "$this");
			((Form)this).CancelButton = (IButtonControl)(object)ButtonCancel;
			((Control)this).Controls.Add((Control)ButtonHelp);
			((Control)this).Controls.Add((Control)GroupUser);
			((Control)this).Controls.Add((Control)LabelDumpFileL);
			((Control)this).Controls.Add((Control)LabelDumpFile);
			((Control)this).Controls.Add((Control)ButtonCancel);
			((Control)this).Controls.Add((Control)ButtonOK);
			((Control)this).Controls.Add((Control)GroupBoxTabelspaces);
			((Control)this).Controls.Add((Control)GroupBoxParameter);
			((Form)this).FormBorderStyle = FormBorderStyle.Fixed3D;
			KeyPreview = true;
			((Form)this).MaximizeBox = false;
			((Form)this).MinimizeBox = false;
			((Control)this).Name = "DumpImportForm";
			((Form)this).ShowIcon = false;
			((Control)GroupBoxParameter).ResumeLayout(false);
			((Control)GroupBoxParameter).PerformLayout();
			((Control)GroupBoxTabelspaces).ResumeLayout(false);
			((Control)GroupBoxTabelspaces).PerformLayout();
			((Control)GroupUser).ResumeLayout(false);
			((Control)GroupUser).PerformLayout();
			((ISupportInitialize)ErrorProvider).EndInit();
			((Control)this).ResumeLayout(false);
		}

		private void DumpImportForm_Load(object sender, EventArgs e)
		{
			// Each list is filled from the SQL it is given; default and index tablespaces come
			// from PERMANENT tablespaces and the temporary list from TEMPORARY ones, sorted by
			// name.
			ListDefaultTS.Items.Add((Connection)(object)base.Application.Connection, "select TABLESPACE_NAME from user_tablespaces where CONTENTS='PERMANENT' order by TABLESPACE_NAME");
			ListIndexTS.Items.Add((Connection)(object)base.Application.Connection, "select TABLESPACE_NAME from user_tablespaces where CONTENTS='PERMANENT' order by TABLESPACE_NAME");
			ListTempTS.Items.Add((Connection)(object)base.Application.Connection, "select TABLESPACE_NAME from user_tablespaces where CONTENTS='TEMPORARY' order by TABLESPACE_NAME");
			// Executable and arguments are read per current user from the MANAGEMENT section;
			// tablespace choices come from the TOPOBASE section below.
			TextExecutable.Text = base.Application.Settings.ReadString("MANAGEMENT", "LAST_IMPORT_EXECUTABLE", Dependency.CurrentUser);
			TextArguments.Text = base.Application.Settings.ReadString("MANAGEMENT", "LAST_IMPORT_ARGUMENTS", Dependency.CurrentUser);
			// The last argument is the fallback key when no value is stored; it is selected only
			// if the list contains it.
			ListDefaultTS.Items.SelectedKey = base.Application.Settings.ReadString("TOPOBASE", "LAST_DEFAULT_TS", Dependency.CurrentUser, "USER_DATA");
			ListTempTS.Items.SelectedKey = base.Application.Settings.ReadString("TOPOBASE", "LAST_TEMPORARY_TS", Dependency.CurrentUser, "TEMPORAY_DATA");
			ListIndexTS.Items.SelectedKey = base.Application.Settings.ReadString("TOPOBASE", "LAST_INDEX_TS", Dependency.CurrentUser, "USER_DATA");
			// With no stored executable, the path defaults to bin\imp.exe under the Oracle home;
			// when the home is unknown OracleHomeDirectory returns an empty string, giving
			// "\bin\imp.exe".
			if (Operators.CompareString(TextExecutable.Text, "", false) == 0)
			{
				TextExecutable.Text = OracleHomeDirectory() + "\\bin\\imp.exe";
			}
		}

		/// <summary>
		/// Lets the user browse for imp.exe, starting in the Oracle home bin folder; the filter
		/// shows only files named imp.exe.
		/// </summary>
		private void ImpExe_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = false;
			((FileDialog)(object)openFileDialog).Filter = My.Resources.Resources.sExecutables + " (imp.exe)|imp.exe;";
			((FileDialog)(object)openFileDialog).InitialDirectory = OracleHomeDirectory() + "\\bin\\";
			((FileDialog)(object)openFileDialog).FileName = "imp.exe";
			// Cancelling the dialog leaves the current executable path unchanged.
			if (((CommonDialog)openFileDialog).ShowDialog() == DialogResult.OK)
			{
				TextExecutable.Text = ((FileDialog)(object)openFileDialog).FileName;
			}
		}

		/// <summary>
		/// Returns the Oracle home's full path, or an empty string when the lookup returns null or
		/// throws.
		/// </summary>
		private string OracleHomeDirectory()
		{
			string result = string.Empty;
			try
			{
				DirectoryInfo oracleHomeDirectory = DatabaseInfo.GetOracleHomeDirectory();
				if (oracleHomeDirectory != null)
				{
					result = oracleHomeDirectory.FullName;
				}
			}
			catch (System.Exception ex)
			{
				// The exception is recorded in and then cleared from the VB error state, so a
				// failed lookup is swallowed and the empty result is returned.
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Saves all five values on every close, whether the dialog ended with OK or Cancel, since
		/// the handler does not check DialogResult.
		/// </summary>
		private void DumpImportForm_Closing(object sender, CancelEventArgs e)
		{
			base.Application.Settings.Write("MANAGEMENT", "LAST_IMPORT_EXECUTABLE", Dependency.CurrentUser, TextExecutable.Text);
			base.Application.Settings.Write("MANAGEMENT", "LAST_IMPORT_ARGUMENTS", Dependency.CurrentUser, TextArguments.Text);
			base.Application.Settings.Write("TOPOBASE", "LAST_DEFAULT_TS", Dependency.CurrentUser, ListDefaultTS.Items.SelectedKey);
			base.Application.Settings.Write("TOPOBASE", "LAST_TEMPORARY_TS", Dependency.CurrentUser, ListTempTS.Items.SelectedKey);
			base.Application.Settings.Write("TOPOBASE", "LAST_INDEX_TS", Dependency.CurrentUser, ListIndexTS.Items.SelectedKey);
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			// Opens the application help with an empty topic.
			base.Application.ShowHelp(string.Empty);
		}

		private void TextUsername_TextChanged(object sender, EventArgs e)
		{
			CheckForErrors();
		}

		private void TextPassword_TextChanged(object sender, EventArgs e)
		{
			CheckForErrors();
		}

		/// <summary>
		/// Validates both inputs together: OK ends enabled only if the user name branch enables it
		/// and the password check below does not disable it again.
		/// </summary>
		private void CheckForErrors()
		{
			((Control)ButtonOK).Enabled = true;
			// The trimmed name is used both for validation and for the existence lookup; typing "
			// SCOTT " checks "SCOTT".
			string text = TextUsername.Text.Trim();
			((Control)ButtonOK).Enabled = false;
			ValidationExceptions item = null;
			// Works on a clone of the connection's identifier, setting the new user name and a
			// null password, so the identifier of the open connection is not changed.
			ConnectionIdentifier.Oracle oracle = (ConnectionIdentifier.Oracle)((Connection)connection).Identifier.Clone();
			oracle.UserName = text;
			oracle.Password = null;
			// Name rules are checked first; a name that fails them gets the "must start with"
			// error and never reaches the database lookup.
			if (!ValidationFactory.Instance.Validate(text, (ValidationTarget)32, out item))
			{
				ErrorProvider.SetError((Control)(object)TextUsername, My.Resources.Resources.NameMustStartWith);
			}
			else if (Factory.GetInstance((Connection)(object)connection).CreateDatabaseInfo((Connection)(object)connection).UserExists((ConnectionIdentifier)(object)oracle))
			{
				ErrorProvider.SetError((Control)(object)TextUsername, string.Format(My.Resources.Resources.msgDatabaseuserAlreadyExists1, (object)text));
			}
			else
			{
				// Clearing the error with null removes the icon; this is the only branch that
				// re-enables OK.
				ErrorProvider.SetError((Control)(object)TextUsername, (string)null);
				((Control)ButtonOK).Enabled = true;
			}
			// The password check runs regardless of the name result; an empty or whitespace-only
			// password disables OK even when the name is accepted.
			if (string.IsNullOrEmpty(TextPassword.Text.Trim()))
			{
				ErrorProvider.SetError((Control)(object)TextPassword, My.Resources.Resources.PleaseEnterAPassword);
				((Control)ButtonOK).Enabled = false;
			}
			else
			{
				ErrorProvider.SetError((Control)(object)TextPassword, (string)null);
			}
		}
	}
}
