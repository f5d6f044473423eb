/*
 * Declares a COM interface for AutoCAD's utility object whose signatures cover converting angles
 * and distances between strings and doubles, translating coordinates, prompting for typed user
 * input, picking entities, handling remote files and marking modeless operations. Each member is
 * redeclared from IAcadUtility in slot order and has no managed body, so each call is forwarded to
 * the COM object. Points, prompts and keyword lists travel as VARIANTs typed object, and several
 * results come back through out parameters rather than return values.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
    /// <summary>
    /// The Guid identifies this interface to QueryInterface. The dual flags allow both vtable calls
    /// and late-bound IDispatch calls by DispId.
    /// </summary>
    [ComImport]
    [Guid("8667565C-3EFB-4224-B806-76AA7032B180")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAcadUtility2 : IAcadUtility
    {
        /// <summary>
        /// Each new redeclaration reserves its vtable slot in declaration order. Moving any member
        /// would make every later call land on the wrong COM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        new double AngleToReal([In][MarshalAs(UnmanagedType.BStr)] string Angle, [In] AcAngleUnits Unit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string AngleToString([In] double Angle, [In] AcAngleUnits Unit, [In] int Precision);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        new double DistanceToReal([In][MarshalAs(UnmanagedType.BStr)] string Distance, [In] AcUnits Unit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string RealToString([In] double Value, [In] AcUnits Unit, [In] int Precision);

        /// <summary>
        /// An object parameter marked UnmanagedType.Struct is passed as a VARIANT, so a point must
        /// be something that marshals to one, such as a double array. OCSNormal is [Optional]: when
        /// C# callers omit it, Type.Missing is passed as the not-supplied VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object TranslateCoordinates([In][MarshalAs(UnmanagedType.Struct)] object Point, [In] AcCoordinateSystem FromCoordSystem, [In] AcCoordinateSystem ToCoordSystem, [In] int Displacement, [In][Optional][MarshalAs(UnmanagedType.Struct)] object OCSNormal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        new void InitializeUserInput([In] int Bits, [In][Optional][MarshalAs(UnmanagedType.Struct)] object KeyWordList);

        /// <summary>
        /// Prompt is an optional VARIANT rather than a string, so any value that marshals to a
        /// VARIANT is accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        new int GetInteger([In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743815)]
        new double GetReal([In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743816)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetInput();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetKeyword([In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        /// <summary>
        /// HasSpaces is declared as an int, not a bool, so callers pass a numeric flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetString([In] int HasSpaces, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        new double GetAngle([In][Optional][MarshalAs(UnmanagedType.Struct)] object Point, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743820)]
        new double AngleFromXAxis([In][MarshalAs(UnmanagedType.Struct)] object StartPoint, [In][MarshalAs(UnmanagedType.Struct)] object EndPoint);

        /// <summary>
        /// GetCorner takes a required base point but an optional prompt, unlike GetPoint, where
        /// both are optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetCorner([In][MarshalAs(UnmanagedType.Struct)] object Point, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        new double GetDistance([In][Optional][MarshalAs(UnmanagedType.Struct)] object Point, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743823)]
        new double GetOrientation([In][Optional][MarshalAs(UnmanagedType.Struct)] object Point, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743824)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetPoint([In][Optional][MarshalAs(UnmanagedType.Struct)] object Point, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743825)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object PolarPoint([In][MarshalAs(UnmanagedType.Struct)] object Point, [In] double Angle, [In] double Distance);

        /// <summary>
        /// varArr is filled by the COM side. params object[] lets callers list values as separate
        /// arguments, and the array crosses as a SAFEARRAY of VARIANTs, the default for arrays on
        /// COM interfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743826)]
        new void CreateTypedArray([MarshalAs(UnmanagedType.Struct)] out object varArr, [In] int Type, [In] params object[] inArgs);

        /// <summary>
        /// Results come back through out parameters. Object arrives as an IDispatch-based wrapper
        /// that callers must cast to a more specific interface, and PickedPoint arrives as a
        /// VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743827)]
        new void GetEntity([MarshalAs(UnmanagedType.IDispatch)] out object Object, [MarshalAs(UnmanagedType.Struct)] out object PickedPoint, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743828)]
        new void Prompt([In][MarshalAs(UnmanagedType.BStr)] string Message);

        /// <summary>
        /// All four results are out parameters filled by the COM side. Only Prompt is an input.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743829)]
        new void GetSubEntity([MarshalAs(UnmanagedType.IDispatch)] out object Object, [MarshalAs(UnmanagedType.Struct)] out object PickedPoint, [MarshalAs(UnmanagedType.Struct)] out object TransMatrix, [MarshalAs(UnmanagedType.Struct)] out object ContextData, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Prompt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743830)]
        new bool IsURL([In][MarshalAs(UnmanagedType.BStr)] string URL);

        /// <summary>
        /// The LocalFile BSTR allocated by the COM side becomes a managed string, and the marshaler
        /// frees the original.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743831)]
        new void GetRemoteFile([In][MarshalAs(UnmanagedType.BStr)] string URL, [MarshalAs(UnmanagedType.BStr)] out string LocalFile, [In] bool IgnoreCache);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743832)]
        new void PutRemoteFile([In][MarshalAs(UnmanagedType.BStr)] string URL, [In][MarshalAs(UnmanagedType.BStr)] string LocalFile);

        /// <summary>
        /// The bool result and the out URL come back together, so the URL should be read with the
        /// returned flag in mind.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743833)]
        new bool IsRemoteFile([In][MarshalAs(UnmanagedType.BStr)] string LocalFile, [MarshalAs(UnmanagedType.BStr)] out string URL);

        /// <summary>
        /// The out parameter comes first and the five inputs follow it, so positional callers must
        /// keep this order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743834)]
        new bool LaunchBrowserDialog([MarshalAs(UnmanagedType.BStr)] out string SelectedURL, [In][MarshalAs(UnmanagedType.BStr)] string DialogTitle, [In][MarshalAs(UnmanagedType.BStr)] string OpenButtonCaption, [In][MarshalAs(UnmanagedType.BStr)] string StartPageURL, [In][MarshalAs(UnmanagedType.BStr)] string RegistryRootKey, [In] bool OpenButtonAlwaysEnabled);

        /// <summary>
        /// Context carries MarshalAs but no [In]. String parameters are in-only by default, so it
        /// still flows only toward the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        new void SendModelessOperationStart([MarshalAs(UnmanagedType.BStr)] string Context);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        new void SendModelessOperationEnded([MarshalAs(UnmanagedType.BStr)] string Context);
    }
}
