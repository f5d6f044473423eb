/*
 * Declares the dual COM interface for a fragment, derived from InwBase, exposing its path,
 * geometry, appearance, local-to-world transform and bounding boxes alongside the common handle,
 * lock and ownership members. Members are declared in vtable order, so inserting or reordering one
 * shifts every later slot and breaks early-bound calls. Dispatch ids form two series, one for the
 * shared members and one starting at 1610809344 for the fragment's own.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("7CA0D687-EAFF-11D4-A066-00B0D011BBC8")]
	public interface InwOaFragment : InwBase
	{
		[DispId(1610743808)]
		bool nwReadOnly { [DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [DispId(1610743809)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743810)]
		int nwHandle { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] get; }

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		/// <summary>
		/// Struct marshalling maps vIn and the result to VARIANT, so the managed caller passes and
		/// receives plain object.
		/// </summary>
		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743813)] get; }

		[DispId(1610743814)]
		int nwThread { [DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		[DispId(991)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(992)]
		void nwInvalidate();

		[DispId(1610743817)]
		int nwLock { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] [DispId(1610743817)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] set; }

		[DispId(1610743819)]
		bool nwOwn { [DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] [TypeLibFunc(TypeLibFuncFlags.FHidden)] set; }

		/// <summary>
		/// BStr marshalling copies the returned BSTR into a managed string and frees the unmanaged
		/// BSTR afterwards.
		/// </summary>
		[DispId(1610743821)]
		string ObjectName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// path comes back as a typed interface pointer, while Geometry and Appearance come back as
		/// VARIANTs, so a caller has to cast or query those to reach any interface on them.
		/// </summary>
		[DispId(1610809344)]
		InwOaPath path { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] get; }

		[DispId(1610809345)]
		object Geometry { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809345)] get; }

		[DispId(1610809346)]
		object Appearance { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(1610809346)] get; }

		/// <summary>
		/// Each of these three methods returns an interface pointer that the runtime wraps in a
		/// runtime callable wrapper; the native object stays alive until that wrapper is released
		/// or collected.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwLTransform3f GetLocalToWorldMatrix();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwLBox3f GetWorldBox();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(1610809349)]
		InwLBox3f GetLocalBox();

		/// <summary>
		/// Every member in this block is a method or a getter-only property, so its ids rise by
		/// one, from 1610809344 at path to 1610809350 here.
		/// </summary>
		[DispId(1610809350)]
		bool IsTransformReverses { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809350)] get; }
	}
}
