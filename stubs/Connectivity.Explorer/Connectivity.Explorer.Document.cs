// Stands in for the document-server explorer host's document model (namespace
// Connectivity.Explorer.Document): the explorer objects for folders, files and items, the item
// handler that converts items, and the shortcut manager. The manager keeps the shortcuts in memory
// and tells its listeners of each change; the host's shortcut file is not here, so Load finds none.
using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Explorer.Framework;
using CSD = Connectivity.ClientShared.Doc.Currency;
using VDF = Autodesk.DataManagement.Client.Framework.Vault;
using WS = Autodesk.Connectivity.WebServices;

namespace Connectivity.Explorer.Document
{
    /// <summary>A folder in the explorer's navigation.</summary>
    public class DocFolder : IExplorerObject
    {
        public DocFolder(CSD.Folder folder)
        {
            Folder = folder;
        }

        public CSD.Folder Folder { get; private set; }
    }

    /// <summary>A file in the explorer's navigation.</summary>
    public class FileExplorerObject : IExplorerObject
    {
        public FileExplorerObject(CSD.File file)
        {
            File = file;
        }

        public CSD.File File { get; private set; }
    }

    /// <summary>An item in the explorer's navigation.</summary>
    public class ItemExplorerObject : IExplorerObject
    {
        public ItemExplorerObject(Connectivity.Services.Item.ItemRevision item)
        {
            Item = item;
        }

        public Connectivity.Services.Item.ItemRevision Item { get; private set; }
    }

    /// <summary>Which shortcuts: the user's own, or those shared through the server.</summary>
    public enum SaveType
    {
        Local,
        Distributed
    }

    /// <summary>The explorer's handling of items: their class and their conversions.</summary>
    public static class ItemHandler
    {
        const string ItemEntityClassId = "ITEM";

        /// <summary>The navigation context items are shown in.</summary>
        public const string NavigationContext = "Item";

        /// <summary>The type of the explorer objects that stand for items.</summary>
        public static Type NavigationType
        {
            get { return typeof(ItemExplorerObject); }
        }

        public static bool IsItemEntityClass(string entityClassId)
        {
            return entityClassId == ItemEntityClassId;
        }

        public static bool IsItemEntity(VDF.Currency.Entities.IEntity entity)
        {
            return entity is VDF.Currency.Entities.ItemRevision;
        }

        public static Connectivity.Services.Item.ItemRevision ToCsiItem(VDF.Currency.Entities.ItemRevision item)
        {
            return item == null ? null : new Connectivity.Services.Item.ItemRevision((WS.Item)item);
        }

        public static IExplorerObject ToExplorerItem(Connectivity.Services.Item.ItemRevision item)
        {
            return item == null ? null : new ItemExplorerObject(item);
        }
    }

    public delegate void ShortcutNodeEventHandler(ShortcutMgr.Shortcut shortcut);

    /// <summary>The explorer's shortcuts.</summary>
    public class ShortcutMgr
    {
        /// <summary>A shortcut to an explorer object in a navigation context.</summary>
        public class Shortcut
        {
            public Shortcut(string navigationContext, IExplorerObject target)
            {
                NavigationContext = navigationContext;
                Target = target;
            }

            public string NavigationContext { get; private set; }
            public IExplorerObject Target { get; private set; }
            public bool IsDistributed { get; set; }
        }

        readonly List<Shortcut> m_shortcuts = new List<Shortcut>();

        public ShortcutMgr()
        {
            RaiseFileWatcherEvent = true;
        }

        public event ShortcutNodeEventHandler OnAddShortcutNode;
        public event ShortcutNodeEventHandler OnRemoveShortcutNode;
        public event ShortcutNodeEventHandler OnUpdateShortcutNode;
        public event EventHandler OnStartFlush;
        public event EventHandler OnEndFlush;

        /// <summary>Whether a change of the shortcut file outside the explorer is reported.</summary>
        public bool RaiseFileWatcherEvent { get; set; }

        /// <summary>The folder of the host's shortcut file: none here.</summary>
        public string SavePath
        {
            get { return null; }
        }

        public IList<Shortcut> Shortcuts
        {
            get { return m_shortcuts.AsReadOnly(); }
        }

        /// <summary>Drops the shortcuts of one kind, telling the listeners of each.</summary>
        public void Reset(SaveType type)
        {
            foreach (Shortcut shortcut in m_shortcuts.Where(s => s.IsDistributed == (type == SaveType.Distributed)).ToList())
            {
                m_shortcuts.Remove(shortcut);
                OnRemoveShortcutNode?.Invoke(shortcut);
            }
        }

        /// <summary>Reads the host's shortcut file; there is none here, so nothing is added.</summary>
        public void Load()
        {
        }

        /// <summary>Adds a shortcut and writes the list (a flush), telling the listeners.</summary>
        public void AddShortcutNode(Shortcut shortcut)
        {
            OnStartFlush?.Invoke(this, EventArgs.Empty);
            m_shortcuts.Add(shortcut);
            OnAddShortcutNode?.Invoke(shortcut);
            OnEndFlush?.Invoke(this, EventArgs.Empty);
        }
    }
}
