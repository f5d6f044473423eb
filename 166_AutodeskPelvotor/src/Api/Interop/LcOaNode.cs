/*
 * Wraps a native LcOaNode pointer as an LcOaSceneBase subclass, with its own teardown and one
 * native query. InternalCleanup picks a release step from the ownership kind and the queue flag,
 * then clears the handle. GetNumAttributes checks the wrapper, reads the raw pointer and returns
 * the int produced by NativeFunctions.odt. LcOaGroup overrides this cleanup without calling it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOaNode : LcOaSceneBase
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected unsafe override void InternalCleanup( [MarshalAs( UnmanagedType.U1 )] bool queue )
    {
      if ( queue ) 
      {
        if ( NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership( this ) )
        {
          throw new InvalidOperationException( "Internal error: !Api::Interop::LcOaNode should be supressed for eEXTERNAL" );
        }
      }

      unsafe
      {
        global::LcOaNode* _self = GetNativePtr();
        if ( null != _self )
        {
          NativeHandleOwnership myOwnership = NativeHandleImpl.GetOwnership( this );
          if ( NativeHandleOwnership.eWRAPPER == myOwnership || NativeHandleOwnership.eREF_COUNTED == myOwnership )
          {
            if ( queue )
            {
              NativeFunctions.tdh( _self );
            }
          }
          else if ( NativeHandleOwnership.eWEAK_REFERENCE == myOwnership )
          {
            if ( queue )
            {
              global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef( this );
              if ( null != weakRef )
              {
                // The weak-reference slot is zeroed before the pointer is passed to ssz, so the
                // wrapper no longer holds it once it is released.
                NativeHandleImpl.SetWeakRef( this, 0 );

                NativeFunctions.ssz( weakRef );
              }
            }
            else
            {
              // On the non-queued path, any weak reference is left to NativeHandleImpl to clean up
              // instead of being passed to ssz.
              NativeHandleImpl.CleanupAnyWeakRef( this );
            }
          }
        }

        // The handle is cleared for every ownership kind, so GetNativePtr returns null afterwards
        // and repeating the cleanup makes no native call.
        NativeHandleImpl.SetHandle( this, new IntPtr( null ) );
        GC.KeepAlive(this);
      }
    }


    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOaNode( ref NativeHandleInit init ) : base( ref init ) {}

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOaNode si = new LcOaNode( ref reserved );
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

    internal unsafe global::LcOaNode* GetNativePtr()
    {
      global::LcOaNode* result = (global::LcOaNode*)NativeHandleImpl.GetHandle( this );
      GC.KeepAlive(this);
      return result;
    }
    #endregion
    #region Additional Members

    // int
    public unsafe int GetNumAttributes()
    {
      // Validates the wrapper before its handle is used. What it rejects is decided inside
      // NativeHandleImpl.
      NativeHandleImpl.RuntimeChecks( this );

      unsafe
      {
        global::LcOaNode* _this = (global::LcOaNode*)NativeHandleImpl.GetHandle( this );
        GC.KeepAlive(this);

        int temp;
        temp = NativeFunctions.odt( _this );
        // The second KeepAlive keeps the wrapper reachable across the native call, so its handle
        // stays set while odt runs.
        GC.KeepAlive(this);
        return temp;
      }
    }
    #endregion
  }
}
