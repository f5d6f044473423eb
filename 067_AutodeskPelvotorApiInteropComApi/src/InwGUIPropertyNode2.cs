/*
 * Declares the second version of the property-node interface, reached from an InwGUIPropertyNode
 * reference by a cast, which makes the runtime QueryInterface for this Guid. It repeats every
 * member of the first version in the same order and with the same DispIds. It then appends
 * RemoveUserDefined and SetUserDefined, so its vtable extends the earlier one and its first slots
 * stay the same.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("27C88BFB-387A-4BE0-B71D-1EA1056CC281")]
	[ComImport]
	public interface InwGUIPropertyNode2 : InwGUIPropertyNode
	{
		[DispId(1610743808)]
		bool nwReadOnly { [DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [DispId(1610743809)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743810)]
		int nwHandle { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743810)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743811)]
		int nwID { [DispId(1610743811)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743813)] get; }

		[DispId(1610743814)]
		int nwThread { [DispId(1610743814)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(991)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(992)]
		void nwInvalidate();

		[DispId(1610743817)]
		int nwLock { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] get; [DispId(1610743817)] [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }

		[DispId(1610743819)]
		bool nwOwn { [DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall)] get; [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743819)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

		[DispId(1610743821)]
		string ObjectName { [DispId(1610743821)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// GUIAttributes keeps the DispId it has in the first version, so late-bound callers that
		/// bind by number find it on both versions.
		/// </summary>
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwGUIAttributesColl GUIAttributes();

		/// <summary>
		/// The index is a 32-bit int passed unchanged to the native side, which decides its base
		/// and range; an out-of-range value surfaces only as an exception raised from the returned
		/// HRESULT.
		/// </summary>
		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveUserDefined([In] int ndx);

		/// <summary>
		/// Both names are marshaled as BSTRs allocated for the call and freed after it, and a null
		/// string is passed as a null BSTR; props crosses as an interface pointer to
		/// InwOaPropertyVec.
		/// </summary>
		[DispId(1610874881)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetUserDefined([In] int ndx, [In] [MarshalAs(UnmanagedType.BStr)] string user_name, [In] [MarshalAs(UnmanagedType.BStr)] string internal_name, [In] [MarshalAs(UnmanagedType.Interface)] InwOaPropertyVec props);
	}
}
