/*
 * Declares the dual COM interface through which managed code reads and changes one layer object.
 * Every member has no body and is marked InternalCall, so each get, set or call is forwarded by
 * the runtime to the COM object under its DISPID. Members inherited from IAcadLayer are declared
 * again here, in the same order, because the runtime builds the vtable from this interface's own
 * declaration order. Moving, dropping or inserting a member shifts every later slot, so calls land
 * on the wrong native method. Strings travel as BSTR and object-typed arguments as VARIANT.
 */
namespace Autodesk.AutoCAD.Interop.Common;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The Guid is the identity the COM object is queried for. ComImport means the runtime supplies the
/// implementation, and TypeLibType 4160 marks the interface dual and dispatchable, so it works both
/// through the vtable and through IDispatch.
/// </summary>
[Guid("BF7BB1D4-A757-4E67-A834-6B758D1A2F07")]
[TypeLibType(4160)]
[ComImport]
public interface IAcadLayer2 : IAcadLayer
{
	[DispId(1024)]
	string Handle
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1024)]
		[TypeLibFunc(1024)]
		get;
	}

	[DispId(1025)]
	string ObjectName
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1025)]
		[TypeLibFunc(1024)]
		get;
	}

	/// <summary>
	/// The type codes and values come back as two separate VARIANT out parameters, not one return
	/// value; SetXData takes the same two-part shape as input.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1026)]
	void GetXData([In] [MarshalAs(UnmanagedType.BStr)] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1027)]
	void SetXData([In] [MarshalAs(UnmanagedType.Struct)] object XDataType, [In] [MarshalAs(UnmanagedType.Struct)] object XDataValue);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1028)]
	void Delete();

	[DispId(1029)]
	int ObjectID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1029)]
		[TypeLibFunc(1024)]
		get;
	}

	/// <summary>
	/// Application and Document are marshalled as IDispatch, so callers get late-bound objects
	/// typed object, whereas Database arrives as a typed interface pointer.
	/// </summary>
	[DispId(1030)]
	object Application
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[DispId(1030)]
		[TypeLibFunc(1024)]
		get;
	}

	[DispId(1031)]
	AcadDatabase Database
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(1031)]
		[TypeLibFunc(1088)]
		get;
	}

	[DispId(1032)]
	bool HasExtensionDictionary
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1032)]
		[TypeLibFunc(1024)]
		get;
	}

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1033)]
	[return: MarshalAs(UnmanagedType.Interface)]
	AcadDictionary GetExtensionDictionary();

	[DispId(1034)]
	int OwnerID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1034)]
		[TypeLibFunc(1024)]
		get;
	}

	[DispId(1035)]
	object Document
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[DispId(1035)]
		[TypeLibFunc(1024)]
		get;
	}

	/// <summary>
	/// Erase and color carry TypeLibFunc 64, which hides them in the type library without stopping
	/// calls. Erase keeps DISPID 1141 even though it follows the 1035 block, because IDispatch
	/// calls resolve by id, not by position.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1141)]
	[TypeLibFunc(64)]
	void Erase();

	[DispId(1)]
	AcColor color
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		[TypeLibFunc(64)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		[TypeLibFunc(64)]
		[param: In]
		set;
	}

	/// <summary>
	/// TrueColor is a separate property from color with its own DISPID, and it exchanges an
	/// AcadAcCmColor interface pointer in both directions rather than an AcColor value.
	/// </summary>
	[DispId(11)]
	AcadAcCmColor TrueColor
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		[param: In]
		[param: MarshalAs(UnmanagedType.Interface)]
		set;
	}

	[DispId(2)]
	bool Freeze
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		[param: In]
		set;
	}

	[DispId(3)]
	bool LayerOn
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		[param: In]
		set;
	}

	[DispId(4)]
	string Linetype
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(4)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	[DispId(5)]
	bool Lock
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		[param: In]
		set;
	}

	[DispId(6)]
	string Name
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(6)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	[DispId(7)]
	bool Plottable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		[param: In]
		set;
	}

	[DispId(8)]
	bool ViewportDefault
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		[param: In]
		set;
	}

	[DispId(9)]
	string PlotStyleName
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(9)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	[DispId(10)]
	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
	ACAD_LWEIGHT Lineweight
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		set;
	}

	[DispId(12)]
	string Description
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(12)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	/// <summary>
	/// Used has only a getter, so it can be read but not assigned through this interface.
	/// </summary>
	[DispId(13)]
	bool Used
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		get;
	}
}
