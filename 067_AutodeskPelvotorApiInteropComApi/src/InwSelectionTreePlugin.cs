/*
 * Declares a COM plugin contract: it trades two integers with the host at start-up, builds an
 * InwOpSelectionTreeInterface from an InwOpState, and returns a BSTR user string.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("1A01B98B-41F8-4A97-AED4-EFAE64F74CB0")]
    public interface InwSelectionTreePlugin
    {
        #region Properties + methods
        /// <summary>
        /// Both parameters are ref with In and Out, so the caller's values are sent in and whatever
        /// the implementation writes back replaces them.
        /// </summary>
        [DispId(0x60020000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InitialisePlugin([In, Out] ref int capbits, [In, Out] ref int ver);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020001)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwOpSelectionTreeInterface iCreateInterface([In, MarshalAs(UnmanagedType.Interface)] InwOpState State);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string iGetUserString();
        #endregion
    }
}
