/*
 * Declares a COM dual collection interface with indexed access, enumeration and editing calls. The
 * InwCollBase members are restated first so that Remove, RemoveLast, Replace, Insert and Add land
 * in the right vtable slots. Indexing takes and returns VARIANTs, while the editing calls take
 * their items as IUnknown pointers.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("9E2C5D2D-00CD-40B8-B448-7C54700BC0B8")]
    public interface InwURLCategoriesColl : InwCollBase
    {
        [DispId(1610743808)]
        new bool ReadOnly { [DispId(1610743808)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        [DispId(1610743809)]
        new int Count { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        get; }
        /// <summary>
        /// DispId 0 makes this indexer the default member, so late-bound callers can index the
        /// object directly. Because the index is a VARIANT, the native side decides which kinds of
        /// index it accepts.
        /// </summary>
        [DispId(0)]
        new object this [[In][MarshalAs(UnmanagedType.Struct)] object vIndex] { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [param: In]
        [param: MarshalAs(UnmanagedType.Struct)]
        [DispId(0)]
        set; }
        /// <summary>
        /// DispId -4 marks the standard enumerator member. The custom marshaler wraps the native
        /// IEnumVARIANT as an IEnumerator, which lets foreach walk the collection by the
        /// GetEnumerator pattern.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        new void Clear();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        void Remove([In] int ndx);
        [DispId(1610743815)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveLast();
        /// <summary>
        /// The item crosses as IUnknown, so it must be a COM object or a managed object the runtime
        /// can expose through a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743816)]
        void Replace([In] int ndx, [In][MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        [DispId(1610743817)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Insert([In] int ndx, [In][MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        void Add([In][MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object Last();
    }
}
