using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common;

/// <summary>
/// ComImport with this Guid binds the interface to an existing COM type; changing the Guid breaks
/// the cast from the runtime object, since QueryInterface is matched on it.
/// </summary>
[ComImport]
[Guid("9E4E85C0-8AA3-44FC-B28D-567AB583BE02")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
/// <summary>
/// Provides access to the options to use when generating a section from the section object.
/// </summary>
public interface IAcadSectionTypeSettings
{
	/// <summary>
	/// DispIds are grouped in ranges by part of the section: 1 to 4 for output and source, 51
	/// onward for the boundary, 71 onward for the fill, 91 onward for background lines, 111 onward
	/// for foreground lines and 131 onward for curve tangency lines. A new member needs an unused
	/// id.
	/// </summary>
	[DispId(1)]
	/// <summary>
	/// Gets or sets the generation options for the section object.
	/// </summary>
	/// <returns>AcSectionGeneration</returns>
	AcSectionGeneration GenerationOptions
	{
		// InternalCall with no body means the runtime forwards the call to the COM object; the
		// vtable slot follows declaration order, so reordering or inserting members shifts every
		// later slot.
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		get;
		// In marks the value as passed one way only; the COM side's changes to it are not copied
		// back.
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		set;
	}

	[DispId(2)]
	/// <summary>
	/// Gets or sets the source objects to be passed to the section generation process.
	/// </summary>
	/// <returns>Object</returns>
	object SourceObjects
	{
		// Struct marshals the value as a VARIANT, so the object can carry an array or a COM object
		// reference as the COM side expects.
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		get;
		// The value is wrapped in a VARIANT on the way in; a managed type with no VARIANT mapping
		// fails at the call.
		[param: In]
		[param: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		set;
	}

	[DispId(3)]
	/// <summary>
	/// Gets or sets the block where the section is going to be placed.
	/// </summary>
	/// <returns>Object</returns>
	object DestinationBlock
	{
		// Returned as a VARIANT, so the result may be a COM object reference or an empty value and
		// needs a type check before a cast.
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		set;
	}

	[DispId(4)]
	/// <summary>
	/// Gets or sets the name of the file where the section is placed.
	/// </summary>
	/// <returns>String</returns>
	string DestinationFile
	{
		// BStr is the COM string type, allocated and freed by the marshaller; a null string
		// crosses as a null BSTR.
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		set;
	}

	[DispId(51)]
	/// <summary>
	/// Gets or sets the section boundary color.
	/// </summary>
	/// <returns>AcadAcCmColor</returns>
	AcadAcCmColor IntersectionBoundaryColor
	{
		// Interface marshals a COM interface pointer; the caller gets a runtime callable wrapper,
		// and a null pointer comes back as null.
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(51)]
		get;
		// The color object crosses as an interface pointer, so it must be a COM object
		// implementing AcadAcCmColor.
		[param: In]
		[param: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(51)]
		set;
	}

	[DispId(52)]
	/// <summary>
	/// Gets or sets the section boundary layer.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionBoundaryLayer
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(52)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(52)]
		set;
	}

	[DispId(53)]
	/// <summary>
	/// Gets or sets the section boundary linetype.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionBoundaryLinetype
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		set;
	}

	/// <summary>
	/// ComAliasName only records the type library's alias for the type; the value still crosses as
	/// a plain double.
	/// </summary>
	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
	[DispId(54)]
	/// <summary>
	/// Gets or sets the section boundary linetype scale.
	/// </summary>
	/// <returns>Double</returns>
	double IntersectionBoundaryLinetypeScale
	{
		// The alias on the return records the type library's name only and does not change
		// marshalling.
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(54)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(54)]
		set;
	}

	[DispId(55)]
	/// <summary>
	/// Gets or sets the section boundary plot style name.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionBoundaryPlotStyleName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(55)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(55)]
		set;
	}

	/// <summary>
	/// The alias keeps the type library name on the enum; values cross as the enum's underlying
	/// integer.
	/// </summary>
	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
	[DispId(56)]
	/// <summary>
	/// Gets or sets the section boundary lineweight.
	/// </summary>
	/// <returns>ACAD_LWEIGHT</returns>
	ACAD_LWEIGHT IntersectionBoundaryLineweight
	{
		// The return crosses as the enum's underlying integer, so a value outside the declared
		// members can still arrive.
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(56)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(56)]
		set;
	}

	[DispId(57)]
	/// <summary>
	/// Gets or sets if the section boundary object creates division lines.
	/// </summary>
	/// <returns>Boolean</returns>
	bool IntersectionBoundaryDivisionLines
	{
		// A bool with no MarshalAs on a dual interface's property crosses by the default bool
		// marshalling for interface members.
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(57)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(57)]
		set;
	}

	[DispId(71)]
	/// <summary>
	/// Gets or sets if the section fill is visible.
	/// </summary>
	/// <returns>Boolean</returns>
	bool IntersectionFillVisible
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(71)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(71)]
		set;
	}

	[DispId(72)]
	/// <summary>
	/// Gets or sets the section fill hatch pattern type.
	/// </summary>
	/// <returns>AcPatternType</returns>
	AcPatternType IntersectionFillHatchPatternType
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(72)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(72)]
		set;
	}

	[DispId(73)]
	/// <summary>
	/// Gets or sets the section fill hatch pattern name.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionFillHatchPatternName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(73)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(73)]
		set;
	}

	/// <summary>
	/// The ACAD_ANGLE alias marks this double as an angle in the type library; the value itself is
	/// a plain double.
	/// </summary>
	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
	[DispId(74)]
	/// <summary>
	/// Gets or sets the section fill hatch angle.
	/// </summary>
	/// <returns>Double</returns>
	double IntersectionFillHatchAngle
	{
		// The alias on the angle return records the type library name and does not change the
		// double.
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(74)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(74)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
	[DispId(75)]
	/// <summary>
	/// Gets or sets the section fill hatch pattern scale.
	/// </summary>
	/// <returns>Double</returns>
	double IntersectionFillHatchScale
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(75)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(75)]
		set;
	}

	/// <summary>
	/// Unlike the scale properties this spacing carries no alias, so it crosses as a bare double.
	/// </summary>
	[DispId(76)]
	/// <summary>
	/// Gets or sets the section fill hatch pattern spacing.
	/// </summary>
	/// <returns>Double</returns>
	double IntersectionFillHatchSpacing
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(76)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(76)]
		set;
	}

	[DispId(77)]
	/// <summary>
	/// Gets or sets the section fill color.
	/// </summary>
	/// <returns>AcadAcCmColor</returns>
	AcadAcCmColor IntersectionFillColor
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(77)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(77)]
		set;
	}

	[DispId(78)]
	/// <summary>
	/// Gets or sets the section fill layer.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionFillLayer
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(78)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(78)]
		set;
	}

	[DispId(79)]
	/// <summary>
	/// Gets or sets the section fill linetype.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionFillLinetype
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(79)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(79)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
	[DispId(80)]
	/// <summary>
	/// Gets or sets the section fill linetype scale.
	/// </summary>
	/// <returns>Double</returns>
	double IntersectionFillLinetypeScale
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(80)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(80)]
		set;
	}

	[DispId(81)]
	/// <summary>
	/// Gets or sets the section fill plot style name.
	/// </summary>
	/// <returns>String</returns>
	string IntersectionFillPlotStyleName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(81)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(81)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
	[DispId(82)]
	/// <summary>
	/// Gets or sets the section fill lineweight.
	/// </summary>
	/// <returns>ACAD_LWEIGHT</returns>
	ACAD_LWEIGHT IntersectionFillLineweight
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(82)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(82)]
		set;
	}

	/// <summary>
	/// Transparency is a plain int with no alias, so the range check, if any, is made by the COM
	/// object.
	/// </summary>
	[DispId(83)]
	/// <summary>
	/// Gets or sets the section fill face transparency.
	/// </summary>
	/// <returns>Integer</returns>
	int IntersectionFillFaceTransparency
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(83)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(83)]
		set;
	}

	[DispId(91)]
	/// <summary>
	/// Gets or sets if the background lines are visible.
	/// </summary>
	/// <returns>Boolean</returns>
	bool BackgroundLinesVisible
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(91)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(91)]
		set;
	}

	[DispId(92)]
	/// <summary>
	/// Gets or sets the hidden line setting of the background lines.
	/// </summary>
	/// <returns>Boolean</returns>
	bool BackgroundLinesHiddenLine
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(92)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(92)]
		set;
	}

	[DispId(93)]
	/// <summary>
	/// Gets or sets the background lines color.
	/// </summary>
	/// <returns>AcadAcCmColor</returns>
	AcadAcCmColor BackgroundLinesColor
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(93)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(93)]
		set;
	}

	[DispId(94)]
	/// <summary>
	/// Gets or sets the background lines layer.
	/// </summary>
	/// <returns>String</returns>
	string BackgroundLinesLayer
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(94)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(94)]
		set;
	}

	[DispId(95)]
	/// <summary>
	/// Gets or sets the background lines linetype.
	/// </summary>
	/// <returns>String</returns>
	string BackgroundLinesLinetype
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(95)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(95)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
	[DispId(96)]
	/// <summary>
	/// Gets or sets the background lines linetype scale.
	/// </summary>
	/// <returns>Double</returns>
	double BackgroundLinesLinetypeScale
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(96)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(96)]
		set;
	}

	[DispId(97)]
	/// <summary>
	/// Gets or sets the background lines plot style name.
	/// </summary>
	/// <returns>String</returns>
	string BackgroundLinesPlotStyleName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(97)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(97)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
	[DispId(98)]
	/// <summary>
	/// Gets or sets the background lines lineweight.
	/// </summary>
	/// <returns>ACAD_LWEIGHT</returns>
	ACAD_LWEIGHT BackgroundLinesLineweight
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(98)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(98)]
		set;
	}

	[DispId(111)]
	/// <summary>
	/// Gets or sets if the foreground lines are visible.
	/// </summary>
	/// <returns>Boolean</returns>
	bool ForegroundLinesVisible
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(111)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(111)]
		set;
	}

	[DispId(112)]
	/// <summary>
	/// Gets or sets the hidden line setting of the foreground lines.
	/// </summary>
	/// <returns>Boolean</returns>
	bool ForegroundLinesHiddenLine
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(112)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(112)]
		set;
	}

	[DispId(113)]
	/// <summary>
	/// Gets or sets the foreground lines color.
	/// </summary>
	/// <returns>AcadAcCmColor</returns>
	AcadAcCmColor ForegroundLinesColor
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(113)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(113)]
		set;
	}

	[DispId(114)]
	/// <summary>
	/// Gets or sets the foreground lines layer.
	/// </summary>
	/// <returns>String</returns>
	string ForegroundLinesLayer
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(114)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(114)]
		set;
	}

	[DispId(115)]
	/// <summary>
	/// Gets or sets the foreground lines linetype.
	/// </summary>
	/// <returns>String</returns>
	string ForegroundLinesLinetype
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(115)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(115)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
	[DispId(116)]
	/// <summary>
	/// Gets or sets the foreground lines linetype scale.
	/// </summary>
	/// <returns>Double</returns>
	double ForegroundLinesLinetypeScale
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(116)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(116)]
		set;
	}

	[DispId(117)]
	/// <summary>
	/// Gets or sets the foreground lines plot style name.
	/// </summary>
	/// <returns>String</returns>
	string ForegroundLinesPlotStyleName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(117)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(117)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
	[DispId(118)]
	/// <summary>
	/// Gets or sets the foreground lines lineweight.
	/// </summary>
	/// <returns>ACAD_LWEIGHT</returns>
	ACAD_LWEIGHT ForegroundLinesLineweight
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(118)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(118)]
		set;
	}

	[DispId(119)]
	/// <summary>
	/// Gets or sets the foreground lines face transparency.
	/// </summary>
	/// <returns>Integer</returns>
	int ForegroundLinesFaceTransparency
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(119)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(119)]
		set;
	}

	/// <summary>
	/// Edge and face transparency have their own DispIds, 120 and 119, and are set separately.
	/// </summary>
	[DispId(120)]
	/// <summary>
	/// Gets or sets the foreground lines edge transparency.
	/// </summary>
	/// <returns>Integer</returns>
	int ForegroundLinesEdgeTransparency
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(120)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(120)]
		set;
	}

	[DispId(131)]
	/// <summary>
	/// Gets or sets if the curve tangency lines are visible.
	/// </summary>
	/// <returns>Boolean</returns>
	bool CurveTangencyLinesVisible
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(131)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(131)]
		set;
	}

	[DispId(132)]
	/// <summary>
	/// Gets or sets the curve tangency lines color.
	/// </summary>
	/// <returns>AcadAcCmColor</returns>
	AcadAcCmColor CurveTangencyLinesColor
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(132)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(132)]
		set;
	}

	[DispId(133)]
	/// <summary>
	/// Gets or sets the curve tangency lines layer.
	/// </summary>
	/// <returns>String</returns>
	string CurveTangencyLinesLayer
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(133)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(133)]
		set;
	}

	[DispId(134)]
	/// <summary>
	/// Gets or sets the curve tangency lines linetype.
	/// </summary>
	/// <returns>String</returns>
	string CurveTangencyLinesLinetype
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(134)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(134)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
	[DispId(135)]
	/// <summary>
	/// Gets or sets the curve tangency lines linetype scale.
	/// </summary>
	/// <returns>Double</returns>
	double CurveTangencyLinesLinetypeScale
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(135)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(135)]
		set;
	}

	[DispId(136)]
	/// <summary>
	/// Gets or sets the curve tangency lines plot style name.
	/// </summary>
	/// <returns>String</returns>
	string CurveTangencyLinesPlotStyleName
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(136)]
		get;
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(136)]
		set;
	}

	[ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
	[DispId(137)]
	/// <summary>
	/// Gets or sets the curve tangency lines lineweight.
	/// </summary>
	/// <returns>ACAD_LWEIGHT</returns>
	ACAD_LWEIGHT CurveTangencyLinesLineweight
	{
		[return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(137)]
		get;
		[param: In]
		[param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(137)]
		set;
	}
}
