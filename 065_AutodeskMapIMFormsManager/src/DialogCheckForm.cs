/*
 * Shows a dialog where the user picks four cleanup options, then checks the document's dialogs and
 * writes the findings to a log. Clicking OK creates a ProgressBarTask and runs it. The task's
 * Execute event drives mStatusBar_Execute, which copies the checkbox states into a DialogCheck,
 * runs the check and writes one log line per result. It then reports success, or opens the log
 * when problems were found. Each control property's setter moves its event handler from the old
 * control to the new one, so assigning controls in InitializeComponent is what wires the events.
 */
namespace Autodesk.Map.IM.Forms.Manager{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using CheckBox = System.Windows.Forms.CheckBox;
    using Label = System.Windows.Forms.Label;
    using Interaction = Microsoft.VisualBasic.Interaction;

	using Autodesk.Map.IM.Forms.Interaction;
	using Autodesk.Map.IM.Util;
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	internal class DialogCheckForm : Autodesk.Map.IM.Forms.Desktop.DocumentForm {

		/// <summary>
		/// Releases the designer container only on an explicit Dispose, not from the finalizer,
		/// then lets the base form clean up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private IContainer components;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
		internal virtual Button ButtonOK {
			get {
				return _ButtonOK;
			}
			// Synchronized locks the instance while the handler is detached from the old button
			// and attached to the new one, so a replaced button never keeps ButtonOK_Click.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = ButtonOK_Click;
				Button temp = _ButtonOK;
				if (temp != null) {
					temp.Click -= handler;
				}
				_ButtonOK = value;
				temp = _ButtonOK;
				if (temp != null) {
					temp.Click += handler;
				}
			}
		}
		private Button _ButtonOK;

		internal virtual Button ButtonCancel {
			get {
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = ButtonCancel_Click;
				Button temp = _ButtonCancel;
				if (temp != null) {
					temp.Click -= handler;
				}
				_ButtonCancel = value;
				temp = _ButtonCancel;
				if (temp != null) {
					temp.Click += handler;
				}
			}
		}
		private Button _ButtonCancel;

		internal virtual CheckBox chk_RemoveControlsOfDroppedColumns {
			get {
				return _chk_RemoveControlsOfDroppedColumns;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// No handler is wired here; the Checked value is read only when the check runs.
				_chk_RemoveControlsOfDroppedColumns = value;
			}
		}
		private CheckBox _chk_RemoveControlsOfDroppedColumns;

		internal virtual CheckBox chk_RemoveDialogIfTableNotFound {
			get {
				return _chk_RemoveDialogIfTableNotFound;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_chk_RemoveDialogIfTableNotFound = value;
			}
		}
		private CheckBox _chk_RemoveDialogIfTableNotFound;

		/// <summary>
		/// Its Checked value becomes RemoveInvalidTBRelationEntries when the check runs.
		/// </summary>
		internal virtual CheckBox Chk_CleanTBRelations {
			get {
				return _Chk_CleanTBRelations;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = Chk_CleanTBRelations_CheckedChanged;
				CheckBox temp = _Chk_CleanTBRelations;
				if (temp != null) {
					temp.CheckedChanged -= handler;
				}
				_Chk_CleanTBRelations = value;
				temp = _Chk_CleanTBRelations;
				if (temp != null) {
					temp.CheckedChanged += handler;
				}
			}
		}
		private CheckBox _Chk_CleanTBRelations;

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
		internal virtual Button Button1 {
			get {
				return _Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// Wires the help button, so assigning Button1 attaches Button1_Click.
				EventHandler handler = Button1_Click;
				Button temp = _Button1;
				if (temp != null) {
					temp.Click -= handler;
				}
				_Button1 = value;
				temp = _Button1;
				if (temp != null) {
					temp.Click += handler;
				}
			}
		}
		private Button _Button1;

		internal virtual CheckBox chk_RemoveInvalid {
			get {
				return _chk_RemoveInvalid;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_chk_RemoveInvalid = value;
			}
		}
		private CheckBox _chk_RemoveInvalid;

