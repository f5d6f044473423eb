/*
 * Hosts the web feature explorer for undoing job modifications, with a title label and Close and
 * Help buttons. The caller supplies Controller and Advice. While the form is open it listens on
 * the connection for feature inserts, updates and deletes, job topic state changes and job
 * selection, and closes on any of them. The handlers added in Load are removed again in Closed.
 */
using System;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Autodesk.Map.IM.JobManager.Web
{
	    internal partial class FormUndoJob : DocumentForm
	    {
        #region Constructors

        internal FormUndoJob(Document doc)
            : base(doc)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The setter skips the assignment when the explorer is null, while the getter reads the
        /// explorer directly.
        /// </summary>
        internal AbstractWebFeatureExplorerController Controller
        {
            get
            {
                return this.featureExplorer.Controller;
            }
            set
            {
                if (this.featureExplorer != null)
                {
                    this.featureExplorer.Controller = value;
                }
            }
        }

        internal string Advice
        {
            set
            {
                // Sets the heading shown above the explorer; there is no getter.
                this.lblTitel.Text = value;
            }
        }

        #endregion Properties

        #region Event handling

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close reports Abort, not OK or Cancel, to whoever waits on the form.
            this.Close(DialogResult.Abort);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Properties.Resources.help_FormUndoJob);
        }

        private void FormUndoJob_Load(object sender, EventArgs e)
        {
            // Each subscription has a matching removal in FormUndoJob_Closed. Removing with a new
            // delegate over the same method works because delegate equality compares target and
            // method.
            Document.Connection.FeatureDeleted += new FidEventHandler(Connection_FeatureDeleted);
            Document.Connection.FeatureInserted += new FeatureEventHandler(Connection_FeatureInserted);
            Document.Connection.FeatureUpdated += new FeatureEventHandler(Connection_FeatureUpdated);
            Document.Connection.Jobs.JobTopicStateChanged += new JobTopicStateEventHandler(Jobs_JobTopicStateChanged);
            Document.Connection.JobSelected += new JobEventHandler(Connection_JobSelected);
        }

        private void FormUndoJob_Closed(object sender, EventArgs e)
        {
            Document.Connection.FeatureDeleted -= new FidEventHandler(Connection_FeatureDeleted);
            Document.Connection.FeatureInserted -= new FeatureEventHandler(Connection_FeatureInserted);
            Document.Connection.FeatureUpdated -= new FeatureEventHandler(Connection_FeatureUpdated);
            Document.Connection.Jobs.JobTopicStateChanged -= new JobTopicStateEventHandler(Jobs_JobTopicStateChanged);
            Document.Connection.JobSelected -= new JobEventHandler(Connection_JobSelected);
        }

        #endregion Event handling
        #region Helper methods
        
        /// <summary>
        /// These handlers all close the form, using the Close overload without a result.
        /// </summary>
        void Connection_FeatureDeleted(object sender, FidEventArgs e)
        {
            this.Close();
        }

        void Connection_FeatureInserted(object sender, FeatureEventArgs e)
        {
            this.Close();
        }

        void Connection_FeatureUpdated(object sender, FeatureEventArgs e)
        {
            this.Close();
        }

        void Connection_JobSelected(object sender, JobEventArgs e)
        {
            this.Close();
        }

        void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
        {
            this.Close();
        }

        #endregion Helper methods
    }
}
