/*
 * Declares the COM dual interface through which .NET code reads a native GUI attribute's state
 * flags, identity, names and property collection. Each member is a runtime-dispatched call on the
 * native object, so no managed code runs here. COM interop builds the vtable only from members
 * declared on this interface and ignores inherited ones, so every slot must be listed here in
 * type-library order. Reordering, inserting or deleting a member shifts every later slot, and
 * calls then reach the wrong native method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	/// <summary>
	/// Because the interface is both dual and dispatchable, callers can bind through the vtable or
	/// late-bound through IDispatch by DispId, so each DispId must stay equal to the native one as
	/// well as the declaration order.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("AD5C4959-032C-4CE4-9FE6-68C1089A4C07")]
	[ComImport]
	public interface InwGUIAttribute2 : InwGUIAttribute
	{
		[DispId(1610743808)]
		bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

		[DispId(1610743810)]
		int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		/// <summary>
		/// Both the argument and the result cross as VARIANTs, so a boxed managed value becomes a
		/// VARIANT of the matching type, and the returned object's runtime type depends on what the
		/// native side puts in the VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743813)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		[DispId(1610743814)]
		int nwThread { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		/// <summary>
		/// These two hidden members use the fixed DispIds 991 and 992 instead of the sequential
		/// numbers around them, and late-bound callers find them only by these values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(991)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(992)]
		void nwInvalidate();

		[DispId(1610743817)]
		int nwLock { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743817)] [param: In] set; }

		[DispId(1610743819)]
		bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] get; [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743819)] [param: In] set; }

		/// <summary>
		/// The returned BSTR is converted to a managed string, and the marshaler frees the native
		/// buffer.
		/// </summary>
		[DispId(1610743821)]
		string ObjectName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// The interface pointer is returned wrapped in a runtime-callable wrapper typed as
		/// InwOaPropertyColl.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwOaPropertyColl Properties();

		[DispId(1610809345)]
		string name { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809345)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(1610809346)]
		string ClassName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809346)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(1610809347)]
		string ClassUserName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809347)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(1610874880)]
		bool UserDefined { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610874880)] get; }
	}
}
