using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// Read/write accessor providing object-based read access to a DataField
/// </summary>
public class EditAccessor : ReadAccessor
{
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
  protected EditAccessor(ref NativeHandleInit init) : base(ref init)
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
    // EditAccessor derives from ReadAccessor, so it uses the inherited InternalCleanup and
    // weak-reference logic on the same native handle.
    result = new EditAccessor(ref reserved);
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
       // As with ReadAccessor, read-only status comes only from handle ownership. Being an edit
       // accessor does not by itself make this writable.
       return InternalIsReadOnlyByOwnership() ;
    }
  }
  
  /// <summary>
  /// This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.
  /// </summary>
  /// <param name="handleIn">A pointer to the native entity</param>
  /// <param name="parent">This class supports internal Autodesk infrastructure and is not intended to be called directly from API client code.</param>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe EditAccessor InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    EditAccessor  result;
    LcUSchemaEditAccessor* nativeTypedPointer = (LcUSchemaEditAccessor*) handleIn.ToPointer();
    // A null native pointer gives a null wrapper, the same as in ReadAccessor.InternalCreator.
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
      result = new EditAccessor(ref init);
      NativeHandleImpl.GetOwnership(result);
       return result;
    }
  }
  /// <summary>
  /// This hides the base GetNativePtr with the more specific native type. Code holding a
  /// ReadAccessor reference still gets the base pointer type.
  /// </summary>
  internal new unsafe Autodesk.Pelvotor.Internal.ApiImplementation.Schema.LcUSchemaEditAccessor* GetNativePtr()
  {
     return (LcUSchemaEditAccessor*)NativeHandleImpl.GetHandle(this).ToPointer();
  }
}
}
