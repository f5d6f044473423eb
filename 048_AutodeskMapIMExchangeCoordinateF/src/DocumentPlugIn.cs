/*
 * Hooks coordinate-file import and export into a document. On load it registers two toolbar
 * commands and the built-in GSI exporter. On menu init it adds Import and Export menu items, and
 * their clicks run the same actions unless the document is an admin preview. Import opens a modal
 * wizard over an ImportDataObject, which is disposed when the window closes. Export starts a new
 * CoordinateExportWorkflow over the exporters registered at that moment. Other code finds this
 * plug-in through TryGetPlugin and adds exporters with RegisterExporter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.WpfControls;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles
{
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        /// <summary>
        /// Exporters handed to every export workflow; RegisterExporter keeps null and duplicate
        /// entries out of it.
        /// </summary>
        private readonly List<CoordinateExporter> coordinateExporters = new();

        /// <summary>
        /// Holds the latest export workflow; each Export call replaces it with a new one.
        /// </summary>
        private CoordinateExportWorkflow activeWorkflow;
        public MenuItem miExport = new();

        public MenuItem miImport = new();

        public override void OnLoad(object sender, EventArgs e)
        {
            // Commands cannot be bound without the registry service, so loading fails here and
            // base.OnLoad is not reached.
            if (Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) is not ICommandRegistry commandRegistry)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // Both commands are registered under the document's name, and OnUnload removes them by
            // key alone.
            commandRegistry.Register("TBCOORDINATEIMPORT", Document.Name, ImportWizard);
            commandRegistry.Register("TBCOORDINATEEXPORT", Document.Name, Export);
            // The part's own GSI exporter is offered to every export; other plug-ins add theirs.
            RegisterExporter(new Export.Gsi.GsiExporter());
            base.OnLoad(sender, e);
        }

        public override void OnUnload(object sender, EventArgs e)
        {
            // Same lookup as in OnLoad; a missing service throws before the commands are
            // unregistered or base.OnUnload runs.
            if (Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) is not ICommandRegistry commandRegistry)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            commandRegistry.Unregister("TBCOORDINATEIMPORT");
            commandRegistry.Unregister("TBCOORDINATEEXPORT");
            base.OnUnload(sender, e);
        }

        public override void OnInitMenus(object sender, MenusEventArgs e)
        {
            base.OnInitMenus(sender, e);

            // Export goes under the document menu's Exports submenu and import under Imports, each
            // with a resource caption.
            var file = e.Menus.Item(DocumentContextMenuType.Document);
            var transfer = file.MenuItems.Item(NamedMenuItemType.Exports);
            transfer.MenuItems.Add(miExport, Properties.Resources.MenuNameExport);
            miExport.Click += miExport_Click;
            var exchange = file.MenuItems.Item(NamedMenuItemType.Imports);
            exchange.MenuItems.Add(miImport, Properties.Resources.MenuNameImport);
            miImport.Click += miImport_Click;
        }

        private void miImport_Click(object sender, MenuItemClickEventArgs e)
        {
            // In admin preview only a message is shown; the commands registered in OnLoad call
            // ImportWizard and Export directly, without this check.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
            }
            else
            {
                ImportWizard();
            }
        }

        // ReSharper disable once InconsistentNaming
        private void miExport_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
            }
            else
            {
                Export();
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so additions made through it skip
        /// RegisterExporter's checks.
        /// </summary>
        public ICollection<CoordinateExporter> CoordinateExporters => coordinateExporters;

        public void RegisterExporter(CoordinateExporter exporter)
        {
            if(exporter == null)
            {
                throw new ArgumentNullException(nameof(exporter));
            }

            // Contains compares by the exporter's equality, so registering the same instance twice
            // leaves one entry.
            if(!coordinateExporters.Contains(exporter))
            {
                coordinateExporters.Add(exporter);
            }
        }

        /// <summary>
        /// ImportDataObject carries state across the wizard pages, and ShowDialog makes this method
        /// return only after the wizard closes.
        /// </summary>
        private void ImportWizard(params object[] args)
        {
            var importWindow = new ImportWindow();
            var importDataObject = new ImportDataObject(Document);

            var wizardController = new DefaultWizardController(Application, importDataObject);

            var importWizard = wizardController.CreateWizardWindow(Properties.Resources.Title, importWindow);

            importWizard.MinWidth = 500;
            importWizard.MinHeight = 400;
            var formLocator = new FormLocator(Document.Connection, importWizard);

            // After a page unloads, clears the bindings of whatever page is still in the content
            // frame; nothing happens if the frame holds no BasePage.
            wizardController.PageUnLoaded += (_, _) =>
            {
                if (importWizard.WizardControl.ContentFrame.Content is not BasePage page)
                {
                    return;
                }

                UIHelper.ClearAllBindingsDescendant(page);
            };

            // While the importer is still running, any answer but Yes cancels the close and keeps
            // the data object. Otherwise the object is disposed and a garbage collection is
            // forced.
            importWizard.Closing += (dummy, args1) =>
            {
                if (importDataObject.Importer.IsTaskRunning &&
                    TaskDialog.Show((System.Windows.Forms.IWin32Window)null, Properties.Resources.TaskRunning,
                                    TaskDialogButtons.YesNo, TaskDialogIcons.Warning) != TaskDialogResult.Yes)
                {
                    args1.Cancel = true;
                    return;
                }

                ((IDisposable)importDataObject)?.Dispose();
                GC.Collect();
            };

            // Enables keyboard message forwarding for this WPF window hosted from Windows Forms.
            ElementHost.EnableModelessKeyboardInterop(importWizard);

            importWizard.ShowDialog();

        }

        private void Export(params object[] args)
        {
            // Every export gets a fresh workflow with its own WorkflowSupport for this document,
            // and the flyout title is set before Start.
            activeWorkflow = new CoordinateExportWorkflow
                             {
                                 WorkflowSupport = new WorkflowSupport(Document)
                             };
            activeWorkflow.WorkflowSupport.WorkflowExplorerFlyIn.SetWorkflowTitle(Properties.Resources.WorkflowTitleCoordinateExport);
            activeWorkflow.Start(CoordinateExporters);
        }

        /// <summary>
        /// Looks the plug-in up by type among the document's plug-ins. Returns false with a null
        /// output when none is found or its object is not a DocumentPlugIn.
        /// </summary>
        public static bool TryGetPlugin(Document document, out DocumentPlugIn documentPlugIn)
        {
            documentPlugIn = null;
            var coordinateFilePlugin = document.PlugIns.Item(typeof(DocumentPlugIn));
            if (coordinateFilePlugin == null)
            {
                return false;
            }

            documentPlugIn = coordinateFilePlugin.PlugInObject as DocumentPlugIn;
            return documentPlugIn != null;
        }
    }
}
