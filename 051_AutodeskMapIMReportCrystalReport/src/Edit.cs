/*
 * A fixed-size dialog for editing a report entry, with a title, a report file name, desktop and
 * web check boxes, and OK and Cancel buttons that close it with the matching DialogResult. The
 * file name box is read-only, so it changes only through ButtonFile_Click. That handler opens a
 * file picker for .rpt files and accepts a file only if its path starts with the root directory
 * shown in LabelRootDirectory. It then stores the path relative to that root. Init supplies the
 * host dialog, which is used to show the message when a file is rejected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Report.CrystalReports10
{
	internal class Edit : System.Windows.Forms.Form
	{

		#region "Windows Form Designer generated code "

		/// <summary>
		/// Load is subscribed before InitializeComponent runs, but Edit_Load is empty, so loading
		/// the form does nothing extra.
		/// </summary>
		public Edit() : base()
		{
			this.Load += new System.EventHandler(Edit_Load);

			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The null check keeps Dispose from failing, because the InitializeComponent shown
				// here never assigns components.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		[AccessedThroughProperty("LabelFileName")]
		private System.Windows.Forms.Label _LabelFileName;
		internal virtual System.Windows.Forms.Label LabelFileName
		{
			get
			{
				return _LabelFileName;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelFileName = value;
			}
		}
		[AccessedThroughProperty("TextFileName")]
		private System.Windows.Forms.TextBox _TextFileName;
		internal virtual System.Windows.Forms.TextBox TextFileName
		{
			get
			{
				return _TextFileName;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextFileName = value;
			}
		}
		[AccessedThroughProperty("ButtonOK")]
		private System.Windows.Forms.Button _ButtonOK;
		internal virtual System.Windows.Forms.Button ButtonOK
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
		[AccessedThroughProperty("ButtonCancel")]
		private System.Windows.Forms.Button _ButtonCancel;
		internal virtual System.Windows.Forms.Button ButtonCancel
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
		[AccessedThroughProperty("LabelTitle")]
		private System.Windows.Forms.Label _LabelTitle;
		internal virtual System.Windows.Forms.Label LabelTitle
		{
			get
			{
				return _LabelTitle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelTitle = value;
			}
		}
		[AccessedThroughProperty("TextTitle")]
		private System.Windows.Forms.TextBox _TextTitle;
		internal virtual System.Windows.Forms.TextBox TextTitle
		{
			get
			{
				return _TextTitle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextTitle = value;
			}
		}
		[AccessedThroughProperty("ButtonFile")]
		private System.Windows.Forms.Button _ButtonFile;
		internal virtual System.Windows.Forms.Button ButtonFile
		{
			get
			{
				return _ButtonFile;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The setter moves the Click handler from the old button to the new one, so
				// swapping the button never leaves a handler on a stale control and never
				// subscribes it twice. InitializeComponent assigns the button through this
				// property, which is how the click gets wired.
				System.EventHandler eventHandler = ButtonFile_Click;
				if (_ButtonFile != null)
				{
					_ButtonFile.Click -= eventHandler;
				}
				_ButtonFile = value;
				if (_ButtonFile != null)
				{
					_ButtonFile.Click += eventHandler;
				}
			}
		}
		[AccessedThroughProperty("LabelRootDirectory")]
		private System.Windows.Forms.Label _LabelRootDirectory;
		internal virtual System.Windows.Forms.Label LabelRootDirectory
		{
			get
			{
				return _LabelRootDirectory;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelRootDirectory = value;
			}
		}
		[AccessedThroughProperty("LabelReportDirectory")]
		private System.Windows.Forms.Label _LabelReportDirectory;
		internal virtual System.Windows.Forms.Label LabelReportDirectory
		{
			get
			{
				return _LabelReportDirectory;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelReportDirectory = value;
			}
		}
		[AccessedThroughProperty("chkWeb")]
		private System.Windows.Forms.CheckBox _chkWeb;
		internal virtual System.Windows.Forms.CheckBox chkWeb
		{
			get
			{
				return _chkWeb;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkWeb = value;
			}
		}
		[AccessedThroughProperty("chkDesktop")]
		private System.Windows.Forms.CheckBox _chkDesktop;
		internal virtual System.Windows.Forms.CheckBox chkDesktop
		{
			get
			{
				return _chkDesktop;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkDesktop = value;
			}
		}
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(Edit));
			this.LabelFileName = new System.Windows.Forms.Label();
			this.TextFileName = new System.Windows.Forms.TextBox();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.LabelTitle = new System.Windows.Forms.Label();
			this.TextTitle = new System.Windows.Forms.TextBox();
			this.ButtonFile = new System.Windows.Forms.Button();
			this.LabelRootDirectory = new System.Windows.Forms.Label();
			this.LabelReportDirectory = new System.Windows.Forms.Label();
			this.chkWeb = new System.Windows.Forms.CheckBox();
			this.chkDesktop = new System.Windows.Forms.CheckBox();
			Icon = global::Autodesk.Map.IM.Report.CrystalReports10.My.Resources.Resources.Topobase;
			this.SuspendLayout();
			resources.ApplyResources(this.LabelFileName, "LabelFileName");
			this.LabelFileName.Name = "LabelFileName";
			resources.ApplyResources(this.TextFileName, "TextFileName");
			this.TextFileName.Name = "TextFileName";
			this.TextFileName.ReadOnly = true;
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			resources.ApplyResources(this.LabelTitle, "LabelTitle");
			this.LabelTitle.Name = "LabelTitle";
			resources.ApplyResources(this.TextTitle, "TextTitle");
			this.TextTitle.Name = "TextTitle";
			resources.ApplyResources(this.ButtonFile, "ButtonFile");
			this.ButtonFile.Name = "ButtonFile";
			resources.ApplyResources(this.LabelRootDirectory, "LabelRootDirectory");
			this.LabelRootDirectory.ForeColor = System.Drawing.Color.Green;
			this.LabelRootDirectory.Name = "LabelRootDirectory";
			resources.ApplyResources(this.LabelReportDirectory, "LabelReportDirectory");
			this.LabelReportDirectory.Name = "LabelReportDirectory";
			resources.ApplyResources(this.chkWeb, "chkWeb");
			this.chkWeb.Name = "chkWeb";
			this.chkDesktop.Checked = true;
			this.chkDesktop.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chkDesktop, "chkDesktop");
			this.chkDesktop.Name = "chkDesktop";
			resources.ApplyResources(this, "$this");
			Controls.Add(chkDesktop);
			Controls.Add(chkWeb);
			Controls.Add(LabelReportDirectory);
			Controls.Add(LabelRootDirectory);
			Controls.Add(ButtonFile);
			Controls.Add(TextTitle);
			Controls.Add(LabelTitle);
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOK);
			Controls.Add(TextFileName);
			Controls.Add(LabelFileName);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Name = "Edit";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion "Windows Form Designer generated code "

		private void Edit_Load(System.Object eventSender, System.EventArgs eventArgs)
		{
		}

		/// <summary>
		/// This must be called before a file outside the root can be chosen, because the rejection
		/// branch dereferences mDialog.
		/// </summary>
		public void Init(Dialog dialog)
		{
			mDialog = dialog;
		}

		private Autodesk.Map.IM.Forms.Dialog mDialog;

		private void ButtonFile_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			// The root is upper-cased and trimmed so the prefix test below ignores case and stray
			// spaces in the label text.
			string sDirectory = LabelRootDirectory.Text.ToUpper().Trim();
			dlg.InitialDirectory = sDirectory;
			dlg.Multiselect = false;
			dlg.Filter = "*.rpt|*.rpt";
			// Cancelling the picker leaves TextFileName unchanged.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Path not accepted, do no let the user choose it
				if (Strings.Left((dlg.FileName.ToUpper()), Strings.Len(sDirectory)) != sDirectory)
				{
					// After a rejection the previous file name stays in place.
					mDialog.ApplicationObject.MessageBox("Please choose a file located under the Report Root Directory ", "");
				}
				else
				{
					// Mid takes the characters after the root from the original, unconverted name,
					// so the stored path keeps its case. For example, with the root C:\Reports\
					// (11 characters) and the chosen file c:\reports\sub\a.rpt, the upper-cased
					// prefix matches and sub\a.rpt is stored.
					TextFileName.Text = Strings.Mid(dlg.FileName, Strings.Len(sDirectory) + 1);
				}
			}
		}
	}
}
