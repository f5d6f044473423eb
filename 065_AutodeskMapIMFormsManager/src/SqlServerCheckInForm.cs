/*
 * Lets the user choose SQL Server databases to check in. It lists databases on the application's
 * connection that have a user table TB_VERSION with a VERSION_NUMBER column and are not already
 * documents. Loading the form calls RefreshList, which reads every name from master.sys.databases
 * and probes each with the query from GetCheckForIMQuery. Databases that raise privilege or
 * unusable-state errors are skipped. Checking items re-evaluates the OK button, and after the
 * dialog closes, Databases returns the checked names.
 */
namespace Autodesk.Map.IM.Forms.Manager{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using CheckedListBox = System.Windows.Forms.CheckedListBox;
    using Label = System.Windows.Forms.Label;

	using Microsoft.VisualBasic.CompilerServices;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Windows.Forms;





	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class SqlServerCheckInForm : Autodesk.Map.IM.Forms.Desktop.ApplicationForm {
		/// <summary>
		/// Releases the designer container only on an explicit Dispose, then the base form.
		/// </summary>
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlServerCheckInForm));
			Label1 = new Label();
			databaseListBox = new CheckedListBox();
			ButtonOK = new Button();
			ButtonCancel = new Button();
			ButtonHelp = new Button();
			SuspendLayout();
			//
			//Label1
			//
			resources.ApplyResources(Label1, "Label1");
			Label1.Name = "Label1";
			//
			//ListSchemas
			//
			databaseListBox.CheckOnClick = true;
			databaseListBox.FormattingEnabled = true;
			resources.ApplyResources(databaseListBox, "ListSchemas");
			databaseListBox.Name = "ListSchemas";
			//
			//ButtonOK
			//
			ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(ButtonOK, "ButtonOK");
			ButtonOK.Name = "ButtonOK";
			ButtonOK.UseVisualStyleBackColor = true;
			//
			//ButtonCancel
			//
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.UseVisualStyleBackColor = true;
			//
			//ButtonHelp
			//
			resources.ApplyResources(ButtonHelp, "ButtonHelp");
			ButtonHelp.Name = "ButtonHelp";
			ButtonHelp.UseVisualStyleBackColor = true;
			//
			//SqlServerCheckInForm
			//
			AcceptButton = ButtonOK;
			resources.ApplyResources(this, "$this");
			AutoScaleDimensions = new SizeF(96.0F, 96.0F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			CancelButton = ButtonCancel;
			ControlBox = false;
			Controls.Add(ButtonHelp);
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOK);
			Controls.Add(databaseListBox);
			Controls.Add(Label1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			KeyPreview = true;
			this.Name = "SqlServerCheckInForm";
			ShowIcon = false;
			ResumeLayout(false);
			PerformLayout();
		}

		internal virtual Label Label1 {
			get {
				return _Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label1 = value;
			}
		}
		private Label _Label1;

		internal virtual CheckedListBox databaseListBox {
			get {
				return _databaseListBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// ItemCheck is raised before CheckedItems changes, so its count is still the old
				// one. The MouseUp call re-evaluates after the click has taken effect.
				ItemCheckEventHandler itemCheckHandler = ListSchemas_ItemCheck;
				MouseEventHandler mouseUpHandler = ListSchemas_MouseUp;
				CheckedListBox temp = _databaseListBox;
				if (temp != null) {
					temp.ItemCheck -= itemCheckHandler;
					temp.MouseUp -= mouseUpHandler;
				}
				_databaseListBox = value;
				temp = _databaseListBox;
				if (temp != null) {
					temp.ItemCheck += itemCheckHandler;
					temp.MouseUp += mouseUpHandler;
				}
			}
		}
		private CheckedListBox _databaseListBox;

		/// <summary>
		/// The designer gives this button DialogResult.OK, so it closes the dialog. Its enabled
		/// state follows RefreshButtonState.
		/// </summary>
		internal virtual Button ButtonOK {
			get {
				return _ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_ButtonOK = value;
			}
		}
		private Button _ButtonOK;

		internal virtual Button ButtonCancel {
			get {
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_ButtonCancel = value;
			}
		}
		private Button _ButtonCancel;

		internal virtual Button ButtonHelp {
			get {
				return _ButtonHelp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler handler = ButtonHelp_Click;
				Button temp = _ButtonHelp;
				if (temp != null) {
					temp.Click -= handler;
				}
				_ButtonHelp = value;
				temp = _ButtonHelp;
				if (temp != null) {
					temp.Click += handler;
				}
			}
		}
		private Button _ButtonHelp;

		private Autodesk.Map.IM.Data.Provider.Connection mSysDbaConnection;

		/// <summary>
		/// Load is subscribed here, but RefreshList runs only when the form loads, after
		/// InitializeComponent has created the list.
		/// </summary>
		public SqlServerCheckInForm(Autodesk.Map.IM.Forms.Application application) : base(application) {
			Load += CheckInForm_Load;


			mSysDbaConnection = application.Connection;

			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Builds a new list on each call from the checked items, converted with
		/// Conversions.ToString; it is empty when nothing is checked.
		/// </summary>
		public System.Collections.Generic.ICollection<string> Databases {
			get {
				List<string> databases = new List<string>();

				foreach (Object checkedItem in this.databaseListBox.CheckedItems) {
					string databaseName = Conversions.ToString(checkedItem);
					databases.Add(databaseName);
				}
				return databases;

			}
		}

		private void ButtonHelp_Click(object sender, System.EventArgs e) {
			Application.ShowHelp(string.Empty);
		}

		private void CheckInForm_Load(object sender, System.EventArgs e) {
			RefreshList();
		}



		#region "Methods"

		/// <summary>
		/// Rebuilds the list from scratch through RefreshList.
		/// </summary>
		private void CheckBoxTopobaseOnly_CheckedChanged(object sender, System.EventArgs e) {
			RefreshList();
		}

		private void RefreshList() {
			//HashMap contain all documents already managed by the IM
			Autodesk.Map.IM.Collections.Generic.HashSet<string> DocumentExistingMap = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
			//List containing documents which can be transformed in documents
			this.databaseListBox.Items.Clear();

			//generating HashMap
			foreach (Autodesk.Map.IM.Data.Sys.Document d in Application.Connection.Documents) {
				string documentName = d.Name;
				// Names are trimmed and uppercased into a case-insensitive set. "Parcels " is
				// stored as "PARCELS", and a later lookup of "parcels" matches it.
				DocumentExistingMap.Add(documentName.ToUpper().Trim());
			}

			// All names are read and the reader is disposed before any probe command runs on the
			// same connection.
			System.Collections.Generic.IList<string> databaseNames = new System.Collections.Generic.List<string>();

			// Get all databases to chek manually beceause SELECT-operation on system objects throw exceptions
			using (var command = new Autodesk.Map.IM.Data.Provider.Command("select name from [master].[sys].[databases] order by name", Application.Connection))
			using (var reader = command.ExecuteReader()) {
				while (reader.Read()) {
					databaseNames.Add(reader.GetString(0));
				}
			}

			foreach (string databaseName in databaseNames) {
				string query = GetCheckForIMQuery(databaseName);

				// Only privilege and unusable-state errors are swallowed for a database; any other
				// exception leaves RefreshList.
				try {
					using (var command = new Autodesk.Map.IM.Data.Provider.Command(query, Application.Connection))
					using (var reader = command.ExecuteReader()) {
						// Any returned row means the table and column exist. Such a database is
						// listed unchecked only when it is not already a document.
						if (reader.Read()) {
							if (!DocumentExistingMap.Contains(databaseName)) {
								// Database contains objects "TB_VERSION"."version_number" and isn't currently checked in
								this.databaseListBox.Items.Add(databaseName, false);
							}
						}
					}
				} catch (Autodesk.Map.IM.Exception.DbException.InsufficientDbPrivilegesException) {
					// just skip this database
				} catch (Autodesk.Map.IM.Exception.DbException.DatabaseInUnusableStateException) {
					// just skip this database
				}
			}
		}

		/// <summary>
		/// The database name goes through AppendIdentifier, not raw concatenation, and is used in
		/// both sys.columns and sys.objects. Type 'U' limits the match to user tables.
		/// </summary>
		private string GetCheckForIMQuery(string databaseName) {
			var sb = new System.Text.StringBuilder();
			sb.Append("select 1 from ");
			Autodesk.Map.IM.Data.DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(databaseName, sb);
			sb.Append(".sys.columns c inner join ");
			Autodesk.Map.IM.Data.DAL.SqlServer.Schema.SqlServerObjectName.AppendIdentifier(databaseName, sb);
			sb.Append(".sys.objects o on (c.object_id = o.object_id) where type = 'U' and o.name = 'TB_VERSION' and c.name = 'VERSION_NUMBER'");
			return sb.ToString();
		}


		private void ListSchemas_ItemCheck(object sender, ItemCheckEventArgs e) {
			RefreshButtonState();
		}

		private void ListSchemas_MouseUp(object sender, MouseEventArgs e) {
			RefreshButtonState();
		}

		/// <summary>
		/// OK is enabled only while at least one database is checked; zero disables it.
		/// </summary>
		private void RefreshButtonState() {
			ButtonOK.Enabled = this.databaseListBox.CheckedItems.Count > 0;
		}



		#endregion




	}

}
