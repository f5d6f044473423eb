namespace Autodesk.Pelvotor.Api.Interop.ComApi
{

    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds unitized vector values
    /// </summary>
    [ComImport, Guid("9DDD7BBD-ABDB-11D4-A05E-00B0D011BBC8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwLUnitVec3f : InwLBaseVec3f
    {
        /// <summary>
        /// Returns whether the object is read only
        /// </summary>
        /// <returns>nwbool</returns>
        [DispId(0x60020000)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        /// <summary>
        /// If otherwise valid, indicates whether the object has been invalidated
        /// </summary>
        /// <returns>nwbool</returns>
        [DispId(0x60020001)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }
        /// <summary>
        /// Holds the reference handle 
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020002)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        /// <summary>
        /// Reads the permanent id of this object.
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020003)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)] get; }
        /// <summary>
        /// Calls a method defined by the extension back in the C++ code.  
        ///
        /// <para>vIn allows data to be passed to the extension in a variant.</para>
        /// </summary>
        /// <param name="vIn"></param>
        /// <returns>object</returns>
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        /// <summary>
        /// Used internally
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020005)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        /// <summary>
        /// Used internally
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020006)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        /// <summary>
        /// used internally
        ///
        /// </summary>
        /// <param name="nw_ptr">The nw_ptr<para>int</para></param>
        /// <param name="nw_lock">The nw_lock<para>int</para></param>
        [DispId(0x3df), TypeLibFunc(TypeLibFuncFlags.FHidden),
        MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        /// <summary>
        /// used internally
        /// </summary>
        [DispId(0x3e0), TypeLibFunc(TypeLibFuncFlags.FHidden),
        MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        /// <summary>
        /// Used internally
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020009)]
        int nwLock { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [param: In] [
            TypeLibFunc(TypeLibFuncFlags.FHidden), 
            MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)] set; }
        /// <summary>
        /// Gets or sets a value indicating whether nwOwn
        /// </summary>
        [DispId(0x6002000b)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)] get; [param: In] [
            TypeLibFunc(TypeLibFuncFlags.FHidden), 
            MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)] set; }

        /// <summary>
        /// Holds the object name
        /// </summary>
        [DispId(0x6002000d)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)] 
            [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Makes a copy of this object
        /// </summary>
        [DispId(0x6002000e)]
        [return : MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        /// <summary>
        /// The first data value
        /// </summary>
        [DispId(0x60030000)]
        double data1 { 
            // The getter and setter share DispId 0x60030000. The next property starts at
            // 0x60030002, because the get and put functions each take one id in the sequence.
            // Renumbering breaks late-bound access.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030000)] get; 
            [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030000)] set; }
        /// <summary>
        /// The second data value
        /// </summary>
        [DispId(0x60030002)]
        double data2 { 
            // Shares 0x60030002 for get and set, following the same two-per-property step.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)] get; 
            [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)] set; }
        /// <summary>
        /// The third data value
        /// </summary>
        [DispId(0x60030004)]
        double data3 { 
            // 0x60030004 keeps the same step: 0x60030000, 0x60030002, 0x60030004.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)] get; 
            [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)] set; }
        /// <summary>
        /// Sets the data to the specified values
        /// </summary>
        [DispId(0x60040000), MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In] double d1, [In] double d2, [In] double d3);
        /// <summary>
        /// Determines whether the objects are exactly equal.
        /// </summary>
        /// <param name="arg">The arg<para>Vector to compare to</para></param>
        /// <returns>true if the values are exactly equal</returns>
        [DispId(0x60040001), MethodImpl(MethodImplOptions.InternalCall)]
        bool Equals([In, MarshalAs(UnmanagedType.Interface)] InwLUnitVec3f arg);
    }

    /// <summary>
    /// Vector
    /// </summary>
    [ComImport, Guid("2106EB10-AE4B-11D4-A05E-00B0D011BBC8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwLVec3f : InwLBaseVec3f
    {
        /// <summary>
        /// Returns whether the object is read only
        /// </summary>
        /// <returns>nwbool</returns>
        [DispId(0x60020000)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        /// <summary>
        /// If otherwise valid, indicates whether the object has been invalidated
        /// </summary>
        /// <returns>nwbool</returns>
        [DispId(0x60020001)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }
        /// <summary>
        /// Holds the reference handle 
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020002)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        /// <summary>
        /// Reads the permanent id of this object.
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020003)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)] get; }

        /// <summary>
        /// Calls a method defined by the extension back in the C++ code.  
        ///
        /// <para>vIn allows data to be passed to the extension in a variant.</para>
        /// </summary>
        /// <param name="vIn"></param>
        /// <returns>object</returns>
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        /// <summary>
        /// Used internally
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020005)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        /// <summary>
        /// Used internally
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020006)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        /// <summary>
        /// used internally
        /// </summary>
        /// <param name="nw_ptr">The nw_ptr<para>int</para></param>
        /// <param name="nw_lock">The nw_lock<para>int</para></param>
        [DispId(0x3df), TypeLibFunc(TypeLibFuncFlags.FHidden),
         MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        /// <summary>
        /// used internally
        /// </summary>
        [DispId(0x3e0), TypeLibFunc(TypeLibFuncFlags.FHidden),
         MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();

        /// <summary>
        /// Used internally
        /// </summary>
        /// <returns>int</returns>
        [DispId(0x60020009)]
        int nwLock { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009), 
            TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [param: In] [
             TypeLibFunc(TypeLibFuncFlags.FHidden), 
             MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)] set; }

        /// <summary>
        /// Gets or sets a value indicating whether nwOwn
        /// </summary>
        [DispId(0x6002000b)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)] get; [param: In] [
            TypeLibFunc(TypeLibFuncFlags.FHidden), 
            MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)] set; }

        /// <summary>
        /// Holds the object name
        /// </summary>
        [DispId(0x6002000d)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)]
            [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Makes a copy of this object
        /// </summary>
        [DispId(0x6002000e)]
        [return : MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        /// <summary>
        /// The first data value
        /// </summary>
        [DispId(0x60030000)]
        double data1 { 
            // Same DispIds as the unit vector's data1, because both interfaces mirror one
            // type-library layout.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030000)] get; 
            [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030000)] set; }
        /// <summary>
        /// The second data value
        /// </summary>
        [DispId(0x60030002)]
        double data2 { 
            // 0x60030002 continues the two-per-property step.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)] get; 
            [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)] set; }
        /// <summary>
        /// The third data value
        /// </summary>
        [DispId(0x60030004)]
        double data3 { 
            // 0x60030004 is the third property in that step.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)] get; 
            [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)] set; }
        /// <summary>
        /// Sets the data to the specified values
        /// </summary>
        [DispId(0x60040000), MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In] double d1, [In] double d2, [In] double d3);
        /// <summary>
        /// Determines whether the objects are exactly equal.
        /// </summary>
        /// <param name="arg">The arg<para>Vector to compare to</para></param>
        /// <returns>true if the values are exactly equal</returns>
        [DispId(0x60040001), MethodImpl(MethodImplOptions.InternalCall)]
        bool Equals([In, MarshalAs(UnmanagedType.Interface)] InwLVec3f arg);
    }

    /// <summary>
    /// Collection of lights exposed by the COM server. Members are listed again here instead of
    /// only being inherited from InwCollBase, because a ComImport interface takes its vtable layout
    /// from its own declaration order. Reordering, inserting or dropping a member shifts every
    /// later slot and makes early-bound calls land on the wrong native function.
    /// </summary>
    [ComImport, Guid("1F904A11-5F37-11D5-A06E-00B0D011BBC8"), 
        TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwLightsColl : InwCollBase
    {
        /// <summary>
        /// DispIds from 0x60020000 upward must match the type library. Late-bound callers find
        /// members by these numbers, not by name.
        /// </summary>
        [DispId(0x60020000)]
        bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        /// <summary>
        /// Count is the bound to use for the integer positions passed to Remove, Replace and
        /// Insert.
        /// </summary>
        [DispId(0x60020001)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }

        /// <summary>
        /// DispId 0 is the COM default member, so scripting clients can index the collection
        /// without naming the property. The index travels as a VARIANT (UnmanagedType.Struct), so
        /// it accepts any value a VARIANT can carry.
        /// </summary>
        [DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object vIndex] {
            // The element comes back as a VARIANT, so callers must cast the object to the element
            // interface they expect.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)] get;
            // The setter shares DispId 0 with the getter, because get and put of one COM property
            // carry the same DispId.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// DispId -4 is the standard COM new-enum id. The custom marshaler turns the returned
        /// IEnumVARIANT into an IEnumerator, which is what lets C# foreach walk the collection.
        /// FRestricted hides the member from scripting browsers but still lets it be called.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, 
                            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// The underlying entries in the list are NOT deleted when the list is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        void Clear();
        /// <summary>
        /// ndx is a plain integer position, unlike the VARIANT index used by the indexer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
        void Remove([In] int ndx);
        /// <summary>
        /// Removes the entry that Last returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
        void RemoveLast();
        /// <summary>
        /// The new value is passed as IUnknown, so any COM object is accepted at the marshaling
        /// layer. Whether its type fits the collection is left to the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)]
        void Replace([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// The position comes first, then the object, in the same order as Replace.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)] 
        void Insert([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// Appends at the end, so after a successful call Last refers to the object just passed.
        /// </summary>
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// The result is a VARIANT like the indexer's, so it needs a cast on the caller's side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Last();
    }

    /// <summary>
    /// Collection of node attributes. It has the same member order and DispIds as the lights
    /// collection, and it must keep that order for the same vtable reason.
    /// </summary>
    [ComImport, Guid("7CA0D667-EAFF-11D4-A066-00B0D011BBC8"), 
     TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwNodeAttributesColl : InwCollBase
    {
        /// <summary>
        /// Must stay at 0x60020000 to line up with the type library.
        /// </summary>
        [DispId(0x60020000)]
        bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        [DispId(0x60020001)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }

        /// <summary>
        /// Default member with a VARIANT index. Elements are returned as object and must be cast by
        /// the caller.
        /// </summary>
        [DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object vIndex] {
            // The getter and setter share DispId 0.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// The new-enum member (-4) together with the enumerator marshaler is what makes foreach
        /// work over this collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, 
                            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// The underlying entries in the list are NOT deleted when the list is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        void Clear();
        /// <summary>
        /// Integer position, bounded by Count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
        void Remove([In] int ndx);
        /// <summary>
        /// Removes the entry that Last returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
        void RemoveLast();
        /// <summary>
        /// The object goes through IUnknown, so the element type is checked only by the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)]
        void Replace([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// The argument order is position first, then object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)] 
        void Insert([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// Appends, so Last reflects the added object afterwards.
        /// </summary>
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// Returns a VARIANT that needs a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Last();
    }

    /// <summary>
    /// Collection of geometry fragments. Its member order defines the vtable and must match the
    /// server exactly.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("96E07B9D-5FDF-11D5-A06E-00B0D011BBC8")]
    public interface InwNodeFragsColl : InwCollBase
    {
        /// <summary>
        /// DispIds follow the same sequence as the other collections and must not be renumbered.
        /// </summary>
        [DispId(0x60020000)]
        bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        [DispId(0x60020001)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }

        /// <summary>
        /// Default member (DispId 0) taking a VARIANT index.
        /// </summary>
        [DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object vIndex] {
            // Elements come back as VARIANT objects that need casting.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)] get;
            // The setter carries the same DispId as the getter.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// Enumeration relies on DispId -4 and the EnumeratorToEnumVariantMarshaler. Changing
        /// either breaks foreach.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, 
                            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Unlike the other two collections, no comment here states what happens to the entries
        /// when the list is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        void Clear();
        /// <summary>
        /// Integer position, bounded by Count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
        void Remove([In] int ndx);
        /// <summary>
        /// Removes the entry that Last returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
        void RemoveLast();
        /// <summary>
        /// The replacement is passed as IUnknown, and its type is checked only on the server side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)]
        void Replace([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// The position comes before the object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)]
        void Insert([In] int ndx, [In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// Appends at the end of the list.
        /// </summary>
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
        /// <summary>
        /// Returns the final entry as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Last();
    }
}
