/*
 * Declares the COM dual interface for a native property node. It carries the same state, identity,
 * extension and copy members as the GUI attribute interface, under the same DispIds. It adds
 * GUIAttributes, which hands back the node's attribute collection. A caller typically takes a
 * node, calls GUIAttributes, and then reads or edits the entries through that collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("F28C180A-E6CE-4CF2-815D-9F0B7BFF7FC2")]
	[ComImport]
	public interface InwGUIPropertyNode : InwBase
	{
		[DispId(1610743808)]
		bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

		[DispId(1610743810)]
		int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		[DispId(1610743812)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		/// <summary>
		/// The attributes on these accessors are listed in a different order than in the other
		/// interfaces, which has no effect; only the order of the members themselves matters.
		/// </summary>
		[DispId(1610743813)]
		int nwProcess { [DispId(1610743813)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(1610743814)]
		int nwThread { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(991)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(992)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void nwInvalidate();

		[DispId(1610743817)]
		int nwLock { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] get; [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] [param: In] set; }

		[DispId(1610743819)]
		bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] get; [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] [param: In] set; }

		[DispId(1610743821)]
		string ObjectName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		/// <summary>
		/// Copy returns its result as a VARIANT, so the caller receives a boxed object and must
		/// cast it to the interface it expects.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// The result is the attribute collection interface, whose items are read by index or by
		/// enumeration.
		/// </summary>
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		InwGUIAttributesColl GUIAttributes();
	}
}
