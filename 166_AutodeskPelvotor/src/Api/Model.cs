using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Represents an individual model in the document.
  /// </summary>
  public partial class Model : NativeHandle
  {
    /// <overloads>
    /// <summary>
    /// Get the transform of the location of this file within the document, eg geo-referencing
    /// </summary>
    /// <remarks>
    /// <para>
    /// The transform is defined with respect to the document coordinate system, and thus defines the geo-referencing of the model.
    /// </para>
    /// <para>
    /// Run rights apply.
    /// </para>
    /// </remarks>
    ///</overloads>
    ///<summary>
    /// For a model loaded with an external reference to another file, there is an associated transform to align the model
    /// geometry and the position of the external reference.  The transform is with respect to its parent. This transform is
    /// applied first followed by the transform represented by this <see cref="Model" />.
    /// </summary>
    /// <remarks>
    /// This consists of an affine transformation from the data file coordinate
    /// system to the coordinate system of the document, and thus
    /// encapsulates all the geo-referencing for the data file.
    /// </remarks>
    /// <see cref="Transform3D"/>
    public Transform3D Transform
    {
      // The document's own partition is passed to GetFileTransform; when this model is not
      // attached to a document, or the document has no state, null is passed instead.
      get
      {
        var doc = DocumentObject;
        Autodesk.Pelvotor.Api.Interop.LcOaPartition partition = null;
        if (doc != null && null != doc.State)
        {
          partition = doc.State.GetPartition();
        }
        Transform3D t = GetPartition().GetFileTransform(partition);
        // Keeps this wrapper reachable until the native call has returned, so a finalizer cannot
        // clean up the handle while the partition is still in use.
        GC.KeepAlive(this);
        return t;
      }
    }

    /// <summary>
    /// Gets a value indicating if the applied transform is reflected (mirrored).
    /// </summary>
    /// <remarks>
    /// <para>
    /// Some transforms may reflect geometry (geometry that would appear backward)
    /// Backward in this context refers to left hand coordinate systems versus right hand coordinate systems
    /// This function indicates that this is the case.
    /// </para>
    /// <para>
    /// Run rights apply.
    /// </para>
    /// </remarks>
    /// <returns>True if the the
    /// transform is mirrored, false otherwise.</returns>
    /// <see cref="Transform"/>
    public bool IsTransformReflected
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // The result comes from this model's partition, so it follows the same transform that
        // Transform returns.
        bool b = GetPartition().IsTransformReflected();
        GC.KeepAlive(this);
        return b;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup(
     [MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup must never reach an eEXTERNAL handle, because this wrapper does not own
      // that native object; reaching this point is treated as an internal error rather than
      // silently releasing memory owned elsewhere.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Model should be supressed for eEXTERNAL");
      }

      // The handle is read once here; a null handle skips all ownership handling and goes straight
      // to clearing the cached pointer below.
      LcOaModel* ptr = (LcOaModel*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (ptr != null) {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
        switch (own) {
          case NativeHandleOwnership.eWEAK_REFERENCE:
            // On the queued path only the weak reference handle is released, and the stored weak
            // ref is cleared first so a second cleanup finds null and does not release it twice.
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
              // Both the queued and direct paths release the native model.
              if (queue)
              {
                var __self_ptr = ((System.IntPtr)NativeHandleImpl
                                           .GetHandle(this));
                GC.KeepAlive(this);
                NativeFunctions.tal(((LcOaModel*)__self_ptr));
              }
              else
              {
                var __self_ptr =
                    ((System.IntPtr)NativeHandleImpl.GetHandle(this));
                GC.KeepAlive(this);
                NativeFunctions.tal(((LcOaModel*)__self_ptr));
              }
              break;
            }
        }
      }

      // Set the cached native pointer  to nullptr.
      IntPtr ptr_null = (System.IntPtr)0;
      // The handle is always cleared, whatever the ownership, so later calls through GetNativePtr
      // see null instead of a released pointer.
      NativeHandleImpl.SetHandle(this, ptr_null);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void* InternalWR()
    {
      // Creates a native weak reference that targets this model's native object.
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
    protected Model(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
    : base(ref init)
    {
    }
    
    /// <exclude />
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // The ownership is read straight after construction even though the value is discarded.
      var result = new Model(ref reserved);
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
    public unsafe static Model InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
      // A null native pointer gives a null wrapper, so callers must check the result before using
      // it.
      LcOaModel* value = (LcOaModel*)handleIn.ToPointer();
      if (value == null)
      {
        return null;
      }
    
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit __args;
      __args.NativePtr = ((LcOaModel*)value);
      __args.Ownership = ownership;
      __args.Source = parent;

      // The parent is stored as the source of the new wrapper.
      Model result = new Autodesk.Pelvotor.Api.Model(ref __args);

      var __dummy = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl
                                .GetOwnership(result);
      return result;
    }

    internal unsafe LcOaModel* GetNativePtr()
    {
      void* thisPtr = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                           .ToPointer();
      GC.KeepAlive(this);
      return ((LcOaModel*)thisPtr);
    }

    private unsafe ModelItem GetRootItem()
    {
      // Every native-backed getter runs RuntimeChecks before it reads the handle.
      NativeHandleImpl.RuntimeChecks(this, true);
      void* thisPtr = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                           .ToPointer();
      GC.KeepAlive(this);
      // The root item wraps this model's own native pointer as eEXTERNAL, so disposing the item
      // never releases the model; the model is passed as its parent.
      ModelItem result = ModelItem.InternalCreator(
          ((System.IntPtr)thisPtr),
          NativeHandleOwnership.eEXTERNAL,
          this);
      return result;
    }

    /// <summary>
    /// Gets the top Model item in the <see cref="ModelItem">ModelItem</see> hierarchy.
    /// </summary>
    public ModelItem RootItem
    {
      get
      {
        return GetRootItem();
      }
    }

    private unsafe Units GetLinearUnits()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // A second KeepAlive follows the native call, so the wrapper stays alive until the value has
      // been read as well as while the pointer is fetched.
      LcOaUnit.Linear result = NativeFunctions.oao(((LcOaModel*)__dref_this));
      GC.KeepAlive(this);
      // The native linear unit is cast directly to Units, which assumes both enums use the same
      // numbering.
      return ((Autodesk.Pelvotor.Api.Units)result);
    }

    /// <summary>
    /// Gets the <see cref="Units">linear units</see> of the model.
    /// </summary>
    public Units Units
    {
      get
      {
        return GetLinearUnits();
      }
    }

    private unsafe string GetFilename()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // A new managed string is copied from the native character pointer before KeepAlive, so the
      // native buffer is never read after the model could be collected.
      string result = new global::System.String(NativeFunctions.oan(
          ((LcOaModel*)__dref_this)));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Gets the filename of the current model.</summary>
    public string FileName
    {
      get
      {
        return GetFilename();
      }
    }

    private unsafe string GetSourceFilename()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      string result = new global::System.String(NativeFunctions.oam(
          ((LcOaModel*)__dref_this)));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Gets the filename of the source file for the current model.</summary>
    /// <remarks>More information on file naming conventions please see
    /// <see cref="FileName">Model::FileName</see></remarks>
    public string SourceFileName
    {
      get
      {
        return GetSourceFilename();
      }
    }
    private unsafe string GetCreator()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // The creator value is read through a pointer returned by the native call and then converted
      // from UTF-8, unlike FileName, which builds its string directly from the native characters.
      string result = 
          NativeHandleImpl.MarshalFromUtf8(
              *((long*)NativeFunctions.oal(
                  ((LcOaModel*)__dref_this))));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Gets the Creator, which is typically the source file, such as a
    /// CAD file.
    /// </summary>
    public string Creator
    {
      get
      {
        return GetCreator();
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetHasUpVector()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // Check HasUpVector before reading UpVector, since the model may have no up vector.
      bool result = NativeFunctions.oak(
          ((LcOaModel*)__dref_this));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Indicates whether there is an UP vector associated with
    /// this model.</summary>
    ///
    /// <see cref="UpVector">UpVector</see>
    public bool HasUpVector
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        return GetHasUpVector();
      }
    }

    /// <summary>
    /// Retrieves the UP vector of the model with respect to its coordinate system.
    /// </summary>
    /// <returns>The UP vector</returns>
    /// <see cref="HasUpVector"/>
    public UnitVector3D UpVector
    {
      get
      {
        return GetUpVector();
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetHasNorthVector()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      bool result = NativeFunctions.oai(
          ((LcOaModel*)__dref_this));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Indicates whether it has a North vector reference for this model. </summary>
    /// <see cref="NorthVector">NorthVector</see>
    public bool HasNorthVector
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        return GetHasNorthVector();
      }
    }

    /// <summary>
    /// Retrieves the North vector of the model with respect to its coordinate system.
    /// </summary>
    /// <returns>The model' North vector.</returns>
    /// <see cref="HasNorthVector">HasNorthVector</see>
    public UnitVector3D NorthVector
    {
      get
      {
        return GetNorthVector();
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetHasFrontVector()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      bool result = NativeFunctions.oag(
          ((LcOaModel*)__dref_this));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>Indicates whether there is a Front vector for this model.</summary>
    /// <see cref="FrontVector">Model::FrontVector</see>
    public bool HasFrontVector
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        return GetHasFrontVector();
      }
    }

    /// <summary>
    /// Retrieves the Front vector of the model with respect to its coordinate system.
    /// </summary>
    /// <returns>The model' front vector.</returns>
    /// <see cref="HasFrontVector">HasFrontVector</see>
    public UnitVector3D FrontVector
    {
      get
      {
        return GetFrontVector();
      }
    }

    /// <summary>Retrieves the Right vector of the model with respect to its coordinate system.</summary>
    /// <returns>The model' Right vector.</returns>
    /// <see cref="HasRightVector">HasRightVector</see>
    public UnitVector3D RightVector
    {
      get
      {
        return GetRightVector();
      }
    }

    /// <summary>
    /// Indicates whether it has a Right vector reference for this model.
    /// </summary>
    /// <see cref="RightVector">RightVector</see>
    public bool HasRightVector
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        return GetHasRightVector();
      }
    }

    private unsafe PublishProperties GetPublishAttribute()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // The publish properties are wrapped as eEXTERNAL with this model as parent, so the native
      // object stays owned by the model.
      Autodesk.Pelvotor.Api.PublishProperties result = Autodesk.Pelvotor.Api.PublishProperties.InternalCreator(
          ((System.IntPtr)(void*)NativeFunctions.oac(
              ((LcOaModel*)__dref_this))),
          NativeHandleOwnership.eEXTERNAL,
          this);
      return result;
    }
    /// <summary>
    /// Gets the PublishProperties of this <see cref="Model"/>
    /// </summary>
    public PublishProperties PublishProperties
    {
      get
      {
        return GetPublishAttribute();
      }
    }

    private unsafe System.Guid GetGuid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // The native GUID is converted by MarshalGuid into a System.Guid value, so the result does
      // not depend on the native object afterwards.
      System.Guid result = 
          NativeHandleImpl.MarshalGuid(
              NativeFunctions.oab(
                  ((LcOaModel*)__dref_this)));
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Gets the GUID of this <see cref="Model"/>.
    /// </summary>
    public System.Guid Guid
    {
      get
      {
        return GetGuid();
      }
    }

    private unsafe System.Guid GetSourceGuid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      System.Guid result = 
          NativeHandleImpl.MarshalGuid(
              NativeFunctions.nzz(
                  ((LcOaModel*)__dref_this)));
      GC.KeepAlive(this);
      return result;
    }
    /// <summary>
    /// Gets the GUID of the source model for this <see cref="Model"/>
    /// </summary>
    public System.Guid SourceGuid
    {
      get
      {
        return GetSourceGuid();
      }
    }

    private unsafe Autodesk.Pelvotor.Api.Schema.SchemaDefinitionCollection GetSchemas()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // The schema collection is wrapped as eEXTERNAL under this model, and disposing it does not
      // free the native collection.
      Autodesk.Pelvotor.Api.Schema.SchemaDefinitionCollection result = Autodesk.Pelvotor.Api.Schema.SchemaDefinitionCollection.InternalCreator(
          ((System.IntPtr)(void*)NativeFunctions.nzx(
              ((LcOaModel*)__dref_this))),
          NativeHandleOwnership.eEXTERNAL,
          this);
      return result;
    }

    /// <summary>
    /// Gets the <see cref="Autodesk.Pelvotor.Api.Schema.SchemaDefinitionCollection">SchemaDefinitionCollection</see> for the model.
    /// </summary>
    public Autodesk.Pelvotor.Api.Schema.SchemaDefinitionCollection SchemaDefinitions
    {
      get
      {
        return GetSchemas();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private unsafe Autodesk.Pelvotor.Api.Interop.LcOaPartition GetPartition()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* __dref_this = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                            .ToPointer();
      GC.KeepAlive(this);
      // The partition is wrapped as eEXTERNAL with this model as parent; both Transform and
      // IsTransformReflected go through this method.
      Autodesk.Pelvotor.Api.Interop.LcOaPartition result = Autodesk.Pelvotor.Api.Interop.LcOaPartition.InternalCreator(
          ((System.IntPtr)(void*)NativeFunctions.nzw(
              ((LcOaModel*)__dref_this))),
          NativeHandleOwnership.eEXTERNAL,
          this);
      return result;
    }

    /// <summary>
    /// (For internal use only)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Autodesk.Pelvotor.Api.Interop.LcOaPartition Partition
    {
      get
      {
        return GetPartition();
      }
    }

    // End of class Model
  }
}
