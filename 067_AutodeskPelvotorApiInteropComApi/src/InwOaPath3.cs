/*
 * Declares a COM-imported dual interface that extends InwOaPath2 with two calls: one returns
 * another path as InwOaPath, and one returns a bounding box as InwLBox3f. Every member InwOaPath2
 * declares is repeated here with the same DispIds and in the same order, because the CLR builds a
 * ComImport interface's vtable only from that interface's own declarations. The repeated block
 * forms the leading slots and the new members follow it. Adding or reordering anything above
 * GetNextInstance would shift those slots and route calls to the wrong native functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[Guid("91BB3781-7F61-45E9-8008-11928D686EB5")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface InwOaPath3 : InwOaPath2
	{
		/// <summary>
		/// Redeclaring these members hides the inherited ones in C#, so calls made through an
		/// InwOaPath3 reference bind to this interface's slots.
		/// </summary>
		[DispId(1610743808)]
		bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

		[DispId(1610743810)]
		int nwHandle
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743810)]
			get;
		}

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743813)]
			get;
		}

		[DispId(1610743814)]
		int nwThread
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743814)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(991)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(992)]
		void nwInvalidate();

		[DispId(1610743817)]
		int nwLock
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743817)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743817)]
			[param: In]
			set;
		}

		[DispId(1610743819)]
		bool nwOwn
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743819)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743819)]
			[param: In]
			set;
		}

		[DispId(1610743821)]
		string ObjectName
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743821)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// ArrayData is read and written as a VARIANT, so the value crosses as whatever variant
		/// type the native side produces or accepts, boxed as object.
		/// </summary>
		[DispId(1610809344)]
		object ArrayData
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809344)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809344)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[DispId(1610809346)]
		string Serialise
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809346)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809346)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwPathNodesColl Nodes();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809349)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwNodeFragsColl Fragments();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874880)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwOaAttribute FindAttribute([In] [MarshalAs(UnmanagedType.BStr)] string class_name, [In] bool b_forward, [In] [Optional] [Out] [MarshalAs(UnmanagedType.Struct)] ref object node);

		/// <summary>
		/// GetNextInstance returns the base InwOaPath interface pointer. A caller that needs
		/// InwOaPath3 members must cast it, and the cast performs a QueryInterface on the native
		/// object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940416)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwOaPath GetNextInstance();

		/// <summary>
		/// GetBoundingBox occupies the last vtable slot, so any further member has to be added
		/// after it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940417)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwLBox3f GetBoundingBox();
	}
}
