/*
 * Declares the COM interface of a transparency shader. Its leading members, up to Copy, repeat the
 * common object members found on InwPresenterPlugin_Site, with the same dispatch ids, and are
 * followed by TypeName and an Arguments call. Arguments hands back an InwOwShaderArgumentsColl, so
 * the shader's settings are read and edited through that collection rather than through members
 * here. As with every imported interface, member order sets the vtable layout and must not change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [TypeLibType(4160)]
    [Guid("D164EB8A-6047-47B2-A95C-B8EBEB08B98D")]
    [ComImport]
    public interface InwOwTransparencyShader : InwOwShader
    {
        [DispId(1610743808)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

        [DispId(1610743809)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

        [DispId(1610743810)]
        int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [TypeLibFunc((short)64)] get;
        }

        [DispId(1610743811)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

        /// <summary>
        /// Takes and returns VARIANTs, so any variant-compatible value can go in, and the caller
        /// must check the type of the result before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(1610743813)]
        int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743813)] [TypeLibFunc((short)64)] get;
        }

        [DispId(1610743814)]
        int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc((short)64)] [DispId(1610743814)] get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc((short)64)]
        [DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc((short)64)]
        [DispId(992)]
        void nwInvalidate();

        /// <summary>
        /// Unlike the read-only members above, nwLock and nwOwn also have setters, so these two
        /// values can be written from managed code.
        /// </summary>
        [DispId(1610743817)]
        int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [TypeLibFunc((short)64)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] [TypeLibFunc((short)64)] [param: In] set;
        }

        [DispId(1610743819)]
        bool nwOwn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] [TypeLibFunc((short)64)] [param: In] set;
        }

        [DispId(1610743821)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// Its dispatch id starts a new range after the shared members, as GetApplication does on
        /// InwPresenterPlugin_Site.
        /// </summary>
        [DispId(1610809344)]
        string TypeName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610809344)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwOwShaderArgumentsColl Arguments();
    }
}
