/*
 * Presents native text extents, a 2D bounding box and an origin, as a read-only managed handle.
 * ToString, GetHashCode and Equals are all built from the bounds and origin, or from native value
 * equality. Once the handle is disposed they give fixed answers without touching native memory.
 * InternalCleanup releases the native object according to how the handle owns it: weak references
 * are dropped, wrapper and ref-counted objects are released or deleted, and other ownership is
 * left alone. In every case the stored handle is then zeroed. The Bounds wrapper is created with
 * external ownership and this object as its parent, so that wrapper does not own the native bounds
 * it points at.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.Globalization;

  /// <summary>
  /// This immutable class contains 2d bounding information about a specific string of 2d text.
  /// </summary>
  /// <seealso cref="Autodesk.Pelvotor.Api.BoundingBox2D">BoundingBox2D</seealso>
  /// <seealso cref="Autodesk.Pelvotor.Api.Point2D">Point2D</seealso>
  public partial class TextExtents2D : NativeHandle
  {
    #region Object facilities

    /// <summary>Describes the bounds and origin of the text.</summary>
    /// <returns>The bounds and origin, or "Disposed" once disposed.</returns>
    public override string ToString()
    {
      // A disposed handle answers without any native call.
      if (IsDisposed)
        return "Disposed";
      string result;
      string originStr = GetOrigin().ToString();
      string boundsStr = GetBounds().ToString();
      // Produces "Bounds(...), Origin(...)" with each part taken from the ToString of the matching
      // wrapper.
      result = string.Format(CultureInfo.CurrentCulture, "Bounds({0}), Origin({1})", boundsStr, originStr); 
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Hash code combining the bounds and the origin.</summary>
    /// <returns>The combined hash code, or zero once disposed.</returns>
    public override int GetHashCode()
    {
      if (IsDisposed)
        return 0;
      int hcBounds = GetBounds().GetHashCode(); 
      // XOR of the two hashes. For example, a bounds hash of 6 (110) and an origin hash of 3 (011)
      // give 5 (101). Equal bounds and origin hashes cancel to 0.
      int rc = GetOrigin().GetHashCode() ^ hcBounds;
      GC.KeepAlive(this);
      return rc;
    }
    #endregion

    #region Internal Members

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
    // A queued cleanup must never reach an externally owned handle. If it does, this throws before
    // any native memory is touched.
    if( queue && 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == 
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this) )
        throw new System.InvalidOperationException(
            "Internal error: !Api::TextExtents2D should be supressed for eEXTERNAL");
      void* ptr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // With a null handle no release is attempted, but the handle is still zeroed below.
      if (null != ptr)
      {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership own =
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        switch (own)
        {
          // eEXTERNAL and any other ownership not listed fall here, and nothing is freed.
          default:
            break;
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE :
          {
            if( queue )
            {
              LcUWeakReferenceHandle *weakref = 
                (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
              if (null != weakref)
              {
                // The stored weak reference is cleared before it is deleted, so the handle never
                // keeps a pointer to a freed weak reference.
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0 );
                NativeMethods.DeleteWeakReference(weakref);
              }
            }
            else
            {
              // A direct cleanup leaves weak-reference removal to the shared helper.
              Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
          break;
          
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER :
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED :
          // Queued cleanup drops one reference. Direct cleanup drops one reference for a
          // ref-counted object and otherwise deletes the object with its typed delete.
          if( queue )
          {
            void *rcPtr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.LcOglTextExtents_unref( (LcOglTextExtents*)rcPtr  ); 
          }
          else
          {
            LcOglTextExtents *extents =
              (LcOglTextExtents*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // The handle is read again here and null-checked before the release.
            if (null != extents)
            {
              if (own == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                NativeMethods.LcOglTextExtents_unref(extents);
              else
                NativeMethods.DeleteTextExtents(extents);
            }
          }
          break;
        }
      }
      System.IntPtr zero = new System.IntPtr(0);
      // Zeroing runs after every branch, so a later cleanup finds a null handle and skips the
      // release.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, zero);
      GC.KeepAlive(this);
    }

    /// <exclude />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected TextExtents2D(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// This object is always read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Always true, whatever the ownership or render state.
        return true;
      }
    }

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static public unsafe TextExtents2D InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOglTextExtents *ptr = (LcOglTextExtents*)handleIn.ToPointer();
      // A null native pointer gives a null wrapper.
      if (ptr == null)
        return null;
        
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
      reserved.NativePtr = ptr;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      
      // Creation goes through InternalFactory, not the constructor directly, and its NativeHandle
      // result is cast back to this type.
      return (TextExtents2D)InternalFactory(ref reserved);
    }

    /// <summary>Value testing for handle classes.</summary>
    /// <param name="obj">NavisObject for check (true for the same object)</param>
    /// <returns>True for same type and equal native value.</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    override unsafe public bool Equals(object obj)
    {
      if (null == obj)
        return false;
      Api.TextExtents2D rhs = obj as Api.TextExtents2D;
      if ((object)rhs == (object)null)
        return false;

      // The disposed checks come before the identity check, so a disposed object is not even equal
      // to itself.
      if( IsDisposed )
        return false;
      if( rhs.IsDisposed )
      {
        GC.KeepAlive(this);
        return false;
      }

      if( Object.ReferenceEquals( this, rhs ) )
        return true;
      LcOglTextExtents *peer = 
        (LcOglTextExtents*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(rhs);
      // Two wrappers over the same native pointer are equal without a native comparison.
      if( this.GetNativePtr() == peer )
        return true;

      // Otherwise the answer comes from native value equality of the two extents objects.
      bool rc = this.GetNativePtr()->Equals( *peer );
      GC.KeepAlive(rhs);
      GC.KeepAlive(this);
      return rc;
    }

    /// <exclude />
    internal unsafe global::LcOglTextExtents *GetNativePtr()
    {
      global::LcOglTextExtents *ptr;
      System.IntPtr p = 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      ptr = (global::LcOglTextExtents*)(void*)p;
      GC.KeepAlive(this);
      return ptr;
    } //  |------->  GetNativePtr

    #endregion

    #region VSD gen: 'Property' 

    private unsafe BoundingBox2D GetBounds()
    {
      // Runs the handle checks before the raw pointer is used.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextExtents *thisptr =
          (global::LcOglTextExtents *)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        LcOglBoundingBox2D *cRet = thisptr->GetBounds();
        // The returned bounds are wrapped as externally owned, with this object as parent, so
        // releasing that wrapper does not free the native bounds.
        Autodesk.Pelvotor.Api.BoundingBox2D result =
          (Autodesk.Pelvotor.Api.BoundingBox2D)(Autodesk.Pelvotor.Api.BoundingBox2D.InternalCreator((System.IntPtr)cRet, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this));
        GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// Convenience access GetBounds.
    /// </summary>
    public BoundingBox2D Bounds
    {
      get
      {
        return 
          GetBounds();
      }
    }

    /// <summary>
    /// Convenience access GetOrigin.
    /// </summary>
    public Autodesk.Pelvotor.Api.Point2D Origin
    {
      get
      {
        // Forwards to GetOrigin on every read.
        return 
          GetOrigin();
      }
    }
    #endregion

  }

}
