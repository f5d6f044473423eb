using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// 
  /// Class representing a grid system in the Pelvotor geometric model.
  /// 
  /// </summary>
  ///
  public partial class GridSystem: NativeHandle
  {
    #region IDisposable Members

    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    protected override void InternalCleanup ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
      unsafe {
        // External ownership must never reach a queued cleanup, because the native grid system
        // belongs to someone else.
        if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
          throw new InvalidOperationException ("Internal error: !Api::GridSystem should be supressed for eEXTERNAL");
        void* l_native = (void*) NativeHandleImpl.GetHandle (this);
        GC.KeepAlive (this);
        if (l_native != null) {
          NativeHandleOwnership l_ownership = NativeHandleImpl.GetOwnership (this);
          // For wrapper-owned or ref-counted handles, only the queued path hands the object to tkn
          // for release.
          if (NativeHandleOwnership.eWRAPPER == l_ownership || NativeHandleOwnership.eREF_COUNTED == l_ownership) {
            // refCounted wrapper
            LcOpGridSystem* l_nativeContainer = GetNativePtr ();
            if (queue)
              NativeFunctions.tkn (l_nativeContainer);
          }
          else if (NativeHandleOwnership.eWEAK_REFERENCE == l_ownership) {
            // weak reference target wrapper
            if (queue) {
              // The weak-reference handle is cleared from the wrapper first, so it is released at
              // most once.
              LcUWeakReferenceHandle* handle = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef (this);
              if (handle != null) {
                NativeHandleImpl.SetWeakRef (this, IntPtr.Zero);
                NativeFunctions.ssz (handle);
              }
            }
            else
              NativeHandleImpl.CleanupAnyWeakRef (this);
          }
        }
        // The handle is cleared regardless of ownership, so any later use of this wrapper sees a
        // null handle.
        NativeHandleImpl.SetHandle (this, IntPtr.Zero);
      }
      GC.KeepAlive (this);
    }
    #endregion

    #region Cast to Weak Reference
    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR ()
    {
      // The native grid system is viewed as a weak-reference target, so weak references can be
      // created to it.
      void* rv = (void*) NativeFunctions.vzd ((LcUWeakReferenceTarget*) GetNativePtr ());
      GC.KeepAlive (this);
      return rv;
    }
    #endregion

    #region Pointer-based constructors and factories
    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    [SuppressMessage ("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected GridSystem (ref NativeHandleInit init)
      : base (ref init)
    {
    }

    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    [SuppressMessage ("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      GridSystem managedObject = new GridSystem (ref reserved);
      NativeHandleImpl.GetOwnership (managedObject);
      return managedObject;
    }

    /// <summary>
    /// Returns true if the object is read-only.
    /// </summary>
    /// 
    public override bool IsReadOnly {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return InternalIsReadOnlyByOwnership ();
      }
    }

    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    public static unsafe GridSystem InternalCreator (System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpGridSystem* l_handle = (LcOpGridSystem*) handleIn.ToPointer ();
      // A null native pointer produces a null wrapper.
      if (l_handle == null)
        return null;
      NativeHandleInit init;
      init.NativePtr = l_handle;
      init.Ownership = ownership;
      init.Source = parent;
      GridSystem l_managedObject = new GridSystem (ref init);
      NativeHandleImpl.GetOwnership (l_managedObject);
      return l_managedObject;
    }
    #endregion

    // this function is required, however it should NOT be considered part of the public supported API surface
    internal unsafe LcOpGridSystem* GetNativePtr ()
    {
      void* l_rv = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (LcOpGridSystem*) l_rv;
    }

    /// <summary>
    /// Gets the label of this object, usually a short name
    ///
    /// </summary>
    /// <return>
    /// The short name of this object.
    /// </return>
    /// <UnmanagedEquiv>
    /// LcOpGridSystem::getLabel
    /// </UnmanagedEquiv>
    ///
    private unsafe string GetLabel ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      // The native characters are copied into a new managed string, so the result does not depend
      // on the native buffer afterwards.
      var retStr = new string (NativeFunctions.tkm ((LcOpGridSystem*) inpThis));
      GC.KeepAlive (this);
      return retStr;
    }

    /// <summary>
    /// 
    /// Returns the display name of the grid system.
    /// 
    /// </summary>
    /// 
    public string DisplayName {
      get {
        return GetLabel ();
      }
    }

    /// <summary>
    /// 
    /// Returns the grid levels of the grid system.
    /// 
    /// </summary>
    /// 
    public GridLevelCollection Levels {
      get {
        return GetGridLevels ();
      }
    }

    private unsafe GridLevel GetLockedLevel ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      // The locked level is wrapped as externally owned with this grid system as its source, so
      // disposing it does not free the native level. A null native result gives null.
      return GridLevel.InternalCreator ((System.IntPtr) NativeFunctions.tkl ((LcOpGridSystem*) inpThis), NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe void SetLockedLevel (GridLevel level)
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      // Null is allowed here and is passed to native code as a null pointer. Only a disposed level
      // is rejected.
      if (level != null && level.IsDisposed)
        throw new ArgumentException ("Argument 'level' has been Disposed", "level");
      void* inplevel = (level == null) ? null : (void*) NativeHandleImpl.GetHandle (level);
      NativeFunctions.tkk ((LcOpGridSystem*) inpThis, (LcOpGridLevel*) inplevel);
      // The level must stay alive until tkk has returned, because its handle is passed to native
      // code.
      GC.KeepAlive (level);
      GC.KeepAlive (this);
    }

    /// <summary>
    /// 
    /// Returns or sets the locked level of the grid system.
    /// 
    /// </summary>
    /// 
    public GridLevel LockedLevel {
      get {
        return GetLockedLevel ();
      }
      set {
        SetLockedLevel (value);
      }
    }

    /// <summary>
    /// 
    /// Returns the grid lines of the grid system.
    /// 
    /// </summary>
    /// 
    public GridLineCollection Lines {
      get {
        return GetGridLines ();
      }
    }

    /// <summary>
    /// Gets the closest intersection to the provided location
    /// </summary>
    /// 
    /// <param name="point">3D location</param>
    /// 
    /// <return>Closest intersection (Might have zero intersections if the grid system is empty)</return>
    /// <UnmanagedEquiv>
    /// LcOpGridIntersection*LcOpGridSystem::closestIntersection(const LcLPos3f&)
    /// </UnmanagedEquiv>
    ///
    public unsafe GridIntersection ClosestIntersection (Point3D point)
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      // Null is rejected before the disposed check, and both checks run before any native call.
      if (null == point)
        throw new ArgumentNullException ("point", "Argument 'point' is null");
      if (point != null && point.IsDisposed)
        throw new ArgumentException ("Argument 'point' has been Disposed", "point");
      void* inppoint = (void*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle (point);
      // The point's native handle is passed as a position; the native side does not receive the
      // managed object itself.
      LcOpGridIntersection* retPtr = NativeFunctions.tkj ((LcOpGridSystem*) inpThis, (LcLPos3f*) inppoint);
      GC.KeepAlive (point);
      // The intersection is returned as externally owned with this grid system as source. A null
      // native result, such as for an empty grid, gives null.
      return GridIntersection.InternalCreator ((IntPtr) retPtr, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// 
    /// Returns the origin of the grid system.
    /// 
    /// </summary>
    /// 
    public Point3D Origin {
      get {
        return GetOrigin ();
      }
    }

    /// <summary>
    /// 
    /// Returns the up direction of the grid system.
    /// 
    /// </summary>
    /// 
    public UnitVector3D UpDirection {
      get {
        return GetUpDirection ();
      }
    }
  }
}
