/*
 * Wraps a native LcOaExGroup pointer in a managed handle that extends LcOaGroup. InternalFactory
 * builds the wrapper from a NativeHandleInit, and GetNativePtr reads the stored handle back as a
 * typed native pointer. The class has no InternalCleanup override of its own, so the LcOaGroup one
 * applies, and that one reads the pointer through LcOaGroup.GetNativePtr.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOaExGroup : LcOaGroup
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOaExGroup( ref NativeHandleInit init ) : base( ref init ) {}

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOaExGroup si = new LcOaExGroup( ref reserved );
      NativeHandleImpl.GetOwnership( si );
      return si;
    }

    #region IsReadOnly implementation
    public override unsafe bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return false;
      }
    }
    #endregion
    #region Internal ObjectPtr() methods

    internal unsafe global::LcOaExGroup* GetNativePtr()
    {
      // This method hides the LcOaGroup GetNativePtr, which returns a different pointer type. Both
      // read the same stored handle.
      global::LcOaExGroup* result = (global::LcOaExGroup*)NativeHandleImpl.GetHandle( this );
      GC.KeepAlive(this);
      return result;
    }
    #endregion
    #region Additional Members
    #endregion
  }
}
