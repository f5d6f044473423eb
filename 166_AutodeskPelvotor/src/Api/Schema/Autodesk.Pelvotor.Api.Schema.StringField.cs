#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Simple string schema field.
  /// </summary>
  /// <document>DevGuide-Schema</document>
  public partial class StringField : SimpleField
  {
    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.Field.GetDynamicValue(ReadAccessor)" />
    internal sealed override object GetDynamicValue(ReadAccessor reader)
    {
      return GetValue(reader);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.Field.SetDynamicValue(EditAccessor,Object)" />
    internal sealed override void SetDynamicValue(
      EditAccessor editor,
      object value)
    {
      SetValue(editor, (string)value);
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.StringField.GetDynamicDefaultValue()" />
    internal sealed override object GetDynamicDefaultValue()
    {
      return GetDefaultValue();
    }

    /// <summary>
    /// <gtr value="false" />
    /// </summary>
    /// <seealso cref="Autodesk.Pelvotor.Api.Schema.SimpleField.SimpleType" />
    internal sealed override System.Type SimpleType
    {
      get
      {
        System.Type ret_ = typeof(string);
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
    protected StringField(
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
      var ret_ = new StringField(ref reserved);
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

    internal unsafe LcUSchemaWideStringField *GetNativePtr()
    {
      var tmp_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      return ((LcUSchemaWideStringField *)tmp_);
    }

    private unsafe string GetDefaultValue()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var obj_ = ((System.IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
      System.GC.KeepAlive(this);
      var ret_ = new string(((LcUSchemaWideStringField *)obj_)->GetDefaultValue());
      System.GC.KeepAlive(this);
      return(ret_);
    }

    /// <summary>
    /// String default value.
    /// </summary>
    public string DefaultValue
    {
      get
      {
        return(GetDefaultValue());
      }
      set
      {
        SetDefaultValue(value);
      }
    }
  }
}
