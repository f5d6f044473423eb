/*
 * Declares the COM interface of a user materials collection. It has the same collection members as
 * InwOwShaderArgumentsColl, in the same order and with the same dispatch ids, followed by four
 * calls that each take a name or file name as a BSTR and return nothing. A failing HRESULT from
 * one of those calls therefore surfaces only as an exception. Member order sets the vtable layout,
 * so the collection members must keep their positions ahead of the file calls for those calls to
 * reach the right slots.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [TypeLibType(4160)]
    [Guid("AD99C724-3968-409E-88EC-110ACBA89274")]
    [ComImport]
    public interface InwOwUserMaterialsColl : InwCollBase
    {
        [DispId(1610743808)]
        bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

        [DispId(1610743809)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

        /// <summary>
        /// Indexed by a VARIANT, so callers can pass whatever index type the COM object accepts.
        /// Reads come back as a VARIANT-marshaled object that needs a cast.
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

        /// <summary>
        /// Starts a new dispatch id range after the collection members, and takes a name rather
        /// than a file name, unlike the three calls below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        void AddFromArchive([In] [MarshalAs(UnmanagedType.BStr)] string requested_name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        void SaveToFile([In] [MarshalAs(UnmanagedType.BStr)] string filename);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        void LoadFromFile([In] [MarshalAs(UnmanagedType.BStr)] string filename);

        /// <summary>
        /// Differs from LoadFromFile only by the merge flag. Having no MarshalAs, that flag goes
        /// out with the default COM marshaling for bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        void AppendFromFile([In] [MarshalAs(UnmanagedType.BStr)] string filename, bool merge);
    }
}
