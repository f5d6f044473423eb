// Stands in for the host's native item selections (LcOpSelection) and the model-item, search and
// document-state functions around them. A selection is a small block of heap memory whose item
// paths this stand-in keeps in a list, by the block's address: items are added, removed, counted,
// read, copied and compared for real, and a search's selection (LcOpFindSelection) keeps its explicit
// items the same way, as a search (LcOpFindSpec) keeps the conditions added to it. The host's model, its searches and its state cannot be had:
// those functions do nothing and return the default value (no parent, no children, no model, no
// state, nothing found, a clear document); a new iterator or search is a fresh block that holds
// nothing.
using System;
using System.Collections.Generic;

internal static unsafe class SelectionStore
{
    /// <summary>
    /// Maps each block's address to its item list. Every call on the same address shares one list,
    /// which exists from the first Paths call until Free.
    /// </summary>
    private static readonly Dictionary<IntPtr, List<IntPtr>> s_paths = new Dictionary<IntPtr, List<IntPtr>>();
    /// <summary>
    /// A token is the 1-based position of an item in this list. Each call appends, so the same item
    /// can get several tokens.
    /// </summary>
    private static readonly List<IntPtr> s_tokens = new List<IntPtr>();

    internal static void* Block()
    {
        // The block has two zeroed 8-byte words. FindSpecGetSelection and FindSpecGetConditions
        // read a zero word as "not yet made" and fill it on first use.
        IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(16);
        *(long*)p = 0;
        ((long*)p)[1] = 0;
        return (void*)p;
    }

    internal static List<IntPtr> Paths(void* selection)
    {
        lock (s_paths)
        {
            List<IntPtr> paths;
            // An address that has no entry yet gets a new empty list, so reading an unknown block
            // gives no items rather than failing.
            if (!s_paths.TryGetValue((IntPtr)selection, out paths))
            {
                paths = new List<IntPtr>();
                s_paths[(IntPtr)selection] = paths;
            }
            return paths;
        }
    }

    internal static void Free(void* selection)
    {
        lock (s_paths)
        {
            s_paths.Remove((IntPtr)selection);
        }
    }

    /// <summary>
    /// This replaces the items of to with those of from, kept in from's order; from itself is left
    /// unchanged.
    /// </summary>
    internal static void Copy(void* to, void* from)
    {
        var paths = Paths(to);
        paths.Clear();
        paths.AddRange(Paths(from));
    }

    /// <summary>
    /// This returns true when every item of other is also in selection, so an empty other always
    /// gives true. Order and extra items in selection do not matter.
    /// </summary>
    internal static bool Contains(void* selection, void* other)
    {
        var paths = Paths(selection);
        foreach (IntPtr item in Paths(other))
        {
            if (!paths.Contains(item)) return false;
        }
        return true;
    }

    internal static int Token(IntPtr item)
    {
        lock (s_tokens)
        {
            s_tokens.Add(item);
            return s_tokens.Count;
        }
    }

    internal static IntPtr FromToken(int token)
    {
        lock (s_tokens)
        {
            // After two Token calls, FromToken(2) gives the second item, while 0, a negative
            // number or 3 gives IntPtr.Zero.
            return token <= 0 || token > s_tokens.Count ? IntPtr.Zero : s_tokens[token - 1];
        }
    }
}

public static unsafe partial class NativeMethods
{
    public static LcOpSelection* SelectionNew() { return (LcOpSelection*)SelectionStore.Block(); }
    public static void SelectionAddPath(LcOpSelection* selection, LcOaModelItem* item)
    {
        var paths = SelectionStore.Paths(selection);
        // An item that is already present is ignored, so each item appears once and one
        // SelectionRemovePath call takes it out.
        if (!paths.Contains((IntPtr)item)) paths.Add((IntPtr)item);
    }
    public static bool SelectionRemovePath(LcOpSelection* selection, LcOaModelItem* item) { return SelectionStore.Paths(selection).Remove((IntPtr)item); }
    /// <summary>
    /// The index goes straight to the List indexer, so an index outside 0..Count-1 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static LcOaModelItem* SelectionGetPath(LcOpSelection* selection, int index) { return (LcOaModelItem*)SelectionStore.Paths(selection)[index]; }
    public static bool SelectionIsPathSelected(LcOpSelection* selection, LcOaModelItem* item) { return SelectionStore.Paths(selection).Contains((IntPtr)item); }
    public static global::LcOpSelectPathIt* SelectionBeginPathContained(LcOpSelection* selection) { return (global::LcOpSelectPathIt*)SelectionStore.Block(); }

