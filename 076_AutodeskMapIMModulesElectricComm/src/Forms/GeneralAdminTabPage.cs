using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms;

using Autodesk.Map.IM.Modules.Electric.Common.ViewModel;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    using TabPage = System.Windows.Forms.TabPage;
    /// <summary>
    /// General admin tab page
    /// </summary>
	internal partial class GeneralAdminTabPage : TabPage, IElectricExplorerAdminTabPage
    {
        /// <summary>
        /// Set only in ActivateFirstTime; the checkbox has no binding until then.
        /// </summary>
        private GeneralAdminPageViewModel generalAdminPageViewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public GeneralAdminTabPage()
        {
            InitializeComponent();
        }       

        /// <summary>
        /// Gets the document
        /// </summary>
        public Document Document { get; set; }

        /// <summary>
        /// Called when tab page is added and init the tab page
        /// </summary>
        public void ActivateFirstTime()
        {
            // Needs Document to be set first; a null Document throws here.
            generalAdminPageViewModel = new GeneralAdminPageViewModel(Document.Connection);
            // OnPropertyChanged writes each click to the view model at once, with no wait for
            // focus loss; formatting is off.
            chkKeepVertexOnLine.DataBindings.Add("Checked", generalAdminPageViewModel, "KeepVertexOnLine",false,DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
