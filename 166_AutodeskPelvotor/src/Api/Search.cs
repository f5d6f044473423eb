#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A search or query object used to locate sets of model items; results are expressed as a collection of <see cref="ModelItem"/>s.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Add arbitrary search conditions to the search <see cref="SearchConditions"/> or set option controls such as
    /// <see cref="Locations"/> or <see cref="PruneBelowMatch"/>.
    /// Execute the search with <see cref="FindAll(bool)"/>. Alternatively, you can process
    /// results as soon as they are returned from searches involving large or complex models using
    /// <see cref="FindIncremental(bool)"/>, which will avoid the need to create potentially expensive
    /// temporary collections.
    /// </para><para>
    /// Start a new search by using <see cref="Clear"/>.
    /// </para>
    /// </remarks>
    public partial class Search : NativeHandle
    {
        /// <overloads>
        /// Execute a search and return the results.
        /// </overloads>
        /// ### -----------------------------------------------------------------
        /// <summary>
        /// Performs this search for the active document and returns the results.
        /// </summary>
        /// <param name="reportProgress">Whether to report progress or not. If set to true on console applications, this call will
        /// generate progress messages (percentage finished) that will be displayed on the console.</param>
        /// <returns>
        /// All of the <see cref="ModelItem"/>s that were found.
        /// </returns>
        /// ### -----------------------------------------------------------------
        public ModelItemCollection FindAll(
            bool reportProgress)
        {
            // The active-document overloads need a search that belongs to a document; otherwise
            // the caller must use the overload that takes a document.
            Document document = DocumentObject;

            if (document == null)
            {
                throw new System.InvalidOperationException(
                    "Only valid for Search in a Document");
            }

            return this.FindAll(document, reportProgress);
        }

        /// ### -----------------------------------------------------------------
        /// <summary>
        /// Performs this search for the specified <see cref="Document"/> and returns the results.
        /// </summary>
        /// <param name="document">The specific <see cref="Document"/> to search.</param>
        /// <param name="reportProgress">Whether to report progress or not. If set to true on console applications, this call will
        /// generate progress messages (percentage finished) that will be displayed on the console.</param>
        /// <returns>
        /// All of the <see cref="ModelItem"/>s that were found.
        /// </returns>
        /// ### -----------------------------------------------------------------
        public ModelItemCollection FindAll(
                Document document, bool reportProgress)
        {
            Autodesk.Pelvotor.Api.Interop.LcOpFind op = null;
            // The checks run before the document is validated, so a disposed search fails first
            // even when the document is null.
            RuntimeChecks(true);
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            var result = new ModelItemCollection();
            {
                // The find operation holds native resources tied to the document state and this
                // search, and using releases it even when cancellation throws.
                using (op = new Autodesk.Pelvotor.Api.Interop.LcOpFind(document.State, this))
                {

                    op.DisplayProgress = reportProgress;
                    // The result is bound to the searched document before it is filled so its
                    // items resolve against that document.
                    result.DocumentObject = document;
                    // Cancellation is reported as CanceledOperationException rather than as an
                    // empty or partial result.
                    if (op.FindAll(result) == Autodesk.Pelvotor.Api.Interop.LcOpFindResult.eRESULT_ABORT)
                    {
                        throw new CanceledOperationException("The search was canceled");
                    }
                }
            }
            GC.KeepAlive(this);


            return result;
        }

        /// ### -----------------------------------------------------------------
        /// <summary>
        /// Performs this search for the active document and returns the
        /// first result.
        /// </summary>
        /// <param name="reportProgress">Whether to report progress or not. If set to true on console applications, this call will
        /// generate progress messages (percentage finished) that will be displayed on the console.</param>
        /// <returns>The first <see cref="ModelItem"/> found. If no results are
        /// found, a null value will be returned.</returns>
        /// <exception cref="CanceledOperationException">The search was canceled.</exception>
        /// ### -----------------------------------------------------------------
        public ModelItem FindFirst(bool reportProgress)
        {
            Document document = DocumentObject;

            if (document == null)
            {
                throw new System.InvalidOperationException(
                    "Only valid for Search in a Document");
            }

            return this.FindFirst(document, reportProgress);
        }

        /// ### -----------------------------------------------------------------
        /// <summary>
        /// Performs this search for the specified <see cref="Document"/>
        /// and returns the first result.
        /// </summary>
        /// <param name="document"> The specific <see cref="Document"/> to search.</param>
        /// <param name="reportProgress">Whether to report progress or not. If set to true on console applications, this call will
        /// generate progress messages (percentage finished) that will be displayed on the console.</param>
        /// <returns>The first <see cref="ModelItem"/> found. If no results are
        /// found, a null value will be returned.</returns>
        /// <exception cref="CanceledOperationException">The search was canceled.</exception>
        /// ### -----------------------------------------------------------------
        public ModelItem FindFirst(
            Document document, bool reportProgress)
        {
            Autodesk.Pelvotor.Api.Interop.LcOpFind op = null;
            RuntimeChecks(true);
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            Autodesk.Pelvotor.Api.Interop.LcOpFindResult result;
            {
                using (op = new Autodesk.Pelvotor.Api.Interop.LcOpFind(document.State, this))
                {

                    // The operation is bound to the document so the path it returns can be wrapped
                    // as a model item of that document.
                    op.DocumentObject = document;
                    op.DisplayProgress = reportProgress;
                    result = op.FindFirst();
                    if (result == Autodesk.Pelvotor.Api.Interop.LcOpFindResult.eRESULT_ABORT)
                    {
                        throw new CanceledOperationException("The search was canceled");
                    }
                    // Any result other than success or abort, such as no match, gives null rather
                    // than an exception.
                    if (result != Autodesk.Pelvotor.Api.Interop.LcOpFindResult.eRESULT_OK)
                    {
                        GC.KeepAlive(this);
                        return null;
                    }
                    // The current path is read while the operation is still open, because it is
                    // disposed when the using block ends.
                    ModelItem found = op.GetCurrentPath();
                    GC.KeepAlive(this);

                    return found;
                }
            }
        }

        /// <overloads>
        /// Execute a search and collect results incrementally. For searches involving large datasets, this
        /// will return a set of enumerable model items avoiding the need for intermediate collection of the result
        /// set.
        /// </overloads>
        /// ### -----------------------------------------------------------------
        /// <summary>
        /// Applies a search to the active document and returns the results as an
        /// enumerated type <see cref="ModelItem"/>.
        /// </summary>
        /// <param name="reportProgress">Whether to report progress or not. If set to true on console applications, this call will
        /// generate progress messages (percentage finished) that will be displayed on the console.</param>
        /// <returns>The results of the search as an <see cref="IEnumerable&lt;ModelItem&gt;"/></returns>
        /// ### -----------------------------------------------------------------
        public System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.ModelItem> FindIncremental(bool reportProgress)
        {
                Document document = DocumentObject;

                if (document == null)
                {
                    throw new System.InvalidOperationException(
                        "Only valid for Search in a Document");
                }

                // Checks run now, when the enumerable is created, while the search itself only
                // starts when the enumerable is iterated; later changes to this search before
                // iteration may affect results.
                this.RuntimeChecks(true);

                return new LcOpFindEnumerable(document, this, reportProgress);
        }

        /// ### -----------------------------------------------------------------
        /// <summary>
        /// Applies a search to the specified <see cref="Document"/> and returns
        /// the results as an enumerated type <see cref="ModelItem"/>.
        /// </summary>
        /// <param name="document"> The specific <see cref="Document"/> to search.</param>
        /// <param name="reportProgress">Whether to report progress or not. If set to true on console applications, this call will
        /// generate progress messages (percentage finished) that will be displayed on the console.</param>
        /// <returns>The results of the search as an <see cref="IEnumerable&lt;ModelItem&gt;"/></returns>
        /// ### -----------------------------------------------------------------
        public System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.ModelItem> FindIncremental(
                Document
                document, bool reportProgress)
        {
                // Unlike FindAll, the search is checked here before the null document check.
                this.RuntimeChecks(true);

                if (document == null)
                {
                    throw new ArgumentNullException("document");
                }

                return new LcOpFindEnumerable(document, this, reportProgress);
        }

        /// <summary>
        /// Merges another <see cref="Search"/> conditions into this Search.
        /// </summary>
        /// <param name="search">The <see cref="Search"/> which will be merged into this
        /// Search.</param>
        /// <exception cref="System.InvalidOperationException">Cannot merge the two
        /// Searches. See <see cref="CanMerge"/> for more information.</exception>
        public void Merge(Search search)
        {
            // CanMerge throws for a null or disposed search, so Merge reports those cases as
            // argument errors rather than as InvalidOperationException.
            bool canMerge = CanMerge(search);

            if (!canMerge)
            {
                throw new System.InvalidOperationException(
                    "Only valid for Searches that can be Merged");
            }

            // Only the other search's conditions are added; its locations and prune setting are
            // not copied.
            AddGroups(search.GetConditions());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Merges another <see cref="Search"/> conditions into this Search and
        /// identifies if the merge was successful.
        /// </summary>
        /// <param name="search">The <see cref="Search"/> to be merged into this
        /// Search.</param>
        /// <returns>True if the Searches were successfully merged; false otherwise. See <see cref="CanMerge"/> for more information.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool TryMerge(Search search)
        {
            // TryMerge still throws for a null or disposed search; false means only that the two
            // searches cannot be merged.
            bool canMerge = CanMerge(search);

            if (canMerge)
            {
                AddGroups(search.GetConditions());
            }
            GC.KeepAlive(this);
            return canMerge;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // Externally owned search specs must never be queued for deletion, since the native
            // side owns them.
            if (queue && NativeHandleImpl.GetOwnership(this) == NativeHandleOwnership.eEXTERNAL)
            {
                throw new System.InvalidOperationException("Internal error: !Api::Search should be supressed for eEXTERNAL");
            }

            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);

            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    // Queued deletion on the finalizer path, direct deletion on disposal.
                    if (queue)
                    {
                        NativeMethods.QueueDeleteFindSpec((LcOpFindSpec*)handle);
                    }
                    else
                    {
                        NativeMethods.DeleteFindSpec((LcOpFindSpec*)handle, 1u);
                    }
                }
                else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (weakRef != null)
                        {
                            // Cleared before release so a repeated cleanup cannot release the weak
                            // reference twice.
                            NativeHandleImpl.SetWeakRef(this, null);
                            NativeMethods.ReleaseWeakReference(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // Zeroed on every path so later use sees a disposed object.
            NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
            LcUWeakReferenceHandle* weakRef = NativeMethods.CreateWeakReference((LcUWeakReferenceTarget*)GetNativePtr());
            GC.KeepAlive(this);
            return weakRef;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected Search(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Whether this object can be modified.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe Search InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpFindSpec* nativePtr = (LcOpFindSpec*)handleIn.ToPointer();
            if (nativePtr == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit();
            init.NativePtr = nativePtr;
            init.Ownership = ownership;
            init.Source = parent;
            return InternalFactory(ref init);
        }

        /// <summary>
        /// Whether this Search has the same value as another.
        /// </summary>
        /// <param name="value">The Search to compare with.</param>
        /// <returns>True if both have the same value.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ValueEquals(Search value)
        {
            return ValueEquals(value, this);
        }

        /// <summary>
        /// Whether two Search objects have the same value.
        /// </summary>
        /// <param name="value1">The first Search.</param>
        /// <param name="value2">The second Search.</param>
        /// <returns>True if both have the same value; false if either is null or disposed.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ValueEquals(Search value1, Search value2)
        {
            // Null or disposed operands always compare unequal, so ValueEquals(null, null) is
            // false.
            if (value1 == null)
            {
                return false;
            }
            if (value2 == null)
            {
                return false;
            }
            if (value1.IsDisposed)
            {
                return false;
            }
            if (value2.IsDisposed)
            {
                return false;
            }
            if (object.ReferenceEquals(value1, value2))
            {
                return true;
            }

            // The same native spec behind two wrappers compares equal without the native call.
            LcOpFindSpec* first = (LcOpFindSpec*)(void*)NativeHandleImpl.GetHandle(value1);
            LcOpFindSpec* second = (LcOpFindSpec*)(void*)NativeHandleImpl.GetHandle(value2);
            if (first == second)
            {
                return true;
            }
            return NativeMethods.FindSpecEquals(first, second);
        }

        internal unsafe LcOpFindSpec* GetNativePtr()
        {
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (LcOpFindSpec*)handle;
        }

        /// <summary>
        /// The %Selection this search works on.
        /// </summary>
        public Selection Selection
        {
            get
            {
                return SwigGetSelection();
            }
        }

        /// <summary>
        /// The conditions of this search.
        /// </summary>
        public SearchConditionCollection SearchConditions
        {
            get
            {
                return GetConditions();
            }
        }

        /// <summary>
        /// Whether the search stops descending below an item that matched.
        /// </summary>
        public bool PruneBelowMatch
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // PruneBelowMatch maps to the native disjoint-result flag: when set, matches are
                // not nested inside other matches.
                return IsResultDisjoint();
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetResultDisjoint(value);
            }
        }

        /// <summary>
        /// Where in the model the search looks.
        /// </summary>
        public SearchLocations Locations
        {
            get
            {
                return GetSearchMode();
            }
            set
            {
                SetSearchMode(value);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetIsClear()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            bool result = NativeMethods.FindSpecIsClear((LcOpFindSpec*)handle);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Whether the search is clear.
        /// </summary>
        public bool IsClear
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetIsClear();
            }
        }

        /// <summary>
        /// Clears the search so that a new one can be started.
        /// </summary>
        public unsafe void Clear()
        {
            // False marks a modifying call, so clearing a read-only search fails.
            NativeHandleImpl.RuntimeChecks(this, false);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.FindSpecClear((LcOpFindSpec*)handle);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Whether another Search can be merged into this one.
        /// </summary>
        /// <param name="spec">The Search to check.</param>
        /// <returns>True if the Searches can be merged.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CanMerge(Search spec)
        {
            // Read access is checked on this search before the argument, so a disposed target
            // fails first.
            NativeHandleImpl.RuntimeChecks(this, true);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);

            if (spec == null)
            {
                throw new ArgumentNullException("spec", "Argument 'spec' is null");
            }
            // The null test is already settled above; this only rejects a disposed argument.
            if ((object)spec != null && spec.IsDisposed)
            {
                throw new ArgumentException("Argument 'spec' has been Disposed", "spec");
            }

            LcOpFindSpec* other = (LcOpFindSpec*)(void*)NativeHandleImpl.GetHandle(spec);
            bool result = NativeMethods.FindSpecCanMerge((LcOpFindSpec*)handle, other);
            // Both wrappers stay alive until the native comparison returns so neither spec is
            // freed mid-call.
            GC.KeepAlive(spec);
            GC.KeepAlive(this);
            return result;
        }

        internal unsafe void AddGroups(SearchConditionCollection vector)
        {
            // Adding groups modifies this search, so read-only searches are rejected.
            NativeHandleImpl.RuntimeChecks(this, false);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);

            if (vector == null)
            {
                throw new ArgumentNullException("vector", "Argument 'vector' is null");
            }
            if ((object)vector != null && vector.IsDisposed)
            {
                throw new ArgumentException("Argument 'vector' has been Disposed", "vector");
            }

            LcOpFindConditionVector* conditions = (LcOpFindConditionVector*)(void*)NativeHandleImpl.GetHandle(vector);
            // The vector is kept alive until the native call has read the conditions.
            NativeMethods.FindSpecAddGroups((LcOpFindSpec*)handle, conditions);
            GC.KeepAlive(vector);
            GC.KeepAlive(this);
        }
    }
}
