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
  /// Field specification which contains a number of named element nested within.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  /// <seealso cref="Autodesk.Pelvotor.Api.Schema.SchemaDefinition" />
  public partial class GroupField : ComplexField
  {
    /// <summary>
    /// Access class for Read.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.GetReadAccess(ReadAccessor)" />
    internal sealed override IDataReadAccess GetReadAccess(ReadAccessor accessor)
    {
      return new GroupReader(this, accessor);
    }

    /// <summary>
    /// Access class for Edit.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.GetEditAccess(EditAccessor)" />
    internal sealed override IDataEditAccess GetEditAccess(EditAccessor accessor)
    {
      return new GroupEditor(this, accessor);
    }

    /// <summary>
    /// Called by self and sub-class constructors to set the Read accessor token.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.InternalGetReadAccessType()" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected sealed override Type InternalGetReadAccessType()
    {
      Type ret_ = typeof(GroupReader);
      System.GC.KeepAlive(this);
      return(ret_);
    }

    /// <summary>
    /// Called by self and sub-class constructors to set the Edit accessor token.
    /// </summary>
    /// <returns><gtr value="false" /></returns>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.ComplexField.InternalGetEditAccessType()" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected sealed override Type InternalGetEditAccessType()
    {
      Type ret_ = typeof(GroupEditor);
      System.GC.KeepAlive(this);
      return(ret_);
    }

    /// <summary>
    /// Internal constructor for native interop.
    ///
    /// Applications should not use this entry point.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected GroupField(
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
      var ret_ = new GroupField(ref reserved);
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

    internal unsafe LcUSchemaGroupField *GetNativePtr()
    {
      var tmp_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchemaGroupField *)tmp_);
    }

    internal int NumChildren
    {get{
      return(GetNumChildren());
    }}
  }
}
