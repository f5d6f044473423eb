using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Explorer.Tests
{
    /// <summary>
    /// The explorer's document plug-in, as the shipped tbp registers it: its "show form" entry in the table menu.
    /// </summary>
    public class ExplorerDocumentPlugInTests
    {
        private static ExplorerDocumentPlugIn CreateFromTbp()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Explorer.tbp")));
            var definition = file.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            return Assert.IsType<ExplorerDocumentPlugIn>(new PlugIn(definition).CreateInstance());
        }

        private static DocumentImplementation CreateDocument()
        {
            // a document as the application's document list makes it (its constructor is the forms framework's own)
            return (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null }, null);
        }

        private static Menus CreateMenus(DocumentImplementation document)
        {
            return (Menus)Activator.CreateInstance(typeof(Menus), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { document }, null);
        }

        [Fact]
        public void TheTbpPlugInAddsShowFormToTheTableMenu()
        {
            var plugIn = CreateFromTbp();
            var document = CreateDocument();
            plugIn.PlugInInit(document, nameof(ExplorerDocumentPlugIn), null);
            var menus = CreateMenus(document);

            plugIn.OnInitMenus(document, new MenusEventArgs { Menus = menus });

            var menu = menus.Item(typeof(Table));
            Assert.Same(plugIn.mnuShowDialog, menu.MenuItems.Cast<MenuItem>().Single());
            Assert.Equal("Show Form", plugIn.mnuShowDialog.Text);
        }

        [Fact]
        public void ShowFormWithNothingSelectedOpensNothing()
        {
            var plugIn = CreateFromTbp();
            var document = CreateDocument();
            plugIn.PlugInInit(document, nameof(ExplorerDocumentPlugIn), null);
            plugIn.OnInitMenus(document, new MenusEventArgs { Menus = CreateMenus(document) });
            document.SelectedTreeItem = null;

            // with no tree item the click looks up no form and reports nothing
            Assert.Null(Xunit.Record.Exception(() => plugIn.mnuShowDialog.PerformClick()));
        }
    }
}
