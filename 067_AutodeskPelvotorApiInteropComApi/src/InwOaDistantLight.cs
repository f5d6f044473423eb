/*
 * Declares a dual COM interface for a distant light, so managed code can call the unmanaged object
 * either through its vtable or by dispatch id. The interface extends InwOaCommonLight but lists
 * every inherited member again, in order, because a ComImport interface's vtable slots follow only
 * its own declaration order. Members fall into three blocks, each with its own dispatch id series:
 * shared object plumbing, the color and eye settings, then Direction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	/// <summary>
	/// The Guid is the interface id the runtime passes to QueryInterface when a COM object is cast
	/// to this type, so it has to match the one the native object answers to.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("1F904A10-5F37-11D5-A06E-00B0D011BBC8")]
	public interface InwOaDistantLight : InwOaCommonLight
	{
		/// <summary>
		/// No accessor has a body: InternalCall hands each call to the runtime, which forwards it
		/// to the COM object and turns a failing HRESULT into an exception.
		/// </summary>
		[DispId(1610743808)]
		bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

		[DispId(1610743810)]
		int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		/// <summary>
		/// Struct marshalling passes vIn and the result as VARIANTs, so any value a VARIANT can
		/// hold arrives here as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [DispId(1610743813)] get; }

		[DispId(1610743814)]
		int nwThread { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

		/// <summary>
		/// nwInit and nwInvalidate carry the small ids 991 and 992, so the main series jumps from
		/// nwThread at 1610743814 to nwLock at 1610743817, skipping 1610743815 and 1610743816;
		/// Hidden keeps both out of type library browsers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(991)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[DispId(992)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void nwInvalidate();

		/// <summary>
		/// A property with a setter uses one id for both get and set, and the next member's id is
		/// two higher: nwLock 1610743817, nwOwn 1610743819, ObjectName 1610743821.
		/// </summary>
		[DispId(1610743817)]
		int nwLock { [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] [param: In] [TypeLibFunc(TypeLibFuncFlags.FHidden)] set; }

		[DispId(1610743819)]
		bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] get; [TypeLibFunc(TypeLibFuncFlags.FHidden)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] [param: In] set; }

		[DispId(1610743821)]
		string ObjectName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		[DispId(1610809344)]
		InwLVec3f AmbientColor { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

		[DispId(1610809346)]
		InwLVec3f DiffuseColor { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809346)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809346)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

		[DispId(1610809348)]
		InwLVec3f SpecularColor { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809348)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(1610809348)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

		[DispId(1610809350)]
		bool IsEye { [DispId(1610809350)] [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809350)] [param: In] set; }

		[DispId(1610874880)]
		InwLUnitVec3f Direction { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610874880)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610874880)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }
	}
}
