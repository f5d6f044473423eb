/*
 * Drives a native tessellator from managed code. The methods pair up as BeginPolygon/EndPolygon,
 * taking a winding rule and an edge-only flag, and BeginContour/EndContour, taking a Point3DList
 * of points. GetResult returns a TessellationResult wrapper. Each method validates the wrapper
 * with RuntimeChecks, forwards one call through NativeMethods with the native pointer, and keeps
 * the objects involved alive until that call returns. The wrapper tracks no begin or end state, so
 * calls reach native code in whatever order they are made.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class Tessellation : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected Tessellation(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            Tessellation tessellation = new Tessellation(ref reserved);
            NativeHandleImpl.GetOwnership(tessellation);
            return tessellation;
        }

        /// <summary>
        /// Unlike the Interop wrappers, which always report false, read-only status here depends on
        /// the ownership the handle was created with.
        /// </summary>
        public override bool IsReadOnly => InternalIsReadOnlyByOwnership();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe Tessellation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTkTessellation* native = (global::LcTkTessellation*)handleIn.ToPointer();
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (Tessellation)InternalFactory(ref init);
        }

        internal unsafe global::LcTkTessellation* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkTessellation*)handle;
        }

        public void BeginPolygon(TessellationWindingRule windingRule, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool forEdgeOnly)
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, false);
                global::NativeMethods.TessellationBeginPolygon(GetNativePtr(), windingRule, forEdgeOnly);
                GC.KeepAlive(this);
            }
        }

        public void EndPolygon()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, false);
                global::NativeMethods.TessellationEndPolygon(GetNativePtr());
                GC.KeepAlive(this);
            }
        }

        public void BeginContour(Point3DList pointList)
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, false);
                // The tessellator's own pointer is fetched before the argument checks, so
                // RuntimeChecks and GetNativePtr run even when pointList is then rejected.
                global::LcTkTessellation* p1 = GetNativePtr();

                if (null == pointList)
                {
                    throw new ArgumentNullException("pointList", "Argument 'pointList' is null");
                }

                // A list that is non-null but already disposed is rejected with ArgumentException,
                // so the native call never receives a disposed list's handle.
                if (null != (object)pointList && pointList.IsDisposed)
                {
                    throw new System.ArgumentException("Argument 'pointList' has been Disposed", "pointList");
                }

                global::LcLPos3fList* p2 = (global::LcLPos3fList*)NativeHandleImpl.GetHandle(pointList).ToPointer();

                global::NativeMethods.TessellationBeginContour(p1, p2);
                // Both the list and the tessellator stay reachable until the native call has
                // finished using their pointers.
                GC.KeepAlive(pointList);
                GC.KeepAlive(this);
            }
        }

        public void EndContour()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, false);
                global::NativeMethods.TessellationEndContour(GetNativePtr());
                GC.KeepAlive(this);
            }
        }

        public TessellationResult GetResult()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                // Each call wraps the native result pointer in a new TessellationResult with this
                // tessellator as parent; a null native pointer yields null instead of a wrapper.
                return TessellationResult.InternalCreator(new IntPtr(global::NativeMethods.TessellationGetResult(GetNativePtr())), NativeHandleOwnership.eEXTERNAL, this);
            }
        }
    }
}
