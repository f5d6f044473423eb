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
    /// A collection of <see cref="ModelItem"/> objects that can be used to make a %Selection or retrieve the results of a %Search.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Retrieve the items contained in the %Selection using <see cref="GetSelectedItems()"/> and <see cref="ExplicitSelection"/>.
    /// </para><para>
    /// If you consider that there is one %Selection for the active document, you can establish required
    /// information about that %Selection using <see cref="ExplicitSelection"/>, the %Selection that has been
    /// explicitly made by the user, and <see cref="SelectionSources"/>, the sources that contribute to
    /// or implicitly define the %Selection.
    /// </para><para>
    /// You can ask for the condition of Clear (<see cref="IsClear"/>), ask if the %Selection has an
    /// explicit %Selection (<see cref="HasExplicitSelection"/>) or if it has sources
    /// (<see cref="HasSelectionSources"/>).
    /// </para>
    /// </remarks>
    public partial class Selection : NativeHandle
    {
        /// <summary>
        /// Creates a new <see cref="ModelItemCollection"/> containing all <see cref="ModelItem"/>s
        /// in the document's %Selection.
        /// </summary>
        /// <returns>
        /// A new <see cref="ModelItemCollection"/> describing the <see cref="ExplicitSelection"/>
        /// of the document, as a copy at the time of creation.
        /// </returns>
        public ModelItemCollection GetSelectedItems()
        {
            // The active-document overload only works for a selection that belongs to a document;
            // a detached selection has no state to copy from, so it throws instead of returning an
            // empty collection.
            Document document = DocumentObject;

            if (document == null)
            {
                throw new System.InvalidOperationException(
                    "Only valid for Selection in a Document");
            }

            ModelItemCollection result = this.GetSelectionCopy(document.State);
            // Keeps this wrapper reachable until the native copy has been taken, so finalization
            // cannot release the native selection while the copy is being made.
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Creates a new <see cref="ModelItemCollection"/> containing all <see cref="ModelItem"/>s
        /// in the document's %Selection.
        /// </summary>
        /// <returns>
        /// A new <see cref="ModelItemCollection"/> describing the <see cref="ExplicitSelection"/>
        /// of the document, as a copy at the time of creation.
        /// </returns>
        public ModelItemCollection GetSelectedItems(Document document)
        {
            // No null check is made here, so a null document fails on reading State rather than
            // with an ArgumentNullException.
            ModelItemCollection result = this.GetSelectionCopy(document.State);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Replaces the explicit %Selection with the given items.
        /// </summary>
        /// <param name="from">The items to select.</param>
        public void CopyFrom(IEnumerable<ModelItem> from)
        {
            // Edits go through the explicit selection only; selection sources are not touched by
            // this call.
            this.EditExplicitSelection().CopyFrom(@from);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup is never expected for an externally owned handle, because the
            // native side owns that object and it must not be deleted from the finalizer queue.
            if (queue && NativeHandleImpl.GetOwnership(this) == NativeHandleOwnership.eEXTERNAL)
            {
                throw new System.InvalidOperationException("Internal error: !Api::Selection should be supressed for eEXTERNAL");
            }

            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);

            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Only wrapper-owned and ref-counted handles delete the native selection; weak
                // references release just the reference and external handles are left alone.
                if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    // Queued deletion is used on the finalizer path, where the native object must
                    // not be destroyed directly on that thread; the direct delete is for
                    // deterministic disposal.
                    if (queue)
                    {
                        NativeMethods.QueueDeleteFindSelection((LcOpFindSelection*)handle);
                    }
                    else
                    {
                        NativeMethods.DeleteFindSelection((LcOpFindSelection*)handle, 1u);
                    }
                }
                else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (weakRef != null)
                        {
                            // The stored weak reference is cleared before it is released so a
                            // second cleanup call finds null and cannot release it twice.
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

            // The handle is zeroed on every path, including external ownership, so later calls see
            // a disposed object rather than a dangling pointer.
            NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
            // The weak reference targets the current native pointer and is owned by the caller.
            LcUWeakReferenceHandle* weakRef = NativeMethods.CreateWeakReference((LcUWeakReferenceTarget*)GetNativePtr());
            GC.KeepAlive(this);
            return weakRef;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected Selection(ref NativeHandleInit init) : base(ref init)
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
        public static unsafe Selection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpFindSelection* nativePtr = (LcOpFindSelection*)handleIn.ToPointer();
            // A null native pointer yields a null wrapper instead of an object with no handle.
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
        /// Whether this %Selection has the same value as another.
        /// </summary>
        /// <param name="value">The %Selection to compare with.</param>
        /// <returns>True if both have the same value.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ValueEquals(Selection value)
        {
            return ValueEquals(value, this);
        }

        /// <summary>
        /// Whether two %Selection objects have the same value.
        /// </summary>
        /// <param name="value1">The first %Selection.</param>
        /// <param name="value2">The second %Selection.</param>
        /// <returns>True if both have the same value; false if either is null or disposed.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ValueEquals(Selection value1, Selection value2)
        {
            // Null or disposed operands always compare unequal, even when both are null, so
            // ValueEquals(null, null) is false.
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

            // Two wrappers over the same native object are equal without asking the native
            // comparison.
            LcOpFindSelection* first = (LcOpFindSelection*)(void*)NativeHandleImpl.GetHandle(value1);
            LcOpFindSelection* second = (LcOpFindSelection*)(void*)NativeHandleImpl.GetHandle(value2);
            if (first == second)
            {
                return true;
            }
            return NativeMethods.FindSelectionEquals(first, second);
        }

        internal unsafe LcOpFindSelection* GetNativePtr()
        {
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (LcOpFindSelection*)handle;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetHasExplicitSelection()
        {
            // The true argument marks this as a read-only access, so it is allowed on read-only
            // selections; SelectAll passes false because it changes the selection.
            NativeHandleImpl.RuntimeChecks(this, true);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // KeepAlive after the native call keeps this wrapper alive, and with it the handle,
            // for the whole call.
            bool result = NativeMethods.FindSelectionHasExplicitSelection((LcOpFindSelection*)handle);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Whether the %Selection has an explicit %Selection.
        /// </summary>
        public bool HasExplicitSelection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetHasExplicitSelection();
            }
        }

        /// <summary>
        /// The %Selection explicitly made by the user.
        /// </summary>
        public ModelItemCollection ExplicitSelection
        {
            get
            {
                return GetExplicitSelection();
            }
        }

        /// <summary>
        /// Whether the %Selection has sources.
        /// </summary>
        public bool HasSelectionSources
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Having sources is reported through IsImplicit; a selection defined by its
                // sources counts as implicit.
                return IsImplicit();
            }
        }

        /// <summary>
        /// The sources that contribute to or implicitly define the %Selection.
        /// </summary>
        public SelectionSourceCollection SelectionSources
        {
            get
            {
                return GetLocator();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool SwigIsClear()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            bool result = NativeMethods.FindSelectionIsClear((LcOpFindSelection*)handle);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Whether the %Selection is clear.
        /// </summary>
        public bool IsClear
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return SwigIsClear();
            }
        }

        /// <summary>
        /// Selects everything.
        /// </summary>
        public unsafe void SelectAll()
        {
            // False here means a modifying call, so this fails on a read-only selection.
            NativeHandleImpl.RuntimeChecks(this, false);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.FindSelectionSelectAll((LcOpFindSelection*)handle);
            GC.KeepAlive(this);
        }

        internal unsafe ModelItemCollection GetSelectionCopy(Autodesk.Pelvotor.Api.Interop.LcOpState state)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* handle = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);

            // A null state is allowed and is passed to the native side as a null pointer; only a
            // disposed state is rejected.
            if ((object)state != null && state.IsDisposed)
            {
                throw new ArgumentException("Argument 'state' has been Disposed", "state");
            }

            LcOpState* nativeState = null;
            if (state != null)
            {
                nativeState = (LcOpState*)(void*)NativeHandleImpl.GetHandle(state);
            }

            LcOpSelection* copy = NativeMethods.FindSelectionGetSelectionCopy((LcOpFindSelection*)handle, nativeState);
            // The state is kept alive until the native copy has finished reading it.
            GC.KeepAlive(state);
            // The copy is owned by the new collection (eWRAPPER) and uses the state as its parent,
            // so the state must outlive the returned items.
            ModelItemCollection result = ModelItemCollection.InternalCreator(new IntPtr(copy), NativeHandleOwnership.eWRAPPER, state);
            GC.KeepAlive(this);
            return result;
        }
    }

}
