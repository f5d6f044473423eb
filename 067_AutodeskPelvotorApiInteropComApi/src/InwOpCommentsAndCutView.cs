/*
 * Declares three COM interfaces that managed code uses to call native comment and cut-view
 * objects, either through the vtable or late-bound through IDispatch. Each member is an
 * InternalCall stub, so the runtime supplies every body. InwOpComment3 extends InwOpComment2 and
 * repeats all of its members in the same order and with the same DispIds before adding status.
 * InwOpComment2 and InwOpCutView open with the same run of members in the same order. The runtime
 * builds a ComImport interface's vtable only from the members declared on it. Strings cross as
 * BSTR, object values as VARIANT, and the cut view's comment list returns as an InwCommentsColl
 * interface pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi;

using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

/// <summary>
/// The Guid is the interface ID used by QueryInterface when a native object is cast to this type.
/// If it changes, that cast fails with InvalidCastException.
/// </summary>
[ComImport]
[Guid("5914A5A2-BFA5-412B-8636-0C321CC371A9")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface InwOpComment2 : InwOpComment
{
	/// <summary>
	/// The members from here through Copy occupy vtable slots in declaration order. Inserting,
	/// removing or reordering any of them shifts every later slot, so early-bound calls land on the
	/// wrong native function. Late-bound callers go by DispId and are not affected.
	/// </summary>
	[DispId(1610743808)]
	bool nwReadOnly
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		get;
	}

	[DispId(1610743809)]
	bool nwInvalidated
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		get;
	}

	[DispId(1610743810)]
	int nwHandle
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(1610743810)]
		get;
	}

	[DispId(1610743811)]
	int nwID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		get;
	}

	/// <summary>
	/// Xtension sends one VARIANT and receives one. A managed null goes in as an empty VARIANT, and
	/// the result's actual type depends on what the native side returns.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Struct)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743812)]
	object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

	[DispId(1610743813)]
	int nwProcess
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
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
	/// nwInit and nwInvalidate use the small DispIds 991 and 992 rather than numbers from the large
	/// run around them, and both are hidden from type-library browsers. The two ints are passed by
	/// value as 32-bit integers.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(991)]
	[TypeLibFunc(TypeLibFuncFlags.FHidden)]
	void nwInit([In] int nw_ptr, [In] int nw_lock);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(992)]
	[TypeLibFunc(TypeLibFuncFlags.FHidden)]
	void nwInvalidate();

	/// <summary>
	/// A property's getter and setter share one DispId. IDispatch tells them apart by invoke kind,
	/// not by number.
	/// </summary>
	[DispId(1610743817)]
	int nwLock
	{
		[param: In]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		set;
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		get;
	}

	[DispId(1610743819)]
	bool nwOwn
	{
		[param: In]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743819)]
		set;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743819)]
		get;
	}

	/// <summary>
	/// ObjectName has only a getter. The marshaler converts the returned BSTR to a managed string
	/// and frees the native copy.
	/// </summary>
	[DispId(1610743821)]
	string ObjectName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743821)]
		get;
	}

	/// <summary>
	/// Copy returns a VARIANT, so callers get a plain object and must cast it to whatever interface
	/// they need.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Struct)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743822)]
	object Copy();

	/// <summary>
	/// Body and User are read and written as BSTR. Assigning null sends a null BSTR, and an empty
	/// managed string sends an empty one.
	/// </summary>
	[DispId(1610809344)]
	string Body
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		set;
	}

	[DispId(1610809346)]
	string User
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
	}

	/// <summary>
	/// Date is declared as a VARIANT, so the interface places no limit on the kind of value
	/// assigned. Only the native side decides what it accepts.
	/// </summary>
	[DispId(1610809348)]
	object Date
	{
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
	}

	/// <summary>
	/// CommentID is a read-write 32-bit integer with one DispId for both accessors.
	/// </summary>
	[DispId(1610874880)]
	int CommentID
	{
		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[param: In]
		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
	}
}

/// <summary>
/// Every member inherited from InwOpComment2 is repeated here before status. Without the repeats,
/// status would take the first slot of this interface and calls through it would reach an inherited
/// native function.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
[Guid("197CA32D-3446-4328-8770-5517E6060A2B")]
public interface InwOpComment3 : InwOpComment2
{
	[DispId(1610743808)]
	bool nwReadOnly
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		get;
	}

	[DispId(1610743809)]
	bool nwInvalidated
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		get;
	}

	[DispId(1610743810)]
	int nwHandle
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(1610743810)]
		get;
	}

	[DispId(1610743811)]
	int nwID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		get;
	}

	[return: MarshalAs(UnmanagedType.Struct)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743812)]
	object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

	[DispId(1610743813)]
	int nwProcess
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		get;
	}

	[DispId(1610743814)]
	int nwThread
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		get;
	}

	[TypeLibFunc(TypeLibFuncFlags.FHidden)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(991)]
	void nwInit([In] int nw_ptr, [In] int nw_lock);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[TypeLibFunc(TypeLibFuncFlags.FHidden)]
	[DispId(992)]
	void nwInvalidate();

	[DispId(1610743817)]
	int nwLock
	{
		[param: In]
		[DispId(1610743817)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
		[DispId(1610743817)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1610743819)]
	bool nwOwn
	{
		[param: In]
		[DispId(1610743819)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
		[DispId(1610743819)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1610743821)]
	string ObjectName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610743821)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[return: MarshalAs(UnmanagedType.Struct)]
	[DispId(1610743822)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	object Copy();

	[DispId(1610809344)]
	string Body
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
	}

	[DispId(1610809346)]
	string User
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[param: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[param: In]
		set;
	}

	[DispId(1610809348)]
	object Date
	{
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		get;
		[param: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		[param: In]
		set;
	}

	[DispId(1610874880)]
	int CommentID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874880)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610874880)]
		[param: In]
		set;
	}

	/// <summary>
	/// status must stay the last member, after all the inherited slots. The nwECommentStatus value
	/// travels as its underlying integer.
	/// </summary>
	[DispId(1610940416)]
	nwECommentStatus status
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940416)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610940416)]
		[param: In]
		set;
	}
}

/// <summary>
/// InwOpCutView derives from InwOpSavedView. It starts with the same member run as the comment
/// interfaces, then adds name, Type and Comments, which must keep their order.
/// </summary>
[ComImport]
[Guid("9DDD7B94-ABDB-11D4-A05E-00B0D011BBC8")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface InwOpCutView : InwOpSavedView
{
	[DispId(1610743808)]
	bool nwReadOnly
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		get;
	}

	[DispId(1610743809)]
	bool nwInvalidated
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		get;
	}

	[DispId(1610743810)]
	int nwHandle
	{
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		get;
	}

	[DispId(1610743811)]
	int nwID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		get;
	}

	[return: MarshalAs(UnmanagedType.Struct)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743812)]
	object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

	[DispId(1610743813)]
	int nwProcess
	{
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(1610743813)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1610743814)]
	int nwThread
	{
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		get;
	}

	[TypeLibFunc(TypeLibFuncFlags.FHidden)]
	[DispId(991)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void nwInit([In] int nw_ptr, [In] int nw_lock);

	[TypeLibFunc(TypeLibFuncFlags.FHidden)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(992)]
	void nwInvalidate();

	[DispId(1610743817)]
	int nwLock
	{
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(1610743817)]
		set;
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		get;
	}

	[DispId(1610743819)]
	bool nwOwn
	{
		[param: In]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743819)]
		set;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743819)]
		get;
	}

	[DispId(1610743821)]
	string ObjectName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743821)]
		get;
	}

	[return: MarshalAs(UnmanagedType.Struct)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610743822)]
	object Copy();

	/// <summary>
	/// name uses the same DispId as Body in the comment interfaces. There is no clash because
	/// DispIds are resolved per interface.
	/// </summary>
	[DispId(1610809344)]
	string name
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		set;
	}

	/// <summary>
	/// Type declares only a getter, so this interface has no setter slot for it, unlike name.
	/// </summary>
	[DispId(1610809346)]
	nwESavedViewType Type
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		get;
	}

	/// <summary>
	/// Comments is a method rather than a property. The returned interface pointer is wrapped in a
	/// runtime callable wrapper, and a null native pointer comes back as null.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	[DispId(1610809347)]
	InwCommentsColl Comments();
}
