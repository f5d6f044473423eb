/*
 * A document form that lets the user pick a non-private report from the document's report engine
 * and preview it. The Load handler, hooked in the constructor, collects the reports, sorts them by
 * caption and fills the combo box with report names as keys and captions as text. OK looks the
 * report up again by the selected name and shows a message if it no longer exists. Otherwise it
 * hides the desktop window, previews the report and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.Basis.My.Resources;


namespace Autodesk.Map.IM.Forms.Basis
{
	using EngineReport = Autodesk.Map.IM.Forms.Report.Report;

	public class ReportForm : DocumentForm
	{
		public ReportForm(Document document) : base(document)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Die folgende Zeile muss nach InitializeComponent() eingefuegt werden.
			this.Load += ReportForm_Load;
			this.ReLayoutUnderHiPPI();
		}

		
		internal virtual ComboBox ComboBoxReport
		{
			get
			{
				return _ComboBoxReport;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ComboBoxReport = value;
			}
		}
		private ComboBox _ComboBoxReport;
		
		internal virtual Button cmb_Cancel
		{
			get
			{
				return _cmb_Cancel;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = cmb_Cancel_Click;
				if (_cmb_Cancel != null)
				{
					_cmb_Cancel.Click -= eventHandler;
				}
				_cmb_Cancel = value;
				if (_cmb_Cancel != null)
				{
					_cmb_Cancel.Click += eventHandler;
				}
			}
		}
		private Button _cmb_Cancel;
		
		internal virtual Button cmb_OK
		{
			get
			{
				return _cmb_OK;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = cmb_OK_Click;
				if (_cmb_OK != null)
				{
					_cmb_OK.Click -= eventHandler;
				}
				_cmb_OK = value;
				if (_cmb_OK != null)
				{
					_cmb_OK.Click += eventHandler;
				}
			}
		}
		private Button _cmb_OK;
		
		internal virtual Button cmb_Help
		{
			get
			{
				return _cmb_Help;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = cmb_Help_Click;
				if (_cmb_Help != null)
				{
					_cmb_Help.Click -= eventHandler;
				}
				_cmb_Help = value;
				if (_cmb_Help != null)
				{
					_cmb_Help.Click += eventHandler;
				}
			}
		}
		private Button _cmb_Help;
		
		internal virtual Label LabelReport
		{
			get
			{
				return _LabelReport;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelReport = value;
			}
		}
		private Label _LabelReport;
		
		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.
		// Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
			this.cmb_OK = new Button();
			this.cmb_Cancel = new Button();
			this.cmb_Help = new Button();
			this.ComboBoxReport = new ComboBox();
			this.LabelReport = new Label();
			resources.ApplyResources(this.cmb_OK, "cmb_OK");
			resources.ApplyResources(this.cmb_Cancel, "cmb_Cancel");
			resources.ApplyResources(this.cmb_Help, "cmb_Help");
			this.ComboBoxReport.AllowSelectionChangedEvent = null;
			resources.ApplyResources(this.ComboBoxReport, "ComboBoxReport");
			resources.ApplyResources(this.LabelReport, "LabelReport");
			this.ContainerName = "ReportForm";
			this.Controls.Add(this.cmb_OK);
			this.Controls.Add(this.cmb_Cancel);
			this.Controls.Add(this.cmb_Help);
			this.Controls.Add(this.ComboBoxReport);
			this.Controls.Add(this.LabelReport);
			resources.ApplyResources(this, "$this");
		}

		private void ReportForm_Load(object sender, EventArgs e)
		{
			// In a desktop window, the minimize and maximize boxes and the icon are removed. The
			// cast throws if Desktop is not a Form.
			if (base.IsDesktop)
			{
				((System.Windows.Forms.Form)(this.Desktop)).MinimizeBox = false;
				((System.Windows.Forms.Form)(this.Desktop)).MaximizeBox = false;
				((System.Windows.Forms.Form)(this.Desktop)).ShowIcon = false;
			}
			List<EngineReport> reports = new List<EngineReport>();
			EngineReport rpt = default(EngineReport);
			// Private reports are skipped, so they never appear in the list.
			foreach (EngineReport tempLoopVar_rpt in ((ReportEngineBase)this.Document.ReportEngine).Reports())
			{
			    rpt = tempLoopVar_rpt;
			    if (!rpt.IsPrivate)
			    {
			        reports.Add(rpt);
			    }
			}
			// The ordinal comparison is case-sensitive by character code, so "Zeta" sorts before
			// "alpha".
			reports.Sort(delegate (EngineReport r1, EngineReport r2)
			{
			    return string.Compare(r1.Caption, r2.Caption, System.StringComparison.Ordinal);
			});
			foreach (EngineReport report in reports)
			{
			    // The report Name is stored as the key and the Caption is shown. cmb_OK_Click uses
			    // the key to look the report up.
			    ComboBoxReport.Items.Add(report.Name, report.Caption);
			}
			// With no public reports, OK is disabled, so a lookup with an empty key never starts
			// from a click.
			if (this.ComboBoxReport.Items.Count == 0)
			{
				this.cmb_OK.Enabled = false;
			}
		}

		private void cmb_OK_Click(object sender, EventArgs e)
		{
			string report_name = this.ComboBoxReport.SelectedKey;
			EngineReport toPrint = ((ReportEngineBase)this.Document.ReportEngine).Reports().Item(report_name);
			// A null result means no report has the selected name. The user is shown that name,
			// and the form stays open.
			if (toPrint == null)
			{
				base.Application.MessageBox(string.Format(Resources.ReportDoesNotExists, report_name));
				return;
			}
		    if (this.IsDesktop)
		    {
		        ((System.Windows.Forms.Control)this.Desktop).Hide();
		        // Pending window messages are processed so the hidden window is actually taken off
		        // screen before PreView runs.
		        System.Windows.Forms.Application.DoEvents();
		    }
		    toPrint.PreView();
			
			// The form is closed only after PreView returns.
			this.Close();
		}

		private void cmb_Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void cmb_Help_Click(object sender, EventArgs e)
		{
			Application.ShowHelp(Resources.help_ReportForm);
		}

	}
}
