/*
 * Declares the dual COM interface for the layer collection. Besides the repeated base members, it
 * indexes, counts, enumerates and adds layers, and the runtime forwards each call to the COM
 * object by DISPID. As with the single-layer interface, members keep the base interface's order
 * because the vtable follows declaration order.
 */
namespace Autodesk.AutoCAD.Interop.Common;

using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[Guid("40C71296-4BB6-4A00-AC4A-4EF14168282E")]
[TypeLibType(4160)]
[ComImport]
[DefaultMember("Item")]
public interface IAcadLayers2 : IAcadLayers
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

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1141)]
	[TypeLibFunc(64)]
	void Erase();

	/// <summary>
	/// Index is passed as a VARIANT, so the caller chooses its runtime type; the result is the
	/// layer's interface pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(0)]
	[return: MarshalAs(UnmanagedType.Interface)]
	AcadLayer Item([In] [MarshalAs(UnmanagedType.Struct)] object Index);

	[DispId(1)]
	int Count
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		get;
	}

	/// <summary>
	/// DISPID -4 is the standard enumerator id. The custom marshaler turns the COM enumerator into
	/// a .NET IEnumerator, which lets foreach walk the collection, and TypeLibFunc 65 hides and
	/// restricts the member in the type library.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(-4)]
	[TypeLibFunc(65)]
	[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	IEnumerator GetEnumerator();

	/// <summary>
	/// Add takes the new layer's name as a BSTR and returns the layer as an interface pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(2)]
	[return: MarshalAs(UnmanagedType.Interface)]
	AcadLayer Add([In] [MarshalAs(UnmanagedType.BStr)] string Name);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(3)]
	void GenerateUsageData();
}
