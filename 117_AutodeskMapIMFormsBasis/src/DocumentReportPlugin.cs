/*
 * Adds a Report entry to the document context menu and a TBREPORTOPEN command, both leading to
 * ShowReportForm. That method keeps one ReportForm per plug-in instance and recreates it only once
 * it is disposed. The command is registered on Load and unregistered on Unload under the document
 * name, and both steps throw if the application offers no ICommandRegistry service.
 */
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Services;
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
    public class DocumentReportPlugin: DocumentPlugIn
    {
        private MenuItem _mnuDocumentReport;

        /// <summary>
        /// Holds the single report window; it is null until the form is first shown.
        /// </summary>
        private ReportForm mReportForm;

        public DocumentReportPlugin()
        {
            InitMenus += DocumentReportPlugin_InitMenus;
            Load += DocumentReportPlugin_Load;
            Unload += BasisDocument_Unload;
            // Assigned through the property so that its setter attaches the Click handler.
            mnuDocumentReport = new MenuItem();
        }

        public virtual MenuItem mnuDocumentReport
        {
            get
            {
                return _mnuDocumentReport;
            }

            // The setter detaches mnuDocumentReport_Click from the previous item before attaching
            // it to the new one, so a replaced item stops opening the report.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                MenuItemClickEventHandler eventHandler = mnuDocumentReport_Click;
                var menuItem = _mnuDocumentReport;
                if (menuItem is not null)
                {
                    menuItem.Click -= eventHandler;
                }

                _mnuDocumentReport = value;
                menuItem = _mnuDocumentReport;
                if (menuItem is not null)
                {
                    menuItem.Click += eventHandler;
                }
            }
        }

        private void DocumentReportPlugin_InitMenus(object sender, MenusEventArgs e)
        {
            e.Menus.Item(DocumentContextMenuType.Document).MenuItems.Add(mnuDocumentReport, Forms.Basis.My.Resources.Resources.Report);
        }

        private void mnuDocumentReport_Click(object sender, MenuItemClickEventArgs e)
        {
            ShowReportForm();
        }

        public void ShowReportForm(params object[] args)
        {
            // In admin preview this only shows a message and returns without creating a form.
            if (Document.IsAdminPreview)
            {
                Document.ApplicationObject.MessageBox(Forms.Basis.My.Resources.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // A disposed form is replaced by a new one bound to the current document; otherwise
            // the existing instance is shown again.
            if (mReportForm == null || mReportForm.IsDisposed)
            {
                mReportForm = new ReportForm(Document);
            }

            mReportForm.Show();
        }

        private void DocumentReportPlugin_Load(object sender, EventArgs e)
        {
            var CommandRegistryService = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (CommandRegistryService == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // The command name and Document.Name here must match the Unregister call in
            // BasisDocument_Unload.
            CommandRegistryService.Register("TBREPORTOPEN",
                                           Document.Name,
                                           ShowReportForm);
        }

        private void BasisDocument_Unload(object sender, EventArgs e)
        {
            var CommandRegistryService = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (CommandRegistryService == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            CommandRegistryService.Unregister("TBREPORTOPEN",
                                              Document.Name);
        }
    }
}
