/*
 * Wraps a native redline object and exposes a static helper that asks native code whether two
 * cameras are compatible. Instances are built by InternalFactory and always report themselves
 * writable, and GetNativePtr gives interop code the typed native pointer. The camera check
 * validates both arguments before reading any native handle, then forwards both camera pointers
 * and the is_2d flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using NativeHandleInit = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit;
using NativeHandleImpl = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl;
using NativeHandleOwnership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>A mark up limited to those actions animatable by a path.</summary>
    public class LcOpRedline : NativeHandle
    {
        /// <summary>Constructor for InternalFactory</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpRedline(ref NativeHandleInit init) : base(ref init)
      {
      }
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         // The wrapper is built from reserved, then its ownership is queried once before it is
         // returned; that value is not used.
         LcOpRedline result = new LcOpRedline(ref reserved);
         NativeHandleImpl.GetOwnership(result);
         return result;
      }
      /// <inheritdoc/>
      public override bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // Always writable, unlike the group types, whose read-only status follows their
            // ownership mode.
            return false;
         }
      }

      /// <summary>A private method for internal use.</summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
        internal unsafe global::LcOpRedline* GetNativePtr()
        {
            global::LcOpRedline* GetNativePtr__RetVal = (global::LcOpRedline*)NativeHandleImpl.GetHandle(this);
            // Keeps this wrapper reachable until its handle has been read.
            GC.KeepAlive(this);
            return GetNativePtr__RetVal;
        }
        #region compatability
      [return: MarshalAs(UnmanagedType.U1)]
      public static unsafe bool IsCompatibleCameras(LcNvCamera cam1, LcNvCamera cam2, [MarshalAs(UnmanagedType.U1)] bool is_2d)
        {
            // cam1 is checked fully before cam2, so when both are bad the exception names cam1.
            if (null == cam1)
                throw new global::System.ArgumentNullException("cam1", "Argument 'cam1' is null");
            if (cam1 is not null && cam1.IsDisposed)
                throw new global::System.ArgumentException("Argument 'cam1' has been Disposed", "cam1");
            if (null == cam2)
                throw new global::System.ArgumentNullException("cam2", "Argument 'cam2' is null");
            if (cam2 is not null && cam2.IsDisposed)
                throw new global::System.ArgumentException("Argument 'cam2' has been Disposed", "cam2");
            global::LcNvCamera* native_cam1 = (global::LcNvCamera*)NativeHandleImpl.GetHandle(cam1);
            global::LcNvCamera* native_cam2 = (global::LcNvCamera*)NativeHandleImpl.GetHandle(cam2);
            // The boolean comes straight from native code; is_2d is marshalled as one byte.
            bool IsCompatibleCameras__RetVal = NativeMethods.RedlineIsCompatibleCameras(native_cam1, native_cam2, is_2d);
            // Both camera wrappers stay reachable until the native call has returned, so neither
            // can be cleaned up while its pointer is in use.
            global::System.GC.KeepAlive(cam1);
            global::System.GC.KeepAlive(cam2);
            global::System.GC.KeepAlive(is_2d);
            return IsCompatibleCameras__RetVal;
        }
      #endregion
   }
}
