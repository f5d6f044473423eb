/*
 * Provides the data-model page of a document's admin view, hosting a MainForm editor next to a
 * connected-users panel. Load sets the page texts and gives the panel the document's connection.
 * The MainForm is created only on first activation, and Unload disposes it if it exists.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Administrator
{
    public partial class DocumentAdminPageControl : DocumentAdminPage
    {
        public DocumentAdminPageControl()
        {
            InitializeComponent();
        }
        private void DocumentAdminPageControl_Load(object sender, EventArgs e)
        {
            Text = Resources.DataModel;
            MenuItemText = Resources.MenuItemDataModel;
            connectedUsersPanel.TBConnection = Document.Connection;
        }

        private void DocumentAdminPageControl_ActivatedFirstTime(object sender, EventArgs e)
        {
            _mainControl = new MainForm();
            panelContainer.Controls.Add(_mainControl);
            _mainControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // The editor stays invisible while Init fills it from the document and is shown only
            // afterwards.
            _mainControl.Visible = false;
            _mainControl.Init(Document);
            _mainControl.Visible = true;
        }
        private void buttonHelp_Click( object sender, EventArgs e )
        {
            Application.ShowHelp( Resources.help_DocumentAdminPageControl );
        }

        private void DocumentAdminPageControl_Unload( object sender, Forms.Events.CancelEventArgs e )
        {
            // _mainControl is still null when the page was never activated.
            if( _mainControl != null )
            {
                _mainControl.Dispose();
            }
        }
    }
}
