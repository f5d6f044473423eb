using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Progress wrapper over the native simple progress type; it adds EndProgress and always reports
  /// as writable.
  /// </summary>
  public class LcOpSimpleProgress : Progress
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [ EditorBrowsable( EditorBrowsableState.Never ), SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" ) ]
    protected LcOpSimpleProgress( ref NativeHandleInit init )
      : base( ref init )
    {
    }

    /// <summary>
    /// An Autodesk internal factory used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="reserved">An Autodesk internal object used to initialize a new NativeHandle predecessor.</param>
    /// <returns>A new NativeHandle object.</returns>
    [ EditorBrowsable( EditorBrowsableState.Never ), SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" ) ]
    public static new NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      var simpleProgress = new LcOpSimpleProgress( ref reserved );

      NativeHandleImpl.GetOwnership( simpleProgress );

      return simpleProgress;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [ return: MarshalAs( UnmanagedType.U1 ) ]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Hides Progress.GetNativePtr and returns the same handle cast to the more specific native
    /// type.
    /// </summary>
    internal unsafe global::LcOpSimpleProgress* GetNativePtr()
    {
      var retval = (global::LcOpSimpleProgress*)(void*)NativeHandleImpl.GetHandle( this );

      GC.KeepAlive( this );

      return retval;
    }
    /// <summary>
    /// Returns the native result as a double without changing it; the checks use false, as for the
    /// other mutating calls.
    /// </summary>
    public double EndProgress ()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        global::LcOpSimpleProgress* pThis = (global::LcOpSimpleProgress*)(void*)NativeHandleImpl.GetHandle(this);
        var lRetVal = (double)NativeFunctions.LcOpSimpleProgress_EndProgress(pThis);

        GC.KeepAlive(this);
        return (double)(lRetVal);
      }
    }
  }
  /// <summary>
  /// Inherits EndProgress and only narrows the native pointer type.
  /// </summary>
  public class LcOpBimViewerProgress : LcOpSimpleProgress
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBimViewerProgress(ref NativeHandleInit init)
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
      var bimViewerProgress = new LcOpBimViewerProgress(ref reserved);

      NativeHandleImpl.GetOwnership(bimViewerProgress);

      return bimViewerProgress;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcOpBimViewerProgress* GetNativePtr()
    {
      var retval = (global::LcOpBimViewerProgress*)(void*)NativeHandleImpl.GetHandle(this);

      GC.KeepAlive(this);

      return retval;
    }
  }
  /// <summary>
  /// Derives straight from Progress, so it has no EndProgress.
  /// </summary>
  public class LcOpDummyProgress : Progress
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDummyProgress(ref NativeHandleInit init)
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
      var dummyProgress = new LcOpDummyProgress(ref reserved);

      NativeHandleImpl.GetOwnership(dummyProgress);

      return dummyProgress;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcOpDummyProgress* GetNativePtr()
    {
      var retval = (global::LcOpDummyProgress*)(void*)NativeHandleImpl.GetHandle(this);

      GC.KeepAlive(this);

      return retval;
    }
  }
  /// <summary>
  /// Derives from Progress and, like the others, always reports as writable whatever its ownership.
  /// </summary>
  public class LcOpSwigProgress : Progress
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpSwigProgress(ref NativeHandleInit init)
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
      var swigProgress = new LcOpSwigProgress(ref reserved);

      NativeHandleImpl.GetOwnership(swigProgress);

      return swigProgress;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcOpSwigProgress* GetNativePtr()
    {
      var retval = (global::LcOpSwigProgress*)(void*)NativeHandleImpl.GetHandle(this);

      GC.KeepAlive(this);

      return retval;
    }
  }
}
