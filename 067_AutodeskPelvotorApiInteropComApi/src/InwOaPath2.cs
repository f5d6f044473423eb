/*
 * Declares a COM-imported dual interface over a path object, so .NET code can reach it either
 * through its vtable or through IDispatch by DispId. Each member is an InternalCall stub with no
 * body: the runtime marshals the arguments, invokes the native slot, and turns a failing HRESULT
 * into an exception. A ComImport interface's vtable is built only from the members declared in
 * that interface, in declaration order. The member order here is therefore the native slot order
 * and must not be rearranged.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[Guid("AEEEE39A-A8AB-4482-BC71-DE6410547489")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface InwOaPath2 : InwOaPath
	{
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

		/// <summary>
		/// Xtension takes and returns a VARIANT, so any COM-compatible value, or null, crosses
		/// boxed as object; which values it accepts is decided on the native side.
		/// </summary>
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

		/// <summary>
		/// nwInit takes two plain 32-bit integers. FHidden only hides the member from type-library
		/// browsers and does not stop it being called.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(991)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(992)]
		void nwInvalidate();

		/// <summary>
		/// The getter and setter share one DispId, and IDispatch tells them apart by invoke kind
		/// (property get versus property put), so both accessors must keep the same id.
		/// </summary>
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

		/// <summary>
		/// Serialise travels as a BSTR in both directions and is marshalled to and from a .NET
		/// string.
		/// </summary>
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

		/// <summary>
		/// node is an optional VARIANT passed by reference. A C# caller must still supply a
		/// variable, and that variable receives whatever the native call writes back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874880)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwOaAttribute FindAttribute([In] [MarshalAs(UnmanagedType.BStr)] string class_name, [In] bool b_forward, [In] [Optional] [Out] [MarshalAs(UnmanagedType.Struct)] ref object node);
	}
}
