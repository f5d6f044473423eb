/*
 * Declares the COM interface a presenter plugin exposes: setup through InitialisePlugin, user and
 * description strings, a variant extension call, and iApply, which receives a partition, a state
 * and apply flags.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [TypeLibType(4160)]
    [Guid("E94B8249-1118-412A-94E4-B78681922DDE")]
    [ComImport]
    public interface InwPresenterPlugin
    {
        /// <summary>
        /// Both arguments are in/out by reference, so the caller's values are sent in and whatever
        /// the other side writes back replaces them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        void InitialisePlugin([In] [Out] ref int capbits, [In] [Out] ref int ver);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object iXtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string iGetUserString();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string iGetDescription();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        void iApply(
            [In] [MarshalAs(UnmanagedType.Interface)] InwOaPartition partition,
            [In] [MarshalAs(UnmanagedType.Interface)] InwOpState State,
            [In] nwEApplyFlags Flags);
    }
}
