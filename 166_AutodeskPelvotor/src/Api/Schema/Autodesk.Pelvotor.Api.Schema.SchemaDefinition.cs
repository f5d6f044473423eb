#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Definition of a schema.
  ///
  /// It defines an element of structured data and simple or complex fields which can exist within a particular instance.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  /// <seealso cref="Autodesk.Pelvotor.Api.Schema.SchemaData" />
  public partial class SchemaDefinition : NativeHandle
  {
    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="System.Object.GetHashCode()" />
    public override int GetHashCode()
    {
      if (IsDisposed)
      {
        return(0);
      }
      return(SwigCalcHashCode());
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [return: MarshalAs(UnmanagedType.U1)]
    protected override bool InternalIsReadOnlyByOwnership()
    {
      return(true);
    }

    /// <summary>
    /// Clean-up method for different ownerships.
    /// </summary>
    /// <param name="queue">Queue for finalisation</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup(
      [MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL ==
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException(
          "Internal error: !Api::Schema::SchemaDefinition should be supressed for eEXTERNAL");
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
            var tmp_ptr2_ = ((LcUSchema *)((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer());
            System.GC.KeepAlive(this);
            LcUSchema.ReleaseInstance(tmp_ptr2_);
          }
          else
          {
            System.IntPtr tmp_int_ptr_ = (System.IntPtr)NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
          }
        }
        else if (
          ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            LcUWeakReferenceHandle * tmp_ptr3_ = (LcUWeakReferenceHandle *)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
            if (tmp_ptr3_ != null)
            {
              Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
              LcUWeakReferenceHandle.ReleaseObject(tmp_ptr3_);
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
    protected SchemaDefinition(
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
      var ret_ = new SchemaDefinition(ref reserved);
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
        return(true);
      }}

    /// <summary>
    /// Static creation method for tracked instantiation with possible caching
    ///
    /// Applications should not use this entry point.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <param name="handleIn">
    /// <gtr value="false" />
    /// </param>
    /// <param name="ownership">
    /// <gtr value="false" />
    /// </param>
    /// <param name="parent">
    /// <gtr value="false" />
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe SchemaDefinition InternalCreator(
      IntPtr handleIn,
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
      NativeHandle parent)
    {
      LcUSchema * value = (LcUSchema *)handleIn.ToPointer();
      if (value == null)
      {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
      init.NativePtr = value;
      init.Ownership = ownership;
      init.Source = parent;
      var ret_ = new SchemaDefinition(ref init);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret_);
      return(ret_);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="System.Object.Equals(Object)" />
    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (null == obj)
      {
        return(false);
      }
      var value = obj as SchemaDefinition;
      if ((object)value == null)
      {
        return(false);
      }
      if (this.IsDisposed)
      {
        return(false);
      }
      if (value.IsDisposed)
      {
        System.GC.KeepAlive(this);
        return(false);
      }
      if (object.ReferenceEquals(this, value))
      {
        return(true);
      }
      LcUSchema * handle2_ = (LcUSchema *)(((System.IntPtr)NativeHandleImpl.GetHandle(value)).ToPointer());
      if ((System.IntPtr)(this.GetNativePtr()) == (System.IntPtr)(handle2_))
      {
        return(true);
      }
      var tmp_ = SwigOperatorEquals(this.GetNativePtr(), handle2_);
      System.GC.KeepAlive(this);
      return(tmp_);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.SchemaDefinition.ValueEquals(SchemaDefinition,SchemaDefinition)" />
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ValueEquals(SchemaDefinition value)
    {
      return(ValueEquals(value, this));
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.SchemaDefinition.ValueEquals(SchemaDefinition)" />
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ValueEquals(
      Autodesk.Pelvotor.Api.Schema.SchemaDefinition value1,
      Autodesk.Pelvotor.Api.Schema.SchemaDefinition value2)
    {
      if (null == (object)value1)
      {
        return(false);
      }
      if (null == (object)value2)
      {
        return(false);
      }
      if (value1.IsDisposed)
      {
        return(false);
      }
      if (value2.IsDisposed)
      {
        return(false);
      }
      if (object.ReferenceEquals(value1, value2))
      {
        return(true);
      }
      LcUSchema * handle1_ = (LcUSchema *)(((System.IntPtr)NativeHandleImpl.GetHandle(value1)).ToPointer());
      LcUSchema * handle2_ = (LcUSchema *)(((System.IntPtr)NativeHandleImpl.GetHandle(value2)).ToPointer());
      if ((System.IntPtr)handle1_ == (System.IntPtr)handle2_)
      {
        return(true);
      }
      return(SwigOperatorEquals(handle1_, handle2_));
    }

    internal unsafe LcUSchema * GetNativePtr()
    {
      var tmp_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchema *)tmp_);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    public ConceptCollection Concepts
    {get{
      return(SwigGetConcepts());
    }}

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    public FieldCollection Fields
    {get{
      return(SwigGetFields());
    }}

    /// <summary>
    /// Create a schema data instance description
    /// </summary>
    /// <returns>structured data instance</returns>
    /// <remarks> The instance will be 'empty' in the sense that all of the construction properties of the schema will
    /// have been set to defaults, and no concepts will have been applied.  The calling program is
    /// responsible for preforming these duties if it so wishes.</remarks>
    public unsafe SchemaData CreateData()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      System.IntPtr handleIn = (System.IntPtr) ((LcUSchema *)obj_)->CreateData();
      var ret_ = Autodesk.Pelvotor.Api.Schema.SchemaData.InternalCreator(handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER, this);
      return(ret_);
    }

    internal unsafe int SwigCalcHashCode()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      var tmp_ = (int)((LcUSchema *)obj_)->CalcHash();
      System.GC.KeepAlive(this);
      return(tmp_);
    }
  }
}
