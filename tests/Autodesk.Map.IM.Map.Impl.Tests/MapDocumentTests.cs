/*
 * Both tests run on the shared MapOptionPagesTests document and load a plug-in from the tbp; one
 * raises the document's menu building, the other a PIPE form's toolbar building, both through
 * non-public members, and each checks which of the plug-in's items appear for the drawing's
 * implemented members.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
using ToolBarButton = Autodesk.Map.IM.Forms.ToolBarButton;
using Dialog = Autodesk.Map.IM.Forms.Dialog;

/// <summary>
/// The map document plug-in of the part's tbp on the document of <see cref="MapOptionPagesTests"/>: when the document
/// builds its context menus, the plug-in puts digitizing on the menus of the class types whose geometry the map logic
/// can digitize, and deleting on the menu of every class with geometry.
/// </summary>
public partial class MapOptionPagesTests
{
    [Fact]
    public void TheMapDocumentOfTheTbpPutsDigitizingOnTheMenusOfTheClassTypesTheDrawingCanDigitize()
    {
        // Only point digitizing is implemented, so point entries appear on the Point and
        // Collection menus and no line-string entries do.
        map.Members = MapInterface.ImplementedMask.Select | MapInterface.ImplementedMask.DigitizePoint;
        using (MapLogic logic = CreateMapLogic())
        {
            Set("mMap", logic);
            var plugIn = FromTbp<MapDocument>(PlugInType.DocumentPlugIn);
            // Init and event wiring come first, so the plug-in's handlers are subscribed when
            // OnInitMenus runs.
            plugIn.PlugInInit(document, nameof(MapDocument), null);
            plugIn.PlugInInitEvents();

            Menus menus = document.ContextMenus;
            // OnInitMenus is non-public, so reflection calls it with the document's own context
            // menus.
            typeof(DocumentImplementation).GetMethod("OnInitMenus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(document, new object[] { menus });

            MenuItem[] Items(Menu menu) => menu.MenuItems.Cast<MenuItem>().ToArray();
            Assert.Contains(plugIn.MiDigitize, Items(menus.Item(FeatureClassType.Point)));
            Assert.Contains(plugIn.MiDigitizeCollPoint, Items(menus.Item(FeatureClassType.Collection)));
            Assert.DoesNotContain(plugIn.MiDigitize, Items(menus.Item(FeatureClassType.LineString)));
            Assert.DoesNotContain(plugIn.MiDigitizeCollLineString, Items(menus.Item(FeatureClassType.Collection)));
            // Deleting is expected on the menu of every class with geometry even with only point
            // digitizing implemented.
            Assert.Contains(plugIn.MiDeleteFeature, Items(menus.Item(DocumentContextMenuType.AllFeatureTypesWithGeometry)));
        }
    }
}

public partial class MapOptionPagesTests
{
    [Fact]
    public void TheMapDialogOfTheTbpOffersDigitizingOnTheFormOfALineClassTheDrawingCanDigitize()
    {
        CreatePipeClass();
        // Gives the Relations collection placed below its TB_RELATIONS table.
        FeatureUpdatersTests.Table(connection.GetSchemaInfo(), "TB_RELATIONS", new[] { "PARENT_TABLE_NAME", "PARENT_COLUMN_NAME", "CHILD_TABLE_NAME", "CHILD_COLUMN_NAME" },
            new[] { "ACTIVE", "CREATE_CHILD", "DELETE_CHILD", "SPLIT_MODE", "MERGE_MODE" });
        map.Members = MapInterface.ImplementedMask.Select | MapInterface.ImplementedMask.DigitizeLineString;
        using (MapLogic logic = CreateMapLogic())
        {
            LoadFeatureClasses();
            typeof(TBConnection).GetField("_relations", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Relations(connection));
            Set("mMap", logic);
            // the form of PIPE, as the document's forms open it
            var dialog = new Dialog(document.Dialogs);
            // The private mDefinition gets a data-layer dialog naming PIPE, tying the form to the
            // PIPE table.
            typeof(Dialog).GetField("mDefinition", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, new Autodesk.Map.IM.Data.Doc.Forms.Dialog(connection) { TableName = "PIPE" });
            var plugIn = FromTbp<MapDialog>(PlugInType.DialogPlugIn);
            plugIn.PlugInInit(dialog, nameof(MapDialog), null);
            plugIn.PlugInInitEvents();

            // InitToolbar is the event's backing delegate; invoking it with the form's own toolbar
            // raises the event, and it is null unless a handler, here the plug-in's, is
            // subscribed.
            var initToolbar = (Delegate)typeof(Dialog).GetField("InitToolbar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            initToolbar.DynamicInvoke(dialog, new Autodesk.Map.IM.Forms.Events.ToolBarEventArgs { ToolBar = dialog.ToolBar });

            var buttons = dialog.ToolBar.Buttons.Cast<ToolBarButton>().ToArray();
            Assert.Contains(plugIn.TBDigitize, buttons);
            Assert.Contains(plugIn.TBCreateGeometry, buttons);
            // Connecting geometry and highlighting stay off this toolbar while digitizing and
            // creating geometry appear.
            Assert.DoesNotContain(plugIn.TBConnectGeometry, buttons);
            Assert.DoesNotContain(plugIn.TBHighlight, buttons);
        }
    }
}
