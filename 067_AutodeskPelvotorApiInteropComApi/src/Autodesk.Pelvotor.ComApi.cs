/*
 * Declares managed views of three dual COM interfaces so that C# code can call COM objects through
 * either their vtables or IDispatch. InwGlobalProperties has a leading block of members followed
 * by URL display settings and two methods. InwGlobalProperties2 repeats every one of those members
 * in the same order and appends two selection-highlight properties. InwLBaseVec3f has the same
 * leading block followed by three double properties. No state lives in managed code: each getter,
 * setter and method forwards to the COM object behind the runtime callable wrapper, and member
 * order fixes the vtable slots.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// The Guid is the interface identifier used in QueryInterface when a COM object is cast to
    /// this type, so a changed value makes the cast throw InvalidCastException. FDual with
    /// FDispatchable makes the interface reachable both by vtable and through IDispatch using the
    /// DispIds below.
    /// </summary>
    [ComImport]
    [Guid("271AB9ED-3D87-45DE-8708-6D46762CDFF5")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwGlobalProperties : InwBase
    {
        /// <summary>
        /// Only a getter is declared, so assigning this property from C# does not compile. In COM
        /// interfaces a bool is marshaled as VARIANT_BOOL by default, so no MarshalAs is needed.
        /// </summary>
        [DispId(1610743808)]
        bool nwReadOnly
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        /// <summary>
        /// The DispId on a property and the one on each of its accessors are equal. IDispatch
        /// callers look members up by this number, so the two must stay in agreement.
        /// </summary>
        [DispId(1610743809)]
        bool nwInvalidated
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        /// <summary>
        /// FHidden marks the getter as hidden in the type library, so tools that browse type
        /// information omit it. It can still be called normally from C#.
        /// </summary>
        [DispId(1610743810)]
        int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743810)]
            get;
        }

        [DispId(1610743811)]
        int nwID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }

        /// <summary>
        /// Both the argument and the result are marshaled as VARIANTs. vIn may be any value the
        /// marshaler can convert, and a null vIn becomes an empty VARIANT. Because PreserveSig is
        /// not set, a failing HRESULT from this or any other member is thrown as a managed
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(1610743813)]
        int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743813)]
            get;
        }

        /// <summary>
        /// nwProcess and nwThread sit between Xtension and nwInit in vtable order. Moving either
        /// one would shift every later slot and send calls to the wrong COM method.
        /// </summary>
        [DispId(1610743814)]
        int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743814)]
            get;
        }

        /// <summary>
        /// nwInit and nwInvalidate use the small DispIds 991 and 992 rather than the large numbered
        /// range, so late-bound callers must use these exact values. Both arguments are passed by
        /// value and marked In, so nothing comes back through them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(992)]
        void nwInvalidate();

        /// <summary>
        /// The getter and setter share one DispId. IDispatch tells them apart by invoke kind,
        /// property get versus property put, so a late-bound caller uses the same number for both.
        /// </summary>
        [DispId(1610743817)]
        int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }

        /// <summary>
        /// FHidden sits on the setter only. Type-information browsers therefore hide the put
        /// accessor while still listing the getter, and assignment from C# is unaffected.
        /// </summary>
        [DispId(1610743819)]
        bool nwOwn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }

        /// <summary>
        /// The value crosses as a BSTR, which the marshaler converts to a managed string and frees.
        /// A null BSTR arrives as null.
        /// </summary>
        [DispId(1610743821)]
        string ObjectName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Returns a VARIANT, so the caller receives object and must cast it. If the VARIANT holds
        /// an interface pointer, the result is a runtime callable wrapper for that pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// DispIds here start a second numbered range. Each settable property uses two consecutive
        /// numbers and a read-only one uses one, so 1610809344 is followed by 1610809346, and the
        /// same step holds for nwLock, nwOwn and ObjectName above.
        /// </summary>
        [DispId(1610809344)]
        bool URLsAntiCollisionMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In]
            set;
        }

        [DispId(1610809346)]
        bool URLs3dMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [param: In]
            set;
        }

        /// <summary>
        /// An int crosses unchanged as a 32-bit value, so no MarshalAs is needed here or on the two
        /// int properties below.
        /// </summary>
        [DispId(1610809348)]
        int URLsMaxIcons
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            [param: In]
            set;
        }

        [DispId(1610809350)]
        bool URLsShowContextMenu
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809350)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809350)]
            [param: In]
            set;
        }

        [DispId(1610809352)]
        int URLsLeaderX
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809352)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809352)]
            [param: In]
            set;
        }

        [DispId(1610809354)]
        int URLsLeaderY
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809354)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809354)]
            [param: In]
            set;
        }

        /// <summary>
        /// Crosses as an 8-byte floating-point value with no conversion in either direction.
        /// </summary>
        [DispId(1610809356)]
        double URLsCullRadiusM
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809356)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809356)]
            [param: In]
            set;
        }

        /// <summary>
        /// A method rather than a property. It returns an interface pointer wrapped in a runtime
        /// callable wrapper, which holds a COM reference until it is collected or released with
        /// Marshal.ReleaseComObject.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809358)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwURLCategoriesColl URLsCategories();

        /// <summary>
        /// The argument is passed as an interface pointer. A managed object passed here must be a
        /// COM object or COM-visible so the marshaler can produce that pointer, and null passes a
        /// null pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809359)]
        void SetSmartTagsOpts([In][MarshalAs(UnmanagedType.Interface)] InwSmartTagsOpts pI);
    }

    /// <summary>
    /// A derived ComImport interface does not inherit base members into its vtable layout. Every
    /// InwGlobalProperties member is therefore listed again with new, in the same order, before the
    /// two additions, and removing or reordering them would make calls land on the wrong slots.
    /// </summary>
    [ComImport]
    [Guid("C5391AD4-CD41-4BB8-A739-FD11BA2DCBF0")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwGlobalProperties2 : InwGlobalProperties
    {
        /// <summary>
        /// new hides the inherited member, so a call through an InwGlobalProperties2 reference
        /// binds to this slot of the derived vtable. The DispId matches the base declaration, so
        /// late-bound callers see a single member.
        /// </summary>
        [DispId(1610743808)]
        new bool nwReadOnly
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        [DispId(1610743809)]
        new bool nwInvalidated
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        new int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743810)]
            get;
        }

        [DispId(1610743811)]
        new int nwID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(1610743813)]
        new int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743813)]
            get;
        }

        [DispId(1610743814)]
        new int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743814)]
            get;
        }

        /// <summary>
        /// Attribute order differs from the base declaration but has no effect. Only signatures,
        /// DispIds and member order must match.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(991)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        new void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(992)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        new void nwInvalidate();

        [DispId(1610743817)]
        new int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            [param: In]
            set;
        }

        [DispId(1610743819)]
        new bool nwOwn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743819)]
            [param: In]
            set;
        }

        [DispId(1610743821)]
        new string ObjectName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object Copy();

        [DispId(1610809344)]
        new bool URLsAntiCollisionMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In]
            set;
        }

        [DispId(1610809346)]
        new bool URLs3dMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [param: In]
            set;
        }

        [DispId(1610809348)]
        new int URLsMaxIcons
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            [param: In]
            set;
        }

        [DispId(1610809350)]
        new bool URLsShowContextMenu
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809350)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809350)]
            [param: In]
            set;
        }

        [DispId(1610809352)]
        new int URLsLeaderX
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809352)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809352)]
            [param: In]
            set;
        }

        [DispId(1610809354)]
        new int URLsLeaderY
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809354)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809354)]
            [param: In]
            set;
        }

        [DispId(1610809356)]
        new double URLsCullRadiusM
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809356)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809356)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809358)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new InwURLCategoriesColl URLsCategories();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809359)]
        new void SetSmartTagsOpts([In][MarshalAs(UnmanagedType.Interface)] InwSmartTagsOpts pI);

        /// <summary>
        /// The first member found only in the derived interface, numbered from a third DispId
        /// range. Both accessors pass an InwLVec3f interface pointer, so a reference to the vector
        /// object crosses the boundary rather than three separate numbers.
        /// </summary>
        [DispId(1610874880)]
        InwLVec3f HighlightSelectionColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874880)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874880)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// A settable bool marshaled as VARIANT_BOOL like the other flags. Its DispId is two above
        /// HighlightSelectionColor, following the same step.
        /// </summary>
        [DispId(1610874882)]
        bool HighlightSelection
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874882)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874882)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Derives directly from InwBase rather than from InwGlobalProperties, yet repeats the same
    /// leading block through Copy with the same DispIds before its own three properties. A cast to
    /// this type succeeds only if the COM object answers this Guid.
    /// </summary>
    [ComImport]
    [Guid("D8D36578-D294-11D4-A061-00B0D011BBC8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwLBaseVec3f : InwBase
    {
        [DispId(1610743808)]
        bool nwReadOnly
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        [DispId(1610743809)]
        bool nwInvalidated
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743810)]
            get;
        }

        [DispId(1610743811)]
        int nwID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(1610743813)]
        int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743813)]
            get;
        }

        [DispId(1610743814)]
        int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743814)]
            get;
        }

        /// <summary>
        /// Marked hidden like its counterparts in the other interfaces. The differing attribute
        /// order changes nothing.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(992)]
        void nwInvalidate();

        [DispId(1610743817)]
        int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            get;
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [param: In]
            set;
        }

        [DispId(1610743819)]
        bool nwOwn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [DispId(1610743819)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(1610743821)]
        string ObjectName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// The three values are independent settable doubles. Reading or writing each one is a
        /// separate COM call, so code that needs all three makes three round trips.
        /// </summary>
        [DispId(1610809344)]
        double data1
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In]
            set;
        }

        /// <summary>
        /// Getter and setter share DispId 1610809346, two above data1, matching the two-number step
        /// of settable properties.
        /// </summary>
        [DispId(1610809346)]
        double data2
        {
            [DispId(1610809346)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [param: In]
            set;
        }

        /// <summary>
        /// The last slot of the interface. A member added below it would take the next vtable slot
        /// and would work only if the COM object provides that slot.
        /// </summary>
        [DispId(1610809348)]
        double data3
        {
            [DispId(1610809348)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            [param: In]
            set;
        }
    }
}
