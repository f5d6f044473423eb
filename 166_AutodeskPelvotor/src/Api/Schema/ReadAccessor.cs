using System;
using static NativeFunctions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// Read-only accessor providing object-based read access to a DataField
/// </summary>
public class ReadAccessor : NativeHandle
{
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override void InternalCleanup(bool queue)
  {
    // Disposal is chosen by ownership kind: owned handles destroy the native object, weak
    // references release only the weak-reference handle, and any other kind only has its handle
    // cleared.
    unsafe
    {
      // A queued cleanup for an externally owned handle is treated as an internal error, since the
      // native object belongs to someone else and must not be released here.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Schema::ReadAccessor should be supressed for eEXTERNAL");
      // Cleanup is safe to repeat: once the handle has been cleared below, a second call returns
      // at this point.
      if ( GetNativePtr() == null)
        return ;
      switch ( NativeHandleImpl.GetOwnership(this) )
      {
       case NativeHandleOwnership.eREF_COUNTED:
       case NativeHandleOwnership.eWRAPPER:
        {
           LcUSchemaReadAccessor* nativeTypedPointer =  GetNativePtr();
           // The queued path calls the "_w" destroy variant instead of destroying in place, so
           // cleanup that runs outside a normal dispose can hand the release to the native side.
           if (queue)
              LcUSchemaReadAccessor_d_w(  nativeTypedPointer);
           else
              LcUSchemaReadAccessor_d( nativeTypedPointer,  1);
          
           break ;
        }
       case NativeHandleOwnership.eWEAK_REFERENCE:
        {
           if (queue)
          {
             // On the queued path the weak-reference slot is cleared before the handle is
             // destroyed, so the wrapper never holds a pointer to a freed handle.
             LcUWeakReferenceHandle* handle = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (handle != null )
              {
                 NativeHandleImpl.SetWeakRef(this, 0);
                 LcUWeakReferenceHandle_d(handle);
              }
          }
          else
             NativeHandleImpl.CleanupAnyWeakRef(this);
          break ;
        }
      }
      // The handle is cleared for every ownership kind, including those with no case above, so
      // later RuntimeChecks see the wrapper as released.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
    }
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override unsafe void* InternalWR()
  {
    unsafe
    {
       // The native accessor is used as a weak-reference target; this only holds if the native
       // type derives from LcUWeakReferenceTarget.
       return LcUWeakReferenceTarget_wr((LcUWeakReferenceTarget*) GetNativePtr()) ;
    }
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
  protected ReadAccessor(ref NativeHandleInit init) : base(ref init)
  {
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle  result;
    result = new ReadAccessor(ref reserved);
    // The ownership result is not used; the call is kept in the same place as in InternalCreator.
    NativeHandleImpl.GetOwnership(result);
    return result;
  }
  
  /// <summary>
  /// Indicates whether the enclosing object is read-only.
  /// </summary>
  public override bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
       // Read-only status depends on how the native handle is owned, not on anything specific to
       // this accessor.
       return InternalIsReadOnlyByOwnership() ;
    }
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  /// <param name="handleIn">A pointer to the native entity</param>
  /// <param name="parent">This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.</param>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe ReadAccessor InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    ReadAccessor  result;
    LcUSchemaReadAccessor* nativeTypedPointer = (LcUSchemaReadAccessor*) handleIn.ToPointer();
    // A null native pointer gives a null wrapper instead of a wrapper around nothing, so callers
    // must check for null.
    if (nativeTypedPointer == null)
    {
      return null;
    }
    else
    {
      NativeHandleInit init = new NativeHandleInit();
      init.NativePtr = nativeTypedPointer;
      init.Ownership = ownership;
      init.Source = parent;
      result = new ReadAccessor(ref init);
      NativeHandleImpl.GetOwnership(result);
       return result;
    }
  }
  internal unsafe Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaReadAccessor* GetNativePtr()
  {
     return (LcUSchemaReadAccessor*)NativeHandleImpl.GetHandle(this).ToPointer();
  }
  
  /// <summary>
  ///  Tests whether the read accessor is valid for the specified object. A ReadAccessor
  ///  is valid for an object only if the field it exposes exists on the data class
  ///  that applies to the object.
  /// </summary>
  /// <param name="instance">Object to be tested</param>
  /// <returns>If true, the object may be passed to IAccessor.TryGetValue</returns>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsValid(SchemaData instance)
  {
    // Checks the state of this wrapper before its native pointer is used.
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    // A null instance is allowed and is passed to native code as a null pointer; only an instance
    // that has been disposed is rejected.
    if ((instance != null) && instance.IsDisposed)
       throw new System.ArgumentException( "Argument 'instance' has been Disposed", "instance");
    
    LcUSchemaInstance*instancePtr = null;
    if (instance != null)
      instancePtr = (LcUSchemaInstance*) NativeHandleImpl.GetHandle(instance).ToPointer();
    
    bool retVal = LcUSchemaReadAccessor_isValid(GetNativePtr(), instancePtr);
    // Both wrappers are kept alive until the native call returns, so neither can be finalized
    // while its pointer is in use.
    GC.KeepAlive( instance);
    GC.KeepAlive(this);
     return retVal;
  }
}
}
