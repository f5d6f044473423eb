/*
 * Presents the output of a tessellation as two sets of native data. Triangles come as a point
 * list, a triangle count and one LcUInt32Vector per triangle. Edge loops come as an edge point
 * list, a loop count and one LcUInt32Vector per loop. Every accessor runs RuntimeChecks and calls
 * NativeMethods with the native pointer. Accessors that return objects wrap the native pointer in
 * a new wrapper with this result as parent, while the counts return plain integers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class TessellationResult : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected TessellationResult(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            TessellationResult result = new TessellationResult(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }

        public override bool IsReadOnly => InternalIsReadOnlyByOwnership();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe TessellationResult InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTkTessellationResult* native = (global::LcTkTessellationResult*)handleIn.ToPointer();
            // A handle of IntPtr.Zero, for example, becomes a null pointer and the method returns
            // null, so Tessellation.GetResult yields null rather than an empty result.
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (TessellationResult)InternalFactory(ref init);
        }

        internal unsafe global::LcTkTessellationResult* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkTessellationResult*)handle;
        }

        private Point3DList GetPointList()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                return Point3DList.InternalCreator(new IntPtr(global::NativeMethods.TessellationResultGetPointList(GetNativePtr())), NativeHandleOwnership.eEXTERNAL, this);
            }
        }

        /// <summary>
        /// Each read builds a new Point3DList wrapper, so keep the returned object in a local when
        /// using it repeatedly instead of re-reading the property.
        /// </summary>
        public Point3DList TrianglePointList => GetPointList();

        private int GetTriangleNum()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                int count = global::NativeMethods.TessellationResultGetTriangleNum(GetNativePtr());
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// The count is re-read from native code on every access; store it in a local before
        /// looping over GetTriangleAtIndex to avoid one extra native call per iteration.
        /// </summary>
        public int TriangleNum => GetTriangleNum();

        public Autodesk.Pelvotor.Api.Interop.LcUInt32Vector GetTriangleAtIndex(int index)
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                // The index is handed to native code without a managed range check; a null native
                // pointer produces a null vector rather than an exception.
                return Autodesk.Pelvotor.Api.Interop.LcUInt32Vector.InternalCreator(new IntPtr(global::NativeMethods.TessellationResultGetTriangleAtIndex(GetNativePtr(), index)), NativeHandleOwnership.eEXTERNAL, this);
            }
        }

        private Point3DList GetEdgePointList()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                return Point3DList.InternalCreator(new IntPtr(global::NativeMethods.TessellationResultGetEdgePointList(GetNativePtr())), NativeHandleOwnership.eEXTERNAL, this);
            }
        }

        public Point3DList EdgePointList => GetEdgePointList();

        private int GetEdgeLoopNum()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                int count = global::NativeMethods.TessellationResultGetEdgeLoopNum(GetNativePtr());
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// Read by its own native call, separate from TriangleNum, and fetched again on each
        /// access.
        /// </summary>
        public int EdgeLoopNum => GetEdgeLoopNum();

        public Autodesk.Pelvotor.Api.Interop.LcUInt32Vector GetEdgeLoopAtIndex(int index)
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                // Builds a fresh LcUInt32Vector wrapper each time, with this result as parent, so
                // repeated calls with the same index return distinct objects.
                return Autodesk.Pelvotor.Api.Interop.LcUInt32Vector.InternalCreator(new IntPtr(global::NativeMethods.TessellationResultGetEdgeLoopAtIndex(GetNativePtr(), index)), NativeHandleOwnership.eEXTERNAL, this);
            }
        }
    }
}
