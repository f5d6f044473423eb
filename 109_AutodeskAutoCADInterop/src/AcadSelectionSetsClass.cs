/*
 * Gives managed code a COM collection of selection sets, which it can index, enumerate, and add to
 * by name. The sets returned by Item and Add are COM interfaces and can be used through the
 * selection set wrapper. No state is held in managed code; every call goes to the COM object.
 */
namespace Autodesk.AutoCAD.Interop {
    using Autodesk.AutoCAD.Interop.Common;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Item has dispatch ID 0 and is named by DefaultMember, so late-bound code can index the
    /// collection without naming Item. Index is marshaled as a VARIANT.
    /// </summary>
    [DefaultMember("Item")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3AAAC841-F23D-4375-B4EE-CB88EDC75C7C")]
    [ComImport()]
    public class AcadSelectionSetsClass : IAcadSelectionSets, AcadSelectionSets, IEnumerable {
        
        // Methods
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadSelectionSet Item([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Dispatch ID -4 plus the enumerator marshaler lets foreach walk the sets. The method is
        /// flagged restricted and hidden, so type-library browsers do not list it.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, C" +
            "ustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3" +
            "a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// The name is sent as a BSTR, and the created set comes back as an interface pointer from
        /// the COM side.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AcadSelectionSet Add([In()] [MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
