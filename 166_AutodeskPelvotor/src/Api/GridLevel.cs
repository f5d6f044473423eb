/*
 * Wraps a native LcOpGridLevel pointer held by the NativeHandle base so callers can read a grid
 * level's label and elevation and ask for the grid intersection nearest a point. InternalCreator
 * and InternalFactory build instances from a NativeHandleInit carrying the pointer, its ownership
 * kind and a parent. Each accessor runs NativeHandleImpl.RuntimeChecks, reads the handle and calls
 * into Globals. InternalCleanup releases the pointer according to its ownership and then clears
 * the handle.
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

namespace Autodesk.Pelvotor.Api
{
	public class GridLevel : NativeHandle
	{
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of a wrapper with eEXTERNAL ownership is rejected with an exception
			// before the handle is read or cleared.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::"
					+ "GridLevel should be supressed for eEXTERNAL");
			}
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    // Keeps the wrapper reachable until the raw pointer has been read, so the garbage
			    // collector cannot reclaim it in the middle of the read.
			    GC.KeepAlive(this);
			    if (p != null)
			    {
			        var ownership = NativeHandleImpl.GetOwnership(this);
			        // Wrapper-owned and reference-counted pointers share one release path. A
			        // queued cleanup hands the pointer to Globals.tla, and an immediate one passes
			        // it with the value 1 to Globals.tkz.
			        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
			        {
			            unchecked
			            {
			                var ptr = (global::LcOpGridLevel*)p;
			                if (queue)
			                {
			                    {
			                        var thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
			                        GC.KeepAlive(this);
					                Globals.tla((global::LcOpGridLevel*)thisPtr);
			                    }
			                }
			                else
			                {
			                    if (ptr != null)
			                    {
			                        Globals.tkz(ptr, (uint)(1));
			                    }
			                }
			            }
			        }
			        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
			        {
			            // For a weak reference, a queued cleanup zeroes the stored reference
			            // before passing it to Globals.ssz, so the wrapper no longer holds it. An
			            // immediate cleanup leaves the work to CleanupAnyWeakRef. eEXTERNAL
			            // ownership releases nothing at all.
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
			    // The handle is cleared whether or not anything was released, so a second cleanup
			    // finds p null and skips the release step.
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
		protected GridLevel(ref NativeHandleInit init) : base(ref init)
		{
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var ret = new GridLevel(ref reserved);
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return InternalIsReadOnlyByOwnership(); }
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static GridLevel InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			GridLevel ret;
			unsafe
			{
				// A null handle yields a null GridLevel rather than a wrapper around a null
				// pointer. Otherwise parent is kept as Source next to the ownership kind.
				var native_ptr = (global::LcOpGridLevel*)handleIn.ToPointer();
				if (null == native_ptr) {
				    return null;
				}
				var init = new NativeHandleInit
				{
					NativePtr = native_ptr,
					Ownership = ownership,
					Source = parent
				};
				ret = new GridLevel(ref init);
			}
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		internal unsafe global::LcOpGridLevel* GetNativePtr()
		{
		    var p = NativeHandleImpl.GetHandle(this).ToPointer();
		    GC.KeepAlive(this);
		    return (global::LcOpGridLevel*)p;
		}

		string GetLabel()
		{
			// The read accessors in these classes pass true here, while LcOpModel.SetOrientation
			// passes false.
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
				string ret;
				{
				    var p = NativeHandleImpl.GetHandle(this).ToPointer();
				    GC.KeepAlive(this);
					// The native wide string is copied through the callback's allocator and turned
					// into a managed string before the callback is disposed at the end of the
					// using block.
					using(var cb = new SWIGTYPE_p_wchar_t_CallBack(__AllocHelper.__Alloc, __DeleteHelper.__Delete))
					{
						LcstringHelper.LcwstringCopyOut(Globals.tky((global::LcOpGridLevel*)p), cb.CPtr);
						ret = LcstringHelper.Lcwstring2stringCopy(cb.CPtr);
					}
				}
				GC.KeepAlive(this);
				return ret;
			}
		}

		public string DisplayName
		{
			get { return GetLabel(); }
		}

		double GetElevation()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
				double ret;
				{
				    var p = NativeHandleImpl.GetHandle(this).ToPointer();
				    GC.KeepAlive(this);
				    ret = Globals.tkx((global::LcOpGridLevel*)p);
				}
			    GC.KeepAlive(this);
			    return ret;
			}
		}

		public double Elevation
		{
			get { return GetElevation(); }
		}

		public GridIntersection ClosestIntersection(Point3D point)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
			    // point must be non-null and not yet disposed before its handle is read. Either
			    // failure throws, and the native call is then never made.
			    if (null == (NativeHandle)point)
			    {
			        throw new ArgumentNullException("point", "Argument 'point' is null");
			    }
			    unchecked
			    {
			        if (point != null && point.IsDisposed)
			        {
			            throw new ArgumentException("Argument 'point' has been Disposed", "point");
			        }
			    }
			    var temp_point = NativeHandleImpl.GetHandle(point).ToPointer();
				// The native result is wrapped with eEXTERNAL ownership and this level as parent,
				// so its cleanup must not be queued. A null native result gives a null
				// GridIntersection.
				var ret = (GridIntersection)GridIntersection.InternalCreator((IntPtr)Globals.tkw((global::LcOpGridLevel*)p, (global::LcLPos3f*)temp_point), NativeHandleOwnership.eEXTERNAL, this);
					GC.KeepAlive(point);
			    GC.KeepAlive(this);
			    return ret;
			}
		}
	}
}
