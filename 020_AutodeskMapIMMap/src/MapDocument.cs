/*
 * Plugs map editing commands into a document: it registers four named commands, adds toolbar
 * buttons and context menu entries, and routes their clicks into map interactions. Loading and
 * Unloading register and remove the commands under the document's name, while OnInitToolBars and
 * OnInitMenus add only the entries whose MapLogic members report as valid. Every toolbar click,
 * menu click and registered command ends in an Application.Interaction callback or a direct call
 * that first checks the map connection. Digitizing and inserting from graphics all funnel into the
 * four-argument DoDigiOrInsert, which checks insert rights, picks the geometry type, runs the map
 * operation and can open the class's form on the new rows. Most menu handlers refuse to act in
 * admin preview and show a message instead.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Settings;
using ToolBarButton = Autodesk.Map.IM.Forms.ToolBarButton;
using Menu = Autodesk.Map.IM.Forms.Menu;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map;

/// <summary>
/// Class for providing MisaLor specific document-wide functionality
/// </summary>
public class MapDocument : DocumentPlugIn
{
    #region Fields
    /// <summary>
    /// Connection captured in Loading and later passed to MapCommon.GetOrthogonalAngle when a label
    /// is created; it stays null if Loading returned before reaching the assignment.
    /// </summary>
    private Autodesk.Map.IM.Data.TBConnection _conn;

    /// <summary>
    /// The toolbar button for regenerating
    /// </summary>
    public ToolBarButton TBRegenerate = new();

    /// <summary>
    /// The toolbar button for deleting
    /// </summary>
    public ToolBarButton TBDelete = new();

    /// <summary>
    /// The toolbar button for creating labels
    /// </summary>
    public ToolBarButton TBCreateLabel = new();

    /// <summary>
    /// The toolbar button for displaying feature information
    /// </summary>
    public ToolBarButton TBInfo = new();

    /// <summary>
    /// The toolbar button for a separator
    /// </summary>
    public ToolBarButton TBSeparator = new();

    /// <summary>
    /// The menu for digitizing
    /// </summary>
    public MenuItem MiDigitize = new();

    /// <summary>
    /// Menu item for map settings
    /// </summary>
    public MenuItem MiMapSettings = new();

    /// <summary>
    /// Menu item for collective point digitizing
    /// </summary>
    public MenuItem MiDigitizeCollPoint = new();

    /// <summary>
    /// Menu item for collective line string digitizing
    /// </summary>
    public MenuItem MiDigitizeCollLineString = new();

    /// <summary>
    /// Menu item for collective polygon digitizing
    /// </summary>
    public MenuItem MiDigitizeCollPolygon = new();

    /// <summary>
    /// Menu item for digitizing using mask
    /// </summary>
    public MenuItem MiDigitizeWithMask = new();

    /// <summary>
    /// Menu item for the separator
    /// </summary>
    public MenuItem MiSeparator = new();

    /// <summary>
    /// The menu for inserting features
    /// </summary>
    public MenuItem MiInsertEntities = new();

    /// <summary>
    /// Menu item for inserting with mask
    /// </summary>
    public MenuItem MiInsertEntitiesWithMask = new();

    /// <summary>
    /// The menu for inserting images
    /// </summary>
    public MenuItem MiInsertImages = new();

    /// <summary>
    /// The menu for inserting images with masks
    /// </summary>
    public MenuItem MiInsertImagesWithMask = new();

    /// <summary>
    /// Menu item for deleting a feature
    /// </summary>
    public MenuItem MiDeleteFeature = new();

    /// <summary>
    /// Menu imtem for creating a label feature
    /// </summary>
    public MenuItem MiCreateLabelFeature = new();

    /// <summary>
    /// Menu item for reversing the line direction
    /// </summary>
    public MenuItem MiReverseLineString = new();

    /// <summary>
    /// Menu item for the separator for the reverse line feature
    /// </summary>
    public MenuItem MiReverseLineStringSeparator = new();
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public MapDocument() : base()
    {
        // Both handlers are attached here, once per instance, and Unloading detaches them again
        // before it unregisters the commands.
        Load += Loading;
        Unload += Unloading;
    }

    /// <summary>
    /// Occurs when the document is loaded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Loading(object sender, EventArgs e)
    {
        // Without a document or a connection nothing is registered and the method returns quietly;
        // only a missing command registry is treated as an error.
        if (Document is null)
        {
            return;
        }

        _conn = Document.Connection;

        if (_conn is null)
        {
            return;
        }

        // The registry is looked up from the application's service container each time rather than
        // kept, so Loading and Unloading each fetch it on their own.
        ICommandRegistry cmdctx = Application.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;

        if (cmdctx is null)
        {
            throw new InvalidOperationException("No CommandRegistry service found");
        }

        // Each command is keyed by a fixed name plus Document.Name, so the same command name can
        // be registered separately for every open document; Unloading must use exactly these four
        // name pairs to remove them.
        cmdctx.Register("TBATTRIBUTES", Document.Name, TBInfoCommand);
        cmdctx.Register("TBFEATUREDEL", Document.Name, DeleteFeatureCommand);
        cmdctx.Register("TBCREATELABEL", Document.Name, CreateLabelCommand);
        cmdctx.Register("TBDIGITIZE", Document.Name, DigitizeFeatureCommand);
    }

    /// <summary>
    /// Occurs when the document is unloaded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Unloading(object sender, EventArgs e)
    {
        // The handlers are detached first, so a later Load or Unload on this instance no longer
        // reaches this plugin even though the commands below are still being removed.
        Load -= Loading;
        Unload -= Unloading;
        ICommandRegistry cmdctx = Application.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;

        if (cmdctx is null)
        {
            throw new InvalidOperationException("No CommandRegistry service found");
        }

        // These four names mirror the Register calls in Loading; adding a command there needs a
        // matching Unregister here.
        cmdctx.Unregister("TBATTRIBUTES", Document.Name);
        cmdctx.Unregister("TBFEATUREDEL", Document.Name);
        cmdctx.Unregister("TBCREATELABEL", Document.Name);
        cmdctx.Unregister("TBDIGITIZE", Document.Name);
    }

    /// <summary>
    /// Initializes the editor toolbar for the MisaLor-Client
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">ToolBarsEventArgs</param>
    public override void OnInitToolBars(object sender, ToolBarsEventArgs e)
    {
        // No button is added unless the document has a map whose ValidMembers is something other
        // than None.
        if (Document is null)
        {
            return;
        }

        MapLogic ml = Document.Map;
        if (ml is null)
        {
            return;
        }

        if (ml.ValidMembers == MapLogic.Members.None)
        {
            return;
        }

        // The click handlers are attached on every call of this method, before the toolbar lookup,
        // so they are hooked even when the main toolbar turns out to be missing.
        TBInfo.Click += TBInfo_Click;
        TBRegenerate.Click += Regenerate;
        TBDelete.Click += Delete;
        TBCreateLabel.Click += CreateLabel;

        // The buttons go on the document's main toolbar; if that toolbar cannot be found the
        // method stops without adding anything.
        var editorToolbar = e.ToolBars.Item(DocumentToolbarType.Main);
        // This version has no Ajax editor toolbar, so the buttons are not mirrored and this stays null.
        ToolBar ajaxedtorToolbar = null;
        if (editorToolbar is null)
        {
            return;
        }

        // Each button appears only when its matching MapLogic member is valid: GetLinkInfo for
        // attributes, DeleteFeatures for delete and CreateLabel for labels.
        if (ml.IsValid(MapLogic.Members.GetLinkInfo))
        {
            editorToolbar.Buttons.Add(TBInfo, "Attributes", Resources.sFeatureInformation);
            if (ajaxedtorToolbar is not null)
            {
                ajaxedtorToolbar.Buttons.Add(TBInfo, "Attributes", Resources.sFeatureInformation);
            }
        }
        if (ml.IsValid(MapLogic.Members.DeleteFeatures))
        {
            editorToolbar.Buttons.Add(TBDelete, "DeleteFeature", Resources.sDeleteFeature);
            if (ajaxedtorToolbar is not null)
            {
                ajaxedtorToolbar.Buttons.Add(TBDelete, "DeleteFeature", Resources.sDeleteFeature);
            }
        }
        if (ml.IsValid(MapLogic.Members.CreateLabel))
        {
            editorToolbar.Buttons.Add(TBCreateLabel, "CreateLabelFeature", Resources.sCreateLabel);
            if (ajaxedtorToolbar is not null)
            {
                ajaxedtorToolbar.Buttons.Add(TBCreateLabel, "CreateLabelFeature", Resources.sCreateLabel);
            }
        }
        // The separator is added whenever the toolbar exists, even if none of the three buttons
        // above was added.
        editorToolbar.Buttons.AddSeparator(TBSeparator);
        if (ajaxedtorToolbar is not null)
        {
            ajaxedtorToolbar.Buttons.AddSeparator(TBSeparator);
        }
    }

    /// <summary>
    /// TBInfoCommand interaction function
    /// </summary>
    /// <param name="args"></param>
    public void TBInfoCommand(params object[] args)
    {
        // The work runs inside Application.Interaction with TBInfo_Interaction as the callback;
        // the toolbar click and the registered TBATTRIBUTES command both go through here, and the
        // args are not read.
        Application.Interaction(TBInfo_Interaction);
    }

    /// <summary>
    /// TBInfo button on click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TBInfo_Click(object sender, EventArgs e)
    {
        TBInfoCommand();
    }

    /// <summary>
    /// Shows the information of the selected features
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">IntercationEventArgs</param>
    private void TBInfo_Interaction(object sender, InteractionEventArgs e)
    {
        try
        {
            // IsConnected(true) is checked first; when it reports no connection the interaction
            // ends with nothing shown.
            if (!Document.Map.IsConnected(true))
            {
                return;
            }

            MapInterface mi = Application.MapInterface;
            if (mi is null)
            {
                return;
            }
            // A null result means no usable feature was picked and the user gets a message; a
            // result whose Features is null ends silently.
            MapCommon.MapPromptConnFidTidArrayResult result = MapCommon.GetLinkInfoSorted(mi, null, false);
            if (result is null)
            {
                Application.MessageBox(Resources.error_NoTopobaseFeatureSelected);
                return;
            }
            MapCommon.ConnFidTidArray fidTidArray = result.Features;
            if (fidTidArray is null)
            {
                return;
            }

            // One pick can hold features from several documents, so every initialized document
            // gets its own share of the selection and shows its own info.
            foreach (Document document in Application.Documents)
            {
                if (!document.IsInitialized)
                {
                    continue;
                }

                TBConnection conn = document.Connection;
                // The handle stays 0 when the map interface does not implement
                // GetConnectionHandle, and GetFid4Conn is then asked for the features under handle
                // 0.
                int mapConnHandle = 0;
                if (mi.IsImplemented(MapInterface.ImplementedMask.GetConnectionHandle))
                {
                    mapConnHandle = mi.GetConnectionHandle(conn);
                }

                FidTidArray fTArray = fidTidArray.GetFidTid4Conn(mapConnHandle);

                MapLogic map = document.Map;
                DocumentMapSettings docMapSettings = map.DocumentSettings;
                // With ShowInfoForLabelsParent set in the document's map settings, picked labels
                // are swapped for their parent features before the info is shown.
                if (docMapSettings is not null && docMapSettings.ShowInfoForLabelsParent)
                {
                    fTArray = MapCommon.ReplaceLabelsWithParents(conn, fTArray);
                }

                MapCommon.ShowInfoForDoc(document, fTArray, true);
            }
        }
        catch (System.Exception exception)
        {
            // Any exception is first offered to HandleException for this document; the exception
            // dialog is shown only when that call returns false.
            if (!exception.HandleException(Document, ProductInfo.CurrentProductName))
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(exception, false, true);
            }
        }
    }

    /// <summary>
    /// Initializes the editor context menus for the MisaLor-Client
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">MenusEventArgs</param>
    public override void OnInitMenus(object sender, MenusEventArgs e)
    {
        // Without a document no menu item is added and no click handler is attached.
        if (Document is null)
        {
            return;
        }

        // The delete, label and separator items go on the menu of every class with geometry even when the map
        // supports no members. Their clicks still check admin preview.
        MiDeleteFeature.Click += MiDeleteFeature_Click;
        MiCreateLabelFeature.Click += MiCreateLabelFeature_Click;
        // The delete and label entries go into the menu shared by all feature classes with
        // geometry, before the map checks below, so they appear even when the map supports no
        // members.
        Menu layerContextMenu = e.Menus.Item(DocumentContextMenuType.AllFeatureTypesWithGeometry);

        layerContextMenu.MenuItems.Add(MiDeleteFeature, Resources.menuItemDeleteFeatureText);
        layerContextMenu.MenuItems.Add(MiCreateLabelFeature, Resources.menuItemCreateLabelFeatureText);
        layerContextMenu.MenuItems.Add(MiSeparator, "-");

        MapLogic map = Document.Map;
        if (map is null)
        {
            return;
        }

        // Everything after this point, digitizing, inserting and reversing, needs a map whose
        // ValidMembers is not None.
        if (map.ValidMembers == MapLogic.Members.None)
        {
            return;
        }

        MiDigitize.Click += Digitize;
        MiMapSettings.Click += MapDocumentSettings;
        MiDigitizeCollPoint.Click += DigitizeCollPoint;
        MiDigitizeCollLineString.Click += DigitizeCollLineString;
        MiDigitizeCollPolygon.Click += DigitizeCollPolygon;
        MiDigitizeWithMask.Click += DigitizeWithMask;

        MiInsertEntities.Click += InsertEntities;
        MiInsertEntitiesWithMask.Click += InsertEntitiesWithMask;
        // The image items reuse the same insert handlers as the entity items, so a click on either
        // kind runs the same code.
        MiInsertImages.Click += InsertEntities;
        MiInsertImagesWithMask.Click += InsertEntitiesWithMask;
        MiReverseLineString.Click += ReverseLineString;

        // This menu belongs to collection classes; it gets the typed digitize entries, each fixing
        // its own geometry type, while single-type classes get the generic MiDigitize entry.
        var classLayerContextMenu = e.Menus.Item(FeatureClassType.Collection);
        var separator = "-";
        var digitize = Resources.Digitize;
        var digitizePoint = Resources.DigitizePoint;
        var digitizeLineString = Resources.DigitizeLineString;
        var digitizePolygon = Resources.DigitizePolygon;
        var digitizeWithForm = Resources.DigitizeWithForm;
        var insertEntity = Resources.CreateNewFeatureFromGeometry;
        var insertWithMask = Resources.CreateFeaturesWithForm;
        // A leading separator is added to the collection class menu once, when any kind of digitizing
        // is available.
        if (map.IsValid(MapLogic.Members.DigitizePoint) ||
            map.IsValid(MapLogic.Members.DigitizeLineString) ||
            map.IsValid(MapLogic.Members.DigitizePolygon))
        {
            // The one MiSeparator instance is added to this menu and to each menu below, so a
            // single menu item object sits in several menus at once.
            classLayerContextMenu.MenuItems.Add(MiSeparator, separator);
        }

        if (map.IsValid(MapLogic.Members.DigitizePoint))
        {
            // Point and label classes share the point branch: both get the generic digitize and
            // digitize-with-form entries, whose handlers later take the real type from the class
            // itself.
            Menu[] menus = new Menu[]
            {
                e.Menus.Item(FeatureClassType.Point),
                e.Menus.Item(FeatureClassType.Label)
            };

            foreach (Menu menu in menus)
            {
                menu.MenuItems.Add(MiSeparator, separator);
                menu.MenuItems.Add(MiDigitize, digitize);
                menu.MenuItems.Add(MiDigitizeWithMask, digitizeWithForm);
            }

            classLayerContextMenu.MenuItems.Add(MiDigitizeCollPoint, digitizePoint);
        }

        if (map.IsValid(MapLogic.Members.DigitizeLineString))
        {
            Menu[] menus = new Menu[]
            {
                e.Menus.Item(FeatureClassType.LineString)
            };

            foreach (Menu menu in menus)
            {
                menu.MenuItems.Add(MiSeparator, separator);
                menu.MenuItems.Add(MiDigitize, digitize);
                menu.MenuItems.Add(MiDigitizeWithMask, digitizeWithForm);
            }

            classLayerContextMenu.MenuItems.Add(MiDigitizeCollLineString, digitizeLineString);
        }

        if (map.IsValid(MapLogic.Members.DigitizePolygon))
        {
            Menu[] menus = new Menu[]
            {
                e.Menus.Item(FeatureClassType.Polygon),
            };

            foreach (Menu menu in menus)
            {
                menu.MenuItems.Add(MiSeparator, separator);
                menu.MenuItems.Add(MiDigitize, digitize);
                menu.MenuItems.Add(MiDigitizeWithMask, digitizeWithForm);
            }

            classLayerContextMenu.MenuItems.Add(MiDigitizeCollPolygon, digitizePolygon);
        }

        // Insert-from-graphics entries go on the menus of every class type listed, collection
        // included, each preceded by a separator.
        if (map.IsValid(MapLogic.Members.InsertEntitiesFromGraphics))
        {
            Menu[] menus = new Menu[]
            {
                e.Menus.Item(FeatureClassType.Label),
                e.Menus.Item(FeatureClassType.Collection),
                e.Menus.Item(FeatureClassType.LineString),
                e.Menus.Item(FeatureClassType.Point),
                e.Menus.Item(FeatureClassType.Polygon)
            };

            foreach (Menu menu in menus)
            {
                menu.MenuItems.Add(MiSeparator, separator);
                menu.MenuItems.Add(MiInsertEntities, insertEntity);
                menu.MenuItems.Add(MiInsertEntitiesWithMask, insertWithMask);
            }
        }

        if (map.IsValid(MapLogic.Members.UpdateFeatures))
        {
            // Reversing line direction needs UpdateFeatures and is offered only for collection and
            // line string classes, with a separator added before and after the entry.
            Menu[] menus = new Menu[]
            {
                e.Menus.Item(FeatureClassType.Collection),
                e.Menus.Item(FeatureClassType.LineString)
            };

            foreach (Menu menu in menus)
            {
                menu.MenuItems.Add(MiReverseLineStringSeparator, separator);
                menu.MenuItems.Add(MiReverseLineString, Resources.sReverseLineDirection);
                menu.MenuItems.Add(MiReverseLineStringSeparator, separator);
            }
        }
    }

    /// <summary>
    /// regenerate function
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">EventArgs</param>
    private void Regenerate(object sender, EventArgs e)
    {
        // Regeneration uses the map's own selection prompt; when IsConnected(true) is false
        // nothing happens.
        if (!Document.Map.IsConnected(true))
        {
            return;
        }

        Document.Map.RegenerateEntities(Resources.PleaseSelectEntitiesToRegenerate);
    }

    /// <summary>
    /// DeleteFeatureCommand interaction function
    /// </summary>
    /// <param name="args"></param>
    public void DeleteFeatureCommand(params object[] args)
    {
        // Deletion runs as an interaction; the toolbar click, the menu click and the registered
        // TBFEATUREDEL command all end up here, and args are ignored.
        Application.Interaction(Delete_Interaction);
    }

    /// <summary>
    /// Deleting function
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">EventArgs</param>
    private void Delete(object sender, EventArgs e)
    {
        DeleteFeatureCommand();
    }

    private void Delete_Interaction(object sender, InteractionEventArgs e)
    {
        MapLogic map = Document.Map;
        if (!map.IsConnected(true))
        {
            return;
        }

        // DeleteFeatures prompts the user to pick the features itself; the highlight is cleared
        // afterwards so the deleted picks do not stay marked.
        map.DeleteFeatures(Resources.PleaseSelectFeaturesToDelete);
        map.UnhighlightFeatures();
    }

    /// <summary>
    /// CreateLabel interaction function
    /// </summary>
    /// <param name="args"></param>
    public void CreateLabelCommand(params object[] args)
    {
        // The toolbar click, the menu item and the registered TBCREATELABEL command all reach
        // CreateLabel_Interaction through this call, and args are not read.
        Application.Interaction(CreateLabel_Interaction);
    }

    /// <summary>
    /// CreateLabel function
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">EventArgs</param>
    private void CreateLabel(object sender, EventArgs e)
    {
        CreateLabelCommand();
    }

    /// <summary>
    /// CreateLabeling Interaction
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">InteractionEventArgs</param>
    private void CreateLabel_Interaction(object sender, InteractionEventArgs e)
    {
        MapLogic map = Document.Map;
        if (!map.IsConnected(true))
        {
            return;
        }

        // The three prompts are shown in turn for the parent feature, the label position and the
        // orientation; the orthogonal angle comes from the connection stored in Loading.
        FeatureList list = map.CreateLabel(Resources.PleaseSelectTheParentFeature,
                                           Resources.PleaseSelectTheLabelPosition,
                                           Resources.PleaseSelectTheOrientation,
                                           MapCommon.GetOrthogonalAngle(_conn),
                                           null);

        // The count of created labels is written only when the map supports WriteMessage.
        if (map.IsValid(MapLogic.Members.WriteMessage))
        {
            map.WriteMessage(string.Format(Resources.LabelsCreated, list.Count));
        }
    }

    private void MapDocumentSettings(object sender, MenuItemClickEventArgs e)
    {
    }

    private void DigitizeCollPoint(object sender, MenuItemClickEventArgs e)
    {
        // Each menu-driven digitize or insert handler shows a message and stops in admin preview
        // instead of starting an interaction.
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // The collective point, line and polygon entries pass their geometry type explicitly. The
        // single-class entries pass Point, which is overridden for any class that is not a
        // collection.
        Application.Interaction((_, __) => DoDigiOrInsert(true, false, FeatureClassType.Point), e);
    }

    private void DigitizeCollLineString(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // The menu click args are passed on as interaction data, but the lambda ignores them and
        // uses the class selected in the tree through the three-argument DoDigiOrInsert.
        Application.Interaction((_, __) => DoDigiOrInsert(true, false, FeatureClassType.LineString), e);
    }

    private void DigitizeCollPolygon(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        Application.Interaction((_, __) => DoDigiOrInsert(true, false, FeatureClassType.Polygon), e);
    }

    private void Digitize(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // The generic digitize entry sits on point, label, line string and polygon menus; the
        // Point passed on by Digitize_Interaction is replaced by the selected class's own type.
        Application.Interaction(Digitize_Interaction);
    }

    private void Digitize_Interaction(object sender, InteractionEventArgs e)
    {
        DoDigiOrInsert(true, false, FeatureClassType.Point);
    }

    private void DigitizeWithMask(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // The form is requested here, but DoDigiOrInsert opens it only when OpenMaskInEditModus is
        // also set in the document settings.
        Application.Interaction(DigitizeWithMask_Interaction);
    }

    private void DigitizeWithMask_Interaction(object sender, InteractionEventArgs e)
    {
        DoDigiOrInsert(true, true, FeatureClassType.Point);
    }

    private void InsertEntities(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // Unlike the digitize handlers, insertion is called directly, not through
        // Application.Interaction, and it works on whatever class is selected in the tree.
        DoDigiOrInsert(false, false, FeatureClassType.Point);
    }

    private void InsertEntitiesWithMask(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        DoDigiOrInsert(false, true, FeatureClassType.Point);
    }

    private void DoDigiOrInsert(bool doDigi, bool withMask, FeatureClassType digiType)
    {
        // A tree selection that is not a FeatureClass gives null, and the four-argument overload
        // then returns at once.
        var fc = Document.SelectedTreeItem as FeatureClass;
        try
        {
            DoDigiOrInsert(doDigi, withMask, digiType, fc);
        }
        catch (UnableToUpdateViewException ex)
        {
            // Only UnableToUpdateViewException is caught and shown as a message; any other
            // exception leaves this method.
            Application.MessageBox(ex.Message);
        }
    }

    /// <summary>
    /// DigitizeFeatureCommand interaction function
    /// </summary>
    /// <param name="args"></param>
    public void DigitizeFeatureCommand(params object[] args)
    {
        try
        {
            // The command's args follow a fixed layout: args[0] is the FeatureClass, and an
            // optional args[1] is either a FeatureClassType for typed digitizing or the bool true
            // for insert from graphics. Empty args, a non-class first argument or three or more
            // args do nothing.
            if (args is null || args.Length == 0)
            {
                return;
            }

            var fc = args[0] as FeatureClass;
            if (fc is null)
            {
                return;
            }

            // With only the class given, it is handed to the interaction as its data, and
            // DigitizeFeature_Interaction reads it back from e.Data.
            if (args.Length == 1)
            {
                //launch digitization
                Application.Interaction(DigitizeFeature_Interaction, fc);
            }
            else if (args.Length == 2)
            {
                if (args[1] is null)
                {
                    return;
                }

                if (args[1] is FeatureClassType)
                {
                    HandleDigitizationRequest(fc, (FeatureClassType)args[1]);
                }
                else if (args[1] is bool && (bool)args[1])
                {
                    HandleInsertFromGraphicRequest(fc);
                }
            }
        }
        catch (System.Exception ex)
        {
            // An exception that HandleException does not handle for the application is rethrown
            // with its original stack.
            if (!ex.HandleException(Application, ProductInfo.CurrentProductName))
            {
                throw;
            }
        }
    }

    private void HandleDigitizationRequest([NotNull] FeatureClass featureClass, FeatureClassType featureClassType)
    {
        // Typed digitizing is honored only for collection classes, and only for point, line and polygon
        // types. Every other request is ignored.
        if (FeatureClassType.Collection != featureClass.Type)
        {
            return;
        }

        switch (featureClassType)
        {
            case FeatureClassType.Point:
            case FeatureClassType.LineString:
            case FeatureClassType.Polygon:
                // For a collection with args (fc, FeatureClassType.Polygon), this starts an
                // interaction that digitizes polygons into fc; the class and type come from the
                // closure, not from interaction data.
                Application.Interaction(delegate
                {
                    // As in DigitizeFeature_Interaction, the mask defaults to off when
                    // DocumentSettings is null.
                    bool withMask = Document.Map.DocumentSettings?.OpenMaskInEditModus ?? false;
                    DoDigiOrInsert(true, withMask, featureClassType, featureClass);
                }, null);
                break;
        }
    }

    private void HandleInsertFromGraphicRequest([NotNull] FeatureClass featureClass)
    {
        Application.Interaction(delegate
        {
            bool withMask = Document.Map.DocumentSettings?.OpenMaskInEditModus ?? false;
            // The class's own type is passed as digiType; the insert path in DoDigiOrInsert does
            // not use digiType.
            DoDigiOrInsert(false, withMask, featureClass.Type, featureClass);
        }, null);
    }

    private void DigitizeFeature_Interaction(object sender, InteractionEventArgs e)
    {
        var fc = e.Data as FeatureClass;
        if (fc is null)
        {
            return;
        }

        // The form opens only if the document settings exist and have OpenMaskInEditModus set;
        // otherwise withMask stays false.
        bool withMask = false;
        if (Document.Map.DocumentSettings is not null)
        {
            withMask = Document.Map.DocumentSettings.OpenMaskInEditModus;
        }

        // Point is only a placeholder; DoDigiOrInsert replaces it with fc.Type unless fc is a
        // collection.
        DoDigiOrInsert(true, withMask, FeatureClassType.Point, fc);
    }

    /// <summary>
    /// Common code for digitizing and inserting
    /// This code was moved out here so that it could be used with the new QEdit UI
    /// which requires the saving of a selected feature class to accomodate new event trapping.
    /// </summary>
    /// <param name="doDigi"></param>
    /// <param name="withMask"></param>
    /// <param name="digiType"></param>
    /// <param name="fc"></param>
    public void DoDigiOrInsert(bool doDigi, bool withMask, FeatureClassType digiType, FeatureClass fc)
    {
        // The connection is checked before fc, so a missing connection returns here even when fc
        // is null; both checks end silently.
        if (!Document.Map.IsConnected(true))
        {
            return;
        }

        if (fc is null)
        {
            return;
        }

        // Digitizing and inserting from graphics both create rows, so the class must allow Insert.
        PrivilegeType[] checkedPrivileges = new PrivilegeType[] { PrivilegeType.Insert };

        // IsUiEditable decides whether the class may be edited from the UI under these privileges;
        // when it returns false, nothing is digitized or inserted.
        if (!MapLogicImpl.IsUiEditable(fc, Application, checkedPrivileges))
        {
            return;
        }

        // digiType only matters when fc is a collection. A class of any other type always digitizes as
        // its own type, whatever the caller passed in.
        if (fc.Type != FeatureClassType.Collection)
        {
            // Example: with fc a polygon class and digiType Point from the generic menu, digiType
            // becomes Polygon; for a collection the caller's Point, LineString or Polygon is kept.
            digiType = fc.Type;
        }

        var fcId = fc.ID;
        MapLogic map = Document.Map;
        DocumentMapSettings docMapSettings = map.DocumentSettings;

        string text;
        string textID;
        FeatureList list = null;
        // oblig stays false unless a form is wanted and OpenMaskInEditModus is set; it then takes
        // the dialog's IsObligate and goes to the map operation.
        bool oblig = false;

        int numberOfNewFeatures;
        MapCommon.TidFilterPair[] tidFilterPairs;

        if (withMask && docMapSettings is not null && docMapSettings.OpenMaskInEditModus)
        {
            Dialog dialog = Document.Dialogs.Item(fc);
            oblig = dialog.Controls.IsObligate;
        }

        if (doDigi)
        {
            text = Resources.DigitizeTheFeature;
            textID = Resources.FeaturesDigitized;
            // With the default location definition selected, the map works on fc directly.
            // Otherwise the before-digitizing event may return a different class to work on, and a
            // null return cancels the whole operation without any message.
            if (Document.Connection.LocationDefs.Selected == Document.Connection.LocationDefs.DefaultLocationDef)
            {
                list = map.DigitizeFeatures(fc, digiType, text + fc.Caption + Resources.Class, null, oblig);
            }
            else
            {
                FeatureClass executedFC = map.FireBeforeDigitizingEvent(fc);
                if (executedFC is not null)
                {
                    list = map.DigitizeFeatures(executedFC, digiType, text + executedFC.Caption + Resources.Class, null, oblig);
                }
                else
                {
                    return;
                }

                if (list is not null && list.Count > 0)
                {
                    // The after event gets the original class, the class actually used and the new
                    // rows, and its returned list replaces the one counted below; it fires only
                    // when at least one row was created.
                    list = map.FireAfterDigitizingEvent(fc, executedFC, list);
                }
            }
        }
        else
        {
            text = Resources.SelectTheEntitiesToBeInserted;
            textID = Resources.EntitiesInserted;
            if (Document.Connection.LocationDefs.Selected == Document.Connection.LocationDefs.DefaultLocationDef)
            {
                list = map.InsertEntitiesFromGraphics(fc, text + fc.Caption + Resources.Class, oblig);
            }
            else
            {
                FeatureClass executedFC = map.FireBeforeDigitizingEvent(fc);
                if (executedFC is not null)
                {
                    // The insert branch follows the same location-definition and event steps as
                    // digitizing, but asks the user to pick existing graphics instead of drawing
                    // new geometry.
                    list = map.InsertEntitiesFromGraphics(executedFC, text + executedFC.Caption + Resources.Class, oblig);
                }
                else
                {
                    return;
                }

                if (list is not null && list.Count > 0)
                {
                    list = map.FireAfterDigitizingEvent(fc, executedFC, list);
                }
            }
        }

        // A null list counts as zero. Example: three new rows with WriteMessage supported print "3
        // " followed by the text from Resources.FeaturesDigitized or Resources.EntitiesInserted,
        // then a newline, and the command prompt is reposted.
        numberOfNewFeatures = list == null ? 0 : list.Count;
        if (map.IsValid(MapLogic.Members.WriteMessage))
        {
            map.WriteMessage(string.Format("{0:g} {1}.\n", numberOfNewFeatures, textID));
            map.AcedPostCommandPrompt();
        }

        // The form is opened only when it was asked for and at least one row exists; otherwise the
        // work ends after the message.
        if (!withMask || numberOfNewFeatures < 1)
        {
            return;
        }

        // GetFilters groups the new rows into pairs of a class ID (TID) and a filter, so the form
        // can be limited to the new records.
        tidFilterPairs = MapCommon.GetFilters(list);

        if (tidFilterPairs is not null)
        {
            foreach (MapCommon.TidFilterPair tidFilterPair in tidFilterPairs)
            {
                // Only the pair whose TID equals the ID of the fc passed in opens a dialog; rows
                // stored under another class, such as an executedFC from the before event, do not
                // open a form here.
                if (tidFilterPair.TID == fcId)
                {
                    Dialog dialog = Document.Dialogs.Item(fc);
                    dialog.Show(tidFilterPair.filter);
                    // The dialog moves to the last record of the filtered set; with
                    // OpenMaskInEditModus on it is switched to AddNew, and a ghost new record is
                    // started first when its controls are obligate.
                    dialog.Record.MoveLast();
                    if (docMapSettings is not null && docMapSettings.OpenMaskInEditModus)
                    {
                        if (dialog.Controls.IsObligate)
                        {
                            dialog.Record.ActivateGhostAddNew();
                        }

                        dialog.Mode = DialogMode.AddNew;
                    }
                }
            }
        }
    }

    private void ReverseLineString(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // Support for UnhighlightFeatures is read once, before the interaction starts, and decides
        // below whether the user is prompted again after an empty pick.
        bool unhighlightSupported = Document.Map.IsValid(MapLogic.Members.UnhighlightFeatures);

        Application.Interaction(
            (_, __) =>
            {
                if (!Document.Map.IsConnected(true))
                {
                    return;
                }

                // The class comes from the tree selection when the interaction runs;
                // RuntimeReversibleVerification then decides whether its features may be reversed,
                // and a false result ends the action.
                FeatureClass fc = Document.SelectedTreeItem as FeatureClass;

                if (fc is null)
                {
                    return;
                }

                if (!MapCommon.RuntimeReversibleVerification(fc, Application))
                {
                    return;
                }

                List<Feature> features = null;
                FeatureList selection = null;

                do
                {
                    Document.Map.WriteMessage(string.Format(Resources.msgSelectGeomFeature, fc.Caption));
                    // A null selection ends the interaction; otherwise only picked features whose
                    // FeatureClass equals fc are kept and any others are dropped.
                    selection = Document.Map.GetFeatures();
                    if (selection is null)
                    {
                        return;
                    }

                    features = new List<Feature>();

                    foreach (Feature feat in selection)
                    {
                        if (feat.FeatureClass.Equals(fc))
                        {
                            features.Add(feat);
                        }
                    }

                    // When unhighlighting is supported, an empty match clears the highlight, tells
                    // the user no feature of fc was picked and asks again; without that support,
                    // one empty pick ends the loop.
                    if (unhighlightSupported && features.Count == 0)
                    {
                        Document.Map.UnhighlightFeatures();
                        Application.MessageBox(string.Format(Properties.Resources.msgSelectionNoFeaturesFromFC, fc.Caption), ProductInfo.CurrentProductName);
                    }
                } while (unhighlightSupported && features.Count == 0);

                // This return is reached when unhighlighting is unsupported and the single pick
                // matched nothing; with support the loop only exits once at least one feature
                // matched.
                if (features.Count == 0)
                {
                    return;
                }

                // All matching features are passed to MapCommon.ReverseFeatures together in one
                // call.
                MapCommon.ReverseFeatures(Application, Document.Map, features);
            });
    }

    private void MiDeleteFeature_Click(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // After the admin preview check, the menu entry takes the same path as the toolbar button:
        // Delete, then DeleteFeatureCommand, then an interaction.
        Delete(sender, e);
    }

    private void MiCreateLabelFeature_Click(object sender, MenuItemClickEventArgs e)
    {
        if (Document.IsAdminPreview)
        {
            Application.MessageBox(Resources.NoRealFunctionAvailabeInAdminPrevew);
            return;
        }

        // After the admin preview check, the menu entry reuses the toolbar path, so the label
        // prompts and the message come from CreateLabel_Interaction.
        CreateLabel(sender, e);
    }
}
