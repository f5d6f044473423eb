#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Group with a specialised validation semantic.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  /// <seealso cref="Autodesk.Pelvotor.Api.Schema.GroupField" />
  public partial class StructField : GroupField
  {
    /// <summary>
    /// Internal constructor for native interop.
    ///
    /// Applications should not use this entry point.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected StructField(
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
      var ret_ = new StructField(ref reserved);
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

    internal unsafe LcUSchemaStructField *GetNativePtr()
    {
      var tmp_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchemaStructField *)tmp_);
    }

    /// <summary>
    /// All fields owned by the data field.
    /// </summary>
    public FieldCollection Fields
    {get{
      return(SwigGetFields());
    }}
  }
}
