/*
 * Holds two native-handle wrappers. LcOpFileUI wraps an LcOpFileUI pointer, reports itself as
 * never read-only, and exposes a static OnStatusBarClick that needs no instance. GridIntersection
 * wraps an LcOpGridIntersection pointer. It hands out the two grid lines and the level that meet
 * there as new wrappers with eEXTERNAL ownership, parented to the intersection. Both follow the
 * same life cycle: InternalCreator or InternalFactory builds the wrapper, and accessors check it
 * with RuntimeChecks before reading the handle. InternalCleanup then releases the native object
 * according to its ownership and whether the release is queued, and clears the handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpFileUI : NativeHandle
	{
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup is not allowed for eEXTERNAL ownership and throws before anything is
			// released or cleared.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::"
					+ "LcOpFileUI should be supressed for eEXTERNAL");
			}
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
			    if (p != null)
			    {
			        var ownership = NativeHandleImpl.GetOwnership(this);
			        // Unlike the grid wrappers, an immediate release of a wrapper-owned or
			        // reference-counted LcOpFileUI passes the raw handle with 1 to Globals.delete.
			        // A queued release goes to Globals.tlr. The handle is read again just before
			        // each call.
			        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
			        {
			            if (queue)
			            {
			                {
			                    var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
			                    GC.KeepAlive(this);
					            Globals.tlr((global::LcOpFileUI*)thisPtr);
			                }
			            }
			            else
			            {
			                {
			                    var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
			                    GC.KeepAlive(this);
					            Globals.delete(thisPtr, (ulong)(1));
			                }
			            }
			        }
			        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
			        {
			            // A queued weak-reference cleanup clears the stored reference before
			            // Globals.ssz receives it, so the wrapper no longer holds it. An immediate
			            // cleanup uses CleanupAnyWeakRef instead.
			            if (queue)
			            {
			                var ptr = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
			                if (ptr != null)
			                {
			                    NativeHandleImpl.SetWeakRef(this, 0);
			                    Globals.ssz(ptr);
			                }
			            }
			            else
			            {
			                NativeHandleImpl.CleanupAnyWeakRef(this);
			            }
			        }
			    }
			    // Clearing the handle on every path that gets this far makes a repeated cleanup
			    // find a null pointer and release nothing.
			    NativeHandleImpl.SetHandle(this, new IntPtr(null));
			    GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpFileUI(ref NativeHandleInit init) : base(ref init)
		{
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// Builds the wrapper from a NativeHandleInit exactly as the caller filled it in.
			var ret = new LcOpFileUI(ref reserved);
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		public override bool IsReadOnly
		{
			// Always writable, unlike GridLevel and GridIntersection, whose answer depends on
			// their ownership kind.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return false; }
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static LcOpFileUI InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpFileUI ret;
			unsafe
			{
				var native_ptr = (global::LcOpFileUI*)handleIn.ToPointer();
				// A null handle gives a null LcOpFileUI instead of a wrapper with no native object
				// behind it.
				if (null == native_ptr) {
				    return null;
				}
				var init = new NativeHandleInit
				{
					NativePtr = native_ptr,
					Ownership = ownership,
					Source = parent
				};
				ret = new LcOpFileUI(ref init);
			}
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		internal unsafe global::LcOpFileUI* GetNativePtr()
		{
		    // Returns the current handle typed as LcOpFileUI, which is null once InternalCleanup
		    // has run.
		    var p = NativeHandleImpl.GetHandle(this).ToPointer();
		    GC.KeepAlive(this);
		    return (global::LcOpFileUI*)p;
		}

		/// <summary>
		/// Static, so it calls Globals.tln without any LcOpFileUI instance, RuntimeChecks call or
		/// handle read.
		/// </summary>
		public static void OnStatusBarClick()
		{
			unsafe
			{
				{
					Globals.tln();
				}
			}
		}
	}
}

namespace Autodesk.Pelvotor.Api
{
	public partial class GridIntersection : NativeHandle
	{
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// As in the other wrappers, a queued cleanup of an eEXTERNAL intersection throws. This
			// applies to those returned by GridLevel.ClosestIntersection.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::"
					+ "GridIntersection should be supressed for eEXTERNAL");
			}
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
			    if (p != null)
			    {
			        var ownership = NativeHandleImpl.GetOwnership(this);
			        // A queued release goes to Globals.tlm, and an immediate one passes the
			        // pointer with 1 to Globals.tll. Other ownership kinds skip both.
			        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
			        {
			            unchecked
			            {
			                var ptr = (global::LcOpGridIntersection*)p;
			                if (queue)
			                {
			                    {
			                        var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
			                        GC.KeepAlive(this);
					                Globals.tlm((global::LcOpGridIntersection*)thisPtr);
			                    }
			                }
			                else
			                {
			                    if (ptr != null)
			                    {
			                        Globals.tll(ptr, (uint)(1));
			                    }
			                }
			            }
			        }
			        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
			        {
			            if (queue)
			            {
			                // The stored weak reference is zeroed before Globals.ssz receives it,
			                // so the wrapper no longer refers to it afterwards.
			                var ptr = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
			                if (ptr != null)
			                {
			                    NativeHandleImpl.SetWeakRef(this, 0);
			                    Globals.ssz(ptr);
			                }
			            }
			            else
			            {
			                NativeHandleImpl.CleanupAnyWeakRef(this);
			            }
			        }
			    }
			    // The handle ends up null on every path that does not throw, so later accessors
			    // read a null pointer.
			    NativeHandleImpl.SetHandle(this, new IntPtr(null));
			    GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void* InternalWR()
		{
			unsafe
			{
			    // Passes this intersection's pointer, viewed as a weak-reference target, to
			    // Globals.vzd and returns the result untyped.
			    var ret = (void*)Globals.vzd((global::LcUWeakReferenceTarget*)GetNativePtr());
			    GC.KeepAlive(this);
			    return ret;
			}
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected GridIntersection(ref NativeHandleInit init) : base(ref init)
		{
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var ret = new GridIntersection(ref reserved);
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		public override bool IsReadOnly
		{
			// Read-only status follows the ownership kind through InternalIsReadOnlyByOwnership,
			// so eEXTERNAL intersections get the answer for that kind.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return InternalIsReadOnlyByOwnership(); }
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static GridIntersection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			GridIntersection ret;
			unsafe
			{
				var native_ptr = (global::LcOpGridIntersection*)handleIn.ToPointer();
				// A null handle returns null, so callers such as GridLevel.ClosestIntersection
				// pass a null native result straight through.
				if (null == native_ptr) {
				    return null;
				}
				var init = new NativeHandleInit
				{
					NativePtr = native_ptr,
					Ownership = ownership,
					Source = parent
				};
				ret = new GridIntersection(ref init);
			}
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		internal unsafe global::LcOpGridIntersection* GetNativePtr()
		{
		    var p = NativeHandleImpl.GetHandle(this).ToPointer();
		    GC.KeepAlive(this);
		    return (global::LcOpGridIntersection*)p;
		}

		GridLine GetGridline1()
		{
			// Each getter here runs the same checks on this wrapper before its handle is read.
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
				// The native line from Globals.tlk is wrapped with eEXTERNAL ownership and this
				// intersection as Source. Such a wrapper must not be queued for cleanup, and a
				// null result gives null.
				var ret = (GridLine)GridLine.InternalCreator((IntPtr)Globals.tlk((global::LcOpGridIntersection*)p), NativeHandleOwnership.eEXTERNAL, this);
			    GC.KeepAlive(this);
			    return ret;
			}
		}

		public GridLine Line1
		{
			// Each read calls GetGridline1 again, and nothing is cached in this class.
			get { return GetGridline1(); }
		}

		GridLine GetGridline2()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
				// Same as GetGridline1 but through Globals.tlj, giving the other line of the pair.
				var ret = (GridLine)GridLine.InternalCreator((IntPtr)Globals.tlj((global::LcOpGridIntersection*)p), NativeHandleOwnership.eEXTERNAL, this);
			    GC.KeepAlive(this);
			    return ret;
			}
		}

		public GridLine Line2
		{
			get { return GetGridline2(); }
		}

		GridLevel GetLevel()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
				// The level from Globals.tli comes back as a GridLevel with eEXTERNAL ownership
				// parented to this intersection, or null if the native call yields none.
				var ret = (GridLevel)GridLevel.InternalCreator((IntPtr)Globals.tli((global::LcOpGridIntersection*)p), NativeHandleOwnership.eEXTERNAL, this);
			    GC.KeepAlive(this);
			    return ret;
			}
		}

		public GridLevel Level
		{
			get { return GetLevel(); }
		}

		/// <summary>
		/// Position and the two direction properties call GetPointInWorld, GetGridline1Direction
		/// and GetGridline2Direction on every read.
		/// </summary>
		public Point3D Position
		{
			get { return GetPointInWorld(); }
		}

		public UnitVector3D Line1Direction
		{
			get { return GetGridline1Direction(); }
		}

		public UnitVector3D Line2Direction
		{
			get { return GetGridline2Direction(); }
		}

		public string DisplayName
		{
			// DisplayName forwards to SwigDisplayName each time it is read.
			get { return SwigDisplayName(); }
		}
	}
}
