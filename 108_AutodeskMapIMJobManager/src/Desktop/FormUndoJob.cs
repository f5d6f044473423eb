/*
 * Shows a resizable window with an advice label above a feature explorer, plus Help and Close
 * buttons; the caller supplies the explorer's controller through Controller. When the window
 * loads, it subscribes to five events: the document connection's feature delete, insert and update
 * events, its job selection event, and the job topic state change event of its Jobs object. Each
 * handler simply closes the window, and closing removes the same five handlers. Closing through
 * the Close button or Escape sets the result to Abort.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.JobManager.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Lists a job's (or a topic's) modified features in a feature explorer whose controller undoes
    /// them. The window closes itself on any feature insert, update or delete, job topic state change
    /// or job selection, so its list never outlives a change to the data.
    /// </summary>
    internal class FormUndoJob : DocumentForm
    {
        private readonly Label lblTitel = new Label();
        private readonly FeatureExplorerUserControl featureExplorer = new FeatureExplorerUserControl();
        private readonly Button btnClose = new Button();
        private readonly Button btnHelp = new Button();

        internal FormUndoJob(Autodesk.Map.IM.Forms.Document doc)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            Text = Resources.undoTitle;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(303, 334);

            lblTitel.SetBounds(8, 8, 287, 20);
            featureExplorer.SetBounds(8, 32, 287, 260);
            // Anchored on all four sides, the explorer grows with the window, while the
            // bottom-right anchored buttons stay in the corner.
            featureExplorer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            featureExplorer.ShowZoomOnClickButton = true;
            btnHelp.SetBounds(139, 302, 75, 23);
            btnHelp.Text = "?";
            btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnHelp.Click += btnHelp_Click;
            btnClose.SetBounds(220, 302, 75, 23);
            btnClose.Text = Resources.conflictExplorerbtnCanelClose_close ?? "Close";
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Click += btnClose_Click;

            Controls.AddRange(new Control[] { lblTitel, featureExplorer, btnHelp, btnClose });
            // Escape clicks btnClose, so it also ends with Abort; the form sets no AcceptButton.
            CancelButton = btnClose;

            // Subscribing in Load rather than in the constructor ties the handlers to the window's
            // shown lifetime. FormClosed removes them again; without that, the connection would
            // keep calling Close on a window that is already gone.
            Load += FormUndoJob_Load;
            FormClosed += FormUndoJob_Closed;
        }

        /// <summary>
        /// Reads and writes the feature explorer's own controller; this form keeps no copy of it.
        /// </summary>
        internal AbstractDesktopFeatureExplorerController Controller
        {
            get { return featureExplorer.Controller; }
            set { featureExplorer.Controller = value; }
        }

        internal string Advice
        {
            get { return lblTitel.Text; }
            set { lblTitel.Text = value; }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The Close button reports Abort; closes triggered by data events close without a result.
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.help_FormUndoJob);
        }

        private void FormUndoJob_Load(object sender, EventArgs e)
        {
            Document.Connection.FeatureDeleted += Connection_FeatureDeleted;
            // Inserts and updates share one handler because both deliver FeatureEventArgs; deletes
            // deliver FidEventArgs and need a handler of their own.
            Document.Connection.FeatureInserted += Connection_FeatureChanged;
            Document.Connection.FeatureUpdated += Connection_FeatureChanged;
            Document.Connection.Jobs.JobTopicStateChanged += Jobs_JobTopicStateChanged;
            Document.Connection.JobSelected += Connection_JobSelected;
        }

        private void FormUndoJob_Closed(object sender, EventArgs e)
        {
            // Each removal matches one subscription in FormUndoJob_Load; a handler added there but
            // not removed here would keep firing after the window closed.
            Document.Connection.FeatureDeleted -= Connection_FeatureDeleted;
            Document.Connection.FeatureInserted -= Connection_FeatureChanged;
            Document.Connection.FeatureUpdated -= Connection_FeatureChanged;
            Document.Connection.Jobs.JobTopicStateChanged -= Jobs_JobTopicStateChanged;
            Document.Connection.JobSelected -= Connection_JobSelected;
        }

        private void Connection_FeatureDeleted(object sender, FidEventArgs e)
        {
            // Any change closes the window, including one made by an undo started from it.
            Close();
        }

        private void Connection_FeatureChanged(object sender, FeatureEventArgs e)
        {
            Close();
        }

        private void Connection_JobSelected(object sender, JobEventArgs e)
        {
            Close();
        }

        private void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
        {
            Close();
        }
    }
}
