using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
	/// <summary>
	/// Represents the result of a tessellation.
	/// </summary>
	public partial class TessellationResult : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected TessellationResult(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			TessellationResult newObj = new TessellationResult(ref reserved);
			// Takes ownership according to the init block; IsReadOnly below depends on this
			// ownership.
			NativeHandleImpl.GetOwnership((NativeHandle)newObj);
			return newObj;
		}

        /// <example>
        /// <para>Gets a value indicating if this object is read only, in which case
        /// any attempt to set properties or invoke methods on this object will
        /// fail.</para>
        /// </example>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool ret_;
				// Read-only status follows how the handle is owned, unlike the interop wrappers,
				// which always report false.
				ret_ = InternalIsReadOnlyByOwnership();
				return ret_;
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		unsafe public static TessellationResult InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcTkTessellationResult* handle = (LcTkTessellationResult*)handleIn;
			if (handle == null)
			{
				// A null native result maps to a null wrapper, so GetResult can return null.
				return null;
			}
			NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
			return (TessellationResult)InternalFactory(ref init);
		}

		internal unsafe LcTkTessellationResult* GetNativePtr()
		{
			return (LcTkTessellationResult*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}

		unsafe private Point3DList GetPointList()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			// The point list is owned by the native side with this result as parent, and is only
			// valid while the result is alive.
			return Point3DList.InternalCreator((IntPtr)LcTkTessellationResult_GetPointListInterop((IntPtr)GetNativePtr()), NativeHandleOwnership.ByNavisworks, (NativeHandle)this);
		}

        /// <example>
        /// <para>Gets the point list of triangles. You can call GetTriangleAtIndex(i) to get a triangle as an array.</para>
        /// </example>
        public Point3DList TrianglePointList { get { return GetPointList(); } }
        /// <example>
        /// <para>Gets the number of triangles.</para>
        /// </example>
		private unsafe int GetTriangleNum()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			int ret_;
			// Each triangle is read with GetTriangleAtIndex, using indices 0 to TriangleNum - 1.
			ret_ = LcTkTessellationResult_GetTriangleNumInterop((IntPtr)GetNativePtr());
			return ret_;
		}

        /// <example>
        /// <para>Gets the number of triangles.</para>
        /// </example>
		public int TriangleNum
		{
			get
			{
				return GetTriangleNum();
			}
		}
        /// <example>
        /// <para>Gets the triangle of the tessellation result.</para>
        /// </example>
		unsafe public Autodesk.Pelvotor.Api.Interop.LcUInt32Vector GetTriangleAtIndex(int index)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			global::LcUInt32Vector* ret_;
			// The index is passed through unchecked; keep it in the range 0 to TriangleNum - 1.
			ret_ = LcTkTessellationResult_GetTriangleAtIndexInterop((IntPtr)GetNativePtr(), index);
			GC.KeepAlive(index);
			// The returned vector holds indices into TrianglePointList; for example, values 0, 1,
			// 2 name the first three points.
			return Autodesk.Pelvotor.Api.Interop.LcUInt32Vector.InternalCreator((IntPtr)ret_, NativeHandleOwnership.ByNavisworks, (NativeHandle)this);
		}

		unsafe private Point3DList GetEdgePointList()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			// Edge points form a list separate from the triangle points; loop indices from
			// GetEdgeLoopAtIndex refer to this list.
			return Point3DList.InternalCreator((IntPtr)LcTkTessellationResult_GetEdgePointListInterop((IntPtr)GetNativePtr()), NativeHandleOwnership.ByNavisworks, (NativeHandle)this);
		}

        /// <example>
        /// <para>Gets the point list of polygon edges. You can call GetEdgeLoopAtIndex(i) to get an edge loop as an array.</para>
        /// </example>
        public Point3DList EdgePointList { get { return GetEdgePointList(); } }
        /// <example>
        /// <para>Gets the number of edge loops.</para>
        /// </example>
		private unsafe int GetEdgeLoopNum()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			int ret_;
			// Each loop is read with GetEdgeLoopAtIndex, using indices 0 to EdgeLoopNum - 1.
			ret_ = LcTkTessellationResult_GetEdgeLoopNumInterop((IntPtr)GetNativePtr());
			return ret_;
		}

        /// <example>
        /// <para>Gets the number of edge loops.</para>
        /// </example>
		public int EdgeLoopNum
		{
			get
			{
				return GetEdgeLoopNum();
			}
		}
        /// <example>
        /// <para>Gets the edge loop of the tessellation result.</para>
        /// </example>
		unsafe public Autodesk.Pelvotor.Api.Interop.LcUInt32Vector GetEdgeLoopAtIndex(int index)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			global::LcUInt32Vector* ret_;
			// Keep the index in the range 0 to EdgeLoopNum - 1; it is not checked here.
			ret_ = LcTkTessellationResult_GetEdgeLoopAtIndexInterop((IntPtr)GetNativePtr(), index);
			GC.KeepAlive(index);
			// The loop vector indexes into EdgePointList and is parented to this result.
			return Autodesk.Pelvotor.Api.Interop.LcUInt32Vector.InternalCreator((IntPtr)ret_, NativeHandleOwnership.ByNavisworks, (NativeHandle)this);
		}
	}

	/// <summary>
	/// Tessellation (polygonization) class is used to subdivide a shape into primitives
	/// </summary>
	public partial class Tessellation : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected Tessellation(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			Tessellation newObj = new Tessellation(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)newObj);
			return newObj;
		}

        /// <example>
        /// <para>Gets a value indicating if this object is read only, in which case
        /// any attempt to set properties or invoke methods on this object will
        /// fail.</para>
        /// </example>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool ret_;
				// Read-only status depends on who owns the native tessellation.
				ret_ = InternalIsReadOnlyByOwnership();
				return ret_;
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		unsafe public static Tessellation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcTkTessellation* handle = (LcTkTessellation*)handleIn;
			if (handle == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
			return (Tessellation)InternalFactory(ref init);
		}

		internal unsafe LcTkTessellation* GetNativePtr()
		{
			return (LcTkTessellation*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}

        /// <example>
        /// <para>Begins a polygon. Tessellation will tessellate the following contour.</para>
        /// </example>
		unsafe public void BeginPolygon(TessellationWindingRule windingRule, [MarshalAs(UnmanagedType.U1)] bool forEdgeOnly)
		{
			// Mutating calls pass false to the runtime check, unlike the queries, which pass true.
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
			// The enum is sent as its integer value; forEdgeOnly is sent as a single byte, as the
			// U1 marshalling on the parameter specifies.
			LcTkTessellation_BeginPolygonInterop((IntPtr)GetNativePtr(), (int)windingRule, forEdgeOnly);
			GC.KeepAlive(windingRule);
			GC.KeepAlive(forEdgeOnly);
			// Keeps this wrapper alive until the native call returns, so the handle is not
			// finalised while in use.
			GC.KeepAlive(this);
		}

        /// <example>
        /// <para>End a polygon. Tessellation will re-compute everything according to the polygon. Result can be gotten in the next step.</para>
        /// </example>
		unsafe public void EndPolygon()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
			// Must follow BeginPolygon and its contours; the result is computed here and read
			// afterwards with GetResult.
			LcTkTessellation_EndPolygonInterop((IntPtr)GetNativePtr());
			GC.KeepAlive(this);
		}

        /// <example>
        /// <para>Begins a contour. Tessellation will tessellate the following contour, the contour points specified by pointList are in the same polygon plane.</para>
        /// </example>
		unsafe public void BeginContour(Point3DList pointList)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
			LcTkTessellation* _this__ = GetNativePtr();
			// A null point list is rejected before any native call.
			if (null == pointList)
			{
				throw new ArgumentNullException("pointList", "Argument 'pointList' is null");
			}
			if (((NativeHandle)pointList) != null)
			{
				// A disposed list would have no valid native handle, so it is rejected before the
				// pointer is taken.
				if (((NativeHandle)pointList).IsDisposed)
				{
					throw new ArgumentException("Argument 'pointList' has been Disposed", "pointList");
				}
			}
			LcLPos3fList* pointList__ = (LcLPos3fList*)NativeHandleImpl.GetHandle((NativeHandle)pointList);
			LcTkTessellation_BeginContourInterop((IntPtr)_this__, (IntPtr)pointList__);
			// Keeps the point list alive until the native call has returned.
			GC.KeepAlive(pointList);
			GC.KeepAlive(this);
		}

        /// <example>
        /// <para>End a contour.</para>
        /// </example>
		unsafe public void EndContour()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
			// Closes the contour opened by BeginContour; contours sit between BeginPolygon and
			// EndPolygon.
			LcTkTessellation_EndContourInterop((IntPtr)GetNativePtr());
			GC.KeepAlive(this);
		}

        /// <example>
        /// <para>Get the result of tessellation.</para>
        /// </example>
		unsafe public TessellationResult GetResult()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			// The result is native-owned with this tessellation as parent, and may be null.
			return TessellationResult.InternalCreator((IntPtr)LcTkTessellation_GetResultInterop((IntPtr)GetNativePtr()), NativeHandleOwnership.ByNavisworks, this);
		}
	}
}