    public static global::LcOpSelectPathIt* SelectPathItCopy(global::LcOpSelectPathIt* it) { return (global::LcOpSelectPathIt*)SelectionStore.Block(); }
    public static void SelectPathItNext(global::LcOpSelectPathIt* it) { }
    public static bool SelectPathItIsValid(global::LcOpSelectPathIt* it) { return false; }
    public static LcOaModelItem* SelectPathItCurrent(global::LcOpSelectPathIt* it) { return default; }
    public static LcOaPathLinkGuidIt* PathLinkGuidItCopy(LcOaPathLinkGuidIt* it) { return (LcOaPathLinkGuidIt*)SelectionStore.Block(); }
    public static bool PathLinkGuidItIsValid(LcOaPathLinkGuidIt* it) { return false; }
    public static LcOaModelItem* PathLinkGuidItCurrent(LcOaPathLinkGuidIt* it) { return default; }
    public static LcOaPathLinkIt* PathLinkItCopy(LcOaPathLinkIt* it) { return (LcOaPathLinkIt*)SelectionStore.Block(); }

    public static LcLAffine3f* PartitionGetFileTransform(LcOaPartition* partition, LcOaPartition* relativeTo) { return default; }

    public static LcOaModelItem* ModelItemGetParent(LcOaModelItem* item) { return default; }
    public static LcOaModelItem* ModelItemGetFirstChild(LcOaModelItem* item) { return default; }
    public static LcOaModelItem* ModelItemGetNextSibling(LcOaModelItem* item) { return default; }
    public static LcOaModelItem* ModelItemGetNextInstance(LcOaModelItem* item) { return default; }
    /// <summary>
    /// The code is the hash of the pointer value, so the same item pointer always gives the same
    /// code.
    /// </summary>
    public static int ModelItemGetInstanceHashCode(LcOaModelItem* item) { return ((IntPtr)item).GetHashCode(); }
    public static void ModelItemGetInstanceGuid(LcOaModelItem* item, Guid* guid) { *guid = default; }
    public static LcLAffine3f* ModelItemGetTransform(LcOaModelItem* item) { return default; }
    public static char* ModelItemGetUserName(LcOaModelItem* item) { return default; }
    public static LcOaPathLinkIt* ModelItemPathLinkBegin(LcOaModelItem* item) { return (LcOaPathLinkIt*)SelectionStore.Block(); }
    public static LcOaPathLinkGuidIt* ModelItemPathLinkGuidBegin(LcOaModelItem* item, Guid* guid) { return (LcOaPathLinkGuidIt*)SelectionStore.Block(); }

    public static LcOpFind* FindNew(LcOpState* state, LcOpFindSpec* search) { return (LcOpFind*)SelectionStore.Block(); }
    public static bool FindIsDisplayProgress(LcOpFind* find) { return default; }
    public static void FindSetDisplayProgress(LcOpFind* find, bool value) { }
    public static char* FindSelectionPathToString(LcOpFindSelectionPath* path) { return default; }

    public static LcOpFindSpec* FindSpecNew() { return (LcOpFindSpec*)SelectionStore.Block(); }
    public static LcOpFindSelection* FindSpecGetSelection(LcOpFindSpec* spec)
    {
        // A search holds one selection, made on first use and kept in the search's first word.
        if (0 == *(long*)spec) *(long*)spec = (long)SelectionStore.Block();
        return (LcOpFindSelection*)*(long*)spec;
    }
    public static void* FindSpecGetConditions(LcOpFindSpec* spec)
    {
        // The conditions are a list kept in the search's second word, made on first use.
        if (0 == ((long*)spec)[1]) ((long*)spec)[1] = (long)SelectionStore.Block();
        return (void*)((long*)spec)[1];
    }
    public static void FindSpecAddCondition(LcOpFindSpec* spec, LcOpFindCondition* condition) { SelectionStore.Paths(FindSpecGetConditions(spec)).Add((IntPtr)condition); }
    /// <summary>
    /// This counts the entries that FindSpecAddCondition appended to the spec's conditions list.
    /// </summary>
    public static int ConditionVectorSize(void* conditions) { return SelectionStore.Paths(conditions).Count; }
    /// <summary>A new search with the same conditions and selection as the given one.</summary>
    public static LcOpFindSpec* FindSpecCopy(LcOpFindSpec* spec)
    {
        var copy = FindSpecNew();
        // The copy gets its own lists with the same entries, so conditions or items added later to
        // either spec do not appear in the other.
        SelectionStore.Copy(FindSpecGetConditions(copy), FindSpecGetConditions(spec));
        SelectionStore.Copy(FindSpecGetSelection(copy), FindSpecGetSelection(spec));
        return copy;
    }
    public static bool FindSpecIsResultDisjoint(LcOpFindSpec* spec) { return default; }
    public static void FindSpecSetResultDisjoint(LcOpFindSpec* spec, bool value) { }
    public static int FindSpecGetSearchMode(LcOpFindSpec* spec) { return default; }
    public static void FindSpecSetSearchMode(LcOpFindSpec* spec, int mode) { }
    /// <summary>
    /// The explicit selection is the find selection's own block, so items added through
    /// FindSelectionEditExplicit are the ones that FindSpecCopy copies.
    /// </summary>
    public static LcOpSelection* FindSelectionGetExplicit(LcOpFindSelection* selection) { return (LcOpSelection*)selection; }
    public static LcOpSelection* FindSelectionEditExplicit(LcOpFindSelection* selection) { return (LcOpSelection*)selection; }
    public static bool FindSelectionIsImplicit(LcOpFindSelection* selection) { return default; }
    public static void* FindSelectionGetLocator(LcOpFindSelection* selection) { return default; }

