/*
 * Declares the managed view of a COM interface for a region entity, so .NET code can call into the
 * drawing object through runtime-generated interop instead of through C# implementations. Each
 * member is an InternalCall stub tagged with a DispId, so a call reaches the COM object either
 * through its call table or, late-bound, through IDispatch using that id. Strings cross as BSTRs,
 * loosely typed values as VARIANTs surfaced as object, and object references as IDispatch or typed
 * interfaces. No state is kept on the managed side; every get, set or call is forwarded to the COM
 * object behind the runtime wrapper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	/// <summary>
	/// ComImport with this Guid binds to the existing COM interface of that IID rather than
	/// defining a new one; for an imported interface the runtime lays out its call slots from the
	/// declaration order here, so inserting, removing or reordering members shifts every later slot
	/// and sends calls to the wrong native function.
	/// </summary>
	[ComImport]
	[Guid("4c3c9f05-62c3-42fc-97aa-268e0c1fb972")]
	[TypeLibType(4160)]
	public interface IAcadRegion2 : IAcadRegion
	{
		/// <summary>
		/// The DispId on the property and on its accessor name the same dispatch member; callers
		/// going through IDispatch find it by that number, not by the .NET name.
		/// </summary>
		[DispId(1024)]
		string Handle
		{
			[DispId(1024)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1025)]
		string ObjectName
		{
			[DispId(1025)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// AppName goes in as a BSTR and both results come back as VARIANT out parameters unwrapped
		/// to object, so the caller must inspect and cast their runtime types.
		/// </summary>
		[DispId(1026)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetXData([In][MarshalAs(UnmanagedType.BStr)] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);

		/// <summary>
		/// Takes the two VARIANT-marshalled values in, mirroring the out pair of GetXData; nothing
		/// is returned, so a failure surfaces only as a COM exception raised from the HRESULT.
		/// </summary>
		[DispId(1027)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetXData([In][MarshalAs(UnmanagedType.Struct)] object XDataType, [In][MarshalAs(UnmanagedType.Struct)] object XDataValue);

		[DispId(1028)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Delete();

		/// <summary>
		/// ComAliasName only records the type-library alias; the value still marshals as a 64-bit
		/// long, while ObjectID32 further down exposes an int.
		/// </summary>
		[DispId(1029)]
		[ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
		long ObjectID
		{
			[DispId(1029)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
			get;
		}

		/// <summary>
		/// Returned as a bare IDispatch, so the result is an untyped object and any member access
		/// on it needs a cast or late binding; Document below works the same way.
		/// </summary>
		[DispId(1030)]
		object Application
		{
			[DispId(1030)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// Unlike Application, this getter marshals a typed interface, so the caller receives an
		/// AcadDatabase directly.
		/// </summary>
		[DispId(1031)]
		AcadDatabase Database
		{
			[DispId(1031)]
			[TypeLibFunc(1088)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1032)]
		bool HasExtensionDictionary
		{
			[DispId(1032)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(1033)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AcadDictionary GetExtensionDictionary();

		[DispId(1034)]
		[ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
		long OwnerID
		{
			[DispId(1034)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
			get;
		}

		[DispId(1035)]
		object Document
		{
			[DispId(1035)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(1141)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Erase();

		[DispId(1142)]
		int ObjectID32
		{
			[DispId(1142)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(1143)]
		int OwnerID32
		{
			[DispId(1143)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Read-write properties give both accessors the same DispId; here the getter returns a
		/// typed color interface and the setter passes one in as an interface pointer.
		/// </summary>
		[DispId(1302)]
		AcadAcCmColor TrueColor
		{
			[DispId(1302)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(1302)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1281)]
		string Layer
		{
			[DispId(1281)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1281)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1282)]
		string Linetype
		{
			[DispId(1282)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1282)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// The alias is type-library metadata only; the scale travels as a plain double in both
		/// directions.
		/// </summary>
		[DispId(1283)]
		[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		double LinetypeScale
		{
			[DispId(1283)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
			get;
			[DispId(1283)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
			set;
		}

		[DispId(1284)]
		bool Visible
		{
			[DispId(1284)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1284)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		/// <summary>
		/// CenterPoint must be wrapped in an object that marshals to a VARIANT, and the result also
		/// arrives as a VARIANT unwrapped to object that the caller has to cast.
		/// </summary>
		[DispId(1285)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [In][MarshalAs(UnmanagedType.Struct)] object CenterPoint);

		/// <summary>
		/// Counts go in as ints and spacings as doubles, all by value; the combined result comes
		/// back as one VARIANT-typed object.
		/// </summary>
		[DispId(1286)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);

		[DispId(1287)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Highlight([In] bool HighlightFlag);

		[DispId(1288)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object Copy();

		[DispId(1289)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Move([In][MarshalAs(UnmanagedType.Struct)] object FromPoint, [In][MarshalAs(UnmanagedType.Struct)] object ToPoint);

		[DispId(1290)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Rotate([In][MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double RotationAngle);

		[DispId(1291)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Rotate3D([In][MarshalAs(UnmanagedType.Struct)] object Point1, [In][MarshalAs(UnmanagedType.Struct)] object Point2, [In] double RotationAngle);

		/// <summary>
		/// Both points are VARIANT inputs and the result is an untyped IDispatch object; Mirror3D
		/// follows the same pattern with a third point.
		/// </summary>
		[DispId(1292)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object Mirror([In][MarshalAs(UnmanagedType.Struct)] object Point1, [In][MarshalAs(UnmanagedType.Struct)] object Point2);

		[DispId(1293)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object Mirror3D([In][MarshalAs(UnmanagedType.Struct)] object Point1, [In][MarshalAs(UnmanagedType.Struct)] object Point2, [In][MarshalAs(UnmanagedType.Struct)] object point3);

		[DispId(1294)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ScaleEntity([In][MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double ScaleFactor);

		[DispId(1295)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void TransformBy([In][MarshalAs(UnmanagedType.Struct)] object TransformationMatrix);

		[DispId(1296)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Update();

		/// <summary>
		/// Both corners are returned through VARIANT out parameters rather than a return value, so
		/// the method itself yields nothing.
		/// </summary>
		[DispId(1297)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);

		/// <summary>
		/// IntersectObject is marshalled as IDispatch, so any automation object can be passed, and
		/// the option enum goes by value; the answer is a VARIANT the caller must cast.
		/// </summary>
		[DispId(1298)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object IntersectWith([In][MarshalAs(UnmanagedType.IDispatch)] object IntersectObject, [In] AcExtendOption option);

		[DispId(1299)]
		string PlotStyleName
		{
			[DispId(1299)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1299)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// The enum is passed by value in both accessors; the alias records the type-library name
		/// only.
		/// </summary>
		[DispId(1300)]
		[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		ACAD_LWEIGHT Lineweight
		{
			[DispId(1300)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
			get;
			[DispId(1300)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
			set;
		}

		[DispId(1301)]
		AcadHyperlinks Hyperlinks
		{
			[DispId(1301)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1399)]
		string Material
		{
			[DispId(1399)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1399)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1397)]
		string EntityName
		{
			[DispId(1397)]
			[TypeLibFunc(1088)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1398)]
		int EntityType
		{
			[DispId(1398)]
			[TypeLibFunc(1088)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// The lowercase name stands as declared and is what binding by name sees; its TypeLibFunc
		/// flag differs from most members, which changes how type-library tools present it, not how
		/// it is called.
		/// </summary>
		[DispId(1280)]
		[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
		ACAD_COLOR color
		{
			[DispId(1280)]
			[TypeLibFunc(64)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
			get;
			[DispId(1280)]
			[TypeLibFunc(64)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
			set;
		}

		/// <summary>
		/// Members from here on use the low DispId range; double needs no MarshalAs because it has
		/// the same layout on both sides.
		/// </summary>
		[DispId(1)]
		double Area
		{
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Centroid and the inertia values below come back as VARIANTs unwrapped to object, so
		/// their element layout has to be checked by the caller at run time.
		/// </summary>
		[DispId(2)]
		object Centroid
		{
			[DispId(2)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(3)]
		object MomentOfInertia
		{
			[DispId(3)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(4)]
		object Normal
		{
			[DispId(4)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(5)]
		double Perimeter
		{
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(6)]
		object PrincipalDirections
		{
			[DispId(6)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(7)]
		object PrincipalMoments
		{
			[DispId(7)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(8)]
		double ProductOfInertia
		{
			[DispId(8)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(9)]
		object RadiiOfGyration
		{
			[DispId(9)]
			[TypeLibFunc(1024)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		/// <summary>
		/// Operation goes by value and Object as a typed region interface; nothing is returned, so
		/// any result is visible only on the COM objects themselves.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Boolean([In] AcBooleanType Operation, [In][MarshalAs(UnmanagedType.Interface)] AcadRegion Object);

		/// <summary>
		/// Takes no input and returns a single VARIANT unwrapped to object, whose contents the
		/// caller must cast.
		/// </summary>
		[DispId(11)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object Explode();
	}
}
