using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of Search that no file holds: a new empty search, its wrapper factory, and the
    /// reads and writes of its native find specification (LcOpFindSpec): the selection it searches,
    /// its conditions, where below the selection it looks, and whether it prunes below a match.
    /// </summary>
    public partial class Search
    {
        /// <summary>
        /// An empty search that owns its native specification.
        /// </summary>
        public unsafe Search() : this(NewSpec())
        {
        }

        private Search(NativeHandleInit init) : this(ref init)
        {
        }

        private static unsafe NativeHandleInit NewSpec()
        {
            NativeHandleInit init;
            init.NativePtr = NativeMethods.FindSpecNew();
            init.Ownership = NativeHandleOwnership.eWRAPPER;
            init.Source = null;
            return init;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Search InternalFactory(ref NativeHandleInit reserved)
        {
            var search = new Search(ref reserved);
            NativeHandleImpl.GetOwnership(search);
            return search;
        }

        private unsafe Selection SwigGetSelection()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var selection = NativeMethods.FindSpecGetSelection(GetNativePtr());
            GC.KeepAlive(this);
            // The selection of a search that may be edited may be edited too; it lives as long as the search.
            return Selection.InternalCreator((IntPtr)selection, IsReadOnly ? NativeHandleOwnership.eEXTERNAL : NativeHandleOwnership.eMANAGED, this);
        }

        internal unsafe SearchConditionCollection GetConditions()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var conditions = NativeMethods.FindSpecGetConditions(GetNativePtr());
            GC.KeepAlive(this);
            return SearchConditionCollection.InternalCreator((IntPtr)conditions, NativeHandleOwnership.eEXTERNAL, this);
        }

        internal unsafe void AddCondition(SearchCondition condition)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.FindSpecAddCondition(GetNativePtr(), condition.GetNativePtr());
            GC.KeepAlive(condition); GC.KeepAlive(this);
        }

        private unsafe bool IsResultDisjoint()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool disjoint = NativeMethods.FindSpecIsResultDisjoint(GetNativePtr());
            GC.KeepAlive(this);
            return disjoint;
        }

        private unsafe void SetResultDisjoint(bool value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.FindSpecSetResultDisjoint(GetNativePtr(), value);
            GC.KeepAlive(this);
        }

        private unsafe SearchLocations GetSearchMode()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var mode = (SearchLocations)NativeMethods.FindSpecGetSearchMode(GetNativePtr());
            GC.KeepAlive(this);
            return mode;
        }

        private unsafe void SetSearchMode(SearchLocations value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.FindSpecSetSearchMode(GetNativePtr(), (int)value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The members of Selection that no file holds: its wrapper factory, its explicit items, to read
    /// and to edit, and the sources that define it.
    /// </summary>
    public partial class Selection
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Selection InternalFactory(ref NativeHandleInit reserved)
        {
            var selection = new Selection(ref reserved);
            NativeHandleImpl.GetOwnership(selection);
            return selection;
        }

        private unsafe LcOpFindSelection* NativeSelection()
        {
            var handle = (LcOpFindSelection*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return handle;
        }

        private unsafe ModelItemCollection GetExplicitSelection()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var items = NativeMethods.FindSelectionGetExplicit(NativeSelection());
            GC.KeepAlive(this);
            return ModelItemCollection.InternalCreator((IntPtr)items, NativeHandleOwnership.eEXTERNAL, this);
        }

        internal unsafe ModelItemCollection EditExplicitSelection()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            var items = NativeMethods.FindSelectionEditExplicit(NativeSelection());
            GC.KeepAlive(this);
            // Writable, and owned by the selection it belongs to.
            return ModelItemCollection.InternalCreator((IntPtr)items, NativeHandleOwnership.eMANAGED, this);
        }

        private unsafe bool IsImplicit()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool isImplicit = NativeMethods.FindSelectionIsImplicit(NativeSelection());
            GC.KeepAlive(this);
            return isImplicit;
        }

        private unsafe SelectionSourceCollection GetLocator()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var locator = NativeMethods.FindSelectionGetLocator(NativeSelection());
            GC.KeepAlive(this);
            return SelectionSourceCollection.InternalCreator((IntPtr)locator, NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
