/*
 * Declares the COM-imported dual interface IAcadArc2, through which managed code drives a native
 * arc object. There is no managed implementation: every member is an InternalCall stub that the
 * runtime's COM interop layer forwards to the native object. Calls go either through the vtable or
 * through IDispatch by each member's DispId. Strings travel as BSTRs, points and other loose
 * values as VARIANTs, and returned objects as IDispatch or interface pointers. The members run
 * from general object services, through entity display and editing, to arc geometry under DispIds
 * 1 to 12, and their declaration order must match the native vtable exactly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Autodesk.AutoCAD.Interop.Common
{
	/// <summary>
	/// ComImport with this Guid makes every cast to IAcadArc2 query the native object for exactly
	/// this interface identifier, so changing the Guid makes those casts fail. The members of
	/// IAcadArc are restated below because the CLR builds a COM-imported interface's vtable only
	/// from that interface's own declarations.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("0aa7a517-f7a8-4372-bcc9-dec7f6dbf9cc")]
	public interface IAcadArc2 : IAcadArc
	{
		/// <summary>
		/// With the default dual layout, the three IUnknown and four IDispatch methods take slots 0
		/// to 6. So this getter sits in slot 7, ObjectName's getter in slot 8, and each later
		/// accessor takes the next slot in declaration order. Inserting or reordering a member
		/// misroutes every vtable call after it.
		/// </summary>
		[DispId(1024)]
		string Handle
		{
			[DispId(1024), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(1025)]
		string ObjectName
		{
			[DispId(1025), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		/// <summary>
		/// Both out parameters are filled with VARIANTs produced on the native side, so the caller
		/// receives boxed objects and must inspect or cast them before use.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1026)]
		void GetXData([In, MarshalAs(UnmanagedType.BStr)] string AppName, [Out, MarshalAs(UnmanagedType.Struct)] out object XDataType, [Out, MarshalAs(UnmanagedType.Struct)] out object XDataValue);
		/// <summary>
		/// Both arguments are marshalled as VARIANTs, so their contents must be types a VARIANT can
		/// carry. A failing HRESULT from the native call surfaces as an exception in managed code.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1027)]
		void SetXData([In, MarshalAs(UnmanagedType.Struct)] object XDataType, [In, MarshalAs(UnmanagedType.Struct)] object XDataValue);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1028)]
		void Delete();
		/// <summary>
		/// The LONG_PTR alias on a long gives a pointer-sized id. ObjectID32 and OwnerID32 further
		/// down return int, so they can only carry 32-bit values.
		/// </summary>
		[DispId(1029), ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
		long ObjectID
		{
			[DispId(1029), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
			get;
		}
		/// <summary>
		/// Application and Document come back as IDispatch pointers typed as plain object, so
		/// callers must cast them to a known interface or use late binding.
		/// </summary>
		[DispId(1030)]
		object Application
		{
			[DispId(1030), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
		[DispId(1031)]
		AcadDatabase Database
		{
			[DispId(1031), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(1032)]
		bool HasExtensionDictionary
		{
			[DispId(1032), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// The dictionary is returned as an interface pointer. HasExtensionDictionary is the
		/// separate read-only flag for whether one is present.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1033)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadDictionary GetExtensionDictionary();
		[DispId(1034), ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
		long OwnerID
		{
			[DispId(1034), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
			get;
		}
		[DispId(1035)]
		object Document
		{
			[DispId(1035), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
		/// <summary>
		/// FHidden only hides Erase from type-library browsers. It still holds a vtable slot here,
		/// so removing the declaration would shift every later slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1141), TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void Erase();
		[DispId(1142)]
		int ObjectID32
		{
			[DispId(1142), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(1143)]
		int OwnerID32
		{
			[DispId(1143), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// TrueColor (DispId 1302) is declared before Layer (1281) because slot order follows
		/// declaration order, not DispId order. Sorting members by DispId would break vtable calls
		/// while late-bound IDispatch calls kept working.
		/// </summary>
		[DispId(1302)]
		AcadAcCmColor TrueColor
		{
			[DispId(1302), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(1302), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.Interface)]
			set;
		}
		[DispId(1281)]
		string Layer
		{
			[DispId(1281), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1281), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(1282)]
		string Linetype
		{
			[DispId(1282), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1282), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// ComAliasName only records the type-library typedef; the CLR still marshals a plain
		/// double here, just as with ACAD_ANGLE and ACAD_DISTANCE below.
		/// </summary>
		[DispId(1283), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		double LinetypeScale
		{
			[DispId(1283), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
			get;
			[DispId(1283), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
			set;
		}
		[DispId(1284)]
		bool Visible
		{
			[DispId(1284), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1284), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		/// <summary>
		/// CenterPoint is passed as a VARIANT, and the result also comes back as a VARIANT that the
		/// caller has to unbox.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1285)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [In, MarshalAs(UnmanagedType.Struct)] object CenterPoint);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1286)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);
		[DispId(1287), MethodImpl(MethodImplOptions.InternalCall)]
		void Highlight([In] bool HighlightFlag);
		/// <summary>
		/// The result is an IDispatch pointer typed as object, so it must be cast before
		/// early-bound use.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1288)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Copy();
		/// <summary>
		/// Point arguments here and in Rotate, Rotate3D, Mirror and Mirror3D are marshalled as
		/// VARIANTs, so the compiler does not check their shape; a value the native side rejects
		/// fails only at run time.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1289)]
		void Move([In, MarshalAs(UnmanagedType.Struct)] object FromPoint, [In, MarshalAs(UnmanagedType.Struct)] object ToPoint);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1290)]
		void Rotate([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double RotationAngle);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1291)]
		void Rotate3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2, [In] double RotationAngle);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1292)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Mirror([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1293)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Mirror3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2, [In, MarshalAs(UnmanagedType.Struct)] object point3);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1294)]
		void ScaleEntity([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double ScaleFactor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1295)]
		void TransformBy([In, MarshalAs(UnmanagedType.Struct)] object TransformationMatrix);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1296)]
		void Update();
		/// <summary>
		/// Both corners are returned through out VARIANTs and arrive as boxed objects.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1297)]
		void GetBoundingBox([Out, MarshalAs(UnmanagedType.Struct)] out object MinPoint, [Out, MarshalAs(UnmanagedType.Struct)] out object MaxPoint);
		/// <summary>
		/// IntersectObject is marshalled as IDispatch, so any dispatch-capable COM object can be
		/// passed. The option is an enum passed by value, and the result comes back in a VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1298)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object IntersectWith([In, MarshalAs(UnmanagedType.IDispatch)] object IntersectObject, [In] AcExtendOption option);
		[DispId(1299)]
		string PlotStyleName
		{
			[DispId(1299), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1299), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(1300), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		ACAD_LWEIGHT Lineweight
		{
			[DispId(1300), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
			get;
			[DispId(1300), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
			set;
		}
		[DispId(1301)]
		AcadHyperlinks Hyperlinks
		{
			[DispId(1301), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(1399)]
		string Material
		{
			[DispId(1399), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1399), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// EntityName and EntityType are hidden and non-browsable but read-only, and they still
		/// occupy vtable slots.
		/// </summary>
		[DispId(1397)]
		string EntityName
		{
			[DispId(1397), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(1398)]
		int EntityType
		{
			[DispId(1398), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		#region COM IAcadEntity.color propery
		/// <summary>
		/// This lowercase, hidden color property uses the ACAD_COLOR alias and is separate from
		/// TrueColor above. It must keep its position between EntityType and StartPoint to preserve
		/// the slot layout.
		/// </summary>
		[DispId(1280), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
		ACAD_COLOR color
		{
			[DispId(1280), TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
			get;
			[DispId(1280), TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
			set;
		}
#endregion
		/// <summary>
		/// The arc members start at DispId 1. StartPoint and EndPoint declare only getters, so
		/// through this interface they are read-only.
		/// </summary>
		[DispId(1)]
		object StartPoint
		{
			[DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
		/// <summary>
		/// Center is readable and writable, with the point exchanged as a VARIANT in both
		/// directions.
		/// </summary>
		[DispId(2)]
		object Center
		{
			[DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		[DispId(3)]
		object EndPoint
		{
			[DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
		[DispId(4)]
		double Radius
		{
			[DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		/// <summary>
		/// StartAngle and EndAngle are settable doubles under the ACAD_ANGLE alias.
		/// </summary>
		[DispId(5), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
		double StartAngle
		{
			[DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
			get;
			[DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
			set;
		}
		[DispId(6), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
		double EndAngle
		{
			[DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
			get;
			[DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
			set;
		}
		/// <summary>
		/// TotalAngle, ArcLength and Area declare only getters, so they can be read here but never
		/// assigned.
		/// </summary>
		[DispId(7), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
		double TotalAngle
		{
			[DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
			get;
		}
		[DispId(8), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_DISTANCE")]
		double ArcLength
		{
			[DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_DISTANCE")]
			get;
		}
		/// <summary>
		/// Thickness is a plain double passed by value in both directions.
		/// </summary>
		[DispId(9)]
		double Thickness
		{
			[DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		/// <summary>
		/// Offset takes the distance by value and returns its result as a VARIANT to unbox.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Offset([In] double Distance);
		[DispId(11)]
		double Area
		{
			[DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// Normal is the last declared member, so any member added to this interface has to go
		/// after it to leave all earlier slots unchanged.
		/// </summary>
		[DispId(12)]
		object Normal
		{
			[DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}
