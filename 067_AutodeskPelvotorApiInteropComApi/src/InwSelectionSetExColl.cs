/*
 * Declares a second COM collection of selection sets, the type that
 * InwSelectionSetFolder.SelectionSets returns. It has its own interface GUID but the same set of
 * slots for counting, reading, enumerating and editing items. Calls pass straight to the native
 * object, and nothing is cached here. Vtable layout follows declaration order, so members must
 * stay in this exact order and number. A mismatch would make the runtime call a different native
 * method than the one named.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{    
    [ComImport,
     TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable),
     Guid("BE80C58E-150E-4400-B7D9-4A17F52D940F")]
    public interface InwSelectionSetExColl : InwCollBase
    {
        #region Properties + methods
        [DispId(0x60020000)] bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020000)] get; }

        [DispId(0x60020001)] int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020001)] get; }

        /// <summary>
        /// This is the default member through DispId 0, so the index and the returned item are both
        /// VARIANTs. A caller has to cast the result to the interface it expects.
        /// </summary>
        [DispId(0)]
        object this[[In][MarshalAs(UnmanagedType.Struct)] object vIndex]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// The runtime maps this restricted DispId -4 member onto the native enumerator through the
        /// marshaler named below. That mapping is what makes foreach over this collection work.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(-4)]
        [return:
         MarshalAs(UnmanagedType.CustomMarshaler,
            MarshalType =
                "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] 
        IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020005)]
        void Clear();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020006)]
        void Remove([In] int ndx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020007)]
        void RemoveLast();

        /// <summary>
        /// Replace, Insert and Add take the new item as an IUnknown pointer. A value that is not a
        /// COM object cannot be stored this way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020008)]
        void Replace([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020009)]
        void Insert([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000a)]
        void Add([In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

        /// <summary>
        /// Last returns its item as a VARIANT, just like the indexer getter, so its result also
        /// needs a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Last();
        #endregion
    }
}
