/*
 * A modal date-picker dialog. It holds a MonthCalendar limited to one selected day, plus OK and
 * Cancel buttons whose DialogResult values close the form when it is shown with ShowDialog. Enter
 * and Escape map to those buttons through AcceptButton and CancelButton, and the caller then reads
 * SelectedDate.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Util	{
	/// <summary>
	/// Dialog that lets the user pick a single date.
	/// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Dispose method does not exist.")]
	public class MonthCalendarForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
		private System.ComponentModel.Container components = null;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private Button _btnCancel;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private Button _btnOk;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
		private MonthCalendar _monthCalendar;

		public MonthCalendarForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in InitializeComponent, so it stays null and only the
			// base form disposes the child controls.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthCalendarForm));
            this._monthCalendar = new System.Windows.Forms.MonthCalendar();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _monthCalendar
            // 
            resources.ApplyResources(this._monthCalendar, "_monthCalendar");
            this._monthCalendar.MaxSelectionCount = 1;
            this._monthCalendar.Name = "_monthCalendar";
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            // 
            // _btnOk
            // 
            resources.ApplyResources(this._btnOk, "_btnOk");
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Name = "_btnOk";
            // 
            // MonthCalendarForm
            // 
            this.AcceptButton = this._btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._monthCalendar);
            this.Controls.Add(this._btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MonthCalendarForm";
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Gets the selected date.
		/// </summary>
		public DateTime SelectedDate
		{
			get
			{
				// MaxSelectionCount is 1, so SelectionStart is the single picked day. It is
				// returned whichever button closed the dialog, so callers must check the
				// DialogResult first.
				return this._monthCalendar.SelectionStart;
			}
		}
	}
}
