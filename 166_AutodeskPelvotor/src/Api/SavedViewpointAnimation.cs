/*
 * Managed wrappers over native saved-item, saved-view, current-view, current-animation and
 * background objects, each holding a native handle that NativeHandleImpl.GetHandle returns. Every
 * class has the same core: InternalFactory builds the wrapper from a NativeHandleInit and passes
 * it to NativeHandleImpl.GetOwnership, and GetNativePtr casts the handle to the matching native
 * pointer type. Methods that call native code cast the handle, check their arguments, call a
 * NativeFunctions entry point and wrap any returned pointer with InternalCreator, tagged
 * eEXTERNAL. The third InternalCreator argument is this when the object comes from an instance,
 * and null when it comes from a static call. GC.KeepAlive calls after native calls keep the
 * wrappers reachable until the native code has used their handles.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpointAnimation : GroupItem
    {
        /// <summary>
        /// Only forwards the init record to GroupItem. The constructor is protected, so new
        /// wrappers are normally made through InternalFactory.
        /// </summary>
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected SavedViewpointAnimation(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// The `new` modifier hides the GroupItem factory of the same name, so each wrapper type
        /// has its own factory. The result is typed as the base NativeHandle, and GetOwnership runs
        /// on it before any caller sees it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new SavedViewpointAnimation(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        /// <summary>
        /// Read-only state is derived from ownership here. The Interop element classes below
        /// instead return a constant false.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        /// <summary>
        /// The native type is LcOpAnimView, not a type named after this wrapper. The handle is only
        /// reinterpreted; no data is converted.
        /// </summary>
        internal unsafe LcOpAnimView* GetNativePtr()
        {
            LcOpAnimView* result = default(LcOpAnimView*);
            result = ((LcOpAnimView*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Pure pass-through to GetSmoothing and SetSmoothing. The property adds no checks of its
        /// own.
        /// </summary>
        public SavedViewpointAnimationSmoothing Smoothing
        {
            get
            {
                return GetSmoothing();
            }
            set
            {
                SetSmoothing(value);
            }
        }

        /// <summary>
        /// The MarshalAs U1 attributes on both the getter return and the setter parameter make the
        /// bool cross the boundary as a single byte in each direction.
        /// </summary>
        public bool Loops
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetLoops();
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetLoops(value);
            }
        }
    }
}



namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcOpSavedItemsElement : LcOpDeltaElement
    {
        /// <summary>
        /// Only forwards the init record to LcOpDeltaElement. LcOpSavedViewsElement chains through
        /// this constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpSavedItemsElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpSavedItemsElement(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        /// <summary>
        /// Always false, whatever the ownership of the handle.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// LcOpSavedViewsElement hides this method with its own `new` version. A call made through
        /// a reference typed as this class still reaches this one, because the method is not
        /// virtual.
        /// </summary>
        internal unsafe global::LcOpSavedItemsElement* GetNativePtr()
        {
            global::LcOpSavedItemsElement* result = default(global::LcOpSavedItemsElement*);
            result = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Looks up a saved item by path. A null path throws ArgumentNullException and a disposed
        /// path throws ArgumentException, both before any native call. The pointer that qcv returns
        /// is wrapped as a SavedItem, with this element as the third InternalCreator argument.
        /// </summary>
        public unsafe SavedItem Get(SavedItemReference path)
        {
            // The second argument is true for the lookup methods Get and Contains. CopyFrom passes
            // false instead.
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpSavedItemsElement* thisPtr = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if ((null == path))
            {
                throw new System.ArgumentNullException("path", "Argument 'path' is null");
            }

            if (((null != path) && path.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
            }

            // The managed SavedItemReference maps onto the native LcOpElementItemPath type.
            LcOpElementItemPath* pathNative = ((LcOpElementItemPath*)(((System.IntPtr)(NativeHandleImpl.GetHandle(path)))));
            global::LcOpSavedItem* result = NativeFunctions.qcv(thisPtr, pathNative);
            // Keeps the path wrapper alive until qcv has returned, because only its raw handle was
            // passed in.
            GC.KeepAlive(path);
            return SavedItem.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, this)
            ;
        }

        /// <summary>
        /// Same checks and wrapping as the SavedItemReference overload. Because the argument is an
        /// LcUInt32Vector pointer, C# overload resolution selects a different NativeFunctions.qcv
        /// overload.
        /// </summary>
        public unsafe SavedItem Get(LcUInt32Vector path)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpSavedItemsElement* thisPtr = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if ((null == path))
            {
                throw new System.ArgumentNullException("path", "Argument 'path' is null");
            }

            if (((null != path) && path.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
            }

            global::LcUInt32Vector* pathNative = ((global::LcUInt32Vector*)(((System.IntPtr)(NativeHandleImpl.GetHandle(path)))));
            global::LcOpSavedItem* result = NativeFunctions.qcv(thisPtr, pathNative);
            GC.KeepAlive(path);
            return SavedItem.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, this)
            ;
        }


        /// <summary>
        /// Unlike Get, a null item is accepted here and sent to native code as a zero pointer. Only
        /// a non-null item that has been disposed throws.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Contains(GroupItem item)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpSavedItemsElement* thisPtr = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if (((null != item) && item.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
            }

            global::LcOpGroupItem* itemNative = (global::LcOpGroupItem*)0;
            if ((null != item))
            {
                itemNative = ((global::LcOpGroupItem*)(((System.IntPtr)(NativeHandleImpl.GetHandle(item)))));
            }

            // Both Contains overloads call ult, with the item pointer type choosing the overload.
            // The bool result comes straight from native code.
            bool result = NativeFunctions.ult(thisPtr, itemNative);
            GC.KeepAlive(item);
            GC.KeepAlive(this);
            return result
            ;
        }

        /// <summary>
        /// Same shape as the GroupItem overload, but the item is passed as an LcOpSavedItem
        /// pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Contains(SavedItem item)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpSavedItemsElement* thisPtr = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if (((null != item) && item.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
            }

            global::LcOpSavedItem* itemNative = (global::LcOpSavedItem*)0;
            if ((null != item))
            {
                itemNative = ((global::LcOpSavedItem*)(((System.IntPtr)(NativeHandleImpl.GetHandle(item)))));
            }

            bool result = NativeFunctions.ult(thisPtr, itemNative);
            GC.KeepAlive(item);
            GC.KeepAlive(this);
            return result
            ;
        }


        /// <summary>
        /// The static form needs no element instance and passes class_index first. Both item and
        /// path may be null and become zero pointers; a disposed one throws. Nothing is returned,
        /// so any effect passes through the native objects given.
        /// </summary>
        public static unsafe void MakePath(int class_index, SavedItem item, SavedItemReference path)
        {
            if (((null != item) && item.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
            }

            if (((null != path) && path.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
            }

            global::LcOpSavedItem* itemNative = (global::LcOpSavedItem*)0;
            if ((null != item))
            {
                itemNative = ((global::LcOpSavedItem*)(((System.IntPtr)(NativeHandleImpl.GetHandle(item)))));
            }

            LcOpElementItemPath* pathNative = (LcOpElementItemPath*)0;
            if ((null != path))
            {
                pathNative = ((LcOpElementItemPath*)(((System.IntPtr)(NativeHandleImpl.GetHandle(path)))));
            }

            // The static and instance MakePath both call uls. The first parameter, an int here and
            // an element pointer in the instance form, selects the overload.
            NativeFunctions.uls(class_index, itemNative, pathNative);
            GC.KeepAlive(class_index);
            GC.KeepAlive(item);
            GC.KeepAlive(path);
        }

        /// <summary>
        /// Runs the same checks as the static form, but starts with RuntimeChecks on this element
        /// and passes the element pointer in place of class_index.
        /// </summary>
        public unsafe void MakePath(SavedItem item, SavedItemReference path)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpSavedItemsElement* thisPtr = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if (((null != item) && item.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
            }

            if (((null != path) && path.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
            }

            global::LcOpSavedItem* itemNative = (global::LcOpSavedItem*)0;
            if ((null != item))
            {
                itemNative = ((global::LcOpSavedItem*)(((System.IntPtr)(NativeHandleImpl.GetHandle(item)))));
            }

            LcOpElementItemPath* pathNative = (LcOpElementItemPath*)0;
            if ((null != path))
            {
                pathNative = ((LcOpElementItemPath*)(((System.IntPtr)(NativeHandleImpl.GetHandle(path)))));
            }

            NativeFunctions.uls(thisPtr, itemNative, pathNative);
            GC.KeepAlive(item);
            GC.KeepAlive(path);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Static, with no argument and no checks. The ulr result is wrapped as a FolderItem with a
        /// null third argument, so the wrapper is tied to no element.
        /// </summary>
        public static unsafe FolderItem GetProxyRoot()
        {
            global::LcOpSavedItem* result = NativeFunctions.ulr();
            return FolderItem.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null)
            ;
        }


        /// <summary>
        /// Passes false to RuntimeChecks, unlike the lookup calls. The value must be non-null and
        /// not disposed.
        /// </summary>
        public unsafe LcOpSavedItemsElementStatus CopyFrom(GroupItem value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpSavedItemsElement* thisPtr = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if ((null == value))
            {
                throw new System.ArgumentNullException("value", "Argument 'value' is null");
            }

            if (((null != value) && value.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
            }

            global::LcOpGroupItem* valueNative = ((global::LcOpGroupItem*)(((System.IntPtr)(NativeHandleImpl.GetHandle(value)))));
            // The native Status value is cast by number into the managed enum, so the two
            // enumerations must keep the same numbering. For example, a native status of 2 becomes
            // whichever LcOpSavedItemsElementStatus member has the value 2.
            global::LcOpSavedItemsElement.Status result = NativeFunctions.ulp(thisPtr, valueNative);
            GC.KeepAlive(value);
            GC.KeepAlive(this);
            return ((LcOpSavedItemsElementStatus)(result))
            ;
        }

    }
}


namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Delta wrapper for saved items, derived from LcOpDelta rather than from an element class.
    /// </summary>
    public class LcOpSavedItemsDelta : LcOpDelta
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        protected LcOpSavedItemsDelta(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpSavedItemsDelta(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        internal unsafe global::LcOpSavedItemsDelta* GetNativePtr()
        {
            global::LcOpSavedItemsDelta* result = default(global::LcOpSavedItemsDelta*);
            result = ((global::LcOpSavedItemsDelta*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A null el is allowed and sent to native code as a zero pointer, while a disposed el
        /// throws. The ulo result is wrapped as a GroupItem, with this delta as the third
        /// InternalCreator argument.
        /// </summary>
        public unsafe GroupItem GetParentFromPath(LcOpSavedItemsElement el)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpSavedItemsDelta* thisPtr = ((global::LcOpSavedItemsDelta*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if (((null != el) && el.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'el' has been Disposed", "el");
            }

            global::LcOpSavedItemsElement* elNative = (global::LcOpSavedItemsElement*)0;
            if ((null != el))
            {
                elNative = ((global::LcOpSavedItemsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(el)))));
            }

            global::LcOpGroupItem* result = NativeFunctions.ulo(thisPtr, elNative);
            GC.KeepAlive(el);
            return GroupItem.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, this);
        }

    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Inherits Get, Contains, MakePath and CopyFrom from LcOpSavedItemsElement. It adds its own
    /// static class and creation helpers.
    /// </summary>
    public class LcOpSavedViewsElement : LcOpSavedItemsElement
    {
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpSavedViewsElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpSavedViewsElement(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The `new` modifier hides the base GetNativePtr and reinterprets the same handle as the
        /// more derived native type.
        /// </summary>
        internal new unsafe global::LcOpSavedViewsElement* GetNativePtr()
        {
            global::LcOpSavedViewsElement* result = default(global::LcOpSavedViewsElement*);
            result = ((global::LcOpSavedViewsElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Static creation with no instance. The result is typed as the general LcOpElement, not as
        /// this class.
        /// </summary>
        public static unsafe LcOpElement Create()
        {
            global::LcOpElement* result = NativeFunctions.ull();
            return LcOpElement.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// GetClass and GetElementClassName both read ulk, so they describe the same class record.
        /// </summary>
        public static new unsafe LcOpElementClass GetClass()
        {
            global::LcOpElementClass* result = NativeFunctions.ulk();
            return LcOpElementClass.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// The name is taken from the first 64-bit field of the class record and passed to
        /// MarshalFromAscii. The result therefore depends on the native record keeping that field
        /// first.
        /// </summary>
        public static unsafe new string GetElementClassName()
        {
            global::LcOpElementClass* result = NativeFunctions.ulk();
            return NativeHandleImpl.MarshalFromAscii(*((long*)(result)));
        }

        /// <summary>
        /// The int is forwarded to ulj unchanged. No range check happens on the managed side.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CanAddType(int type)
        {
            bool result = NativeFunctions.ulj(type);
            GC.KeepAlive(type);
            return result;
        }
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Derives from LcOpElement directly rather than from LcOpDeltaElement.
    /// </summary>
    public class LcOpCurrentViewElement : LcOpElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        protected LcOpCurrentViewElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpCurrentViewElement(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        internal unsafe global::LcOpCurrentViewElement* GetNativePtr()
        {
            global::LcOpCurrentViewElement* result = default(global::LcOpCurrentViewElement*);
            result = ((global::LcOpCurrentViewElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Static, with a null third argument, so the returned Viewpoint is tied to no element
        /// instance.
        /// </summary>
        public static unsafe Viewpoint GetProxyViewpoint()
        {
            global::LcOpViewpoint* result = NativeFunctions.ulc();
            return Viewpoint.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// Internal here, while the matching helpers on the other element classes are public.
        /// GetClass and GetClassName both read ula.
        /// </summary>
        internal static unsafe LcOpElement Create()
        {
            global::LcOpElement* result = NativeFunctions.ulb();
            return LcOpElement.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        internal static unsafe LcOpElementClass GetClass()
        {
            global::LcOpElementClass* result = NativeFunctions.ula();
            return LcOpElementClass.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// Uses the same first-64-bit-field read of the class record as the other GetClassName
        /// helpers.
        /// </summary>
        internal static unsafe string GetClassName()
        {
            global::LcOpElementClass* result = NativeFunctions.ula();
            return NativeHandleImpl.MarshalFromAscii(*((long*)(result)));
        }
    }
}


namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Derives from LcOpElement; ukz creates elements and uky returns the class record.
    /// </summary>
    public class LcOpCurrentAnimationElement : LcOpElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        protected LcOpCurrentAnimationElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpCurrentAnimationElement(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        internal unsafe global::LcOpCurrentAnimationElement* GetNativePtr()
        {
            global::LcOpCurrentAnimationElement* result = default(global::LcOpCurrentAnimationElement*);
            result = ((global::LcOpCurrentAnimationElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }


        public static unsafe LcOpElement Create()
        {
            global::LcOpElement* result = NativeFunctions.ukz();
            return LcOpElement.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// The `new` modifier hides the inherited static GetClass, so a call through this type
        /// reaches uky.
        /// </summary>
        public static new unsafe LcOpElementClass GetClass()
        {
            global::LcOpElementClass* result = NativeFunctions.uky();
            return LcOpElementClass.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        public static unsafe new string GetClassName()
        {
            global::LcOpElementClass* result = NativeFunctions.uky();
            return NativeHandleImpl.MarshalFromAscii(*((long*)(result)));
        }

    }
}



namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Derives from LcOpElement and adds color and settings access on top of the shared element
    /// pattern.
    /// </summary>
    public class LcOpBackgroundElement : LcOpElement
    {
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpBackgroundElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpBackgroundElement(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        internal unsafe global::LcOpBackgroundElement* GetNativePtr()
        {
            global::LcOpBackgroundElement* result = default(global::LcOpBackgroundElement*);
            result = ((global::LcOpBackgroundElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }


        public static unsafe LcOpElement Create()
        {
            global::LcOpElement* result = NativeFunctions.ukw();
            return LcOpElement.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        public static new unsafe LcOpElementClass GetClass()
        {
            global::LcOpElementClass* result = NativeFunctions.ukv();
            return LcOpElementClass.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, null);
        }

        public static unsafe new string GetClassName()
        {
            global::LcOpElementClass* result = NativeFunctions.ukv();
            return NativeHandleImpl.MarshalFromAscii(*((long*)(result)));
        }

        /// <summary>
        /// A read call, so RuntimeChecks gets true. The LcLColor3f pointer is wrapped as a Color
        /// with this element as its third argument.
        /// </summary>
        public unsafe Color GetColor()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpBackgroundElement* thisPtr = ((global::LcOpBackgroundElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            LcLColor3f* result = NativeFunctions.uku(thisPtr);
            return Color.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, this);
        }

        /// <summary>
        /// Passes false to RuntimeChecks, as EditSettings does. A null color throws, unlike the
        /// optional arguments of Contains and MakePath.
        /// </summary>
        public unsafe void SetColor(Color color)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpBackgroundElement* thisPtr = ((global::LcOpBackgroundElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            if ((null == color))
            {
                throw new System.ArgumentNullException("color", "Argument 'color' is null");
            }

            if (((null != color) && color.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'color' has been Disposed", "color");
            }

            LcLColor3f* colorNative = ((LcLColor3f*)(((System.IntPtr)(NativeHandleImpl.GetHandle(color)))));
            // The color wrapper is kept alive until ukt has returned, because only its raw handle
            // was passed in.
            NativeFunctions.ukt(thisPtr, colorNative);
            GC.KeepAlive(color);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// GetSettings and EditSettings return the same wrapper type. GetSettings uses uks with
        /// RuntimeChecks true, and EditSettings uses ukr with RuntimeChecks false.
        /// </summary>
        public unsafe LcOpBackground GetSettings()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOpBackgroundElement* thisPtr = ((global::LcOpBackgroundElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            global::LcOpBackground* result = NativeFunctions.uks(thisPtr);
            return LcOpBackground.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, this);
        }

        public unsafe LcOpBackground EditSettings()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpBackgroundElement* thisPtr = ((global::LcOpBackgroundElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            global::LcOpBackground* result = NativeFunctions.ukr(thisPtr);
            return LcOpBackground.InternalCreator(((System.IntPtr)(result)), NativeHandleOwnership.eEXTERNAL, this)
            ;
        }

    }
}
