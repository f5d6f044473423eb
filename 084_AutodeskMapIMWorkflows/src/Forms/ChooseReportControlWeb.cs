/*
 * Lets the user pick one report from a ChooseReportData in a web list box. The constructor
 * restores settings, subscribes to the data object's DataChanged and EnabledChanged events, then
 * fills the list. The list shows each non-private report's caption and keys it by the report name.
 * A selection change looks the report up by that key and writes it to SelectedReport, and a data
 * change refills the list while the control is visible. Two flags keep these paths from feeding
 * each other: _suppressDataUpdatedEvent stops the refill while the control itself writes the
 * selection, and _onListBoxUpdating stops the selection handler while the list is being refilled.
 */
using System;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;

namespace Autodesk.Map.IM.Workflows.Forms
{
	public class ChooseReportControlWeb : WorkflowUserControlWeb, IChooseReportControl, IWorkflowUserControl
	{
		#region construction and destruction

		public ChooseReportControlWeb(ChooseReportData data)
            : base((WorkflowData)data)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_data = data;
			// RetrieveSettings runs before DataChanged is subscribed, so its change notification
			// does not reach this control; FillListBoxItems below shows the restored selection
			// instead.
			_data.RetrieveSettings();

			// Register the DataChanged-event
			_data.DataChanged += new WorkflowData.DataChangedDelegate(DataChanged);
			
			_data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
            if (_data.Instruction != null)
            {
                _lblInstruction.Text = _data.Instruction;
            }

            _lbReports.DoubleClick += new EventHandler(_lbReports_DoubleClick);

            FillListBoxItems();

			Enabled = _data.ControlEnabled;
		}
		#endregion

		#region event handling
		private void _lbReports_DoubleClick(Object sender, EventArgs e)
		{
			OnDoubleClick();
		}

		/// <summary>
		/// Wired to the list's SelectionChanged in InitializeComponent; changes made while
		/// FillListBoxItems is running are ignored so a refill never writes back to the data
		/// object.
		/// </summary>
		private void _lbReports_SelectedIndexChanged(Object sender, ListEventArgs e)
		{
			if(_onListBoxUpdating)
			{
				return;
			}

			UpdateDataObject();
		}

		#endregion

		#region IChooseReportControl implementation
		/// <summary>
		/// Raised by OnDoubleClick when the list box is double-clicked, and exposed through
		/// IChooseReportControl.
		/// </summary>
		public event EventHandler DoubleClick;

		Application IWorkflowUserControl.Application
		{
			get
			{
				return base.Application;
			}
		}

		Object IWorkflowUserControl.Tag 
		{ 
			get
			{ 
				return base.Tag; 
			}
			set
			{
				base.Tag = value; 
			}
		}

		#endregion

		#region private methods
        /// <summary>
        /// Raises the OnDoubleClick event
        /// </summary>
        private void OnDoubleClick()
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, EventArgs.Empty);
            }
        }

        // the WorkflowData object has changed - refill the list box
        //
        private void DataChanged(WorkflowData data, EventArgs e)
        {
            // event refinement to avoid loops
            //
            if (_suppressDataUpdatedEvent)
            {
                return;
            }

            // update GUI only if control is visible
            //
            if (Visible)
            {
                // A hidden control is not refilled here, so its list can lag behind the data
                // object until FillListBoxItems runs again.
                FillListBoxItems();
            }
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        /// <summary>
		/// fills the list box with all entries, it must select the default value in the end
		/// </summary>
		private void FillListBoxItems()
		{
			// Guards against reentry: if setting SelectedKey below raises SelectionChanged, the
			// handler sees the flag and returns without touching the data object.
			if (_onListBoxUpdating)
				return;

			_onListBoxUpdating = true;

			try
			{
				_lbReports.Items.Clear();
				foreach (Autodesk.Map.IM.Forms.Report.Report report in _data.Reports)
				{
					// Private reports are left out; each item uses the report Name as key and
					// Caption as displayed text, so selection is matched by name in both
					// directions.
					if (!report.IsPrivate)
						_lbReports.Items.Add(report.Name, report.Caption);
				}

				if (_data.SelectedReport != null)
				{
					_lbReports.Items.SelectedKey = _data.SelectedReport.Name;
				}
				else
				{
					// With no selected report in the data object, index -1 leaves nothing
					// selected.
					_lbReports.Items.SelectedIndex = -1;
				}
			}
			finally
			{
				_onListBoxUpdating = false;
			}
		}

		private void UpdateDataObject()
		{
			// The report is resolved by the selected key from the document's report engine, not
			// from _data.Reports.
			Autodesk.Map.IM.Forms.Report.Report selectedReport = Document.ReportEngine.Reports().Item(_lbReports.SelectedKey);

			// While set, DataChanged returns early, so the OnDataChanged raised by the
			// SelectedReport setter does not refill and reset the list the user is working in.
			_suppressDataUpdatedEvent = true;

			try
			{
				_data.SelectedReport = selectedReport;
			}
			finally
			{
				// make sure the DataChanged event is activated again
				_suppressDataUpdatedEvent = false;
			}
		}

		#endregion

		#region private fields

		private bool _suppressDataUpdatedEvent = false;
		private bool _onListBoxUpdating;
		private ChooseReportData _data;
		private Autodesk.Map.IM.Forms.ListBox _lbReports;
		private Autodesk.Map.IM.Forms.Label _lblInstruction;

		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseReportControlWeb));
			this._lblInstruction = new Autodesk.Map.IM.Forms.Label();
			this._lbReports = new Autodesk.Map.IM.Forms.ListBox();
			// 
			// _lblInstruction
			// 
			resources.ApplyResources(this._lblInstruction, "_lblInstruction");
			// 
			// _lbReports
			// 
			this._lbReports.AllowSelectionChangedEvent = true;
			resources.ApplyResources(this._lbReports, "_lbReports");
			this._lbReports.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ListEventHandler(this._lbReports_SelectedIndexChanged);
			// 
			// ChooseReportControlWeb
			// 
#pragma warning disable CA1416 // This call site is reachable on all platforms. '$this.ContainerName' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			this.ContainerName = "ChooseReportControlWeb";
#pragma warning restore CA1416
			this.Controls.Add(this._lbReports);
			this.Controls.Add(this._lblInstruction);
			resources.ApplyResources(this, "$this");
		}
		#endregion
	}
}
