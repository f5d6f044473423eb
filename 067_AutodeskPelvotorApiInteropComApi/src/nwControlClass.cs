/*
 * Declares a creatable COM class, so new nwControlClass() creates the COM object identified by its
 * Guid and returns a wrapper that implements InwControl5, nwControl and the event interface.
 * ComSourceInterfaces names the event source as a null-separated list ending in a double null,
 * which lets handlers be attached to the _InwControlEvents events through _InwControlEvents_Event.
 * Each method is an extern virtual stub whose call goes straight to the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CB9008E4-D829-4D4D-B84B-8291365E5CDF")]
    [ComImport]
    [ComSourceInterfaces("Autodesk.Pelvotor.Api.Interop.ComApi._InwControlEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class nwControlClass : InwControl5, nwControl, _InwControlEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

        /// <summary>
        /// x, y and width are passed in. The three positions come back as VARIANTs through out
        /// parameters, alongside the returned fragment, and the caller must cast them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743828)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern InwOaFragment PickPixel(
            [In] int x,
            [In] int y,
            [In] int width,
            [In] nwEPickFlags Flags,
            [MarshalAs(UnmanagedType.Struct)] out object pos1,
            [MarshalAs(UnmanagedType.Struct)] out object pos2,
            [MarshalAs(UnmanagedType.Struct)] out object pos3);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743829)]
        public virtual extern nwEAnimCmdFlags AnimationCommand([In] nwEAnimationCmd cmd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743830)]
        public virtual extern void SaveFile([In] [MarshalAs(UnmanagedType.BStr)] string file_name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743831)]
        public virtual extern void AppendFile([In] [MarshalAs(UnmanagedType.BStr)] string file_name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        public virtual extern void SyncSRC([In] [MarshalAs(UnmanagedType.BStr)] string file_name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        public virtual extern void SyncAppendFile([In] [MarshalAs(UnmanagedType.BStr)] string file_name);

        /// <summary>
        /// The _As calls take a file name as SyncSRC, AppendFile, SyncAppendFile and SaveFile do,
        /// plus an nwEFileAsType argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874880)]
        public virtual extern void SRC_As(
            [In] [MarshalAs(UnmanagedType.BStr)] string file_name,
            [In] nwEFileAsType file_type);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874881)]
        public virtual extern void SyncSRC_As(
            [In] [MarshalAs(UnmanagedType.BStr)] string file_name,
            [In] nwEFileAsType file_type);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874882)]
        public virtual extern void AppendFile_As(
            [In] [MarshalAs(UnmanagedType.BStr)] string file_name,
            [In] nwEFileAsType file_type);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874883)]
        public virtual extern void SyncAppendFile_As(
            [In] [MarshalAs(UnmanagedType.BStr)] string file_name,
            [In] nwEFileAsType file_type);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874884)]
        public virtual extern void SaveFile_As(
            [In] [MarshalAs(UnmanagedType.BStr)] string file_name,
            [In] nwEFileAsType file_type);
    }
}
