/*
 * Wraps a native viewer object in the same NativeHandle pattern as the camera: construction from
 * an init or from a pointer, cleanup driven by ownership, and GC.KeepAlive after every use of the
 * pointer. The radius is read and written directly as a double at the start of the native object.
 * The first-to-third transform is obtained by passing an optional Transform3D handle to suu.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcNvViewer : NativeHandle
    {
        /// <summary>
        /// Mirrors the camera cleanup, but queued ref-counted or wrapper handles go to sux and
        /// unqueued ones to suw with 1u. Weak references are handled the same way, and the handle
        /// is always zeroed at the end.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(bool queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcNvViewer should be supressed for eEXTERNAL");
                }
            }

            void* a;
            if ((a = (void*)(IntPtr)NativeHandleImpl.GetHandle(this)) != null)
            {
                switch (NativeHandleImpl.GetOwnership(this))
                {
                    case NativeHandleOwnership.eREF_COUNTED:
                    case NativeHandleOwnership.eWRAPPER:
                        if (queue)
                        {
                            void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                            global::LcNvViewer* nativePtr = (global::LcNvViewer*)handle;
                            NativeFunctions.sux(nativePtr);
                        }
                        else
                        {
                            // The pointer is only passed to suw when it is non-null, although the
                            // enclosing check has already tested the same handle.
                            global::LcNvViewer* nativePtr = (global::LcNvViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);

                            if (nativePtr != null)
                            {
                                NativeFunctions.suw(nativePtr, 1u);
                            }
                        }

                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        {
                            if (queue)
                            {
                                var weakReference = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                                if (weakReference != null)
                                {
                                    NativeHandleImpl.SetWeakRef(this, 0);
                                    NativeFunctions.ssz(weakReference);
                                }
                            }
                            else
                            {
                                NativeHandleImpl.CleanupAnyWeakRef(this);
                            }

                            break;
                        }
                }
            }

            NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcNvViewer(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcNvViewer viewer = new LcNvViewer(ref reserved);
            NativeHandleImpl.GetOwnership(viewer);
            return viewer;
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
        /// IntPtr.Zero gives null. Otherwise the pointer, the ownership and the parent (as Source)
        /// initialise a new wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static unsafe LcNvViewer InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcNvViewer* nativePtr;
            if ((nativePtr = (global::LcNvViewer*)handleIn.ToPointer()) == null)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = nativePtr;
            init.Ownership = ownership;
            init.Source = parent;

            var result = new LcNvViewer(ref init);
            NativeHandleImpl.GetOwnership(result);
            return result;
            
        }

        /// <summary>
        /// Performs no RuntimeChecks and no KeepAlive, so the caller is responsible for keeping the
        /// wrapper reachable while the pointer is in use.
        /// </summary>
        internal unsafe global::LcNvViewer* GetNativePtr()
        {
            global::LcNvViewer* result = (global::LcNvViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            return result;
        }

        /// <summary>
        /// Reads the first eight bytes of the native viewer as a double directly, without calling a
        /// native function.
        /// </summary>
        public unsafe double GetRadius()
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            double result = *(double*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Stores r unvalidated in the same field GetRadius reads, so negative or NaN values are
        /// kept as given.
        /// </summary>
        public unsafe void SetRadius(double r)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            void* a = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            *(double*)a = r;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Unlike the camera methods, a null transform is allowed here: only a disposed one throws.
        /// </summary>
        public unsafe void GetFirstToThirdTransform(Transform3D transform)
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            if (transform != null && transform.IsDisposed)
            {
                throw new ArgumentException("Argument 'transform' has been Disposed", "transform");
            }
            // Starts as a null pointer, so a null transform reaches suu as a null LcLTransform3f
            // pointer. A live transform replaces it with that transform's handle.
            LcLTransform3f* a = (LcLTransform3f*)0;
            if (null != transform)
            {
                a = (LcLTransform3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(transform);
            }

            NativeFunctions.suu((global::LcNvViewer*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), a);
            // GC.KeepAlive accepts null, so this line is also harmless when no transform was
            // given.
            GC.KeepAlive(transform);
            GC.KeepAlive(this);
        }
    }
}
