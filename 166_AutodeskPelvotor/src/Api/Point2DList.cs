/*
 * Presents a native LcLPos2fList as a managed list of Point2D values, layered over the
 * LcLPos2fListBase wrapper. It hides the base factory, creator and GetNativePtr with versions
 * typed as LcLPos2fList, and overrides cleanup to free the object through LcLPos2fList entry
 * points without calling the base cleanup. Add is its one operation: it checks the list, rejects a
 * disposed point, and hands both native pointers to the base-list add function. Read-only status
 * comes from InternalIsReadOnlyByOwnership instead of the constant false of the base class.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api
{
    public class Point2DList : Autodesk.Pelvotor.Api.Interop.LcLPos2fListBase
    {
        /// <summary>
        /// Replaces the base cleanup entirely, deleting through Smart_LcLPos2fList_del or
        /// LcLPos2fList_delete. A queued eEXTERNAL handle is rejected with
        /// InvalidOperationException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] Boolean queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new System.InvalidOperationException("Internal error: !Api::Point2DList should be supressed for eEXTERNAL");
                }
            }
            // The stored pointer is read as LcLPos2fList, the derived native type, and the wrapper
            // is kept alive until the read is done.
            LcLPos2fList* handle = (LcLPos2fList*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Only eWRAPPER and eREF_COUNTED delete the list. eWEAK_REFERENCE releases the
                // weak reference, and other kinds do nothing.
                switch (ownership)
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        if (queue)
                            NativeFunctions.Smart_LcLPos2fList_del(handle);
                        else
                            NativeFunctions.LcLPos2fList_delete(handle, 1);
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            LcUWeakReferenceHandle* weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                            if (weak != null)
                            {
                                // The weak reference is cleared before deletion so it is freed at
                                // most once.
                                NativeHandleImpl.SetWeakRef(this, (IntPtr)(long)0);
                                NativeFunctions.Smart_LcUWeakReferenceHandle_del(weak);
                            }
                        }
                        else
                        {
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                }
            }
            // A zero pointer makes later cleanups skip deletion and makes GetNativePtr return
            // null.
            IntPtr value = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, value);
            GC.KeepAlive(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected Point2DList(ref NativeHandleInit init)
            : base(ref init) { }

        /// <summary>
        /// Hides the base factory so the created object is a Point2DList rather than a plain
        /// LcLPos2fListBase.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            Point2DList instance = new Point2DList(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Defers to the inherited InternalIsReadOnlyByOwnership rather than always reporting
        /// false.
        /// </summary>
        public override bool IsReadOnly
        { [return: MarshalAs(UnmanagedType.U1)] get { return InternalIsReadOnlyByOwnership(); } }

        /// <summary>
        /// Returns null for a null pointer. Otherwise it wraps the pointer, recording the ownership
        /// and parent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static new Point2DList InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcLPos2fList* handle = (LcLPos2fList*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit reserved;
            reserved.NativePtr = (void*)handle;
            reserved.Ownership = ownership;
            reserved.Source = parent;
            Point2DList instance = new Point2DList(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Hides the base accessor with the derived pointer type; it returns null after cleanup.
        /// </summary>
        internal unsafe new LcLPos2fList* GetNativePtr()
        {
            LcLPos2fList* result = (LcLPos2fList*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Appends point to the native list. A null point is passed on as a null pointer and is not
        /// rejected here.
        /// </summary>
        public unsafe void Add(Point2D point)
        {
            // Runs the shared runtime checks on this list before its pointer is read and before
            // the native call.
            NativeHandleImpl.RuntimeChecks(this, false);
            LcLPos2fList* handle = (LcLPos2fList*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // Only a non-null point that has already been disposed is refused, with an
            // ArgumentException naming the argument.
            if ((object)point != null && point.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'point' has been Disposed", "point");
            }
            LcLPos2f* arg_point_ptr = null;
            if ((NativeHandle)point != (NativeHandle)null)
            {
                arg_point_ptr = (LcLPos2f*)NativeHandleImpl.GetHandle(point).ToPointer();
            }
            // The derived pointer is cast to LcLPos2fListBase because the add function is defined
            // on the base list type.
            NativeFunctions.LcLPos2fListBase_addLcLPos2f((global::LcLPos2fListBase*)handle, arg_point_ptr);
            // Keeps the point and the list reachable until the native add has returned.
            GC.KeepAlive(point);
            GC.KeepAlive(this);
        }

    }

}
