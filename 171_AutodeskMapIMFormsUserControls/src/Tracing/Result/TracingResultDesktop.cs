using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.Result
{
    using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
    /// <summary>
    /// Dialog that shows the features found by a tracing operation.
    /// </summary>
    public partial class TracingResultDesktop : DocumentForm
    {
        /// <summary>
        /// Paired by index with featuresToShow: the entry at position i is highlighted for the
        /// shown feature at position i. The constructor enforces equal counts.
        /// </summary>
        private readonly IList<Feature> featuresToHighlight;
        private readonly IList<Feature> featuresToShow;

        #region Construction and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingResultDesktop"/> class.
        /// </summary>
        /// <param name="document">The document the dialog belongs to.</param>
        /// <param name="featuresToHighlight">The features to highlight, one for each feature to show.</param>
        /// <param name="featuresToShow">The features to list in the dialog.</param>
        public TracingResultDesktop(Document document, IList<Feature> featuresToHighlight, IList<Feature> featuresToShow) : base(document)
        {
            #region Validators

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (featuresToHighlight == null)
            {
                throw new ArgumentNullException("featuresToHighlight");
            }

            if (featuresToShow == null)
            {
                throw new ArgumentNullException("featuresToShow");
            }

            // A length mismatch would break that index pairing, so it is rejected here with an
            // ArgumentException that carries no parameter name. Two empty lists pass.
            if (featuresToHighlight.Count != featuresToShow.Count)
            {
                throw new ArgumentException();
            }

            #endregion Validators

            // Only the list references are stored. The controller is built from them on Load, so
            // anything the caller changes in the lists before then is what gets shown.
            this.featuresToShow = featuresToShow;
            this.featuresToHighlight = featuresToHighlight;

            InitializeComponent();

            Icon = Icons.GetWindowIcon("TracingResultDesktop");
        }

        /// <summary>
        /// This constructor is required by the designer.
        /// </summary>
        [Obsolete("Only for the designer", true)]
        public TracingResultDesktop()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the Load event of the TracingResultDesktop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"></see> instance containing the event data.</param>
        private void TracingResultDesktop_Load(object sender, EventArgs e)
        {
            // The designer constructor leaves Document unset, so building the controller there
            // would fail. At design time the explorer stays empty.
            if (DesignMode)
            {
                return;
            }

            InitializeFeatureExplorer();
        }

        /// <summary>
        /// Sets up the feature explorer.
        /// </summary>
        private void InitializeFeatureExplorer()
        {
            // Built on Load rather than in the constructor, so the child controls created by
            // InitializeComponent already exist.
            featureExplorer.Controller = new TracingControllerDesktop(Document, featuresToShow, featuresToHighlight);

            foreach (FeatureExplorer.Action action in featureExplorer.Controller.Actions)
            {
                // Matched by literal id. If an action is renamed in the controller, the dialog
                // silently stops coming back to the front after that action.
                if (action.Id == "TB_ACT_HIGHLIGHT" || action.Id == "TB_ACT_UNHIGHLIGHT" || action.Id == "TB_ACT_ZOOM_TO")
                {
                    action.Execute += Action_Execute;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the HelpRequested event of the TracingResultDesktop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="hlpevent">The <see cref="System.Windows.Forms.HelpEventArgs"></see> instance containing the event data.</param>
        private void TracingResultDesktop_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Document.ApplicationObject.ShowHelp(Resources.Help_TracingResultDesktop);
            // Marking the event handled keeps the Help request from also reaching the parent
            // form's handling.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Handles the Click event of the btnHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"></see> instance containing the event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Document.ApplicationObject.ShowHelp(Resources.Help_TracingResultDesktop);
        }

        /// <summary>
        /// Handles the Click event of the btnClose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"></see> instance containing the event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Brings the dialog to the front after a highlight, unhighlight or zoom action.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectionEventArgs"/> instance containing the event data.</param>
        private void Action_Execute(object sender, FeatureExplorer.SelectionEventArgs e)
        {
            // Bring dialog to front, if it's still open
            BringToFront();
        }

        /// <summary>
        /// Handles the FormClosed event of the TracingResultDesktop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
        private void TracingResultDesktop_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing runs this whatever the route: the Close button, Escape through CancelButton,
            // or the window frame. It only clears the highlight when the map is connected and the
            // highlight member is valid, so closing after the map has gone does not throw.
            if (Document.Map.IsConnected(false) && Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures))
            {
                Document.Map.UnhighlightFeatures();
            }
        }

        #endregion
    }
}
