/*
 * Declares the COM interface used to read and edit the list of arguments held by a shader. It
 * offers a read-only flag and a count, a default indexer keyed by a variant, an enumerator, and
 * positional clear, remove, replace, insert, add and last. Calls on the runtime-callable wrapper
 * go straight to the COM object. The member order here fixes the vtable slots, so reordering,
 * adding or dropping members moves later calls onto the wrong native method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [TypeLibType(4160)]
    [Guid("A722DB3F-39D0-4202-9CE0-3EAEF4A279E8")]
    [ComImport]
    public interface InwOwShaderArgumentsColl : InwCollBase
    {
        [DispId(1610743808)]
        bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

        [DispId(1610743809)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

        /// <summary>
        /// DispId 0 makes this the default member, so late-bound clients can index the collection
        /// directly. The index travels as a VARIANT, so a boxed int or any other variant-compatible
        /// value is accepted.
        /// </summary>
        [DispId(0)]
        object this[[In] [MarshalAs(UnmanagedType.Struct)] object vIndex]
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// The custom marshaler wraps the returned COM enumerator as an IEnumerator, which is what
        /// lets foreach walk the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc((short)1)]
        [return:
            MarshalAs(UnmanagedType.CustomMarshaler,
                MarshalType =
                    "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
        ]
        new System.Collections.IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        new void Clear();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        new void Remove([In] int ndx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743815)]
        new void RemoveLast();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743816)]
        new void Replace([In] int ndx, [In] [MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        new void Insert([In] int ndx, [In] [MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        new void Add([In] [MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object Last();
    }
}
