/*
 * Wraps a native grid line handle and exposes its label as DisplayName. GetLabel reads the label
 * through NativeMethods and copies it into a managed string. InternalCleanup handles the handle by
 * its ownership kind and whether release is queued, and then zeroes it. InternalWR supplies a
 * weak-reference handle for the native pointer. Instances are built around an existing pointer by
 * InternalFactory or InternalCreator.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using System.Security;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Diagnostics.CodeAnalysis;
  public class GridLine : NativeHandle
  {
    /// <summary>
    /// A queued cleanup of an eEXTERNAL handle throws. With a non-zero handle, eWRAPPER and
    /// eREF_COUNTED queue QueueGridLineRelease when queue is true. eWEAK_REFERENCE either hands off
    /// and clears the weak reference or calls CleanupAnyWeakRef.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::GridLine should be supressed for eEXTERNAL");
      }
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      unsafe { LcOpGridLine* val = (LcOpGridLine *)(void*)handle; }
      #pragma warning restore 168
      IntPtr value = NativeHandleImpl.GetHandle(this);
      if (value != IntPtr.Zero) {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership) {
          if (queue) {
        void *val = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.QueueGridLineRelease((LcOpGridLine*) val);
          } else {
            System.IntPtr ptr=NativeHandleImpl.GetHandle(this);GC.KeepAlive(this); 
          }
        } else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
          if(queue) {
            LcUWeakReferenceHandle* wr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if(wr != null) {
              // The weak reference is cleared on the wrapper first, so a repeated cleanup finds
              // null and skips the hand-off.
              NativeHandleImpl.SetWeakRef(this, 0);
              NativeFunctions.ssz(wr);
            }
          } else {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      // The handle is zeroed at the end of every path that does not throw.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Reinterprets the native pointer as a weak-reference target and returns the handle that
    /// NativeFunctions.vzd gives back. KeepAlive keeps the wrapper alive until after that call.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      LcUWeakReferenceHandle* wr = NativeFunctions.vzd((LcUWeakReferenceTarget*)GetNativePtr());
      GC.KeepAlive(this);
      return wr;
    }
#region Constructors explicitly shown as hard-coded internal functions due to use of ref rather than pointers for NativeHandleInit

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    GridLine(ref NativeHandleInit init) : base(ref init) {
    }

    /// <summary>
    /// Builds the wrapper from a NativeHandleInit prepared by the caller.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      GridLine result = new GridLine(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
#endregion

#region Overrides of NativeHandle
    /// <summary>
    /// Read-only status follows the handle's ownership.
    /// </summary>
    public override bool IsReadOnly
    {
      get {
        return this.InternalIsReadOnlyByOwnership();
      }
    }
    
#endregion

#region Constructors &, or factory methods which invoke them
    #region no constructors available

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe GridLine InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      #pragma warning disable 169
      unsafe {
        LcOpGridLine* val = (LcOpGridLine*)handleIn.ToPointer();
        // A null native pointer gives null instead of a wrapper.
        if(val == null) {
          return null;
        }
        NativeHandleInit init;
        init.NativePtr = (void *) val;
        init.Ownership = ownership;
        init.Source = parent;
        GridLine result = new GridLine(ref init);
        NativeHandleImpl.GetOwnership(result);
        return result;
      }
      #pragma warning restore 169
    }
    #endregion
    
#endregion

#region Exposed methods based on m_fields

    internal unsafe LcOpGridLine* GetNativePtr() {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcOpGridLine*)ptr;
    }
    /// <summary>
    /// Runs the read-side runtime checks before reading the handle.
    /// </summary>
    private unsafe string GetLabel() {
      NativeHandleImpl.RuntimeChecks(this, true);
      void *thisPtr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The native label is copied into a new managed string, so the returned value does not
      // depend on native memory after the call.
      string result = new string(NativeMethods.GetGridLineLabel((LcOpGridLine*)thisPtr));
      GC.KeepAlive(this);
      return result;
    }
#endregion

#region Exposed properties based on m_fields
    /// <summary>
    /// Each read calls GetLabel again, repeating the runtime checks and the native lookup; nothing
    /// is cached.
    /// </summary>
    public string DisplayName
    {
      get {
        return this.GetLabel();
      }
    }
#endregion
  }
}
