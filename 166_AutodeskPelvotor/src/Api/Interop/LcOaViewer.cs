using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;



namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Wraps a native viewer object; every call checks the handle, casts it to the native type and
  /// keeps this wrapper reachable until the native call returns.
  /// </summary>
  public class LcOaViewer : NativeHandle
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOaViewer(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// An Autodesk internal factory used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="reserved">An Autodesk internal object used to initialize a new NativeHandle predecessor.</param>
    /// <returns>A new NativeHandle object.</returns>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var viewer = new LcOaViewer(ref reserved);

      // The ownership is read here and the result discarded; the call is kept as the last step
      // before handing the wrapper out, matching every other factory in these files.
      NativeHandleImpl.GetOwnership(viewer);

      return viewer;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      // Marshalled as a one-byte boolean so native callers read the value as a single byte.
      [ return: MarshalAs(UnmanagedType.U1) ]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcOaViewer* GetNativePtr()
    {
      var retval = (global::LcOaViewer*)(void*)NativeHandleImpl.GetHandle(this);

      // Keeps the wrapper reachable until the raw pointer has been read, so finalization cannot
      // release the native object in between.
      GC.KeepAlive(this);

      return retval;
    }
    public int GetInteractiveCount ()
    {
      // Runs the handle checks with the flag set to true, which differs from the setter below, so
      // these checks differ by call.
      NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOaViewer* pThis = (global::LcOaViewer*)(void*)NativeHandleImpl.GetHandle(this);
        var lRetVal = (int)NativeFunctions.LcOaViewer_GetInteractiveCount(pThis);

        GC.KeepAlive(this);
        return (int)(lRetVal);
      }
    }
    /// <summary>
    /// base_camera is required; view_point_props and stereo_camera may be null and are then passed
    /// to native code as null pointers.
    /// </summary>
    public void CalcStereoCamera (LcNvCamera base_camera, ViewpointStereoProjection stereo_proj, LcNvViewPoint view_point_props, LcNvCamera stereo_camera)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOaViewer* pThis = (global::LcOaViewer*)(void*)NativeHandleImpl.GetHandle(this);

        if (null == base_camera) throw new ArgumentNullException("base_camera", "Argument 'base_camera' is null");
        // A disposed wrapper would hand a released handle to native code, so disposal is rejected
        // before any pointer is read.
        if (null != base_camera && base_camera.IsDisposed) throw new System.ArgumentException("Argument 'base_camera' has been Disposed", "base_camera");
        if (null != view_point_props && view_point_props.IsDisposed) throw new System.ArgumentException("Argument 'view_point_props' has been Disposed", "view_point_props");
        if (null != stereo_camera && stereo_camera.IsDisposed) throw new System.ArgumentException("Argument 'stereo_camera' has been Disposed", "stereo_camera");
          global::LcNvCamera* p_base_camera = (global::LcNvCamera*)(void*)NativeHandleImpl.GetHandle(base_camera);
          global::LcNvCamera* p_stereo_camera = null;
          if (null != stereo_camera) p_stereo_camera = (global::LcNvCamera*)(void*)NativeHandleImpl.GetHandle(stereo_camera);
          global::LcNvViewPoint* p_view_point_props = null;
          if (null != view_point_props) p_view_point_props = (global::LcNvViewPoint*)(void*)NativeHandleImpl.GetHandle(view_point_props);
        // The enum is cast straight to the native StereoProjection type, so its members must keep
        // the same numeric values as the native enum.
        NativeFunctions.LcOaViewer_CalcStereoCamera(pThis, p_base_camera, (global::LcOaViewer.StereoProjection)stereo_proj, p_view_point_props, p_stereo_camera);
        
        // Every managed argument stays reachable until the native call has finished using its
        // pointer.
        GC.KeepAlive(base_camera);
        GC.KeepAlive(stereo_proj);
        GC.KeepAlive(view_point_props);
        GC.KeepAlive(stereo_camera);
        GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// A null interface is passed on as a null pointer rather than rejected.
    /// </summary>
    public void SetStereoCameraInterface (LcOaViewerStereoCameraInterface stereo_camera_interface)
    {
      // Runs the checks with false, unlike the read calls in this class that pass true.
      NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        global::LcOaViewer* pThis = (global::LcOaViewer*)(void*)NativeHandleImpl.GetHandle(this);


        if (null != stereo_camera_interface && stereo_camera_interface.IsDisposed) throw new System.ArgumentException("Argument 'stereo_camera_interface' has been Disposed", "stereo_camera_interface");
          global::LcOaViewerStereoCameraInterface* p_sci = null;
          if (null != stereo_camera_interface) p_sci = (global::LcOaViewerStereoCameraInterface*)(void*)NativeHandleImpl.GetHandle(stereo_camera_interface);
        NativeFunctions.LcOaViewer_SetStereoCameraInterface(pThis, p_sci);
        
        GC.KeepAlive(stereo_camera_interface);
        GC.KeepAlive(this);
      }
    }
  }
  /// <summary>
  /// Wraps the native stereo-camera interface object handed to LcOaViewer.SetStereoCameraInterface.
  /// </summary>
  public class LcOaViewerStereoCameraInterface : NativeHandle
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOaViewerStereoCameraInterface(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// An Autodesk internal factory used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="reserved">An Autodesk internal object used to initialize a new NativeHandle predecessor.</param>
    /// <returns>A new NativeHandle object.</returns>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var stereo_camera_interface = new LcOaViewerStereoCameraInterface(ref reserved);

      NativeHandleImpl.GetOwnership(stereo_camera_interface);

      return stereo_camera_interface;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [ return: MarshalAs(UnmanagedType.U1) ]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcOaViewerStereoCameraInterface* GetNativePtr()
    {
      var retval = (global::LcOaViewerStereoCameraInterface*)(void*)NativeHandleImpl.GetHandle(this);

      GC.KeepAlive(this);

      return retval;
    }

  }
}
