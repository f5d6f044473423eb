/*
 * Declares the managed view of a native COM collection whose elements travel as VARIANTs. .NET
 * code can count, read, enumerate and edit it through calls the runtime forwards to the COM
 * object. The interface is dual and dispatchable, so each member is reached either by its vtable
 * slot, which follows declaration order, or by its DispId. Edits take new values as IUnknown
 * pointers. Reads through the indexer and Last return plain objects that callers cast themselves.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("5E691F9D-940F-4B53-AB3F-778AAD06A825")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface InwLPos3fColl : InwCollBase
    {
        /// <summary>
        /// ReadOnly and Count are getter-only, so .NET code can query them but cannot assign them.
        /// </summary>
        [DispId(1610743808)]
        bool ReadOnly
        {
            [DispId(1610743808)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(1610743809)]
        int Count
        {
            [DispId(1610743809)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// DispId 0 is the standard COM default-value member, so late-bound clients can index the
        /// collection directly. The index and the element are both marshalled as VARIANTs, so the
        /// native side decides which index types it accepts.
        /// </summary>
        [DispId(0)]
        object this[[MarshalAs(UnmanagedType.Struct), In] object vIndex]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.Struct), In]
            set;
        }

        /// <summary>
        /// DispId -4 is the standard new-enum member. The custom marshaler wraps the native
        /// enumerator as an IEnumerator so foreach works, and the restricted flag hides the method
        /// from scripting views.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        System.Collections.IEnumerator GetEnumerator();
        
        [DispId(1610743813)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clear();
        
        [DispId(1610743814)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Remove([In] int ndx);
        
        [DispId(1610743815)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RemoveLast();
        
        /// <summary>
        /// Replace, Insert and Add marshal the new element as a raw IUnknown, so any COM object can
        /// be passed and the native collection decides what it accepts.
        /// </summary>
        [DispId(1610743816)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Replace([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        
        [DispId(1610743817)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Insert([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        
        [DispId(1610743818)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Add([In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        
        [DispId(1610743819)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Last();
    }
}
