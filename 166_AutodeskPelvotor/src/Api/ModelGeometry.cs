using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api {

  /// <summary>
  /// Represents a Fragment within a <see cref="ModelItem"/> Geometry.
  /// </summary>
  public partial class ModelGeometry : NativeHandle
  {
    /// <summary>
    /// Returns the applied color of this geometry.
    /// This is the color it would have displayed within the document.
    /// "Run time rights are necessary" 
    /// </summary>
    public Color PermanentColor
    {
      get
      {
        // Permanent values are held in the document state, so a geometry that is not part of a
        // document has nowhere to read them from and throws.
        var document = DocumentObject;
        if (document == null)
        {
          throw new System.InvalidOperationException("Only valid for ModelGeometry in a Document");
        }
        return Interop.LcOpShadFragMaterialElement.GetPermanentColor(document.State, this);
      }
    }

    /// <summary>
    /// Returns the transparency of this geometry.  
    /// 0.0 means opaque, 1.0 means completely transparent.
    /// "Run time rights are necessary" 
    /// </summary>
    public double PermanentTransparency
    {
      get
      {
        var document = DocumentObject;
        if (document == null)
        {
          throw new System.InvalidOperationException("Only valid for ModelGeometry in a Document");
        }
        return Interop.LcOpShadFragMaterialElement.GetPermanentTransparency(document.State, this);
      }
    }

    /// <summary>
    /// <para>To be used in combination with PermanentOverrideTransform, for example when
    /// Hierarchy.AllowChangeOverride is true. PermanentOverride is similar to the 
    /// ActiveOverride except that it is stored in the document and will survive saving and reloading.</para>
    /// "Run time rights are necessary" 
    /// </summary>
    /// <value>Gets the override transform in terms of the parent transform.</value>
    public Transform3D PermanentOverrideTransform
    {
      get
      {
        var document = DocumentObject;
        if (document == null)
        {
          throw new System.InvalidOperationException("Only valid for ModelGeometry in a Document");
        }
        // GetOverride fills in the transform passed to it rather than returning a new one.
        var t = new Transform3D();
        Interop.LcOpShadFragTransformElement.GetOverride(document.State, this, t);
        return t;
      }
    }

    /// <summary>
    /// <para>To be used in combination with PermanentOverrideTransform, for example when
    /// Hierarchy.AllowChangeOverride is true. PermanentOverride is similar to the 
    /// ActiveOverride except that it is stored in the document and will survive saving and reloading.</para>
    /// "Run time rights are necessary" 
    /// </summary>
    /// <value>Gets the product of the original transform with the permanent override transform.</value>
    public Transform3D PermanentTransform
    {
      get
      {
        // Reading PermanentOverrideTransform first throws if the geometry is not in a document,
        // before the original transform is fetched.
        Transform3D o = PermanentOverrideTransform;
        // The original transform is the first operand and the override the second; Multiply is not
        // commutative, so swapping them gives a different result.
        Transform3D t = Transform3D.Multiply(GetOriginalTransform(), o);
        GC.KeepAlive(this);
        return t;
      }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static ModelGeometry InternalCustomCreator(IntPtr handleIn, NativeHandle source)
    {
       // Wrappers made here are eEXTERNAL, and the parent is then cleared so the wrapper does not
       // refer back to its source.
       ModelGeometry handle = InternalCreator(handleIn, NativeHandleOwnership.eEXTERNAL, source);
       if (handle != null)
          handle.ParentObject = null;
       return handle;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup(
     [MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup must never reach an eEXTERNAL geometry handle, because this wrapper does
      // not own the native object.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::ModelGeometry should be supressed for eEXTERNAL");
      }

      LcOaModelGeometry* ptr = (LcOaModelGeometry*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (ptr != null) {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
        switch (own) {
          case NativeHandleOwnership.eWEAK_REFERENCE:
            // The stored weak ref is cleared before it is released, so running cleanup again
            // cannot release the same handle twice.
            if (queue) {
              LcUWeakReferenceHandle* pWeakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (pWeakRef != null) {
              NativeHandleImpl.SetWeakRef(this, 0);
                NativeFunctions.ssz(pWeakRef);
              }
            }
            else {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            {
              // Both the queued and direct paths release the native geometry.
              if (queue)
              {
                var __self_ptr = ((System.IntPtr)NativeHandleImpl
                                           .GetHandle(this));
                GC.KeepAlive(this);
                NativeFunctions.taj(((LcOaModelGeometry*)__self_ptr));
              }
              else
              {
                var __self_ptr =
                    ((System.IntPtr)NativeHandleImpl.GetHandle(this));
                GC.KeepAlive(this);
                NativeFunctions.taj(((LcOaModelGeometry*)__self_ptr));
              }
              break;
            }
        }
      }

      // Set the cached native pointer  to nullptr.
      IntPtr ptr_null = (System.IntPtr)0;
      // The handle is always cleared, so GetNativePtr returns null after cleanup.
      NativeHandleImpl.SetHandle(this, ptr_null);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void* InternalWR()
    {
      LcUWeakReferenceHandle* result = NativeFunctions.vzd(
          ((LcUWeakReferenceTarget*)GetNativePtr())
          );
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Internal constructor wraps an existing native handle.
    /// </summary>
    /// <param name="init">The transport argument.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected ModelGeometry(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
    : base(ref init)
    {
    }
    
    /// <exclude />
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new ModelGeometry(ref reserved);
      var __dummy = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl
                              .GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value indicating if a public method can be invoked.
    /// </summary>
    /// <returns><c>true</c> if can InvokeMethod false otherwise</returns>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        return InternalIsReadOnlyByOwnership();
      }
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static ModelGeometry InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
      LcOaModelGeometry* value = (LcOaModelGeometry*)handleIn.ToPointer();
      if (value == null)
      {
        return null;
      }
    
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit __args;
      __args.NativePtr = ((LcOaModelGeometry*)value);
      __args.Ownership = ownership;
      __args.Source = parent;

      ModelGeometry result = new Autodesk.Pelvotor.Api.ModelGeometry(ref __args);

      var __dummy = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl
                                .GetOwnership(result);
      return result;
    }

    internal unsafe LcOaModelGeometry* GetNativePtr()
    {
      void* thisPtr = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                           .ToPointer();
      GC.KeepAlive(this);
      return ((LcOaModelGeometry*)thisPtr);
    }

    private unsafe ModelItem GetItem()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* thisPtr = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                           .ToPointer();
      GC.KeepAlive(this);
      // The item reuses this geometry's native pointer as eEXTERNAL, with this geometry as its
      // parent.
      ModelItem result = ModelItem.InternalCreator(
          ((System.IntPtr)thisPtr),
          NativeHandleOwnership.eEXTERNAL,
          this);
      return result;
    }
    /// <summary>
    /// Gets the ModelItem to which this Geometry instance belongs.
    /// </summary>
    public ModelItem Item
    {
      get
      {
        return GetItem();
      }
    }
    private unsafe int GetNumFragments()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      int result = NativeFunctions.nzu(
          ((LcOaModelGeometry*)__dref_this));
      GC.KeepAlive(this);
      return result;
    }
    /// <summary>
    /// The number of fragments in this geometry    
    /// </summary>
    public int FragmentCount
    {
      get
      {
        return GetNumFragments();
      }
    }

    /// <summary>
    /// The number of primitives in this geometry
    /// </summary>
    public int PrimitiveCount
    {
      get
      {
        return GetNumPrimitives();
      }
    }

    /// <summary>
    /// The primitives that are found in this geometry.
    /// </summary>
    public PrimitiveTypes PrimitiveTypes
    {
      get
      {
        return GetPrimitiveTypes();
      }
    }

    /// <summary>
    /// Whether or not this geometry has a closed volume.
    /// </summary>
    public bool IsSolid
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        return GetIsSolid();
      }
    }

    /// <summary>
    /// The active color of this geometry.
    /// This is the color it would have displayed within the document.
    /// </summary>
    public Color ActiveColor
    {
      get
      {
        return GetActiveColor();
      }
    }

    private unsafe double GetActiveTransparency()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // A KeepAlive follows the native call so the geometry stays alive until the value has been
      // returned.
      double result = NativeFunctions.tad(
          ((LcOaModelGeometry*)__dref_this));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// The transparency of this geometry.  
    /// 0.0 means opaque, and 1.0 means completely transparent.
    /// </summary>
    public double ActiveTransparency
    {
      get
      {
        return GetActiveTransparency();
      }
    }

    /// <summary>
    /// The color of this geometry, as read from the original file.
    /// </summary>
    public Color OriginalColor
    {
      get
      {
        return GetOriginalColor();
      }
    }

    private unsafe double GetOriginalTransparency()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      double result = NativeFunctions.tab(
          ((LcOaModelGeometry*)__dref_this));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// The transparency of this geometry, as read from the original file.
    /// 0.0 means opaque, and 1.0 means completely transparent.
    /// </summary>
    public double OriginalTransparency
    {
      get
      {
        return GetOriginalTransparency();
      }
    }

    /// <summary>
    /// The axis-aligned bounding box of this geometry.
    /// </summary>
    public BoundingBox3D BoundingBox
    {
      get
      {
        return GetBoundingBox();
      }
    }

    /// <summary>
    /// The original 3D transformation of this geometry.
    /// </summary>
    public Transform3D OriginalTransform
    {
      get
      {
        return GetOriginalTransform();
      }
    }

    /// <summary>
    /// The current 3D transformation of this geometry.
    /// </summary>
    public Transform3D ActiveTransform
    {
      get
      {
        return GetActiveTransform();
      }
    }

    // End of class ModelGeometry
  }
}
