/*
 * Sets a historical view on the document's connection for a chosen past date, or removes the view
 * in place. The constructor builds the controls and shows the current state: a set view shows its
 * point in time and enables Remove, otherwise Set is enabled. A successful Set also subscribes to
 * the connection's JobSelecting event. That handler unsubscribes and disables the view, so
 * selecting a job leaves historical mode. Remove disables the view itself and drops the
 * subscription.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Sets or removes the connection's historical view (the data as it was at a past point in time).
    /// Set and Remove are never enabled together.
    /// </summary>
    internal class FormHistoricalView : DocumentForm
    {
        private readonly Label lblMessage = new Label();
        private readonly DateTimePicker dateTimePicker = new DateTimePicker();
        private readonly Label lblHistoricalViewStatus = new Label();
        private readonly Button btnSet = new Button();
        private readonly Button btnRemove = new Button();
        private readonly Button btnClose = new Button();
        private readonly Button btnHelp = new Button();

        internal FormHistoricalView(Autodesk.Map.IM.Forms.Document doc)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            Text = Resources.historicalView;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(340, 130);

            lblMessage.SetBounds(10, 8, 320, 20);
            lblMessage.Text = Resources.historicalView;
            dateTimePicker.SetBounds(10, 32, 320, 20);
            dateTimePicker.Format = DateTimePickerFormat.Custom;
            dateTimePicker.CustomFormat = "g";
            lblHistoricalViewStatus.SetBounds(10, 60, 320, 20);

            btnSet.SetBounds(10, 96, 75, 23);
            btnSet.Text = "Set";
            btnSet.Click += btnSet_Click;
            btnRemove.SetBounds(91, 96, 75, 23);
            btnRemove.Text = "Remove";
            btnRemove.Click += btnRemove_Click;
            btnHelp.SetBounds(174, 96, 75, 23);
            btnHelp.Text = "?";
            btnHelp.Click += (s, e) => Application.ShowHelp(Resources.help_FormHistoricalView);
            btnClose.SetBounds(255, 96, 75, 23);
            // Falls back to the literal text when the resource lookup returns null.
            btnClose.Text = Resources.conflictExplorerbtnCanelClose_close ?? "Close";
            btnClose.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { lblMessage, dateTimePicker, lblHistoricalViewStatus, btnSet, btnRemove, btnHelp, btnClose });
            // Esc triggers btnClose, whose click handler closes the form.
            CancelButton = btnClose;

            // Preset to yesterday because Set rejects today and any later date.
            dateTimePicker.Value = DateTime.Today.AddDays(-1);
            // A view already set on the connection when the form opens is shown with its own point
            // in time, and Set starts disabled.
            if (doc.Connection.Jobs.HistoricalView != null)
                ShowHistoricalView(doc.Connection.Jobs.HistoricalView.PointInTime);
            else
                ShowNoHistoricalView();
        }

        /// <summary>The point in time to set.</summary>
        internal DateTime PointInTime
        {
            get { return dateTimePicker.Value; }
            set { dateTimePicker.Value = value; }
        }

        internal bool CanSet
        {
            // True exactly while no view is shown as set, because the two Show methods always
            // switch Set and Remove in opposite ways.
            get { return btnSet.Enabled; }
        }

        private void ShowHistoricalView(DateTime pointInTime)
        {
            btnRemove.Enabled = true;
            btnSet.Enabled = false;
            lblHistoricalViewStatus.Text = string.Format(CultureInfo.CurrentCulture, Resources.historicalViewDate, pointInTime);
        }

        private void ShowNoHistoricalView()
        {
            btnRemove.Enabled = false;
            btnSet.Enabled = true;
            lblHistoricalViewStatus.Text = Resources.noHistoricalView;
        }

        /// <summary>
        /// Runs once: selecting a job after this form set a view leaves historical mode.
        /// </summary>
        private void Connection_JobSelecting(object sender, Autodesk.Map.IM.Events.JobCancelEventArgs e)
        {
            // Unsubscribing first means later job selections no longer reach this form until the
            // next Set subscribes it again.
            Document.Connection.JobSelecting -= Connection_JobSelecting;
            // Disables only when a view is still set on the connection.
            if (Document.Connection.Jobs.HistoricalView != null)
                Document.Connection.Jobs.DisableHistoricalView();
        }

        internal void btnSet_Click(object sender, EventArgs e)
        {
            try
            {
                // Any moment today still counts as not in the past.
                if (dateTimePicker.Value.CompareTo(DateTime.Today) >= 0)
                {
                    // Returns without touching the connection, so the buttons and the status label
                    // keep showing the current state.
                    Application.MessageBox(Resources.TheDateShouldBeOnThePast);
                    return;
                }
                // If this assignment throws, the buttons, the label and the subscription stay unchanged.
                Document.Connection.Jobs.HistoricalView = new HistoricalView(dateTimePicker.Value);
                ShowHistoricalView(dateTimePicker.Value);
                // Subscribing only after the view is in place ties the handler to a view that
                // really exists.
                Document.Connection.JobSelecting += Connection_JobSelecting;
            }
            catch (JobHirachicalViewNoDataFoundForPointInTimeException)
            {
                // Only this exception is caught: the user is told and can pick another date. Any
                // other exception leaves the method.
                Application.MessageBox(Resources.historicalViewError, Resources.historicalView);
            }
        }

        internal void btnRemove_Click(object sender, EventArgs e)
        {
            // The view is disabled first; the form then shows the no-view state with Set enabled
            // again.
            Document.Connection.Jobs.DisableHistoricalView();
            ShowNoHistoricalView();
            // Ends the subscription made by Set, so a later job selection no longer runs the
            // handler.
            Document.Connection.JobSelecting -= Connection_JobSelecting;
        }
    }
}
