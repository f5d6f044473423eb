#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Builder for a schema definition.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  public class SchemaBuilder : NativeHandle
  {
    /// <summary>
    /// Clean-up method for different ownerships.
    /// </summary>
    /// <param name="queue">Queue for finalisation</param>
    /// <seealso cref="Autodesk.Pelvotor.Api.NativeHandle.InternalCleanup(Boolean)" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup(
      [MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL ==
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException(
          "Internal error: !Api::Schema::SchemaBuilder should be supressed for eEXTERNAL");
      }
      var tmp_ptr_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      if (tmp_ptr_ != null)
      {
        var ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER ||
            ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            var tmp_ptr2_ = ((LcUSchemaBuilder *)((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer());
            System.GC.KeepAlive(this);
            LcUSchemaBuilder.ReleaseInstance(tmp_ptr2_);
          }
          else
          {
            var tmp_ptr3_ = ((LcUSchemaBuilder *)((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer());
            System.GC.KeepAlive(this);
            if (tmp_ptr3_ != null)
            {
              LcUSchemaBuilder.InstanceCollection collection_ = LcUSchemaBuilder.InstanceCollection.eI_AM_STILL_USED;
              tmp_ptr3_->FinalizeInstance(collection_);
            }
          }
        }
        else if (
          ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            LcUWeakReferenceHandle * tmp_ptr4_ = (LcUWeakReferenceHandle *)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
            if (tmp_ptr4_ != null)
            {
              Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
              LcUWeakReferenceHandle.ReleaseObject(tmp_ptr4_);
            }
          }
          else
          {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      System.IntPtr tmp_ = System.IntPtr.Zero;
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, tmp_);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      var tmp_WRHL = LcUWeakReferenceTarget.AcquireWeakRef((LcUWeakReferenceTarget *)this.GetNativePtr());
      System.GC.KeepAlive(this);
      return ((void *)tmp_WRHL);
    }

    /// <summary>
    /// Cache constructor for native interop.
    ///
    /// Applications should not use this entry point.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected SchemaBuilder(
      ref NativeHandleInit init) :
      base(ref init)
    {
    }

    /// <summary>
    /// Factory method used for class instantiation by native interop.
    ///
    /// Applications should not use this entry point.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
      ref NativeHandleInit reserved)
    {
      var ret_ = new SchemaBuilder(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret_);
      return(ret_);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.NativeHandle.IsReadOnly" />
    public override bool IsReadOnly
      {
        [return: MarshalAs(UnmanagedType.U1)]
        get{
        return(InternalIsReadOnlyByOwnership());
      }}

    /// <summary>
    /// Static creation method for tracked instantiation with possible caching
    ///
    /// Applications should not use this entry point.
    /// </summary>
    /// <returns>
    /// <gtr value="false" />
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe SchemaBuilder InternalCreator(
      IntPtr handleIn,
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
      NativeHandle parent)
    {
      LcUSchemaBuilder * value = (LcUSchemaBuilder *)handleIn.ToPointer();
      if (value == null)
      {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
      init.NativePtr = value;
      init.Ownership = ownership;
      init.Source = parent;
      var ret_ = new SchemaBuilder(ref init);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret_);
      return(ret_);
    }

    internal unsafe LcUSchemaBuilder * GetNativePtr()
    {
      var tmp_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchemaBuilder *)tmp_);
    }

    /// <summary>
    /// Create a schema definition instance
    /// </summary>
    /// <returns>
    /// <gtr value="false" />
    /// </returns>
    /// <remarks> The instance will be defined in a new ROOT context, Concepts will NOT be included.</remarks>
    public unsafe SchemaDefinition BuildDefinition()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      System.IntPtr handleIn = (System.IntPtr) ((LcUSchemaBuilder *)obj_)->BuildDefinition();
      var ret_ = Autodesk.Pelvotor.Api.Schema.SchemaDefinition.InternalCreator(handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
      System.GC.KeepAlive(this);
      return(ret_);
    }
  }
}
