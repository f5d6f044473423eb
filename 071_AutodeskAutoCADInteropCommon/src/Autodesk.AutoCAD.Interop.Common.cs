/*
 * Wraps a COM class, identified by the GUID in its attributes, so managed code can drive a DWF
 * underlay entity. The class has no managed state: every member is extern with InternalCall, so
 * the runtime forwards each call to the COM object behind the wrapper. The marshalling attributes
 * decide how arguments cross the boundary: strings as BSTRs, points and arrays as VARIANTs, and
 * objects as interface pointers. Public virtual members carry DispIds for callers holding the
 * class type. The IAcadDwfUnderlay members, including every property, are explicit
 * implementations, so the properties are reachable only through an interface reference.
 * ComSourceInterfaces names IAcadObjectEvents as the event source, with the name list ending in a
 * double null.
 */
namespace Autodesk.AutoCAD.Interop.Common {
    
    
    /// <summary>
    /// Class AcadDwfUnderlayClass
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("298E8DD8-1AF0-464C-8439-C45D0BDB572D")]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Autodesk.AutoCAD.Interop.Common.IAcadObjectEvents\0\0")]
    public class AcadDwfUnderlayClass : IAcadUnderlay, AcadDwfUnderlay, IAcadObjectEvents_Event, IAcadDwfUnderlay {
        
        /// <summary>
        /// Function GetXData
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1026)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetXData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string AppName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataType, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataValue);

        /// <summary>
        /// Function SetXData
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1027)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetXData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataValue);

        /// <summary>
        /// Function Delete
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1028)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Delete();

        /// <summary>
        /// Method GetExtensionDictionary
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1033)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern AcadDictionary GetExtensionDictionary();

        /// <summary>
        /// Method Erase
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1141)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Erase();

        /// <summary>
        /// Function ArrayPolar
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1285)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object ArrayPolar([System.Runtime.InteropServices.InAttribute()] int NumberOfObjects, [System.Runtime.InteropServices.InAttribute()] double AngleToFill, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object CenterPoint);

        /// <summary>
        /// Function ArrayRectangular
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1286)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object ArrayRectangular([System.Runtime.InteropServices.InAttribute()] int NumberOfRows, [System.Runtime.InteropServices.InAttribute()] int NumberOfColumns, [System.Runtime.InteropServices.InAttribute()] int NumberOfLevels, [System.Runtime.InteropServices.InAttribute()] double DistBetweenRows, [System.Runtime.InteropServices.InAttribute()] double DistBetweenCols, [System.Runtime.InteropServices.InAttribute()] double DistBetweenLevels);
        
        /// <summary>
        /// Method Highlight
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1287)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Highlight([System.Runtime.InteropServices.InAttribute()] bool HighlightFlag);

        /// <summary>
        /// Function Copy
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1288)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object Copy();

        /// <summary>
        /// Method Move
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1289)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Move([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FromPoint, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToPoint);

        /// <summary>
        /// Method Rotate
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1290)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Rotate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BasePoint, [System.Runtime.InteropServices.InAttribute()] double RotationAngle);
        
        /// <summary>
        /// Method Rotate3D
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1291)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Rotate3D([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2, [System.Runtime.InteropServices.InAttribute()] double RotationAngle);
        
        /// <summary>
        /// Function Mirror
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1292)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object Mirror([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2);

        /// <summary>
        /// Function Mirror3D
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1293)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object Mirror3D([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object point3);

        /// <summary>
        /// Method ScaleEntity
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1294)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ScaleEntity([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BasePoint, [System.Runtime.InteropServices.InAttribute()] double ScaleFactor);

        /// <summary>
        /// Method TransformBy
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1295)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void TransformBy([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object TransformationMatrix);
        
        /// <summary>
        /// Method Update
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1296)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        /// <summary>
        /// Method GetBoundingBox
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1297)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetBoundingBox([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object MinPoint, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object MaxPoint);

        /// <summary>
        /// Method IntersectWith
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1298)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object IntersectWith([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object IntersectObject, [System.Runtime.InteropServices.InAttribute()] AcExtendOption option);

        /// <summary>
        /// Method ClipBoundary
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ClipBoundary([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object boundry);
        
        /// <summary>
        /// Property Handle
        /// </summary>
        extern string IAcadDwfUnderlay.Handle {
            // The Handle getter has no setter, so assigning Handle through IAcadDwfUnderlay fails
            // to compile rather than at run time. The marshaller turns the returned BSTR into a
            // managed string. FNonBrowsable only hides the entry from type-library browsers and
            // does not change how the call is made. Because this is an explicit implementation,
            // code holding an AcadDwfUnderlayClass reference must cast to IAcadDwfUnderlay first,
            // for example ((IAcadDwfUnderlay)u).Handle.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Property ObjectName
        /// </summary>
        extern string IAcadDwfUnderlay.ObjectName {
            // ObjectName is read-only like Handle, and its BSTR result becomes a managed string.
            // Each read is a separate call into the COM object, so code that tests the name
            // several times should read it once into a local. Nothing is cached on the managed
            // side.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Function GetXData
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.GetXData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string AppName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataType, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataValue);

        /// <summary>
        /// Function SetXData
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.SetXData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataValue);

        /// <summary>
        /// Function Delete
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Delete();

        /// <summary>
        /// Property ObjectID
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        extern long IAcadDwfUnderlay.ObjectID {
            // The managed type of ObjectID is long. The LONG_PTR alias only records the
            // type-library name and leaves the marshalling unchanged. OwnerID uses the same alias
            // and type, so the two values can be compared directly as longs without any
            // conversion.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
            get;
        }

        /// <summary>
        /// Property Application
        /// </summary>
        extern object IAcadDwfUnderlay.Application {
            // Application comes back as an IDispatch pointer typed only as object. Callers must
            // cast it to a known interface or use late binding (dynamic) to reach its members. The
            // getter exposes no compile-time type to check against.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Property Database
        /// </summary>
        extern AcadDatabase IAcadDwfUnderlay.Database {
            // Database carries both FHidden and FNonBrowsable, but the getter is still callable.
            // Unlike Application and Document, it is marshalled as an interface and typed
            // AcadDatabase, so callers get an early-bound reference with no cast.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden | System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Property HasExtensionDictionary
        /// </summary>
        extern bool IAcadDwfUnderlay.HasExtensionDictionary {
            // HasExtensionDictionary is a read-only bool that crosses the COM boundary as a
            // VARIANT_BOOL under default interop marshalling. Reading it is a separate call from
            // GetExtensionDictionary; the class links them in no way.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// Method GetExtensionDictionary
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        extern AcadDictionary IAcadDwfUnderlay.GetExtensionDictionary();

        /// <summary>
        /// Property OwnerID
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        extern long IAcadDwfUnderlay.OwnerID {
            // OwnerID matches ObjectID in alias and managed type. A caller can test whether one
            // object's ObjectID equals another's OwnerID with a plain long comparison. The getter
            // is read-only; no setter is declared.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
            get;
        }

        /// <summary>
        /// Property Document
        /// </summary>
        extern object IAcadDwfUnderlay.Document {
            // Document is returned as an IDispatch pointer typed object, the same as Application.
            // The caller must cast or late-bind before using it; the declared type gives no
            // early-bound access.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Method Erase
        /// </summary>
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Erase();

        /// <summary>
        /// Property TrueColor
        /// </summary>
        extern AcadAcCmColor IAcadDwfUnderlay.TrueColor {
            // The TrueColor getter hands back an AcadAcCmColor interface pointer. This code does
            // not settle whether changing that object alone updates the entity. The setter is the
            // declared path for writing a color back.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            // The InAttribute marks the value as passed in only, and Interface marshalling sends
            // it as an interface pointer. The argument must therefore be something that exposes
            // AcadAcCmColor. Any failure the COM side reports as an HRESULT reaches the caller as
            // an exception.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Property Layer
        /// </summary>
        extern string IAcadDwfUnderlay.Layer {
            // The Layer getter is marshalled as a BSTR and converted to a managed string. Each
            // read goes to the COM object, so the value reflects the entity's state at the time of
            // the call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // A null managed string is passed as a null BSTR. What the COM side does with null, or
            // with a layer name it does not recognise, is decided there. A failure HRESULT
            // surfaces as an exception from this assignment.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property Linetype
        /// </summary>
        extern string IAcadDwfUnderlay.Linetype {
            // The Linetype getter mirrors Layer: a BSTR result converted to a managed string, with
            // no managed-side caching.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The Linetype setter sends the string in only, as a BSTR. Validation of the name
            // happens across the COM boundary, not in this wrapper.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property LinetypeScale
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        extern double IAcadDwfUnderlay.LinetypeScale {
            // LinetypeScale is a plain double. The ACAD_NOUNITS alias sits on the property, the
            // getter return and the setter parameter alike, and it labels the type-library type
            // without changing how the value is marshalled.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            // The wrapper performs no range check. Zero, negative or NaN values are passed through
            // as given, and any rejection arrives as an exception from the COM call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            set;
        }

        /// <summary>
        /// Property Visible
        /// </summary>
        extern bool IAcadDwfUnderlay.Visible {
            // FNonBrowsable sits on both accessors of Visible, so it is hidden from browsers in
            // both directions. It remains fully callable. Visible is a separate member from
            // UnderlayVisibility further down, and each makes its own call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            get;
            // The new visibility flag crosses as an in-only bool. The wrapper keeps no copy, so
            // reading Visible afterwards makes a fresh call rather than returning a stored value.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Function ArrayPolar
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        extern object IAcadDwfUnderlay.ArrayPolar([System.Runtime.InteropServices.InAttribute()] int NumberOfObjects, [System.Runtime.InteropServices.InAttribute()] double AngleToFill, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object CenterPoint);

        /// <summary>
        /// Function ArrayRectangular
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        extern object IAcadDwfUnderlay.ArrayRectangular([System.Runtime.InteropServices.InAttribute()] int NumberOfRows, [System.Runtime.InteropServices.InAttribute()] int NumberOfColumns, [System.Runtime.InteropServices.InAttribute()] int NumberOfLevels, [System.Runtime.InteropServices.InAttribute()] double DistBetweenRows, [System.Runtime.InteropServices.InAttribute()] double DistBetweenCols, [System.Runtime.InteropServices.InAttribute()] double DistBetweenLevels);
        
        /// <summary>
        /// Method Highlight
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Highlight([System.Runtime.InteropServices.InAttribute()] bool HighlightFlag);

        /// <summary>
        /// Function Copy
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        extern object IAcadDwfUnderlay.Copy();

        /// <summary>
        /// Method Move
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Move([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FromPoint, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToPoint);

        /// <summary>
        /// Method Rotate
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Rotate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BasePoint, [System.Runtime.InteropServices.InAttribute()] double RotationAngle);

        /// <summary>
        /// Method Rotate3D
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Rotate3D([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2, [System.Runtime.InteropServices.InAttribute()] double RotationAngle);

        /// <summary>
        /// Function Mirror
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        extern object IAcadDwfUnderlay.Mirror([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2);

        /// <summary>
        /// Function Mirror3D
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        extern object IAcadDwfUnderlay.Mirror3D([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object point3);

        /// <summary>
        /// Method ScaleEntity
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.ScaleEntity([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BasePoint, [System.Runtime.InteropServices.InAttribute()] double ScaleFactor);

        /// <summary>
        /// Method TransformBy
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.TransformBy([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object TransformationMatrix);

        /// <summary>
        /// Method Update
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.Update();

        /// <summary>
        /// Method GetBoundingBox
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.GetBoundingBox([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object MinPoint, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object MaxPoint);

        /// <summary>
        /// Method IntersectWith
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        extern object IAcadDwfUnderlay.IntersectWith([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object IntersectObject, [System.Runtime.InteropServices.InAttribute()] AcExtendOption option);

        /// <summary>
        /// Property PlotStyleName
        /// </summary>
        extern string IAcadDwfUnderlay.PlotStyleName {
            // PlotStyleName is read as a BSTR. Like the other string properties, each read is a
            // fresh call into the COM object.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The PlotStyleName setter passes the name in only. Whether an empty or unknown name
            // is accepted depends on the COM implementation; a failure arrives as an exception.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property Lineweight
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
        extern ACAD_LWEIGHT IAcadDwfUnderlay.Lineweight {
            // Lineweight is typed as the ACAD_LWEIGHT enum, which crosses the boundary as its
            // underlying integer value. The alias attribute repeats the type-library name and does
            // not alter marshalling.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
            get;
            // C# allows any integer cast to ACAD_LWEIGHT, for example (ACAD_LWEIGHT)12345, and the
            // wrapper forwards such a value unchanged. Only the COM side can reject it.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
            set;
        }

        /// <summary>
        /// Property EntityTransparency
        /// </summary>
        extern string IAcadDwfUnderlay.EntityTransparency {
            // EntityTransparency is typed as a string, not a number, and is marshalled as a BSTR.
            // Callers must parse the returned text themselves if they need a numeric value.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The setter sends the transparency as text in a BSTR. The format the COM side accepts
            // is not expressed in this signature, and a value it rejects surfaces as an exception.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property Hyperlinks
        /// </summary>
        extern AcadHyperlinks IAcadDwfUnderlay.Hyperlinks {
            // Hyperlinks is read-only and returns an AcadHyperlinks interface pointer. No setter
            // is declared, so the collection cannot be replaced through this member.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Property Material
        /// </summary>
        extern string IAcadDwfUnderlay.Material {
            // Material is a BSTR string getter that reads the current material name from the COM
            // object on each call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The Material name is passed in only as a BSTR. The wrapper does no lookup or
            // validation of the name.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property EntityName
        /// </summary>
        extern string IAcadDwfUnderlay.EntityName {
            // EntityName is hidden and non-browsable, read-only, and returned as a BSTR string.
            // These flags affect only type-library tools; code can still call it through
            // IAcadDwfUnderlay.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden | System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Property EntityType
        /// </summary>
        extern int IAcadDwfUnderlay.EntityType {
            // EntityType is a hidden, non-browsable, read-only int. The code attaches no enum or
            // alias to this value, so it is a raw integer to the caller.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden | System.Runtime.InteropServices.TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// Property color
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
        extern ACAD_COLOR IAcadDwfUnderlay.color {
            // The lowercase name color is used as it stands. It is typed as the ACAD_COLOR enum
            // and hidden on both accessors. It is a separate member from TrueColor, and each makes
            // its own call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
            get;
            // The color setter forwards the ACAD_COLOR value's integer in only. As with
            // Lineweight, an arbitrary integer cast to the enum compiles and is passed through
            // without a managed check.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
            set;
        }

        /// <summary>
        /// Property Contrast
        /// </summary>
        extern int IAcadDwfUnderlay.Contrast {
            // Contrast is a plain int with no alias or enum. The wrapper imposes no range, so
            // whatever the COM object reports is returned unchanged.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Any int, including negative values, is forwarded as given. Range limits, if any,
            // live on the COM side and show up as exceptions.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property Fade
        /// </summary>
        extern int IAcadDwfUnderlay.Fade {
            // Fade is a plain int getter like Contrast, read directly from the COM object on each
            // access.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The new Fade value crosses in only, with no managed clamping. For example, setting
            // 150 passes 150 unchanged, and only the COM object decides whether that value is
            // accepted.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property Position
        /// </summary>
        extern object IAcadDwfUnderlay.Position {
            // Position is marshalled as a VARIANT and typed object. A VARIANT holding a SAFEARRAY
            // of doubles converts to a managed double[], so callers typically cast the result. A
            // direct cast throws if the VARIANT holds another type.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            // A managed double[] such as new double[] { 1.0, 2.0, 0.0 } is sent as a VARIANT
            // containing a one-dimensional SAFEARRAY of three doubles. The number of elements the
            // COM side requires is not enforced here.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Property Rotation
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
        extern double IAcadDwfUnderlay.Rotation {
            // Rotation is a double labelled with the ACAD_ANGLE alias on the property, the getter
            // and the setter. The alias documents the type-library type and does not convert the
            // value.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
            get;
            // The angle is sent in only as a raw double. The wrapper does no normalisation, so a
            // value such as 10.0 reaches the COM object exactly as written.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
            set;
        }

        /// <summary>
        /// Property Width
        /// </summary>
        extern double IAcadDwfUnderlay.Width {
            // Width is a plain double with no alias, unlike ScaleFactor and LinetypeScale. It is
            // read from the COM object on every access.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The Width setter forwards the double in only. Zero or negative widths are not
            // checked here and are left for the COM implementation to accept or reject.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property Height
        /// </summary>
        extern double IAcadDwfUnderlay.Height {
            // Height is a plain double, read fresh from the COM object each time, with no alias
            // attached.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The Height setter passes the value through unchanged. Any relation to Width or
            // ScaleFactor is maintained, if at all, on the COM side.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property UnderlayName
        /// </summary>
        extern string IAcadDwfUnderlay.UnderlayName {
            // UnderlayName is returned as a BSTR and converted to a managed string.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The UnderlayName setter passes the new name in only as a BSTR. Acceptance of
            // duplicates or empty names is decided across the boundary.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property ItemName
        /// </summary>
        extern string IAcadDwfUnderlay.ItemName {
            // ItemName is a BSTR string getter, separate from UnderlayName, and each makes its own
            // COM call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The ItemName setter sends the value in only. The wrapper does not check it against
            // any list of available names.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property Monochrome
        /// </summary>
        extern bool IAcadDwfUnderlay.Monochrome {
            // Monochrome is a bool getter marshalled as a VARIANT_BOOL under default COM interop
            // rules.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The Monochrome flag is passed in only. The wrapper keeps no state, so later reads
            // ask the COM object again.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property AdjustForBackground
        /// </summary>
        extern bool IAcadDwfUnderlay.AdjustForBackground {
            // AdjustForBackground is a bool getter read directly from the COM object.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The AdjustForBackground flag is passed in only, and the COM side alone applies its
            // effect.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Method ClipBoundary
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void IAcadDwfUnderlay.ClipBoundary([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object boundry);
        
        /// <summary>
        /// Property ScaleFactor
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        extern double IAcadDwfUnderlay.ScaleFactor {
            // ScaleFactor is a double property with the ACAD_NOUNITS alias, like LinetypeScale. It
            // is a different member from the ScaleEntity method, whose ScaleFactor argument is a
            // per-call factor and not this property.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            // The setter forwards the double unchanged. Zero or negative factors get no managed
            // check, and any rejection is reported as an exception.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            set;
        }

        /// <summary>
        /// Property File
        /// </summary>
        extern string IAcadDwfUnderlay.File {
            // File is returned as a BSTR string, read from the COM object on every access.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The File setter passes the string in only. Whether the path must exist or be
            // resolvable is decided by the COM object, not by this wrapper.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property UnderlayVisibility
        /// </summary>
        extern bool IAcadDwfUnderlay.UnderlayVisibility {
            // UnderlayVisibility is a bool getter distinct from Visible, with its own call. It
            // carries no FNonBrowsable flag, unlike Visible.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The UnderlayVisibility flag is sent in only. The wrapper makes no link between this
            // flag and Visible.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property ClippingEnabled
        /// </summary>
        extern bool IAcadDwfUnderlay.ClippingEnabled {
            // ClippingEnabled is a bool getter. It is declared separately from the ClipBoundary
            // method, and the two do not interact on the managed side.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The ClippingEnabled flag is passed in only. Whether enabling clipping without a
            // boundary set through ClipBoundary has any effect depends on the COM object.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Property UnderlayLayerOverrideApplied
        /// </summary>
        extern AcUnderlayLayerOverrideType IAcadDwfUnderlay.UnderlayLayerOverrideApplied {
            // UnderlayLayerOverrideApplied is typed as the AcUnderlayLayerOverrideType enum and
            // crosses the boundary as its integer value, with no alias attribute.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter forwards the enum's integer in only. A value cast from an undefined
            // integer still compiles and is passed through, and only the COM side can refuse it.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
}
