/*
 * Adds form-manager and document-settings commands to a document's admin context menu and runs the
 * matching tool when one is clicked. The constructor subscribes to the base class's InitMenus and
 * MetatableCleanUp events and creates the menu items. All but the parent submenu are created
 * through properties, most of whose setters move the Click handler from the old item to the new
 * one. On InitMenus, admins get a form-manager submenu; its commands and the document-settings and
 * Oracle dump entries are added only outside the Configurator product. Most handlers build a
 * helper for the current Document and call one method on it.
 */
using Autodesk.Map.IM;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Manager
{
  public partial class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
  {
    /// <summary>
    /// Parent submenu only; as a plain field it gets no Click handler, and its child items carry
    /// the commands.
    /// </summary>
    public MenuItem mnuDialogManager;
    /// <summary>
    /// Backing fields; assign through the matching property so that the Click handler follows the
    /// item.
    /// </summary>
    private MenuItem _mnuDialogExport;
    private MenuItem _mnuDialogImport;
    private MenuItem _mnuDialogCheck;
    private MenuItem _mnuDialogAnalyse;
    private MenuItem _mnuDialogUnloadAll;
    private MenuItem _mnuDocumentSettingsExport;
    private MenuItem _mnuDocumentSettingsImport;
    private MenuItem _mnuExportDump;
    private MenuItem _mnuDataModel;

    public DocumentPlugIn()
      : base()
    {
      base.InitMenus += DocumentPlugIn_InitMenus;
      base.MetatableCleanUp += DocumentPlugIn_MetatableCleanUp;

      this.mnuDialogManager = new MenuItem();
      // From here each assignment goes through a property setter, so each item gets its Click
      // handler as soon as it is created.
      this.mnuDialogExport = new MenuItem();
      this.mnuDialogImport = new MenuItem();
      this.mnuDialogCheck = new MenuItem();
      this.mnuDialogAnalyse = new MenuItem();
      this.mnuDialogUnloadAll = new MenuItem();
      this.mnuDocumentSettingsExport = new MenuItem();
      this.mnuDocumentSettingsImport = new MenuItem();
      this.mnuExportDump = new MenuItem();
      this.mnuDataModel = new MenuItem();
    }

    public virtual MenuItem mnuDialogExport
    {
      get { return _mnuDialogExport; }
      // Synchronized locks on the instance, so two setters of this object cannot interleave the
      // detach and attach steps.
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuDialogExport_Click;
        // The handler is detached from the current item before it is replaced, so a swapped-out
        // item no longer triggers the export. Assigning the same item again ends with one
        // subscription, and null leaves no item subscribed.
        if (_mnuDialogExport != null)
        {
          _mnuDialogExport.Click -= vEvHandler;
        }
        _mnuDialogExport = value;
        if (_mnuDialogExport != null)
        {
          _mnuDialogExport.Click += vEvHandler;
        }
      }
    }

    /// <summary>
    /// Same detach-then-attach pattern as mnuDialogExport, bound to mnuDialogImport_Click.
    /// </summary>
    public virtual MenuItem mnuDialogImport
    {
      get { return _mnuDialogImport; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuDialogImport_Click;
        if (_mnuDialogImport != null)
        {
          _mnuDialogImport.Click -= vEvHandler;
        }
        _mnuDialogImport = value;
        if (_mnuDialogImport != null)
        {
          _mnuDialogImport.Click += vEvHandler;
        }
      }
    }

    public virtual MenuItem mnuDialogCheck
    {
      get { return _mnuDialogCheck; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuDialogCheck_Click;
        if (_mnuDialogCheck != null)
        {
          _mnuDialogCheck.Click -= vEvHandler;
        }
        _mnuDialogCheck = value;
        if (_mnuDialogCheck != null)
        {
          _mnuDialogCheck.Click += vEvHandler;
        }
      }
    }

    public virtual MenuItem mnuDialogAnalyse
    {
      get { return _mnuDialogAnalyse; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuDialogAnalyse_Click;
        if (_mnuDialogAnalyse != null)
        {
          _mnuDialogAnalyse.Click -= vEvHandler;
        }
        _mnuDialogAnalyse = value;
        if (_mnuDialogAnalyse != null)
        {
          _mnuDialogAnalyse.Click += vEvHandler;
        }
      }
    }

    /// <summary>
    /// Same pattern; the item is built in the constructor, but InitMenus adds it to no menu.
    /// </summary>
    public virtual MenuItem mnuDialogUnloadAll
    {
      get { return _mnuDialogUnloadAll; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler vEvHandler = mnuDialogUnloadAll_Click;
        if (_mnuDialogUnloadAll != null)
        {
          _mnuDialogUnloadAll.Click -= vEvHandler;
        }
        _mnuDialogUnloadAll = value;
        if (_mnuDialogUnloadAll != null)
        {
          _mnuDialogUnloadAll.Click += vEvHandler;
        }
      }
    }

    public virtual MenuItem mnuDocumentSettingsExport
    {
      get { return _mnuDocumentSettingsExport; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuDocumentSettingsExport_Click;
        if (_mnuDocumentSettingsExport != null)
        {
          _mnuDocumentSettingsExport.Click -= vEvHandler;
        }
        _mnuDocumentSettingsExport = value;
        if (_mnuDocumentSettingsExport != null)
        {
          _mnuDocumentSettingsExport.Click += vEvHandler;
        }
      }
    }

    public virtual MenuItem mnuDocumentSettingsImport
    {
      get { return _mnuDocumentSettingsImport; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuDocumentSettingsImport_Click;
        if (_mnuDocumentSettingsImport != null)
        {
          _mnuDocumentSettingsImport.Click -= vEvHandler;
        }
        _mnuDocumentSettingsImport = value;
        if (_mnuDocumentSettingsImport != null)
        {
          _mnuDocumentSettingsImport.Click += vEvHandler;
        }
      }
    }

    public virtual MenuItem mnuExportDump
    {
      get { return _mnuExportDump; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        MenuItemClickEventHandler vEvHandler = mnuExportDump_Click;
        if (_mnuExportDump != null)
        {
          _mnuExportDump.Click -= vEvHandler;
        }
        _mnuExportDump = value;
        if (_mnuExportDump != null)
        {
          _mnuExportDump.Click += vEvHandler;
        }
      }
    }

    /// <summary>
    /// Unlike the other items, this setter attaches no Click handler, so the item runs no command
    /// from this class.
    /// </summary>
    public virtual MenuItem mnuDataModel
    {
      get { return _mnuDataModel; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        _mnuDataModel = value;
      }
    }

    /// <summary>
    /// Runs when the document builds its context menus; non-admin users get none of these items.
    /// </summary>
    private void DocumentPlugIn_InitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e)
    {
      if (Application.User.IsAdmin)
      {
        // Everything goes into the DocumentAdmin context menu or its named Imports and Exports
        // submenus.
        Menu vCtxMenu = e.Menus.Item(Autodesk.Map.IM.Forms.DocumentContextMenuType.DocumentAdmin);
        vCtxMenu.MenuItems.Add(mnuDialogManager, My.Resources.Resources.sFormManager);
        // In the Configurator, the form-manager submenu is added but stays empty.
        if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Configurator)
        {
          mnuDialogManager.MenuItems.Add(mnuDialogExport, My.Resources.Resources.sFormExport);
          mnuDialogManager.MenuItems.Add(mnuDialogImport, My.Resources.Resources.sFormImport);
          mnuDialogManager.MenuItems.Add(mnuDialogCheck, My.Resources.Resources.sFormCheck);
          mnuDialogManager.MenuItems.Add(mnuDialogAnalyse, My.Resources.Resources.sFormPerformanceHints);

          // The named Imports and Exports entries are taken straight from the admin menu, so they
          // are expected to exist there already.
          vCtxMenu.MenuItems.Item(NamedMenuItemType.Imports).MenuItems.Add(mnuDocumentSettingsImport,
            My.Resources.Resources.DocumentSettingsMenuItem);
          MenuItem vExportMenu = vCtxMenu.MenuItems.Item(NamedMenuItemType.Exports);
          vExportMenu.MenuItems.Add(mnuDocumentSettingsExport, My.Resources.Resources.DocumentSettingsMenuItem);

          // Dump export is offered only when the document connection's identifier is the Oracle
          // one.
          if (Document.Connection.Identifier is Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)
            vExportMenu.MenuItems.Add(mnuExportDump, My.Resources.Resources.sOracleDump);
        }
      }
    }

    /// <summary>
    /// Each click builds a new DialogManager for the current Document, so no state carries over
    /// between clicks.
    /// </summary>
    private void mnuDialogExport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      DialogManager vDialogManager = new DialogManager(Document);
      vDialogManager.ExportDialog();
    }

    private void mnuDialogImport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      // Admin dialog plug-ins are closed before the import starts; the export handler leaves them
      // open.
      Application.CloseAdminDialogPlugins();

      DialogManager vDialogManager = new DialogManager(Document);
      vDialogManager.ImportDialog();
    }

    private void mnuDialogCheck_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      // Loaded dialogs are unloaded before the check form opens, and ShowDialog blocks until the
      // form closes.
      Document.Dialogs.UnloadAll();

      DialogCheckForm vForm = new DialogCheckForm(Document);
      vForm.ShowDialog();
    }

    private void mnuDialogAnalyse_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      DialogManager vDialogManager = new DialogManager(Document);
      vDialogManager.AnalyseDialog();
    }

    private void mnuDocumentSettingsExport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      // Save writes the current document's settings through a new DocumentSettings object.
      DocumentSettings vSettings = new DocumentSettings(Document);
      vSettings.Save();
    }

    private void mnuDocumentSettingsImport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      // As with the form import, admin dialog plug-ins are closed before settings are loaded.
      Application.CloseAdminDialogPlugins();

      DocumentSettings vSettings = new DocumentSettings(Document);
      vSettings.Load();
    }

    private void mnuExportDump_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      // Create picks the handler from the application's connection, while the export itself is for
      // this Document.
      DbSpecificsImportExportHandler vHandler =
        DbSpecificsImportExportHandler.Create(Application.Connection);
      vHandler.ExportDocument(Document);
    }

    /// <summary>
    /// Shortcut to the document's ConnectionTools.
    /// </summary>
    private Autodesk.Map.IM.Data.Tools.ConnectionTools ConnectionTools()
    {
      return Document.ConnectionTools;
    }

    /// <summary>
    /// Unloads every loaded dialog of the document, the same step the check command takes before
    /// opening its form.
    /// </summary>
    private void mnuDialogUnloadAll_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
    {
      Document.Dialogs.UnloadAll();
    }

  }
}
