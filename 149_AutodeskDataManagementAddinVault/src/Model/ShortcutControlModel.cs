using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.ClientShared.Doc.Presentation.WPF.ViewModel;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.ViewModel;
using Connectivity.Explorer.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Addin.Vault.Model
{
    /// <summary>
    /// Encapsulates the buiness logic for the shortcuts control
    /// </summary>
    /// <remarks>Clients usually create a class that derives from this base class and then overload the virtual methods to adjust the class to their needs.</remarks>
    public class ShortcutControlModel : global::Connectivity.Explorer.Document.ViewModel.ShortcutControlModel
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ShortcutControlModel(ShortcutControlViewModel shortcutCtrlViewModel) : base(shortcutCtrlViewModel)
        {
        }

        #endregion // Constructor

        #region Init

        protected override void Init()
        {
            // We want to avoid external file notification to trigger
            ExplorerApp.ShortcutMgr.RaiseFileWatcherEvent = false;
            // Clear all old shortcuts
            ExplorerApp.ShortcutMgr.Reset(SaveType.Local);
            // Reset clears the local shortcuts before Load, so the list is rebuilt from storage
            // rather than added to the old one.
            ExplorerApp.ShortcutMgr.Load();

            // handlers for events
            ExplorerApp.ShortcutMgr.OnAddShortcutNode += OnAddShortcutNode;
            ExplorerApp.ShortcutMgr.OnRemoveShortcutNode += OnRemoveShortcutNode;
            ExplorerApp.ShortcutMgr.OnUpdateShortcutNode += OnUpdateShortcutNode;
            ExplorerApp.ShortcutMgr.OnStartFlush += OnStartFlush;
            ExplorerApp.ShortcutMgr.OnEndFlush += OnEndFlush;

            // hook for file watchers
            FileWatcherProxy = new FileWatchProxy(this, ExplorerApp.ShortcutMgr.SavePath);
        }

        protected override IEntity ConvertToVdf(global::Connectivity.Explorer.Framework.IExplorerObject obj)
        {
            //Folders and files are distinct by entity class so we can use a simple logic
            if (obj is DocFolder)
                return global::Connectivity.ClientShared.Doc.Request.Util.VDFConverter.ToVDFFolder((obj as DocFolder).Folder, ExplorerApp.Application.GetVdfConnection());

            // Files are checked after folders; the item branch is only reached for objects that
            // are neither.
            if (obj is FileExplorerObject)
                return global::Connectivity.ClientShared.Doc.Request.Util.VDFConverter.ToVDFFileIteration((obj as FileExplorerObject).File.FileVersion, ExplorerApp.Application.GetVdfConnection());

            if (Entry.ActiveConnection.IsItemEnabled)
                return Entry.ActiveConnection.ItemHandler.ToVdfItem(obj);

            // Null means the object has no stored entity, which is the case for every other object
            // while items are disabled.
            return null;
        }

        #endregion // Init

        #region Public Members

        protected override List<Type> GetObjectTypes()
        {
            // Only DocFolder is listed as a shown type, even though ConvertToVdf also handles
            // FileExplorerObject.
            var retVal = new List<Type>();

            //Folders and files are distinct by entity class so we can use a simple logic
            retVal.Add(typeof(DocFolder));

            if (Entry.ActiveConnection.IsItemEnabled)
                retVal.Add(ItemHandler.NavigationType);

            return retVal;
        }

        /// <summary>
        /// The branch is chosen by entity class id; a selected entity of any other class adds
        /// nothing.
        /// </summary>
        protected override void OnCreateShortcut(MenuItem item, MenuItem.MenuItemState state, bool isDistributed)
        {
            // Folders and files are distinct by entity class so we can use a simple logic
            if (SelectedShortcutEnity.EntityClass.Id == "FILE")
            {
                var file = global::Connectivity.ClientShared.Doc.Request.Util.CSDConverter.ToCSDFileVersion(SelectedShortcutEnity as FileIteration);
                AddShortcut(file, isDistributed);
            }
            else if (SelectedShortcutEnity.EntityClass.Id == "FLDR")
            {
                var folder = global::Connectivity.ClientShared.Doc.Request.Util.CSDConverter.ToCSDFolder(SelectedShortcutEnity as Folder);
                // The explicit null cast picks the folder overload of AddShortcut.
                AddShortcut(folder, isDistributed, (FileExplorerObject)null);
            }
            else if (ItemHandler.IsItemEntityClass(SelectedShortcutEnity.EntityClass.Id))//is an item
            {
                var csdItem = SelectedShortcutEnity as ItemRevision;
                AddShortcut(csdItem, isDistributed);
            }
        }
        #endregion // Public Members

        #region Protected Members

        protected override int GetNumberSelectedItems(IEnumerable<IEntity> selectedEntities)
        {
            return selectedEntities.Count(entity =>
            {
                // An entity counts when it is a file, a folder, an item (only with items enabled)
                // or a link whose target class is FILE, FLDR or, with items enabled, an item
                // class. A link without LinkInfo never counts. For example, with items disabled, a
                // selection of two folders and one item link counts 2.
                if (!(entity is FileIteration) && !(entity is Folder) &&
                    (!Entry.ActiveConnection.IsItemEnabled || !ItemHandler.IsItemEntity(entity)) &&
                    (!(entity is Link) || entity.LinkInfo == null || (entity.LinkInfo.TargetEntityClassId != "FILE" &&
                     entity.LinkInfo.TargetEntityClassId != "FLDR" &&
                     (!Entry.ActiveConnection.IsItemEnabled || !ItemHandler.IsItemEntityClass(entity.LinkInfo.TargetEntityClassId))))) return false;
                return true;
            });
        }

        protected void AddShortcut(ItemRevision item, bool isDistributed)
        {
            // A null item leaves the shortcut list unchanged and the watcher untouched.
            if (item == null)
                return;

            // The item is turned into an explorer object before wrapping so it matches the
            // navigation context used for items.
            var shortcut = new ShortcutMgr.Shortcut(ItemHandler.NavigationContext, ItemHandler.ToExplorerItem(ItemHandler.ToCsiItem(item))) { IsDistributed = isDistributed };

            // Watcher events are switched off around the add so the save of the shortcut file is
            // not picked up as an external change; they are only toggled when a proxy exists,
            // since Init creates it last.
            if (FileWatcherProxy != null)
                FileWatcherProxy.EnableRaisingEvents(false);
            ExplorerApp.ShortcutMgr.AddShortcutNode(shortcut);
            if (FileWatcherProxy != null)
                FileWatcherProxy.EnableRaisingEvents(true);
        }

        #endregion
    }
}
