using System;
using System.Collections.Generic;
using System.Windows.Forms; 
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;
using Resources = Autodesk.Map.IM.DataChecker.Properties.Resources;

namespace Autodesk.Map.IM.DataChecker.Desktop
{
    internal partial class DataCheckerForm : DocumentForm
    {
        #region Ctor

        /// <summary>
        /// Creates a new data checker form and initializes it with the data checks
        /// defined for the connection.
        /// </summary>
        /// <param name="doc">document</param>
        public DataCheckerForm(Document doc)
            : this(doc, null, false)
        { }
        /// <summary>
        /// Creates a new data checker form with a customized form label message and initializes
        /// it with the data checks defined for the connection.
        /// </summary>
        /// <param name="doc">active document</param>
        /// <param name="labelMessage">label message</param>
        /// <param name="preselectChecks">selects the checks marked as checked on triggered in data check configuration</param>
        public DataCheckerForm(Document doc, string labelMessage, bool preselectChecks)
            : base(doc)
        {
            // Stored before InitializeComponent because the Load handler reads it to decide
            // whether to tick the preselected checks.
            this.preselectChecks = preselectChecks;
            InitializeComponent();
            Icon = Icons.GetWindowIcon("CheckWrench");
            // A null message keeps the label text from the designer resources.
            if (labelMessage != null)
            {
                lblMessage.Text = labelMessage;
            }
        }
        /// <summary>
        /// Strictly for the visual studio designer experience. Please do not use.
        /// </summary>
        [Obsolete("Do not use this constructor, it is for the designer only.", true)]
        private DataCheckerForm()
        {
            InitializeComponent();
        }
        #endregion Ctor

        /// <summary>
        /// Read fresh from the tree on each access, so it reflects the boxes ticked when the dialog
        /// closed.
        /// </summary>
        public List<DataCheck> SelectedChecks
        {
            get { return tvwChecks.SelectedChecks; }
        }

        private void DataCheckerForm_Load(object sender, EventArgs e)
        {
            // Only root checks are passed; children are added recursively by the tree, and the
            // inactive ones are left out.
            IList<DataCheck> checks = Document.Connection.DataChecks.RootChecks;
            tvwChecks.InitTreeView(checks, preselectChecks);
            // Selecting the root makes the tree show its top when the form opens.
            tvwChecks.SelectRootNode();
            InitExecuteButton();
        }

        private void InitExecuteButton()
        {
            // Execute stays disabled while nothing is ticked, so OK never returns an empty
            // selection.
            btnExecute.Enabled = (SelectedChecks.Count > 0);
        }

        private void tvwChecks_AfterCheck(object sender, TreeViewEventArgs e)
        {
            InitExecuteButton();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.DataCheckerHelpContextId);
        }
    }
}
