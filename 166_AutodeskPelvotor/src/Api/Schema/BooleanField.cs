/*
 * Wraps a native boolean schema field. DefaultValue reads and writes the field's default through
 * native calls on the wrapper's handle. The dynamic hooks box and unbox bool values so code that
 * treats fields generically can get, set and read defaults as plain objects. SimpleType reports
 * bool, which SimpleField uses to build the typed reader and editor for this field.
 */
using System;
using static NativeFunctions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Runtime.InteropServices; 
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary> C# representation of C++ class Api::Schema::BooleanField </summary> 
  #pragma warning restore CS1591
  public partial class BooleanField : SimpleField
  {
    #pragma warning disable CS1591
      /// <summary>
      /// Boxes the result of GetValue so callers working with object-typed values can read this
      /// field without knowing its type.
      /// </summary>
      internal sealed override object GetDynamicValue(ReadAccessor reader) { return GetValue(reader); }

      /// <summary>
      /// The cast unboxes, so value must be a boxed bool: a boxed int throws InvalidCastException
      /// and a null throws NullReferenceException, both before SetValue runs.
      /// </summary>
      internal sealed override void SetDynamicValue(EditAccessor editor, object value) { SetValue(editor, (Boolean)value); }

    internal sealed override object GetDynamicDefaultValue() { Boolean ret = GetDefaultValue(); return (Boolean)ret; }

    /// <summary>
    /// SimpleField combines this with the runtime type to close SimpleReader and SimpleEditor, so
    /// it has to name the same type that GetValue and SetValue work with.
    /// </summary>
    internal sealed override Type SimpleType { get { Type ret = typeof(bool); GC.KeepAlive(this); return ret; } }

    #region Public - NativeHandle implementation - ImplFactory, ctor, cleanup, weakref
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected BooleanField(ref NativeHandleInit init) : base(ref init) {}
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      BooleanField field = new BooleanField(ref reserved);
      NativeHandleImpl.GetOwnership(field);
      return field;
    }
        
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return InternalIsReadOnlyByOwnership(); }
    }
                        
    internal unsafe LcUSchemaBooleanField* GetNativePtr()
    {
      void* _sepvar_convert_ret = NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
      return (LcUSchemaBooleanField*)_sepvar_convert_ret;
    }
    #endregion Public - NativeHandle - ImplFactory, ctor, cleanup, weakref
    #pragma warning restore CS1591
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetDefaultValue()
    {
      // Every accessor in these files passes true to RuntimeChecks on read paths and false on
      // write paths, as SetDefaultValue below does.
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_BooleanField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      bool _autogen__ret = LcUSchemaBooleanField_defaultValue((LcUSchemaBooleanField*)_sepvar_arg_BooleanField__thisObj);
      // Calling KeepAlive after taking the raw pointer, and again after the native call, keeps the
      // wrapper reachable, so the garbage collector cannot finalize it and release the native
      // object while the pointer is still in use.
      GC.KeepAlive(this);

      return _autogen__ret;
    }
    private unsafe void SetDefaultValue([MarshalAs(UnmanagedType.U1)]bool default_value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* _sepvar_arg_BooleanField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUSchemaBooleanField_setDefaultValue((LcUSchemaBooleanField*)_sepvar_arg_BooleanField__thisObj,
                                            default_value);
      GC.KeepAlive(default_value); GC.KeepAlive(this);

    }
    public Boolean DefaultValue
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetDefaultValue(); }
      [param: MarshalAs(UnmanagedType.U1)]
      set { SetDefaultValue(value); }
    }
  }
}
