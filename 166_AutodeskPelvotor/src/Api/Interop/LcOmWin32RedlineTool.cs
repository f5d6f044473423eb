/*
 * Wraps a native redline tool object in a managed handle derived from LcOpRedlineTool, and
 * forwards three static lifecycle calls to native entry points. Native code reaches
 * InternalFactory with a prepared NativeHandleInit. Callers holding a raw pointer use
 * InternalCreator, which builds the same record from pointer, ownership and parent. Both paths end
 * in the protected constructor, which hands the record to the base class, and GetNativePtr reads
 * the pointer back out of the handle.
 */
using static global::NativeMethods;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop
{
    ///<summary>
    ///<para>(LcOmWin32RedlineTool)</para>
    ///</summary>
    
    public partial class LcOmWin32RedlineTool : LcOpRedlineTool
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOmWin32RedlineTool(ref NativeHandleInit init) : base(ref init) {}
        
        // Create a managed instance of the correct type, given the unmanaged pointer.
        // This is a hook used by the implementation of the NativeObjectFactory.
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var native = new LcOmWin32RedlineTool(ref reserved);
            NativeHandleImpl.GetOwnership(native); 
            return native;
        }
        public override bool IsReadOnly 
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false;}
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOmWin32RedlineTool InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var in__ = (global::LcOmWin32RedlineTool*)handleIn.ToPointer();
            // A null pointer yields a null wrapper rather than one with an empty handle, so
            // callers must check the result.
            if (null == in__)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)(in__);
            init.Ownership = ownership;
            init.Source = parent;
            var ret = new LcOmWin32RedlineTool(ref init);
            NativeHandleImpl.GetOwnership(ret); 
            return ret;
        }

        internal unsafe global::LcOmWin32RedlineTool* GetNativePtr()
        {
            global::LcOmWin32RedlineTool* ret = (global::LcOmWin32RedlineTool*)(NativeHandleImpl.GetHandle(this));
            // KeepAlive after the handle read keeps the wrapper reachable until the pointer has
            // been taken, so the collector cannot reclaim it mid-read.
            GC.KeepAlive(this);
            return ret;
        }
        public static void Initialise()
        {
            // Forwards directly to native code with no managed state; IsInitialised returns the
            // native answer unchanged, marshaled as a one-byte bool.
            Api_Interop_LcOmWin32RedlineTool_Initialise();
        }
        
        public static void Terminate()
        {
            Api_Interop_LcOmWin32RedlineTool_Terminate();
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            bool ret = Api_Interop_LcOmWin32RedlineTool_IsInitialised();
            return ret;
        }
    }
}
