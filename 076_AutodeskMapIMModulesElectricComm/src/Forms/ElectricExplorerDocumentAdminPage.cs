/*
 * Holds three admin tabs in a tab control and sets the page title from resources on load. On first
 * activation it gives every tab this page's Document, then activates each tab in order.
 */
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using System;
using Resources= Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    public partial class ElectricExplorerDocumentAdminPage : DocumentAdminPage
    {
        public ElectricExplorerDocumentAdminPage()
        {
            InitializeComponent();
        }

		public override void OnLoad(Object sender, EventArgs e)
		{
			base.OnLoad( sender, e );

			this.Text = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ElectricDocumentAdminPageTitle;
		}

        public override void OnActivatedFirstTime(Object sender,EventArgs e)
        {
            // Each tab is built with a null Document, so every Document is set here before any
            // tab's ActivateFirstTime runs.
            tabPageElectricExplorer.Document = Document;
            tabPageMetaTables.Document = Document;
            tabPageGeneral.Document = Document;
            
            tabPageElectricExplorer.ActivateFirstTime();
            tabPageMetaTables.ActivateFirstTime();
            tabPageGeneral.ActivateFirstTime();
        }
    }
}
