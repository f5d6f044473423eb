/*
 * Tests the add-in pieces that the explorer host calls: the shortcut control model, file numbering
 * and application preferences. The constructor starts the add-in root and Dispose shuts it down.
 * Because xUnit builds a new instance for each test, every test gets its own start and stop.
 * HostShortcutModel makes the model's protected overrides callable, the way the host calls them.
 * LinkedEntity is an entity that is also its own link, so link counting can be checked by target
 * class. The shortcut test reads, and through a new model resets, the host's global shortcut
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Vault.Wrapper;
using Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation;
using Connectivity.ClientShared.Doc.Presentation.WPF.ViewModel;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Xunit;
using VDF = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using WS = Autodesk.Connectivity.WebServices;

/// <summary>The add-in's parts that the explorer host drives: shortcuts, numbering, preferences.</summary>
[Collection("Addin root")]
public class ExplorerTests : IDisposable
{
    /// <summary>
    /// xUnit constructs the class anew for each test and calls Dispose afterwards, so Startup and
    /// Shutdown bracket every test.
    /// </summary>
    public ExplorerTests()
    {
        Entry.Init("Vault", "Autodesk Vault");
        // The Startup result is not checked here; the tests rely on Entry.ActiveConnection and
        // Entry.SystemOptions existing afterwards.
        Entry.Startup();
    }

    public void Dispose()
    {
        Entry.Shutdown();
    }

    /// <summary>The host's side of the shortcut control: it calls the model's overrides.</summary>
    private sealed class HostShortcutModel : Autodesk.DataManagement.Addin.Vault.Model.ShortcutControlModel
    {
        /// <summary>
        /// Each model gets its own new view model; constructing one also reloads the shared
        /// shortcut list, as the end of the first test shows.
        /// </summary>
        public HostShortcutModel() : base(new ShortcutControlViewModel()) { }
        public int Count(IEnumerable<VDF.IEntity> selection) { return GetNumberSelectedItems(selection); }
        public VDF.IEntity ToVdf(IExplorerObject obj) { return ConvertToVdf(obj); }
        public List<Type> ObjectTypes() { return GetObjectTypes(); }
        public void Add(VDF.ItemRevision item) { AddShortcut(item, false); }
    }

    private sealed class LinkedEntity : VDF.Link, VDF.IEntity
    {
        /// <summary>
        /// Setting LinkInfo to itself makes the entity report itself as its own link. Its target
        /// class, "ITEM" or "FLDR", decides whether it counts.
        /// </summary>
        public LinkedEntity(string targetClass) : base(null, 1, "1", 2, targetClass) { LinkInfo = this; }
        public VDF.EntityClass EntityClass { get { return null; } }
        public VDF.Link LinkInfo { get; set; }
        public long EntityIterationId { get { return 0; } }
        public long EntityMasterId { get { return 0; } }
        public string EntityName { get { return null; } }
        public bool IsCloaked { get { return false; } }
    }

    [Fact]
    public void ShortcutModelCountsFilesFoldersAndTheirLinksAndAddsItemShortcuts()
    {
        var model = new HostShortcutModel();
        // Two folders with ids 1 and 2; the second is converted back below.
        var folders = new[] { new VDF.Folder(null, new WS.Folder { Id = 1 }), new VDF.Folder(null, new WS.Folder { Id = 2 }) };

        // items are off: an item link does not count, a folder link does
        Assert.False(Entry.ActiveConnection.IsItemEnabled);
        // With items off, the item link is not counted: two folders plus one ignored link gives 2.
        Assert.Equal(2, model.Count(new VDF.IEntity[] { folders[0], folders[1], new LinkedEntity("ITEM") }));
        // A folder link is counted: two folders plus one link gives 3.
        Assert.Equal(3, model.Count(new VDF.IEntity[] { folders[0], folders[1], new LinkedEntity("FLDR") }));
        // With items off, the model lists only the host's folder type.
        Assert.Equal(new List<Type> { typeof(DocFolder) }, model.ObjectTypes());

        // a host folder converts back to the server's folder; an item object is nothing without items
        var converted = (VDF.Folder)model.ToVdf(new DocFolder(Connectivity.ClientShared.Doc.Request.Util.CSDConverter.ToCSDFolder(folders[1])));
        Assert.Equal(2, converted.Id);
        // Converting an item object gives null while items are disabled.
        Assert.Null(model.ToVdf(ItemHandler.ToExplorerItem(new Connectivity.Services.Item.ItemRevision(new WS.Item()))));

        // The global count is kept so that the single addition below can be measured against it.
        int before = ExplorerApp.ShortcutMgr.Shortcuts.Count;
        // A null item adds nothing; the Single check below proves that only one shortcut was added
        // by the two calls.
        model.Add(null);
        model.Add(new VDF.ItemRevision(null, new WS.Item { Id = 7 }));
        // Assert.Single also returns the only element, so the added shortcut can be inspected.
        var added = Assert.Single(model.Shortcuts);
        Assert.Equal(before + 1, ExplorerApp.ShortcutMgr.Shortcuts.Count);
        Assert.Equal(ItemHandler.NavigationContext, added.NavigationContext);
        Assert.Equal(7, ((ItemExplorerObject)added.Target).Item.Item.Id);
        // A shortcut added this way is not marked as distributed.
        Assert.False(added.IsDistributed);

        // a new model starts from the stored shortcuts: the local ones are dropped
        new HostShortcutModel();
        // Building another model reloads the stored shortcuts, which are empty, so the global list
        // and the earlier model's list are both cleared.
        Assert.Empty(ExplorerApp.ShortcutMgr.Shortcuts);
        Assert.Empty(model.Shortcuts);
    }

    [Fact]
    public void FileNumberingGivesNoNumberWithoutASignedInHost()
    {
        // Without a signed-in host, numbering is reported as unsupported, and both Generate
        // overloads return false with null outputs.
        Assert.False(FileNumbering.IsSupported);
        Assert.False(FileNumbering.Generate(out string name, "Part"));
        Assert.Null(name);
        Assert.False(FileNumbering.Generate(out List<string> names, new[] { "a", "b" }));
        Assert.Null(names);
    }

    [Fact]
    public void PreferencesTakeTheSystemOptionsOnceButFollowTheHostWindow()
    {
        // The same SystemOptions object is changed before and after the preferences are built,
        // which shows which values are copied and which are read live.
        var system = Entry.SystemOptions;
        var store = new ApplicationPreferencesService("prefs.xml");
        var font = new Font(FontFamily.GenericSansSerif, 9f);
        system.DialogTitle = "Vault";
        system.Font = font;
        system.Preferences = store;
        system.MainWindow = new IntPtr(42);
        Entry.Options.HelpFileFullPathName = "help.chm";

        // The preferences are built here, after title, font, store and window 42 are set, and
        // before the title and window change.
        var prefs = new AddinApplicationPrerences(Entry.Options);
        system.DialogTitle = "Other";
        system.MainWindow = new IntPtr(43);

        // The title was taken at construction, so the later change to "Other" does not show.
        Assert.Equal("Vault", prefs.DialogTitle);
        // The help namespace comes from the add-in options' help file path.
        Assert.Equal("help.chm", prefs.HelpNamespace);
        Assert.Same(font, prefs.AppFont);
        // The persistent storage wraps the very store object given in the system options.
        Assert.Same(store, ((AddinPersistentStorage)prefs.PersistentStorage).Preferences);
        // The main window is read live: it follows the later change to 43.
        Assert.Equal(new IntPtr(43), (IntPtr)prefs.MainWindow);
    }
}
