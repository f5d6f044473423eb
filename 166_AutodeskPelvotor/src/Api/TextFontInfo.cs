/*
 * Describes a font (typeface, point size, weight, italic and strikeout) as a read-only managed
 * handle over a native font-info object. When InternalFactory is given an externally owned
 * pointer, it allocates native memory, copies the font info into it and switches to wrapper
 * ownership. That way this object does not depend on the lifetime of the external source.
 * InternalCreator goes through that factory, so raw external pointers are copied too.
 * InternalCleanup then unrefs or deletes according to ownership and zeroes the handle. Equality
 * uses native value comparison, and the hash comes from the native CalcHashCode.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.Globalization;

  /// <summary>
  /// Description of a font to create or load.
  /// </summary>
  public class TextFontInfo : NativeHandle
  {
    #region Object facilities

    /// <summary>Describes the typeface and point size of the font.</summary>
    /// <returns>The typeface and point size, or "Disposed" once disposed.</returns>
    public override string ToString()
    {
      if (IsDisposed)
        return "Disposed";
      string result;
      // The point size is formatted with the current culture, the same culture used for the whole
      // string below.
      string pointSizeStr = GetPointSize().ToString(System.Globalization.CultureInfo.CurrentCulture);
      string typefaceStr = GetTypeface().ToString();
      // Produces "Typeface(...), PointSize(...)" with the typeface first, even though the point
      // size is read first.
      result = string.Format(CultureInfo.CurrentCulture, "Typeface({0}), PointSize({1})", typefaceStr, pointSizeStr); 
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Hash code of the native font description.</summary>
    /// <returns>The native hash code, or zero once disposed.</returns>
    public override int GetHashCode()
    {
      if (IsDisposed)
        return 0;
      // The native unsigned hash is cast to int. In an unchecked context 4294967295 becomes -1,
      // and values up to 2147483647 pass through unchanged.
      return (int)CalcHashCode(); 
    }
    #endregion

    #region Internal Members

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
    // A queued cleanup must never reach an externally owned handle. If it does, this throws before
    // native memory is touched.
    if( queue && 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == 
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this) )
        throw new System.InvalidOperationException(
            "Internal error: !Api::TextFontInfo should be supressed for eEXTERNAL");
      void* ptr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // With a null handle no release is attempted, but the handle is still zeroed below.
      if (null != ptr)
      {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership own =
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        switch (own)
        {
          // eEXTERNAL and any ownership not listed fall here, and nothing is freed.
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
                // keeps a pointer to freed memory.
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0 );
                NativeMethods.DeleteWeakReference(weakref);
              }
            }
            else
            {
              Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
          break;
          
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER :
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED :
          // A queued cleanup releases one reference. A direct cleanup releases one reference of a
          // ref-counted object and otherwise deletes the object outright.
          if( queue )
          {
            void *rcPtr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.LcOglTextFontInfo_unref( (LcOglTextFontInfo*)rcPtr ); 
          }
          else
          {
            LcOglTextFontInfo *fontInfo =
              (LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null != fontInfo)
            {
              // A direct cleanup of an eWRAPPER handle, such as a copy made by InternalFactory,
              // uses DeleteTextFontInfo. A ref-counted handle is only unreffed.
              if (own == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                NativeMethods.LcOglTextFontInfo_unref(fontInfo);
              else
                NativeMethods.DeleteTextFontInfo(fontInfo);
            }
          }
          break;
        }
      }
      System.IntPtr zero = new System.IntPtr(0);
      // The handle is zeroed after every branch, so a later cleanup finds null and skips the
      // release.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, zero);
      GC.KeepAlive(this);
    }

    /// <exclude />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected TextFontInfo(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    static public new unsafe NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // Only external pointers are copied. Any other ownership wraps the given pointer as it is.
      if( Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == reserved.Ownership )
      {
        // The 24-byte count used for this allocation is the same count handed back to Delete if
        // the copy fails.
        LcOglTextFontInfo *mem = (LcOglTextFontInfo*)NativeMethods.New(24ul);
        bool constructed = false;
        LcOglTextFontInfo *copy;
        try
        {
          // If the allocation returns null, copy is null and the wrapper ends up holding a null
          // pointer.
          copy = (null != mem)
            ? NativeMethods.CopyTextFontInfo(mem, (LcOglTextFontInfo*)reserved.NativePtr)
            : null;
          // This is reached only when the copy call returns normally. If the copy throws, the flag
          // stays false and the finally block frees the allocation.
          constructed = true;
        }
        finally
        {
          if( !constructed )
            NativeMethods.Delete(mem, 24ul);
        }
        // From here the wrapper owns the copy, so cleanup frees the copy and never the external
        // original.
        reserved.NativePtr = copy;
        reserved.Ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER;
      }

      // Whether it came from the copy or was passed in, the pointer now in the record is what the
      // wrapper holds.
      TextFontInfo handle = new TextFontInfo(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return handle;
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
    static public unsafe TextFontInfo InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOglTextFontInfo *ptr = (LcOglTextFontInfo*)handleIn.ToPointer();
      // A null native pointer gives a null wrapper.
      if (ptr == null)
        return null;

      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
      reserved.NativePtr = ptr;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      
      // Passing through InternalFactory means an externally owned pointer is copied before it is
      // wrapped.
      return (TextFontInfo)InternalFactory(ref reserved);
    }

    /// <summary>Value testing for handle classes.</summary>
    /// <param name="obj">NavisObject for check (true for the same object)</param>
    /// <returns>True for same type and equal native value.</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    override unsafe public bool Equals(object obj)
    {
      if (null == obj)
        return false;
      Api.TextFontInfo rhs = obj as Api.TextFontInfo;
      if ((object)rhs == (object)null)
        return false;

      // The disposed checks come before the identity check, so a disposed object is not equal even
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
      LcOglTextFontInfo *peer = 
        (LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(rhs);
      // Two wrappers over the same native pointer are equal without a native comparison. Copies
      // made by InternalFactory have their own pointers, so they reach the native comparison
      // below.
      if( this.GetNativePtr() == peer )
        return true;

      // Native value equality decides when the pointers differ.
      bool rc = this.GetNativePtr()->Equals( *peer );
      GC.KeepAlive(rhs);
      GC.KeepAlive(this);
      return rc;
    }

    /// <exclude />
    internal unsafe global::LcOglTextFontInfo *GetNativePtr()
    {
      global::LcOglTextFontInfo *ptr;
      System.IntPtr p = 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      ptr = (global::LcOglTextFontInfo*)(void*)p;
      GC.KeepAlive(this);
      return ptr;
    } //  |------->  GetNativePtr

    #endregion

    #region VSD gen: 'Property' 

    private string GetTypeface()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextFontInfo *thisptr =
          (global::LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // The native characters are copied into a new managed string, so the result does not
        // depend on the native object afterwards.
        string rc = new string((sbyte*)thisptr->GetTypeface()); 
        GC.KeepAlive(this); 
        return rc;
      }
    }

    /// <summary>
    /// Convenience access GetTypeface.
    /// </summary>
    public string Typeface
    {
      get
      {
        return 
          GetTypeface();
      }
    }

    private int GetPointSize()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextFontInfo *thisptr =
          (global::LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // The native point size is cast to int.
        int rc = 
          (int)thisptr->GetPointSize();
        GC.KeepAlive(this); 
        return rc;
      }
    }

    /// <summary>
    /// Convenience access GetPointSize.
    /// </summary>
    public int PointSize
    {
      get
      {
        return 
          GetPointSize();
      }
    }

    private int GetWeight()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextFontInfo *thisptr =
          (global::LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        int rc = 
          (int)thisptr->GetWeight();
        GC.KeepAlive(this); 
        return rc;
      }
    }

    /// <summary>
    /// Convenience access GetWeight.
    /// </summary>
    public int Weight
    {
      get
      {
        return 
          GetWeight();
      }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    private bool GetItalic()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextFontInfo *thisptr =
          (global::LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // The native italic flag is cast to bool.
        bool rc = 
          (bool)thisptr->GetItalic();
        GC.KeepAlive(this); 
        return rc;
      }
    }

    /// <summary>
    /// Convenience access GetItalic.
    /// </summary>
    public bool Italic
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return 
          GetItalic();
      }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    private bool GetStrikeout()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextFontInfo *thisptr =
          (global::LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // The native strikeout flag is cast to bool.
        bool rc = 
          (bool)thisptr->GetStrikeout();
        GC.KeepAlive(this); 
        return rc;
      }
    }

    /// <summary>
    /// Convenience access GetStrikeout.
    /// </summary>
    public bool Strikeout
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return 
          GetStrikeout();
      }
    }

    internal uint CalcHashCode()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        global::LcOglTextFontInfo *thisptr =
          (global::LcOglTextFontInfo*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // GetHashCode relies on this native hash, which it casts to int.
        uint rc = 
          (uint)thisptr->CalcHashCode();
        GC.KeepAlive(this); 
        return rc;
      }
    }
    #endregion

  }

}
