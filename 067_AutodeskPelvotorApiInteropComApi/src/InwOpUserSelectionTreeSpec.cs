/*
 * Declares a dual COM interface that managed code uses to reach a native selection-tree spec
 * object, with each call passed by the runtime straight to the native implementation rather than
 * to any managed body. The members fall into two runs. The first, from nwReadOnly through Copy,
 * matches what the view interfaces here open with, at the same dispatch identifiers. The second
 * starts a new numbering block for the user string, the top and bottom settings, saving to a file
 * and the find-spec collection. The runtime builds the vtable from this declaration order, so
 * members must not be reordered or inserted mid-run.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// Casting a COM wrapper to this type makes the runtime query the native object for this GUID,
    /// so the value must match the native interface exactly or the cast throws
    /// InvalidCastException.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("0359BE8C-BA9F-43C4-9778-0C978148FE16")]
    public interface InwOpUserSelectionTreeSpec : InwBase
    {
        /// <summary>
        /// Late-bound callers reach the property through this dispatch identifier, which the
        /// accessor repeats; changing either breaks IDispatch calls.
        /// </summary>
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

        /// <summary>
        /// FHidden only hides the member from type-library browsers; it stays fully callable from
        /// managed code.
        /// </summary>
        [DispId(1610743810)]
        int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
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
        /// Argument and result both marshal as VARIANT, so a managed null goes across as an empty
        /// VARIANT and the result must be cast by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([MarshalAs(UnmanagedType.Struct)] [In] object vIn);

        [DispId(1610743813)]
        int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }

        [DispId(1610743814)]
        int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }

        /// <summary>
        /// Both integers are in-only by value, so nothing the native side does to them flows back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(991)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(992)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        /// <summary>
        /// Get and put share one dispatch identifier, as IDispatch property accessors do.
        /// </summary>
        [DispId(1610743817)]
        int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }

        /// <summary>
        /// The getter is visible but the setter is hidden, so browsing tools show this as read-only
        /// although managed code can still assign it.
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

        [DispId(1610743821)]
        string ObjectName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The VARIANT result arrives as object; callers cast it to whatever interface they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// Reading returns a BSTR that the marshaler converts to a managed string and frees; a
        /// managed null assigned here crosses as a null BSTR.
        /// </summary>
        [DispId(1610809344)]
        string UserString
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Enum values cross as their underlying integer, so the managed and native enum members
        /// must agree in value.
        /// </summary>
        [DispId(1610809346)]
        nwESelTreeTop Top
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
        nwESelTreeBottom Bottom
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            [param: In]
            set;
        }

        /// <summary>
        /// A failing HRESULT from the native save surfaces in managed code as an exception rather
        /// than as a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809350)]
        void SaveToFile([MarshalAs(UnmanagedType.BStr)] [In] string filename);

        /// <summary>
        /// The returned pointer is wrapped in a runtime-callable wrapper that keeps the native
        /// collection referenced until it is released or collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809351)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwOpUserFindSpecsColl UserFindSpecs();
    }
}
