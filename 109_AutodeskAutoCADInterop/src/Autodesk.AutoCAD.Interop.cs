/*
 * Declares COM interop interfaces through which managed code reaches preference file paths,
 * selection sets and toolbars. None of the methods has a managed body: the runtime forwards each
 * call to the COM object behind the interface. The collection interfaces hand out objects through
 * Item and Add, and the selection-set and toolbar interfaces then work on those objects.
 * Parameters typed object travel as VARIANTs and strings as BSTRs. Each enumerable interface turns
 * the COM enumerator into a .NET IEnumerator, so foreach works on it.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
	/// <summary>
	/// ComImport with this Guid binds the interface to an existing COM interface ID, and a dual
	/// interface can be called through its vtable or through IDispatch. For vtable calls, slots
	/// follow declaration order, so reordering or inserting members sends calls to the wrong COM
	/// method.
	/// </summary>
	[Guid("126721A4-88FE-4E81-A336-D1F33B8337D3")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[DefaultMember("SupportPath")]
	public interface IAcadPreferencesFiles
	{
		/// <summary>
		/// Both strings are marshaled as BSTRs, with the project name acting as the key that
		/// GetProjectFilePath later reads back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743857)]
		void SetProjectFilePath(
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string ProjectName,
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string ProjectFilePath);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743858)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProjectFilePath(
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string ProjectName);
	}

	/// <summary>
	/// DispId 0 on Item, together with DefaultMember, makes Item the default member, which
	/// late-bound callers reach without naming it.
	/// </summary>
	[DefaultMember("Item")]
	[Guid("FFE16430-0501-44F7-ABC0-CFD5FDB7006F")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IAcadSelectionSet : IEnumerable
	{
		/// <summary>
		/// Index goes across as a VARIANT, so any boxed value can be passed and the COM side
		/// decides how to interpret it; the result comes back as an interface pointer wrapped for
		/// managed use.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadEntity Item(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Index);

		/// <summary>
		/// DispId -4 is the standard COM new-enum ID. The custom marshaler turns the returned
		/// enumerator into an IEnumerator, and the new modifier makes this method stand in for
		/// IEnumerable.GetEnumerator.
		/// </summary>
		[TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FRestricted)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// With no MarshalAs, a bool parameter on a COM interface method is marshaled as a
		/// VARIANT_BOOL rather than a 4-byte Win32 BOOL.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Highlight(
			[In] bool bFlag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void Erase();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Update();

		/// <summary>
		/// pSelSet is a VARIANT, so the caller chooses what object or array to box into it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void AddItems(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object pSelSet);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveItems(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Objects);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void Clear();

		/// <summary>
		/// The four optional VARIANTs may be omitted by C# callers, which then pass Type.Missing;
		/// the COM side receives that as an absent argument rather than a null.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Select(
			[In] AcSelect Mode,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Point1,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Point2,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterType,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterData);

		/// <summary>
		/// Point is required while the filter pair stays optional, as in Select.
		/// </summary>
		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SelectAtPoint(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Point,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterType,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		void SelectByPolygon(
			[In] AcSelect Mode,
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object PointsList,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterType,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterData);

		/// <summary>
		/// Only optional filter VARIANTs are taken, so the method can be called with no arguments
		/// at all.
		/// </summary>
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SelectOnScreen(
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterType,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FilterData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		void Delete();
	}

	/// <summary>
	/// Add returns the selection set it creates, which can then be used through the members of
	/// IAcadSelectionSet.
	/// </summary>
	[DefaultMember("Item")]
	[Guid("27C97918-B9BC-4766-8AE1-5D31A79DCE0A")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IAcadSelectionSets : IEnumerable
	{
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadSelectionSet Item(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Index);

		[TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FRestricted)]
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// The name crosses as a BSTR, and the returned interface pointer is wrapped for managed
		/// use.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadSelectionSet Add(
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string Name);
	}

	/// <summary>
	/// The toolbar is itself a collection of toolbar items, indexed through Item and enumerable
	/// with foreach.
	/// </summary>
	[Guid("15D6246A-8C62-4D8B-BD6C-19A3578E1D71")]
	[DefaultMember("Item")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IAcadToolbar : IEnumerable
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		AcadToolbarItem Item(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Index);

		[TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// Index, Name, HelpString and Macro are all required. FlyoutButton is an optional VARIANT
		/// that C# callers may leave out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743829)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadToolbarItem AddToolbarButton(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Index,
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string Name,
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string HelpString,
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string Macro,
			[Optional]
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object FlyoutButton);

		[DispId(1610743830)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadToolbarItem AddSeparator(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Index);

		[DispId(1610743831)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Dock(
			[In] AcToolbarDockStatus Side);

		/// <summary>
		/// All three coordinates go across by value as 32-bit integers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743832)]
		void Float(
			[In] int top,
			[In] int left,
			[In] int NumberFloatRows);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743833)]
		void Delete();
	}

	/// <summary>
	/// Unlike the collection interfaces, this one declares no default member or enumerator.
	/// </summary>
	[Guid("EDE093D1-CFAC-4E70-97F6-C1E525BA8C20")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IAcadToolbarItem
	{
		/// <summary>
		/// Both names come back as BSTR out parameters, and the interop layer converts them to
		/// managed strings.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743821)]
		void GetBitmaps(
			[MarshalAs(UnmanagedType.BStr)]
			out string SmallIconName,
			[MarshalAs(UnmanagedType.BStr)]
			out string LargeIconName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		void SetBitmaps(
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string SmallIconName,
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string LargeIconName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743823)]
		void AttachToolbarToFlyout(
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string MenuGroupName,
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string ToolbarName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743824)]
		void Delete();
	}

	/// <summary>
	/// Item and Add both return AcadToolbar, the interface that exposes the Dock, Float and button
	/// methods.
	/// </summary>
	[DefaultMember("Item")]
	[Guid("36F26901-EEDF-46EB-8D1F-F48B72CF4642")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IAcadToolbars : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadToolbar Item(
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object Index);

		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FRestricted)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// The new toolbar's name is passed as a BSTR, and the created toolbar is returned as an
		/// interface pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743815)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadToolbar Add(
			[In]
			[MarshalAs(UnmanagedType.BStr)]
			string ToolbarName);
	}
}
