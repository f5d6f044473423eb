/*
 * Declares the .NET view of a COM collection of selection sets, and each call on it goes through
 * to the native object with no state kept on the managed side. Callers can read it through Count,
 * the indexer or enumeration, and can change it in place by clearing it, removing, replacing,
 * inserting or appending items. The interface is dual, so the order in which members are declared
 * fixes the vtable slots the runtime calls. Reordering, removing or inserting members would send
 * calls to the wrong native method.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ComImport,
        TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable),
        Guid("1477C249-1C78-11D5-A067-00B0D011BBC8")]
    public interface InwSelectionSetColl : InwCollBase
    {
        #region Properties + methods
        [DispId(0x60020000)] bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020000)] get; }

        [DispId(0x60020001)] int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020001)] get; }

        /// <summary>
        /// DispId 0 makes this the default member, so late-bound callers reach it as the
        /// collection's value. Both the index and the result cross as VARIANTs, so the native side
        /// decides which index types it accepts.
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
        /// DispId -4 is the standard new-enum slot. The named marshaler wraps the native
        /// IEnumVARIANT as an IEnumerator, which is what lets foreach walk the collection.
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
        /// The new item crosses as a raw IUnknown pointer rather than a VARIANT, so it has to be a
        /// COM object and cannot be a plain number or string.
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

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Last();
        #endregion
    }
}
