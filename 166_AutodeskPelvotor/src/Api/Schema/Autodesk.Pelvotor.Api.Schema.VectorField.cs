#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Reflection;
  using System.Runtime.InteropServices;

  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

  /// <summary>
  /// A fields composition which can include arbitrary number of similar elements.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  /// <seealso cref="Autodesk.Pelvotor.Api.Schema.VectorFieldCollectionType" />
  /// <seealso cref="Autodesk.Pelvotor.Api.Schema.VectorEnvelopeType" />
  public partial class VectorField : ComplexField
  {
    /// <summary>
    /// Access class for Read.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.GetReadAccess(ReadAccessor)" />
    internal sealed override IDataReadAccess GetReadAccess(ReadAccessor accessor)
    {
      var args = new object[] { this, accessor };
      IDataReadAccess ret_ = (IDataReadAccess)ReadAccessType.GetConstructor(
        new Type[] { GetType(), typeof(ReadAccessor) }).Invoke(args);
      System.GC.KeepAlive(this);
      return(ret_);
    }

    /// <summary>
    /// Access class for Edit.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.GetEditAccess(EditAccessor)" />
    internal sealed override IDataEditAccess GetEditAccess(EditAccessor accessor)
    {
      var args = new object[] { this, accessor };
      IDataEditAccess ret_ = (IDataEditAccess)EditAccessType.GetConstructor(
        new Type[] { GetType(), typeof(EditAccessor) }).Invoke(args);
      System.GC.KeepAlive(this);
      return(ret_);
    }

    /// <summary>
    /// Called by self and sub-class constructors to set the Read accessor token.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.InternalGetReadAccessType()" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected sealed override Type InternalGetReadAccessType()
    {
      SimpleField tmp_ = GetValueField() as SimpleField;
      if (tmp_ != null)
      {
        Type ret_ = typeof(VectorSimpleReader<>).MakeGenericType(
          tmp_.SimpleType);
        System.GC.KeepAlive(this);
        return(ret_);
      }
      else
      {
        Type ret_ = typeof(VectorReader<>).MakeGenericType(
          GetValueField().ReadAccessType);
        System.GC.KeepAlive(this);
        return(ret_);
      }
    }

    /// <summary>
    /// Called by self and sub-class constructors to set the Edit accessor token.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.InternalGetEditAccessType()" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected sealed override Type InternalGetEditAccessType()
    {
      SimpleField tmp_ = GetValueField() as SimpleField;
      if (tmp_ != null)
      {
        Type ret_ = typeof(VectorSimpleEditor<>).MakeGenericType(
          tmp_.SimpleType);
        System.GC.KeepAlive(this);
        return(ret_);
      }
      else
      {
        Type ret_ = typeof(VectorEditor<>).MakeGenericType(
          GetValueField().EditAccessType);
        System.GC.KeepAlive(this);
        return(ret_);
      }
    }

    /// <summary>
    /// Internal constructor for native interop.
    ///
    /// Applications should not use this entry point.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected VectorField(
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
      var ret_ = new VectorField(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret_);
      return(ret_);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.Field.IsReadOnly" />
    public override bool IsReadOnly
      {
        [return: MarshalAs(UnmanagedType.U1)]
        get{
        return(InternalIsReadOnlyByOwnership());
      }}

    internal unsafe LcUSchemaVectorField *GetNativePtr()
    {
      var tmap_obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchemaVectorField *)tmap_obj_);
    }

    private unsafe Field GetValueField()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      System.IntPtr handleIn = (System.IntPtr) ((LcUSchemaVectorField *)obj_)->GetValueField();
      var ret_ = Autodesk.Pelvotor.Api.Schema.Field.InternalCreator(handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
      return(ret_);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    public Field ValueField
    {get{
      return(GetValueField());
    }}

    private unsafe VectorFieldCollectionType GetCollectionType()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      var tmap_RetVal_ = ((LcUSchemaVectorField *)obj_)->GetCollectionType();
      System.GC.KeepAlive(this);
      return ((VectorFieldCollectionType)tmap_RetVal_);
    }

    private unsafe void SetCollectionType(VectorFieldCollectionType collection_type)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      ((LcUSchemaVectorField *)obj_)->SetCollectionType((LcUSchemaVectorField.CollectionType)collection_type);
      System.GC.KeepAlive(collection_type);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    public VectorFieldCollectionType CollectionType
    {get{
      return(GetCollectionType());
    }
    set{
      SetCollectionType(value);
    }}
  }
}
