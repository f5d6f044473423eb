/*
 * Gives managed code a COM collection of popup menus, which it can index, enumerate, add to by
 * name, and use to place or remove menus on the menu bar. Every method is extern with no managed
 * body, so each call is forwarded to the COM object. An error the COM side reports reaches the
 * caller as a managed exception.
 */
namespace Autodesk.AutoCAD.Interop {
    using Autodesk.AutoCAD.Interop.Common;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Item has dispatch ID 0, which makes it the COM default member, and DefaultMember makes it
    /// the default member for reflection too. Late-bound callers can therefore index the collection
    /// without naming Item.
    /// </summary>
    [DefaultMember("Item")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("DA1AECF9-DD0D-4855-9BD9-CDF5404965A5")]
    [ComImport()]
    public class AcadPopupMenusClass : IAcadPopupMenus, AcadPopupMenus, IEnumerable {
        
        // Methods
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadPopupMenu Item([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Dispatch ID -4 is the standard COM enumerator slot. The custom marshaler wraps the
        /// returned COM enumerator as an IEnumerator, which is what lets foreach walk the menus.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, C" +
            "ustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3" +
            "a")]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// The name is marshaled as a BSTR, and the new menu comes back as a COM interface pointer.
        /// </summary>
        [DispId(1610743813)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadPopupMenu Add([In()] [MarshalAs(UnmanagedType.BStr)] string MenuName);
        /// <summary>
        /// Index is marshaled as a VARIANT, so the COM side decides which types and values it
        /// accepts.
        /// </summary>
        [DispId(1610743814)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertMenuInMenuBar([In()] [MarshalAs(UnmanagedType.BStr)] string MenuName, [In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(1610743815)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveMenuFromMenuBar([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
    }
}
