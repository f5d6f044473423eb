/*
 * Adds to LcOpModel, an LcOpSceneRef wrapper around a native LcOpModel pointer, read access to its
 * logical and physical filenames, its display name and its transform. It also adds SetOrientation,
 * which writes three orientation vectors. Each string accessor copies a native wide string into a
 * managed string through an allocation callback. The model always reports itself as writable, and
 * each call checks the wrapper with RuntimeChecks before reading its handle.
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
	public partial class LcOpModel : LcOpSceneRef
	{
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpModel(ref NativeHandleInit init) : base(ref init)
		{
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// Constructs the model from a NativeHandleInit already filled in by the caller, with
			// whatever ownership it carries.
			var ret = new LcOpModel(ref reserved);
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		public override bool IsReadOnly
		{
			// Reported as writable regardless of ownership, unlike the grid wrappers.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return false; }
		}

		internal unsafe global::LcOpModel* GetNativePtr()
		{
		    // Returns the base handle typed as LcOpModel, which is null once the handle has been
		    // cleared.
		    var p = NativeHandleImpl.GetHandle(this).ToPointer();
		    GC.KeepAlive(this);
		    return (global::LcOpModel*)p;
		}

		string GetLogicalFilename()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
				string ret;
				{
				    var p = NativeHandleImpl.GetHandle(this).ToPointer();
				    GC.KeepAlive(this);
					// The wide string from Globals.tlw is copied through the callback and
					// converted to a managed string before the using block disposes the callback.
					using(var cb = new SWIGTYPE_p_wchar_t_CallBack(__AllocHelper.__Alloc, __DeleteHelper.__Delete))
					{
						LcstringHelper.LcwstringCopyOut(Globals.tlw((global::LcOpModel*)p), cb.CPtr);
						ret = LcstringHelper.Lcwstring2stringCopy(cb.CPtr);
					}
				}
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// The logical and physical filenames come from separate native calls, Globals.tlw and
		/// Globals.tlv, and each is fetched again on every read.
		/// </summary>
		public string LogicalFilename
		{
			get { return GetLogicalFilename(); }
		}

		string GetPhysicalFilename()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
				string ret;
				{
				    var p = NativeHandleImpl.GetHandle(this).ToPointer();
				    GC.KeepAlive(this);
					using(var cb = new SWIGTYPE_p_wchar_t_CallBack(__AllocHelper.__Alloc, __DeleteHelper.__Delete))
					{
						// Same copy-out sequence as the logical filename, but reading Globals.tlv.
						LcstringHelper.LcwstringCopyOut(Globals.tlv((global::LcOpModel*)p), cb.CPtr);
						ret = LcstringHelper.Lcwstring2stringCopy(cb.CPtr);
					}
				}
				GC.KeepAlive(this);
				return ret;
			}
		}

		public string PhysicalFilename
		{
			get { return GetPhysicalFilename(); }
		}

		string GetDisplayName()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			unsafe
			{
				string ret;
				{
				    var p = NativeHandleImpl.GetHandle(this).ToPointer();
				    GC.KeepAlive(this);
					using(var cb = new SWIGTYPE_p_wchar_t_CallBack(__AllocHelper.__Alloc, __DeleteHelper.__Delete))
					{
						LcstringHelper.LcwstringCopyOut(Globals.tlu((global::LcOpModel*)p), cb.CPtr);
						ret = LcstringHelper.Lcwstring2stringCopy(cb.CPtr);
					}
				}
				GC.KeepAlive(this);
				return ret;
			}
		}

		public string DisplayName
		{
			get { return GetDisplayName(); }
		}

		public Transform3D Transform
		{
			get { return GetTransform(); }
		}

		public void SetOrientation(Vector3D up_vector, Vector3D north_vector, Vector3D front_vector)
		{
			// Passes false where the read accessors pass true.
			NativeHandleImpl.RuntimeChecks(this, false);
			unsafe
			{
			    var p = NativeHandleImpl.GetHandle(this).ToPointer();
			    GC.KeepAlive(this);
			    // The vectors are checked in the order up, north, front, first for null and then
			    // for disposal. The first failure throws and the native call is skipped, so
			    // nothing is partly written.
			    if (null == (NativeHandle)up_vector)
			    {
			        throw new ArgumentNullException("up_vector", "Argument 'up_vector' is null");
			    }
			    unchecked
			    {
			        if (up_vector != null && up_vector.IsDisposed)
			        {
			            throw new ArgumentException("Argument 'up_vector' has been Disposed", "up_vector");
			        }
			    }
			    if (null == (NativeHandle)north_vector)
			    {
			        throw new ArgumentNullException("north_vector", "Argument 'north_vector' is null");
			    }
			    unchecked
			    {
			        if (north_vector != null && north_vector.IsDisposed)
			        {
			            throw new ArgumentException("Argument 'north_vector' has been Disposed", "north_vector");
			        }
			    }
			    if (null == (NativeHandle)front_vector)
			    {
			        throw new ArgumentNullException("front_vector", "Argument 'front_vector' is null");
			    }
			    unchecked
			    {
			        if (front_vector != null && front_vector.IsDisposed)
			        {
			            throw new ArgumentException("Argument 'front_vector' has been Disposed", "front_vector");
			        }
			    }
			    // The raw handles are read only after all three vectors have passed their checks.
			    var temp_up_vector = NativeHandleImpl.GetHandle(up_vector).ToPointer();
			    var temp_north_vector = NativeHandleImpl.GetHandle(north_vector).ToPointer();
			    var temp_front_vector = NativeHandleImpl.GetHandle(front_vector).ToPointer();
				// All three vectors go to Globals.pbg in one call, as LcLVec3f pointers alongside
				// the model pointer.
				Globals.pbg((global::LcOpModel*)p, (global::LcLVec3f*)temp_up_vector, (global::LcLVec3f*)temp_north_vector, (global::LcLVec3f*)temp_front_vector);
					// Each vector and the model stay reachable until Globals.pbg has returned,
					// since only raw pointers were passed to it.
					GC.KeepAlive(up_vector);
					GC.KeepAlive(north_vector);
					GC.KeepAlive(front_vector);
			    GC.KeepAlive(this);
			}
		}
	}
}
