/*
 * Declares a dual COM interface that extends the fragment interface with a single operation,
 * SetLocalToWorldMatrix, which writes the transform that InwOaFragment only lets callers read.
 * Every member of InwOaFragment, and of the base beneath it, is repeated first with the same
 * dispatch ids, because the new method's vtable slot has to come after all of them. Its id opens a
 * third series at 1610874880.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	/// <summary>
	/// This Guid differs from InwOaFragment's: a cast to this type succeeds only if the COM object
	/// answers QueryInterface for it, so an object offering only the older interface throws
	/// InvalidCastException.
	/// </summary>
	[ComImport]
	[Guid("FD4C6180-E237-4A25-8EF2-CDF386836CA5")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface InwOaFragment2 : InwOaFragment
	{
		/// <summary>
		/// These redeclarations hide the inherited members of the same name, so a call through an
		/// InwOaFragment2 reference goes to the slots declared here.
		/// </summary>
		[DispId(1610743808)]
		bool nwReadOnly { [DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [DispId(1610743809)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743810)]
		int nwHandle { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] get; }

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610743812)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743813)] get; }

		[DispId(1610743814)]
		int nwThread { [DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(991)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[DispId(992)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void nwInvalidate();

		/// <summary>
		/// nwLock and nwOwn have hidden setters that share their getter's id, which is why the id
		/// after each one is two higher.
		/// </summary>
		[DispId(1610743817)]
		int nwLock { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743817)] [MethodImpl(MethodImplOptions.InternalCall)] get; [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743817)] [param: In] [MethodImpl(MethodImplOptions.InternalCall)] set; }

		[DispId(1610743819)]
		bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] get; [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

		[DispId(1610743821)]
		string ObjectName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		[DispId(1610809344)]
		InwOaPath path { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] get; }

		[DispId(1610809345)]
		object Geometry { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809345)] get; }

		[DispId(1610809346)]
		object Appearance { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809346)] [return: MarshalAs(UnmanagedType.Struct)] get; }

		[DispId(1610809347)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		InwLTransform3f GetLocalToWorldMatrix();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwLBox3f GetWorldBox();

		[DispId(1610809349)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		InwLBox3f GetLocalBox();

		[DispId(1610809350)]
		bool IsTransformReverses { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809350)] get; }

		/// <summary>
		/// Matrix travels as an interface pointer, and reverses and dynamic are bools, which a COM
		/// interface method marshals by default as VARIANT_BOOL; the @ only escapes the word
		/// dynamic as a parameter name.
		/// </summary>
		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetLocalToWorldMatrix([In] [MarshalAs(UnmanagedType.Interface)] InwLTransform3f Matrix, bool reverses, bool @dynamic);
	}
}
