/*
 * Shows the features from a trace in a web feature explorer, with Help and Close buttons. The
 * constructor stores the document and both feature lists, then builds the controls. When the form
 * loads, outside design mode, it hands those stored lists to a TracingControllerWeb and attaches
 * that to the explorer. The help button opens this dialog's help topic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.Result
{
    /// <summary>
    /// Container class for web "results" dialog.
    /// </summary>
    public partial class TracingResultWeb : DocumentForm
    {
        private readonly IList<Feature> featuresToHighlight;
        private readonly IList<Feature> featuresToShow;

        #region Construction and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingResultWeb"/> class.
        /// </summary>
        public TracingResultWeb(Document document, IList<Feature> featuresToHighlight, IList<Feature> featuresToShow) : base(document)
        {
            #region Validators

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (featuresToShow == null)
            {
                throw new ArgumentNullException("featuresToShow");
            }

            #endregion Validators

            this.featuresToShow = featuresToShow;
            this.featuresToHighlight = featuresToHighlight;

            // The fields must be set first, because the Load handler that this wires up reads them
            // to build the controller.
            InitializeComponent();
        }


        private void TracingResultWeb_Load(object sender, EventArgs e)
        {
            // The designer-only constructor passes a null document and leaves both lists unset, so
            // building a controller is skipped there.
            if (DesignMode)
            {
                return;
            }

            InitializeFeatureExplorer();
        }
        
        /// <summary>
        /// Sets up the feature explorer controller to use the tracing controller.
        /// </summary>
        private void InitializeFeatureExplorer()
        { 
            // The controller takes the lists in the order shown, then highlight, which is the
            // reverse of this form's constructor parameters.
            this.featureExplorer.Controller = new TracingControllerWeb(Document, featuresToShow, featuresToHighlight);
        }

        #endregion Construction and Initialization

        #region Event Handlers

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Document.ApplicationObject.ShowHelp(Resources.Help_TracingResultWeb);
        }


        /// <summary>
        /// Closes the form.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion Event Handlers
    }
}
