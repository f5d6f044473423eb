/*
 * Wraps a COM selection set. Callers fill it by selection mode, points or polygon, with optional
 * filters, and can also change its membership directly. They can act on the selected entities as a
 * group, or read them back by index or with foreach. Every method is extern and runs on the COM
 * object, so the wrapper keeps no managed state and the set's contents live only on the COM side.
 */
namespace Autodesk.AutoCAD.Interop {
    using Autodesk.AutoCAD.Interop.Common;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Item has dispatch ID 0, and DefaultMember names it as well. Late-bound callers can therefore
    /// index the set directly, and each element comes back as an entity interface.
    /// </summary>
    [DefaultMember("Item")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("36069522-D6B8-48AC-A3E8-885D12494898")]
    [ComImport()]
    public class AcadSelectionSetClass : IAcadSelectionSet, AcadSelectionSet, IEnumerable {
        
        // Methods
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadEntity Item([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Dispatch ID -4 is the COM enumerator slot, and the marshaler turns the returned
        /// enumerator into an IEnumerator so foreach can walk the selected entities.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, C" +
            "ustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3" +
            "a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// bFlag is a plain bool passed by value to the COM method.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Highlight([In()] bool bFlag);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Erase();
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        /// <summary>
        /// pSelSet is marshaled as a VARIANT, so any array or object the caller passes is converted
        /// as it is and interpreted by the COM side.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddItems([In()] [MarshalAs(UnmanagedType.Struct)] object pSelSet);
        /// <summary>
        /// Objects is also passed as a VARIANT, so the same rule applies to what is removed.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveItems([In()] [MarshalAs(UnmanagedType.Struct)] object Objects);
        /// <summary>
        /// No arguments, so this call relies only on the set's own state on the COM side.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();
        /// <summary>
        /// Mode is a required AcSelect value. The two points and both filter arguments are
        /// optional; C# callers may leave them out, and Type.Missing is then passed in their place.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Select([In()] AcSelect Mode, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object Point1, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object Point2, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterType, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterData);
        /// <summary>
        /// The point is required here, and only the filter pair is optional.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SelectAtPoint([In()] [MarshalAs(UnmanagedType.Struct)] object Point, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterType, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterData);
        /// <summary>
        /// PointsList is required here, unlike the points in Select, and is passed as a single
        /// VARIANT.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SelectByPolygon([In()] AcSelect Mode, [In()] [MarshalAs(UnmanagedType.Struct)] object PointsList, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterType, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterData);
        /// <summary>
        /// Both parameters are optional, so a call with no arguments is valid and sends two missing
        /// values.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SelectOnScreen([In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterType, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FilterData);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Delete();
    }
}