		/// <summary>
		/// All four options start checked. Texts and layout come from the resources. ButtonCancel
		/// is also the CancelButton, so pressing Esc closes the form.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogCheckForm));
			ButtonOK = new Button();
			ButtonCancel = new Button();
			chk_RemoveControlsOfDroppedColumns = new CheckBox();
			chk_RemoveDialogIfTableNotFound = new CheckBox();
			Chk_CleanTBRelations = new CheckBox();
			chk_RemoveInvalid = new CheckBox();
			Label1 = new Label();
			Button1 = new Button();
			SuspendLayout();
			//
			//ButtonOK
			//
			resources.ApplyResources(ButtonOK, "ButtonOK");
			ButtonOK.Name = "ButtonOK";
			//
			//ButtonCancel
			//
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			ButtonCancel.Name = "ButtonCancel";
			//
			//chk_RemoveControlsOfDroppedColumns
			//
			resources.ApplyResources(chk_RemoveControlsOfDroppedColumns, "chk_RemoveControlsOfDroppedColumns");
			chk_RemoveControlsOfDroppedColumns.Checked = true;
			chk_RemoveControlsOfDroppedColumns.CheckState = System.Windows.Forms.CheckState.Checked;
			chk_RemoveControlsOfDroppedColumns.Name = "chk_RemoveControlsOfDroppedColumns";
			//
			//chk_RemoveDialogIfTableNotFound
			//
			resources.ApplyResources(chk_RemoveDialogIfTableNotFound, "chk_RemoveDialogIfTableNotFound");
			chk_RemoveDialogIfTableNotFound.Checked = true;
			chk_RemoveDialogIfTableNotFound.CheckState = System.Windows.Forms.CheckState.Checked;
			chk_RemoveDialogIfTableNotFound.Name = "chk_RemoveDialogIfTableNotFound";
			//
			//Chk_CleanTBRelations
			//
			resources.ApplyResources(Chk_CleanTBRelations, "Chk_CleanTBRelations");
			Chk_CleanTBRelations.Checked = true;
			Chk_CleanTBRelations.CheckState = System.Windows.Forms.CheckState.Checked;
			Chk_CleanTBRelations.Name = "Chk_CleanTBRelations";
			//
			//chk_RemoveInvalid
			//
			resources.ApplyResources(chk_RemoveInvalid, "chk_RemoveInvalid");
			chk_RemoveInvalid.Checked = true;
			chk_RemoveInvalid.CheckState = System.Windows.Forms.CheckState.Checked;
			chk_RemoveInvalid.Name = "chk_RemoveInvalid";
			//
			//Label1
			//
			resources.ApplyResources(Label1, "Label1");
			Label1.Name = "Label1";
			//
			//Button1
			//
			resources.ApplyResources(Button1, "Button1");
			Button1.Name = "Button1";
			Button1.UseVisualStyleBackColor = true;
			//
			//DialogCheckForm
			//
			AcceptButton = ButtonOK;
			resources.ApplyResources(this, "$this");
			CancelButton = ButtonCancel;
			Controls.Add(Button1);
			Controls.Add(Label1);
			Controls.Add(chk_RemoveInvalid);
			Controls.Add(Chk_CleanTBRelations);
			Controls.Add(chk_RemoveDialogIfTableNotFound);
			Controls.Add(chk_RemoveControlsOfDroppedColumns);
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOK);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DialogCheckForm";
			ShowIcon = false;
			ResumeLayout(false);
			PerformLayout();
		}
		/// <summary>
		/// The setter subscribes mStatusBar_Execute to Execute and unsubscribes it from any
		/// previous task.
		/// </summary>
		private ProgressBarTask mStatusBar {
			get {
				return _mStatusBar;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = mStatusBar_Execute;
				ProgressBarTask temp = _mStatusBar;
				if (temp != null) {
					temp.Execute -= handler;
				}
				_mStatusBar = value;
				temp = _mStatusBar;
				if (temp != null) {
					temp.Execute += handler;
				}
			}
		}
		private ProgressBarTask _mStatusBar;

        /// <summary>
        /// Marked obsolete with error set to true, so any call fails to compile; it would forward
        /// to the active document.
        /// </summary>
        [Obsolete("Use constructor New(document) instead.", true)]
        public DialogCheckForm() : this(Autodesk.Map.IM.Forms.Application.Active.Documents.Active) {
        }

        public DialogCheckForm(Document document) : base(document) {
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The new task must go through the property before Run, because the setter is what
		/// attaches mStatusBar_Execute.
		/// </summary>
		private void ButtonOK_Click(object sender, System.EventArgs e) {

			mStatusBar = new ProgressBarTask();

			mStatusBar.Run();
		}

		private void mStatusBar_Execute(object sender, System.EventArgs e) {

			// Each checkbox maps to one removal option on the checker.
			var dlgCheck = new Autodesk.Map.IM.Forms.DialogCheck(Document);
			dlgCheck.RemoveControlsOfDroppedColumns = chk_RemoveControlsOfDroppedColumns.Checked;
			dlgCheck.RemoveDialogsOfDroppedTables = chk_RemoveDialogIfTableNotFound.Checked;
			dlgCheck.RemoveInvalidTBRelationEntries = Chk_CleanTBRelations.Checked;
			dlgCheck.RemoveInvalidControls = chk_RemoveInvalid.Checked;

			// Hands the progress task to the checker before Check runs.
			dlgCheck.StatusDisplay = mStatusBar;
			dlgCheck.Check();

			// The name is joined without a separator, so LogDirectory must end in one; "Logs\"
			// gives "Logs\DialogCheck.Log". A new StreamWriter overwrites any earlier log.
			string sFileName = Document.ApplicationObject.LogDirectory + "DialogCheck.Log";

			StreamWriter test = new StreamWriter(sFileName);

			// Writes each result entry as one line; an empty Result leaves an empty file.
			foreach (string sLine in dlgCheck.Result) {
				test.WriteLine(sLine);
			}

			test.Close();

			// A count of zero means no problems. Otherwise the user is told to see the log, and
			// the log is opened on the desktop.
			if (dlgCheck.Result.Count == 0) {
				Interaction.MsgBox(My.Resources.Resources.CheckDoneNoProblems, MsgBoxStyle.Information, My.Resources.Resources.Information);
			} else {
				Interaction.MsgBox(My.Resources.Resources.CheckDoneProblemsSeeLog, MsgBoxStyle.Information, My.Resources.Resources.Information);
				Document.ApplicationObject.Desktop.ShowDocument(sFileName);
			}
			// The form closes before the progress task is marked done.
			Close();
			mStatusBar.Done();
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e) {
			Close();
		}

		private void Chk_CleanTBRelations_CheckedChanged(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Opens the help topic named in the resources.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e) {
			Application.ShowHelp(My.Resources.Resources.help_DialogCheckForm);
		}

	}

}
