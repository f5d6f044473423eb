/*
 * Wraps a native LcOpExchangePackage pointer and exposes its descriptive text fields, an enabled
 * flag and its list of components. Every accessor follows the same sequence: RuntimeChecks on the
 * wrapper, fetch the raw pointer with GetHandle, keep the wrapper alive, call one NativeFunctions
 * export, then convert the result. Text comes back as managed string copies and the flag as a
 * one-byte bool. Components come back as LcOpExchangeComponent wrappers with eEXTERNAL ownership
 * and this package as their parent. InternalCleanup follows the same ownership rules as the
 * component wrapper, using vax and vaw for owned handles.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpExchangePackage : global::Autodesk.Pelvotor.Api.NativeHandle
  {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an eEXTERNAL package throws before any state changes. An unqueued one
      // skips native release and only clears the handle.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpExchangePackage should be supressed for eEXTERNAL");
      }
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // There is nothing native to release when the handle is already zero, for example on a
      // second cleanup call.
      if (tmpthis != null)
      {
        switch (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          {
            // The queued path hands the pointer to vax. The immediate path below calls vaw with 1u
            // after its own null check.
            if (queue)
            {
              void* tmpthis2 = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.vax((global::LcOpExchangePackage*)tmpthis2);
            }
            else
            {
              void* tmpthis2 = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              var native = (global::LcOpExchangePackage*) tmpthis2;
              if (native != null)
              {
                NativeFunctions.vaw((global::LcOpExchangePackage*)native, 1u);
              }
            }
            break;
          }
          case NativeHandleOwnership.eWEAK_REFERENCE:
          {
            // For a weak reference only the weak-reference handle is released. The package pointer
            // itself is never passed to vax or vaw on this branch.
            if (queue)
            {
              var weakRef = (global::LcUWeakReferenceHandle*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null)
              {
                global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, IntPtr.Zero);
                NativeFunctions.ssz(weakRef);
              }
            }
            else
            {
              global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          }
          default:
            break;
        }
      }
            // Cleared after the switch whatever branch ran, so later GetHandle calls on this
            // wrapper return zero.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpExchangePackage(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {

    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
            LcOpExchangePackage result = new LcOpExchangePackage(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
      
    }
    
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpExchangePackage InternalCreator(IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      // Null in, null out: GetComponent relies on this to turn a missing native component into a
      // null result.
      if ((void*)handleIn == null)
      {
        return null;
      }
      var init = new global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
            init.NativePtr = (void*)handleIn;
            init.Ownership = ownership;
            init.Source = parent;
            // The ownership and parent chosen by the caller decide which branch InternalCleanup
            // takes later.
            LcOpExchangePackage result = new LcOpExchangePackage(ref init);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
      
    }
    
    /// <summary>
    /// Returns the raw pointer typed for native calls; it is zero once InternalCleanup has run.
    /// </summary>
    internal unsafe global::LcOpExchangePackage* GetNativePtr()
    {
      void* result = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpExchangePackage*)result;
    }
    
    /// <summary>
    /// Each string getter from here to GetAppNamespace differs only in the export it calls: vau,
    /// vat, vas, vaq, vap, vao, van, vam, vak, vaj or vai. Each returns a fresh managed copy on
    /// every call.
    /// </summary>
    public unsafe string GetId()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The native text is copied by the string constructor, so two calls give two separate string
      // objects.
      var result = new string(NativeFunctions.vau((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetInstallPath()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vat((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetName()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vas((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetDescription()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vaq((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetAuthor()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vap((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetVersion()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vao((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetIconPath()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.van((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetLocalHelpPath()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vam((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetProductCode()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vak((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetUpgradeCode()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vaj((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetAppNamespace()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var result = new string(NativeFunctions.vai((global::LcOpExchangePackage*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    /// <summary>
    /// Marshalled as a one-byte value, the same width SetEnabled uses for its parameter.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetEnabled()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The flag is read from the native package through vac each time; nothing is cached on the
      // wrapper.
      bool result = NativeFunctions.vac((global::LcOpExchangePackage*)tmpthis);
      GC.KeepAlive(this);
      return result;
      
    }
    
    /// <summary>
    /// Unlike the getters, this passes false to RuntimeChecks, as the other state-changing calls in
    /// these files do.
    /// </summary>
    public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The flag goes to vab unchanged. GetEnabled reads the flag through vac.
      NativeFunctions.vab((global::LcOpExchangePackage*)tmpthis, enabled);
      GC.KeepAlive(enabled);
      GC.KeepAlive(this);
    }
    
    public unsafe int GetNumComponents()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The count comes straight from vaa with no caching, so it reflects the native package at
      // the moment of the call.
      int result = NativeFunctions.vaa((global::LcOpExchangePackage*)tmpthis);
      GC.KeepAlive(this);
      return result;
      
    }
    
    /// <summary>
    /// The index is passed to uzz unchanged. There is no managed check against GetNumComponents, so
    /// any range rule belongs to the native side.
    /// </summary>
    public unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpExchangeComponent GetComponent(int index)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      global::LcOpExchangeComponent* component = NativeFunctions.uzz((global::LcOpExchangePackage*)tmpthis, index);
      GC.KeepAlive(index);
      // The component wrapper gets eEXTERNAL ownership and this package as parent. Its unqueued
      // cleanup does not release the native component, and its queued cleanup throws. A null
      // pointer from uzz gives a null result.
      return global::Autodesk.Pelvotor.Api.Interop.LcOpExchangeComponent.InternalCreator((IntPtr)(void*)component, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);

    }
  }
}
