/*
 * Wraps a COM toolbar so managed code can read its items, add buttons and separators at a given
 * position, and dock, float or delete it. Each method is extern, so calls go straight to the COM
 * object and the wrapper holds no state of its own.
 */
namespace Autodesk.AutoCAD.Interop {
    using Autodesk.AutoCAD.Interop.Common;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Item has dispatch ID 0 and is named by DefaultMember, which makes indexing the toolbar the
    /// default late-bound action.
    /// </summary>
    [DefaultMember("Item")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D4F3716B-7798-423B-8067-C26110FC9276")]
    [ComImport()]
    public class AcadToolbarClass : IAcadToolbar, AcadToolbar, IEnumerable {
        
        // Methods
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadToolbarItem Item([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// The custom marshaler converts the COM enumerator at dispatch ID -4 into an IEnumerator,
        /// so toolbar items can be walked with foreach.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, C" +
            "ustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3" +
            "a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// Index, Name, HelpString and Macro are required, and the three strings go as BSTRs.
        /// FlyoutButton is optional and is passed as Type.Missing when left out. Index is a
        /// VARIANT, so the COM side decides which types and positions it accepts.
        /// </summary>
        [DispId(1610743829)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadToolbarItem AddToolbarButton([In()] [MarshalAs(UnmanagedType.Struct)] object Index, [In()] [MarshalAs(UnmanagedType.BStr)] string Name, [In()] [MarshalAs(UnmanagedType.BStr)] string HelpString, [In()] [MarshalAs(UnmanagedType.BStr)] string Macro, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object FlyoutButton);
        /// <summary>
        /// This call takes the same VARIANT position argument as AddToolbarButton, and it also
        /// returns the inserted item.
        /// </summary>
        [DispId(1610743830)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadToolbarItem AddSeparator([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Side is an AcToolbarDockStatus enum value passed by value.
        /// </summary>
        [DispId(1610743831)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dock([In()] AcToolbarDockStatus Side);
        /// <summary>
        /// The position is given top first, then left, followed by a row count. All three are
        /// 32-bit integers passed by value.
        /// </summary>
        [DispId(1610743832)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Float([In()] int top, [In()] int left, [In()] int NumberFloatRows);
        /// <summary>
        /// Delete takes no arguments and is sent to the toolbar's own COM object.
        /// </summary>
        [DispId(1610743833)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Delete();
    }
}
