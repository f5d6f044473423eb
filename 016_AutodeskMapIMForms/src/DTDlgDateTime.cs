/*
 * A borderless calendar pop-up that writes a picked date into a text box supplied by the caller.
 * ParentTextBox must be set before a date is chosen. Picking a date writes SelectionStart into it
 * through the Visual Basic string conversion and hides the form. Deactivation hides it as well, so
 * the form is hidden rather than closed.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms {
	internal class DTDlgDateTime : Form {
		private IContainer components;

		[AccessedThroughProperty("ctl_Calendar")]
		private MonthCalendar _ctl_Calendar;

		public System.Windows.Forms.TextBox ParentTextBox;

		public DTDlgDateTime() {
			Deactivate += new EventHandler(DateTimeDialog_Deactivate);
			Load += new EventHandler(DateTimeDialog_Load);
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal virtual MonthCalendar ctl_Calendar {
			get {
				return _ctl_Calendar;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				DateRangeEventHandler dateSelectedEventHandler = ctl_Calendar_DateSelected;
				MonthCalendar calendar = _ctl_Calendar;
				if (calendar != null) {
					calendar.DateSelected -= dateSelectedEventHandler;
				}
				_ctl_Calendar = value;
				calendar = _ctl_Calendar;
				if (calendar != null) {
					calendar.DateSelected += dateSelectedEventHandler;
				}
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTDlgDateTime));
			this.ctl_Calendar = new System.Windows.Forms.MonthCalendar();
			this.SuspendLayout();
			// ctl_Calendar
			resources.ApplyResources(this.ctl_Calendar, "ctl_Calendar");
			this.ctl_Calendar.Name = "ctl_Calendar";
			// $this
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ctl_Calendar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DTDlgDateTime";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}

		private void ctl_Calendar_DateSelected(object sender, DateRangeEventArgs e) {
			// Only the start of the selected range is used.
			ParentTextBox.Text = Conversions.ToString(ctl_Calendar.SelectionStart);
			Hide();
		}

		private void DateTimeDialog_Deactivate(object sender, EventArgs e) {
			Hide();
		}

		private void DateTimeDialog_Load(object sender, EventArgs e) {
			// The form is sized to the calendar, whose size comes from the resources, so no margin
			// shows around it.
			Width = ctl_Calendar.Width;
			Height = ctl_Calendar.Height;
		}
	}
}
