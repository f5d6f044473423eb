/*
 * Tests editors of the viewer application and web layout definitions. They cover renames that
 * follow into flyout items, undo through a command handler found on the host form, number
 * formatting in the current culture, and rebuilding the widget list.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    /// <summary>The viewer application editors: what they write to the definition.</summary>
    public class ApplicationDefinitionEditorTests
    {
        /// <summary>
        /// A form that hands out a CommandHandler. An editor placed inside it sends its commands
        /// there, which lets the test undo them.
        /// </summary>
        private class Host : Form, ICommandHandlerSource
        {
            public readonly CommandHandler Handler = new CommandHandler();
            public CommandHandler GetCommandHandler() { return Handler; }
        }

        /// <summary>
        /// Makes a widget whose Type and Name are both the given name, with the given parameter
        /// list.
        /// </summary>
        private static ApplicationDefinitionWidget Widget(string name, params ApplicationDefinitionWidgetParameterType[] parameters)
        {
            var widget = new ApplicationDefinitionWidget(new ApplicationDefinitionWidgetInfoType { Type = name, Parameter = parameters });
            widget.Name = name;
            return widget;
        }

        [Fact]
        public void RenamingAWidgetOrCommandRenamesItsItemsInsideFlyouts()
        {
            var definition = new ApplicationDefinition();
            var zoom = Widget("Zoom");
            definition.WidgetSet.Widgets.AddWidget(zoom);
            var toolbar = new ApplicationDefinitionUiItemContainer("Toolbar") { Name = "Toolbar" };
            var flyout = new ApplicationDefinitionFlyoutItem { Label = "View" };
            toolbar.Items.Add(flyout);
            flyout.SubItems.Add(new ApplicationDefinitionWidgetItem { Widget = "Zoom" });
            // Binding the editor to the definition and toolbar is the step that makes the rename
            // below reach the nested flyout item.
            new ApplicationDefinitionUiItemCollectionEditor().SetModelObject(definition, toolbar);

            zoom.Name = "ZoomIn";

            // The item sits one level down, inside a flyout, so the rename has to reach sub-items
            // and not just top-level items.
            Assert.Equal("ZoomIn", ((ApplicationDefinitionWidgetItem)flyout.SubItems[0]).Widget);

            // the web layout's menus follow a renamed command in the same way
            var commands = new WebLayoutCommandCollection();
            var select = new WebLayoutBasicCommand { Name = "Select" };
            commands.AddCommand(select);
            var menu = new WebLayoutUIItemCollection();
            var tools = new WebLayoutFlyoutItem { Label = "Tools" };
            menu.Add(tools);
            tools.SubItems.Add(new WebLayoutCommandItem { Command = "Select" });
            // The editor is never stored. Creating it with the commands and items set is enough
            // for the rename below to reach the menu.
            new WebLayoutUIItemCollectionEditor { Commands = commands, ItemCollection = menu };

            select.Name = "SelectFeatures";

            Assert.Equal("SelectFeatures", ((WebLayoutCommandItem)tools.SubItems[0]).Command);
        }

        [Fact]
        public void UndoingAPositionChoiceGivesTheContainerBackItsUnsetPosition()
        {
            var definition = new ApplicationDefinition();
            // as read from a definition whose toolbar names no position
            var toolbar = new ApplicationDefinitionUiItemContainer("Toolbar") { Name = "Toolbar", Position = null };
            using (var host = new Host())
            {
                var editor = new ApplicationDefinitionUiItemContainerEditor();
                host.Controls.Add(editor);
                editor.SetModelObject(definition, toolbar);
                ((ComboBox)editor.Controls.Find("comboBoxPosition", true)[0]).SelectedIndex = 1;
                // Index 1 of the position combo is bottom.
                Assert.Equal("bottom", toolbar.Position);

                // Undo goes through the host's handler, and the null position must come back, not
                // a default value.
                host.Handler.Undo();

                Assert.Null(toolbar.Position);
                Assert.True(host.Handler.Redoable);
            }
        }

        [Fact]
        public void ANumberParameterChangedElsewhereShowsInTheUsersCulture()
        {
            var scale = new ApplicationDefinitionWidgetParameterType { Name = "Scale", Type = "double" };
            var widget = Widget("Buffer", scale);
            var editor = new ApplicationDefinitionNumberParamEditor();
            editor.Initialize(widget, scale);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as the decimal separator and, going by the expected text, no
                // group separator is shown.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ((ApplicationDefinitionWidgetCustomContent)widget.CustomContent).SetParameter("Scale", "1234.5");

                Assert.Equal("1234,5", editor.Controls.Find("textBox", true)[0].Text);
            }
            finally
            {
                // Restores the thread culture so that later tests on this thread keep their own
                // formatting.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheWidgetListOfASetWithoutAMapWidgetIsRebuiltAndShown()
        {
            var definition = new ApplicationDefinition();
            definition.WidgetSet.Widgets.AddWidget(Widget("Zoom"));
            definition.WidgetSet.MapWidget = null;
            var list = new ApplicationDefinitionComponentListControl { ShowWidgets = true, ApplicationDefinition = definition };
            // the browser offers this filter; a set without a map widget has nothing to add for it
            list.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.NotContainable;

            list.WidgetSet = definition.WidgetSet;

            // The list view must be visible after the widget set is assigned, even though the set
            // has no map widget.
            Assert.True(list.Controls.Find("componentListView", true)[0].Visible);
        }
    }
}
