// Stands in for the host's native functions behind the managed saved items, groups, comments and
// item paths. The host cannot be had: every function does nothing and returns the default value
// (no name, no parent, not a group, nothing found), but for a clash element's test folder, which
// takes tests, the paths the API makes (their element and path kept), and the element locks the
// API takes (each hands out its lock record).
public static unsafe partial class NativeMethods
{
    public static bool SavedItemIsGroup(LcOpSavedItem* item) { return default; }
    public static LcOpSavedItem* SavedItemCreateCopy(LcOpSavedItem* item) { return default; }
    public static char* SavedItemGetName(LcOpSavedItem* item) { return default; }
    public static void SavedItemSetName(LcOpSavedItem* item, char* name) { }
    public static LcOpCommentList* SavedItemGetComments(LcOpSavedItem* item) { return default; }
    public static LcOpGroupItem* SavedItemGetParent(LcOpSavedItem* item) { return default; }
    public static void SavedItemGetGuid(LcOpSavedItem* item, System.Guid* guid) { *guid = default; }
    public static void SavedItemSetGuid(LcOpSavedItem* item, System.Guid* guid) { }
    public static bool GroupItemCanAddType(LcOpGroupItem* group, int savedItemType) { return null != NativeFunctions.ClashFolderTests(group); }
    public static void GroupItemRemoveAllChildren(LcOpGroupItem* group) { }
    public static int GroupItemFindChildByName(LcOpGroupItem* group, char* name) { return -1; }
    public static int GroupItemFindChildByGuid(LcOpGroupItem* group, System.Guid* guid) { return -1; }
    public static void GroupItemSort(LcOpGroupItem* group, bool recurse) { }
    public static int CommentGetStatus(LcOpComment* comment) { return default; }
    public static char* CommentGetUser(LcOpComment* comment) { return default; }
    public static long CommentGetTime(LcOpComment* comment) { return default; }
    public static long CommentGetId(LcOpComment* comment) { return default; }
    public static bool ElementItemPathIsNull(LcOpElementItemPath* path) { return null == path || !ItemPathRecord.Made.Contains((System.IntPtr)path); }
    public static char* ElementItemPathGetPath(LcOpElementItemPath* path) { return ItemPathRecord.Made.Contains((System.IntPtr)path) ? ClashStore.Chars(NativeRecordStore<ItemPathRecord>.Of(path).Path) : default; }

    /// <summary>
    /// A path made by the API (SavedItemReference): its block starts with the element's name, in
    /// ASCII, as the reference reads it; the path is kept beside it.
    /// </summary>
    public static LcOpElementItemPath* ElementItemPathNew(char* element, char* path)
    {
        void* block = NativeRecordStore<ItemPathRecord>.New(new ItemPathRecord { Path = new string(path) });
        *(System.IntPtr*)block = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(new string(element));
        lock (ItemPathRecord.Made) ItemPathRecord.Made.Add((System.IntPtr)block);
        return (LcOpElementItemPath*)block;
    }

    /// <summary>The path of an item from its element's root: the stand-in's items have no parent, so it is empty.</summary>
    public static char* SavedItemGetPath(LcOpSavedItem* item) { return ClashStore.Chars(string.Empty); }

    /// <summary>The saved-items element of a state by its class name: the stand-in's element classes have no names, so none is found.</summary>
    public static LcOpSavedItemsElement* StateGetSavedItemsElement(LcOpState* state, char* name) { return default; }

    /// <summary>A lock on an element class of a state, held until the wrapper frees it; it hands out its lock record.</summary>
    public static LcOpAutoLock* AutoLockNew(LcOpElementClass* elementClass, LcOpState* state) { return (LcOpAutoLock*)NativeRecordStore<AutoLockRecord>.New(new AutoLockRecord()); }
    public static LcOpLock* AutoLockGetLock(LcOpAutoLock* autoLock) { return (LcOpLock*)NativeRecordStore<AutoLockRecord>.Of(autoLock).Lock; }
}

public static unsafe partial class NativeFunctions
{
    public static LcOpSavedItem.GuiState unv(LcOpSavedItem* item) { return default; }
}

internal sealed class ItemPathRecord
{
    internal static readonly System.Collections.Generic.HashSet<System.IntPtr> Made = new System.Collections.Generic.HashSet<System.IntPtr>();
    internal string Path = string.Empty;
}

internal sealed unsafe class AutoLockRecord
{
    internal System.IntPtr Lock = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.IntPtr.Size);
}

