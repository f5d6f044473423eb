// Stands in for the host's saved selection set (LcOpSelectionSet) behind part 166's SelectionSet.
// What the API does to a set's items is kept for real: each set keeps its explicit items in a
// selection of the selection store, copies them from another set, and gives them as its selection
// in any state. A set made from a search needs the host's model to find its items: no set here
// holds a search, so none is implicit.
using System;

internal sealed unsafe class SelectionSetRecord
{
    internal IntPtr Explicit = (IntPtr)NativeMethods.SelectionNew();
}

public static unsafe partial class NativeMethods
{
    private static SelectionSetRecord SelectionSetOf(LcOpSelectionSet* set) { return NativeRecordStore<SelectionSetRecord>.Of(set); }

    /// <summary>A new selection set with no items; the host makes these in its selection-sets element.</summary>
    public static LcOpSelectionSet* SelectionSetNew() { return (LcOpSelectionSet*)NativeRecordStore<SelectionSetRecord>.New(new SelectionSetRecord()); }
    public static LcOpSelection* SelectionSetGetExplicit(LcOpSelectionSet* set) { return (LcOpSelection*)SelectionSetOf(set).Explicit; }
    public static LcOpSelection* SelectionSetEditExplicit(LcOpSelectionSet* set) { return (LcOpSelection*)SelectionSetOf(set).Explicit; }
    public static LcOpSelection* SelectionSetGetSelection(LcOpSelectionSet* set, LcOpState* state) { return (LcOpSelection*)SelectionSetOf(set).Explicit; }
    public static LcOpFindSpec* SelectionSetGetFindSpec(LcOpSelectionSet* set) { return null; }
}

public static unsafe partial class NativeFunctions
{
    /// <summary>Copies another set's items into this one.</summary>
    public static void qaf(LcOpSelectionSet* to, LcOpSelectionSet* from) { SelectionStore.Copy(NativeMethods.SelectionSetEditExplicit(to), NativeMethods.SelectionSetGetExplicit(from)); }

    /// <summary>Whether the set is made from a search: never here.</summary>
    public static bool pzz(LcOpSelectionSet* set) { return NativeMethods.SelectionSetGetFindSpec(set) != null; }
}

public static unsafe partial class Module1
{
    public static void ukl(LcOpSelectionSet* set, LcOpState* state) { NativeFunctions.ukl(set, state); }
}
