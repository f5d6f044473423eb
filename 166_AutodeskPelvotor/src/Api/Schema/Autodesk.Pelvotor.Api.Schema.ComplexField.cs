#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

  /// <summary>
  /// Specification of a field within a schema which has one or more child fields.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  public partial class ComplexField : Field
  {
    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.Field.GetDynamicValue(ReadAccessor)" />
    internal override object GetDynamicValue(ReadAccessor reader)
    {
      var editor = reader as EditAccessor;
      if (editor != null)
      {
        System.GC.KeepAlive(this);
        return GetEditAccess(editor);
      }
      return (GetReadAccess(reader));
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.Field.SetDynamicValue(EditAccessor,Object)" />
    internal override void SetDynamicValue(
      EditAccessor editor,
      object value)
    {
      throw new NotSupportedException(
        "Not feasible to set values onto a complex schema data object");
    }

    /// <summary>
    /// Internal constructor for native interop.
    ///
    /// Applications should not use this entry point.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected ComplexField(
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
      var ret_ = new ComplexField(ref reserved);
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

    internal unsafe LcUSchemaComplexField *GetNativePtr()
    {
      var tmp_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchemaComplexField *)tmp_);
    }
  }
}
