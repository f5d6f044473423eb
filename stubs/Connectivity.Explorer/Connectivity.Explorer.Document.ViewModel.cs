// Stands in for the document-server explorer host's shortcut control model (namespace
// Connectivity.Explorer.Document.ViewModel), which add-ins derive from (149's
// ShortcutControlModel): the model keeps the shortcuts the control shows as the host's shortcut
// manager reports them, and adds file and folder shortcuts to that manager. FileWatchProxy keeps
// whether the shortcut file's watcher reports changes; no file is watched here.
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Connectivity.ClientShared.Doc.Presentation.WPF.ViewModel;
using Connectivity.Explorer.Framework;
using CSD = Connectivity.ClientShared.Doc.Currency;
using VDF = Autodesk.DataManagement.Client.Framework.Vault;

namespace Connectivity.Explorer.Document.ViewModel
{
    /// <summary>Watches the shortcut file of a model's folder.</summary>
    public class FileWatchProxy
    {
        public FileWatchProxy(ShortcutControlModel model, string path)
        {
            Model = model;
            Path = path;
            RaisingEvents = true;
        }

        public ShortcutControlModel Model { get; private set; }
        public string Path { get; private set; }
        public bool RaisingEvents { get; private set; }

        public void EnableRaisingEvents(bool enable)
        {
            RaisingEvents = enable;
        }
    }

    /// <summary>The shortcut control's model; Init runs when it is made.</summary>
    public abstract class ShortcutControlModel
    {
        /// <summary>The navigation context of folders and files.</summary>
        public const string DocumentContext = "Document";

        readonly List<ShortcutMgr.Shortcut> m_shortcuts = new List<ShortcutMgr.Shortcut>();

        protected ShortcutControlModel(ShortcutControlViewModel shortcutCtrlViewModel)
        {
            ViewModel = shortcutCtrlViewModel;
            Init();
        }

        public ShortcutControlViewModel ViewModel { get; private set; }

        /// <summary>The shortcuts the control shows.</summary>
        public IList<ShortcutMgr.Shortcut> Shortcuts
        {
            get { return m_shortcuts.AsReadOnly(); }
        }

        /// <summary>The entity selected in the host when a shortcut is asked for.</summary>
        public VDF.Currency.Entities.IEntity SelectedShortcutEnity { get; set; }

        protected FileWatchProxy FileWatcherProxy { get; set; }

        protected abstract void Init();

        protected abstract VDF.Currency.Entities.IEntity ConvertToVdf(IExplorerObject obj);

        protected abstract List<Type> GetObjectTypes();

        protected abstract void OnCreateShortcut(MenuItem item, MenuItem.MenuItemState state, bool isDistributed);

        protected abstract int GetNumberSelectedItems(IEnumerable<VDF.Currency.Entities.IEntity> selectedEntities);

        protected void AddShortcut(CSD.FileVersion file, bool isDistributed)
        {
            if (file != null)
                ExplorerApp.ShortcutMgr.AddShortcutNode(new ShortcutMgr.Shortcut(DocumentContext, new FileExplorerObject(new CSD.File(file))) { IsDistributed = isDistributed });
        }

        /// <summary>Adds a folder shortcut; file is the file to select in it, which needs the host's view.</summary>
        protected void AddShortcut(CSD.Folder folder, bool isDistributed, FileExplorerObject file)
        {
            if (folder != null)
                ExplorerApp.ShortcutMgr.AddShortcutNode(new ShortcutMgr.Shortcut(DocumentContext, new DocFolder(folder)) { IsDistributed = isDistributed });
        }

        protected virtual void OnAddShortcutNode(ShortcutMgr.Shortcut shortcut)
        {
            m_shortcuts.Add(shortcut);
        }

        protected virtual void OnRemoveShortcutNode(ShortcutMgr.Shortcut shortcut)
        {
            m_shortcuts.Remove(shortcut);
        }

        protected virtual void OnUpdateShortcutNode(ShortcutMgr.Shortcut shortcut)
        {
        }

        protected virtual void OnStartFlush(object sender, EventArgs e)
        {
        }

        protected virtual void OnEndFlush(object sender, EventArgs e)
        {
        }
    }
}
