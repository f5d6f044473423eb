/*
 * Checks the coordinate-file document plug-in the way the host creates it. The first test reads
 * the tbp file beside the test binaries, takes its single document plug-in definition, builds the
 * instance through PlugIn, and registers one exporter twice. The second test builds a document and
 * its Menus through non-public constructors by reflection. It then calls PlugInInit before
 * OnInitMenus and looks for the export and import items under the document menu's named groups.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export.Gsi;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Tests
{
    /// <summary>
    /// The coordinate-file plug-in joins each document through its plug-in file and keeps the
    /// exporters that every export workflow is started with.
    /// </summary>
    public class DocumentPlugInTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheDocumentPlugInThatKeepsEachExporterOnce()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The tbp file has to be copied to the test output folder for this path to resolve.
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Exchange.CoordinateFiles.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            var plugIn = Assert.IsType<DocumentPlugIn>(new PlugIn(definition).CreateInstance());

            var gsi = new GsiExporter();
            plugIn.RegisterExporter(gsi);
            // Registering the same exporter a second time keeps a single entry, and null is
            // rejected with ArgumentNullException.
            plugIn.RegisterExporter(gsi);
            Assert.Same(gsi, plugIn.CoordinateExporters.Single());
            Assert.Equal("GSI file", gsi.Name);
            Assert.Throws<ArgumentNullException>(() => plugIn.RegisterExporter(null));
        }

        [Fact]
        public void ThePlugInAddsExportAndImportToTheDocumentMenu()
        {
            var plugIn = new DocumentPlugIn();
            // a document as the application's document list makes it (its constructor is the forms framework's own)
            var document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null }, null);
            // PlugInInit ties the plug-in to the document before OnInitMenus adds its items.
            plugIn.PlugInInit(document, nameof(DocumentPlugIn), null);
            var menus = (Menus)Activator.CreateInstance(typeof(Menus), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { document }, null);

            plugIn.OnInitMenus(document, new MenusEventArgs { Menus = menus });

            // The items are looked up in the document context menu's Exports and Imports groups.
            var documentMenu = menus.Item(DocumentContextMenuType.Document);
            Assert.Contains(plugIn.miExport, documentMenu.MenuItems.Item(NamedMenuItemType.Exports).MenuItems.Cast<MenuItem>());
            Assert.Contains(plugIn.miImport, documentMenu.MenuItems.Item(NamedMenuItemType.Imports).MenuItems.Cast<MenuItem>());
            Assert.Equal("Coordinate File...", plugIn.miExport.Text);
        }
    }
}
