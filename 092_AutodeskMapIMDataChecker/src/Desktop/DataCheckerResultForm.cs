/*
 * Shows the results of a data check run in a form built around a feature explorer. The constructor
 * rejects null arguments and builds the designer controls. It then sets the message label
 * according to whether the connection supports jobs. Finally it hands the results to a
 * DataCheckerController, which fills the explorer with feature class nodes shown. The Close button
 * closes the form and Help opens the data checker help topic.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.DataChecker.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

namespace Autodesk.Map.IM.DataChecker.Desktop
{
    #region DataCheckerResultForm
    internal partial class DataCheckerResultForm : DocumentForm
    {
        #region Fields

        private readonly DataChecker dataChecker;
        private readonly ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> data;

        #endregion Fields

        #region Ctor

        /// <summary>
        /// Creates a new form showing the given data check results.
        /// </summary>
        /// <param name="dataChecker">The data checker.</param>
        /// <param name="data">The data.</param>
        public DataCheckerResultForm([NotNull] DataChecker dataChecker,
            [NotNull] ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> data)
            :base(dataChecker.Document)
        {
            if (dataChecker == null)
                throw new ArgumentNullException("dataChecker");
            if (data == null)
                throw new ArgumentNullException("data");

            this.dataChecker = dataChecker;
            this.data = data;

            // Must come before InitMessageLabel and the controller, which use the lblMessage and
            // featureExplorer controls it creates.
            InitializeComponent();
            InitMessageLabel();

            // The controller lives only in this local; ShowFeatureClassNode is set before the
            // results are passed in and the explorer is refreshed.
            var tempController = new DataCheckerController(Document, featureExplorer, Resources.RootNode);
            this.Icon = Icons.GetWindowIcon("CheckWrench");
            tempController.ShowFeatureClassNode = true;
            tempController.ShowResults(this.data);
            tempController.RefreshExplorer();
        }

        /// <summary>
        /// Strictly for the visual studio designer experience. Please do not use.
        /// </summary>
        [Obsolete("Do not use this constructor, it is for the designer only.", true)]
        private DataCheckerResultForm()
        {
            InitializeComponent();
        }

        private void InitMessageLabel()
        {
            // Leaves the label text from resources in place when the checker, its document or its
            // connection is missing.
            if (dataChecker==null || dataChecker.Document == null || dataChecker.Document.Connection == null)
                return;
           lblMessage.Text = Document.Connection.SupportsJobs ? Resources.MsgResultFormJobs : Resources.MsgResultFormNoJobs; 
        }
        #endregion Ctor

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.DataCheckerHelpContextId);
        }
    }
    #endregion DataCheckerResultForm
}
