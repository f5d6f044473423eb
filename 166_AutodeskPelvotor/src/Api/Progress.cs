using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Facilitates programmatic manipulation of the Task Progress window.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Pass a <see cref="Progress"/> object to a method that supports progress
  /// to allow displaying progress in the Task Progress window.
  /// </para>
  /// <para>
  /// See <see cref="O:Autodesk.Pelvotor.Api.ProgressFactory.CreateProgress"/>
  /// for information on passing <see cref="Progress"/> objects to methods.
  /// </para>
  /// </remarks>
  public partial class Progress : NativeHandle
  {
    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected Progress(ref NativeHandleInit init)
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
      var progress = new Progress(ref reserved);

      NativeHandleImpl.GetOwnership(progress);

      return progress;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Unlike the sealed-style wrappers below, read-only status here follows the ownership of
        // the native object.
        return InternalIsReadOnlyByOwnership();
      }
    }

    internal unsafe LcOpProgress* GetNativePtr()
    {
      // Keeps this wrapper alive until the handle has been read.
      var retval = (LcOpProgress*)(void*)NativeHandleImpl.GetHandle(this);

      GC.KeepAlive(this);

      return retval;
    }

    /// <summary>
    /// Used internally to determines if this instance has been canceled by the user.
    /// </summary>
    /// <returns><see langword="true"/> if this instance has been canceled; otherwise, <see langword="false"/>.</returns>
    public bool IsCanceled
    {
      // A one-byte boolean for native interop; the value comes from GetIsCanceled.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetIsCanceled(); }
    }

    /// <summary>
    /// Used internally to set a working file name to update the status of work being carried out.
    /// </summary>
    public string WorkingFileName
    {
      get { return GetWorkingFilename(); }
      set { SetWorkingFilename(value); }
    }
  }
}