    public static bool StateIsClear(LcOpState* state) { return true; }
    public static LcOpSelection* StateGetCurrentSelection(LcOpState* state) { return default; }
}

public static unsafe partial class NativeFunctions
{
    /// <summary>
    /// The position is used as the item's address, which is the same address that selections store
    /// their items by.
    /// </summary>
    public static LcOaModelItem* tdj(long position) { return (LcOaModelItem*)position; }
    /// <summary>
    /// Only the first word of the iterator block is set to zero.
    /// </summary>
    public static void tcy(LcOaPathLinkIt* it) { *(long*)it = 0; }
    public static void tcx(LcOaPathLinkIt* it) { *(long*)it = 0; }
    public static void tdc(LcOaPathLinkIt* it) { }
    public static void tdb(LcOaPathLinkIt* it, uint flags) { }
}

// The host's model geometry, document-state overrides, property nodes and model orientation: the
// host cannot be had, so these return the default value (no primitives, no colour, no override, no
// categories, no direction); a new transform or property node is a fresh block.
public static unsafe partial class NativeMethods
{
    public enum ItemOverride { HideRender, ForceRender, IgnorePick }
    public enum ModelDirection { Up, North, Front, Right }

    public static int GeometryGetNumPrimitives(LcOaModelGeometry* geometry) { return default; }
    public static int GeometryGetPrimitiveTypes(LcOaModelGeometry* geometry) { return default; }
    public static bool GeometryIsSolid(LcOaModelGeometry* geometry) { return default; }
    public static LcLColor3f* GeometryGetActiveColor(LcOaModelGeometry* geometry) { return default; }
    public static LcLColor3f* GeometryGetOriginalColor(LcOaModelGeometry* geometry) { return default; }
    public static LcLBox3f* GeometryGetBoundingBox(LcOaModelGeometry* geometry) { return default; }
    public static LcLAffine3f* GeometryGetOriginalTransform(LcOaModelGeometry* geometry) { return default; }
    public static LcLAffine3f* GeometryGetActiveTransform(LcOaModelGeometry* geometry) { return default; }
    public static LcLTransform3f* Transform3fNewIdentity() { return (LcLTransform3f*)SelectionStore.Block(); }
    public static LcLTransform3f* Transform3fMultiply(LcLTransform3f* first, LcLTransform3f* second) { return (LcLTransform3f*)SelectionStore.Block(); }

    public static LcLColor3f* StateGetPermanentColor(LcOpState* state, LcOaModelGeometry* geometry) { return default; }
    public static double StateGetPermanentTransparency(LcOpState* state, LcOaModelGeometry* geometry) { return default; }
    public static void StateGetTransformOverride(LcOpState* state, LcOaModelGeometry* geometry, LcLTransform3f* result) { }
    public static LcOaPartition* StateGetPartition(LcOpState* state) { return default; }
    public static bool StateIsInternalItem(LcOpState* state, LcOaModelItem* item) { return default; }
    public static bool StateIsItemOverride(LcOpState* state, LcOaModelItem* item, ItemOverride kind) { return default; }
    public static void StateInvertSelection(LcOpState* state, LcOpSelection* selection) { }

    public static LcOpPropertyNode* PropertyNodeNew(LcOpState* state, LcOaModelItem* item, bool userFiltered) { return (LcOpPropertyNode*)SelectionStore.Block(); }
    public static int PropertyNodeGetNumAttribs(LcOpPropertyNode* node) { return default; }
    public static bool PropertyNodeIsAttribHidden(LcOpPropertyNode* node, int index) { return default; }
    public static int PropertyNodeFindByInternalName(LcOpPropertyNode* node, string name, bool skipHidden) { return -1; }
    public static int PropertyNodeFindByUserName(LcOpPropertyNode* node, string name, bool skipHidden) { return -1; }
    public static int PropertyNodeFindByName(LcOpPropertyNode* node, LcUName* name, bool skipHidden) { return -1; }
    public static int PropertyNodeFindWithStableId(LcOpPropertyNode* node) { return -1; }
    public static char* PropertyNodeToJson(LcOpPropertyNode* node) { return default; }

    public static LcLUnitVec3f* ModelGetDirection(LcOaModel* model, ModelDirection direction) { return default; }
    public static bool ModelHasDirection(LcOaModel* model, ModelDirection direction) { return default; }
}
