using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary> 
	/// Represents a desktop control to select a report from a list.
	/// </summary>
	public class ChooseReportControlDesktop : WorkflowUserControlDesktop, IChooseReportControl, IWorkflowUserControl
	{
		#region construction and destruction

		/// <summary>
		/// Constructor of the user control
		/// </summary>
		/// <param name="data">The data object </param>
		public ChooseReportControlDesktop(ChooseReportData data)
            : base(data)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_data = data;
			// Settings are read before the handlers are attached, so the change raised while
			// reading them reaches no handler of this control.
			_data.RetrieveSettings();

			// Register the DataChanged-event
			_data.DataChanged += new WorkflowData.DataChangedDelegate(DataChanged);
			
			_data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
		}

        private void ChooseReportControlDesktop_Load(Object sender, EventArgs e)
        {
            // In the designer there is no live data to show, so setup is skipped.
            if (DesignMode)
            {
                return;
            }

            if (_data.Instruction != null)
            {
                _lblInstruction.Text = _data.Instruction;
            }

            _lbReports.DoubleClick += new EventHandler(_lbReports_DoubleClick);
            // Caption is shown for each report, and Sorted orders the list by that text.
            _lbReports.DisplayMember = "Caption";

            FillListBoxItems();

            Enabled = _data.ControlEnabled;
        }
   
		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseReportControlDesktop));
			this._lblInstruction = new System.Windows.Forms.Label();
			this._lbReports = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// _lblInstruction
			// 
			resources.ApplyResources(this._lblInstruction, "_lblInstruction");
			this._lblInstruction.Name = "_lblInstruction";
			// 
			// _lbReports
			// 
			resources.ApplyResources(this._lbReports, "_lbReports");
			this._lbReports.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._lbReports.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this._lbReports.Name = "_lbReports";
			this._lbReports.Sorted = true;
			this._lbReports.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this._lbReports_DrawItem);
			this._lbReports.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this._lbReports_MeasureItem);
			this._lbReports.SelectedIndexChanged += new System.EventHandler(this._lbReports_SelectedIndexChanged);
			// 
			// ChooseReportControlDesktop
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._lbReports);
			this.Controls.Add(this._lblInstruction);
			this.Name = "ChooseReportControlDesktop";
			this.Load += new System.EventHandler(this.ChooseReportControlDesktop_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region event handling
		private void _lbReports_DoubleClick(Object sender, EventArgs e)
		{
			OnDoubleClick();
		}

		private void _lbReports_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// Selection changes caused by refilling the list are not written back to the data
			// object.
			if(_onListBoxUpdating)
			{
				return;
			}

			UpdateDataObject();
		}

		#endregion

		#region IChooseReportControl implementation

		event EventHandler IChooseReportControl.DoubleClick
		{
			add
			{
				DoubleClick += value;
			}
			remove
			{
				DoubleClick -= value;
			}
		}

		Object IWorkflowUserControl.Tag 
		{ 
			get
			{ 
				return Tag;
			}
			set
			{
				Tag= value;
			}
		}

		#endregion

		#region private methods
        /// <summary>
        /// Raises the OnDoubleClick event
        /// </summary>
        private void OnDoubleClick()
        {
            base.OnDoubleClick(EventArgs.Empty);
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
                FillListBoxItems();
            }
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

		private void _lbReports_DrawItem(Object sender, DrawItemEventArgs e)
		{
			ListBox listBox = sender as ListBox;

			if(listBox == null)
			{
				return;
			}

			// A negative index arrives when the list has no item to draw, so nothing is painted.
			if(e.Index < 0)
			{
				return;
			}

			e.DrawBackground();

			using(SolidBrush backgroundBrush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewBackgroundColor))
			{
				// we need to highlight the currently selected item
				//
				if( (e.State & DrawItemState.Selected) == DrawItemState.Selected )
				{
					backgroundBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewSelectActiveBackgroundColor;
				}
			
				e.Graphics.FillRectangle( backgroundBrush, e.Bounds );
			}

			using (SolidBrush textBrush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor))
			{
				// change the font color if the control is disabled
				//
				if (!listBox.Enabled)
				{
					textBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
				}

				// draw the item text
				//
				Autodesk.Map.IM.Forms.Report.Report report = listBox.Items[e.Index] as Autodesk.Map.IM.Forms.Report.Report;
				if (report != null)
				{
					e.Graphics.DrawString(report.Caption, e.Font, textBrush, e.Bounds.X, e.Bounds.Y);
				}
			}

			e.DrawFocusRectangle();
		}

		private void _lbReports_MeasureItem(Object sender, MeasureItemEventArgs e)
		{
			ListBox listBox = sender as ListBox;

			if(listBox == null)
			{
				return;
			}

			if(e.Index < 0)
			{
				return;
			}

			// Each row is one line of the list box font high, matching the single DrawString call.
			e.ItemHeight = listBox.Font.Height;
		}

		/// <summary>
		/// fills the list box with all entries, it must select the default value in the end
		/// </summary>
		private void FillListBoxItems()
		{
			// Guards against a second fill starting while one is already running.
			if (_onListBoxUpdating)
				return;

			_onListBoxUpdating = true;

			try
			{
				_lbReports.Items.Clear();
				foreach (Autodesk.Map.IM.Forms.Report.Report report in _data.Reports)
				{
					// Private reports are never listed.
					if (!report.IsPrivate)
						_lbReports.Items.Add(report);
				}

				if (_data.SelectedReport != null)
				{
					// The stored report is selected only if it is among the listed items; a
					// private report leaves nothing selected.
					_lbReports.SelectedItem = _data.SelectedReport;
				}
				else
				{
					_lbReports.ClearSelected();
				}
			}
			finally
			{
				// Reset in finally so a failed fill does not block later selection updates.
				_onListBoxUpdating = false;
			}
		}

		private void UpdateDataObject()
		{
			Autodesk.Map.IM.Forms.Report.Report selectedReport = _lbReports.SelectedItem as Autodesk.Map.IM.Forms.Report.Report;

			_suppressDataUpdatedEvent = true;

			try
			{
				// Writing null throws in ChooseReportData, so an empty selection leaves this
				// control's flag reset by finally and the exception goes to the caller.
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

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ListBox _lbReports;
		private System.Windows.Forms.Label _lblInstruction;
		// to switch off the DataUpdated-Event handler (to avoid loops)
		private bool _suppressDataUpdatedEvent = false;
		private bool _onListBoxUpdating;
		private ChooseReportData _data;

		#endregion
	}
}
