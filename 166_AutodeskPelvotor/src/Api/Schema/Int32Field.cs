/*
 * Wraps a native 32-bit integer schema field. DefaultValue reads and writes the field's default
 * through native calls on its handle. The dynamic hooks box and unbox int values for code that
 * handles fields generically. SimpleType reports Int32, which SimpleField combines with the
 * runtime type to close its reader and editor types.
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
  /// <summary> C# representation of C++ class Api::Schema::Int32Field </summary> 
  #pragma warning restore CS1591
  public partial class Int32Field : SimpleField
  {
    #pragma warning disable CS1591
      internal sealed override object GetDynamicValue(ReadAccessor reader) { return GetValue(reader); }

      /// <summary>
      /// Unboxing needs an exact Int32: a boxed long or short, even one holding a small number like
      /// 7L, throws InvalidCastException.
      /// </summary>
      internal sealed override void SetDynamicValue(EditAccessor editor, object value) { SetValue(editor, (Int32)value); }

      /// <summary>
      /// Returned boxed, so each call yields a new object holding the native default.
      /// </summary>
      internal sealed override object GetDynamicDefaultValue() { Int32 ret = GetDefaultValue(); return (Int32)ret; }
      
      internal sealed override Type SimpleType { get { Type ret = typeof(Int32); GC.KeepAlive(this); return ret; } }

    #region Public - NativeHandle implementation - ImplFactory, ctor, cleanup, weakref
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected Int32Field(ref NativeHandleInit init) : base(ref init) {}
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The wrapper is created from the init block supplied by the handle machinery and returned
      // as a plain NativeHandle.
      Int32Field field = new Int32Field(ref reserved);
      NativeHandleImpl.GetOwnership(field);
      return field;
    }
        
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return InternalIsReadOnlyByOwnership(); }
    }
                        
    internal unsafe LcUSchemaInt32Field* GetNativePtr()
    {
      void* _sepvar_convert_ret = NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
      return (LcUSchemaInt32Field*)_sepvar_convert_ret;
    }
    #endregion Public - NativeHandle - ImplFactory, ctor, cleanup, weakref
    #pragma warning restore CS1591
    private unsafe int GetDefaultValue()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_Int32Field__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      int _autogen__ret = LcUSchemaInt32Field_defaultValue((LcUSchemaInt32Field*)_sepvar_arg_Int32Field__thisObj);
      GC.KeepAlive(this);

      return _autogen__ret;
    }
    private unsafe void SetDefaultValue(int default_value)
    {
      // This is the write-side check (false) before the value is handed to native code. No range
      // check is made here; any int is passed unchanged.
      NativeHandleImpl.RuntimeChecks(this, false);
      void* _sepvar_arg_Int32Field__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUSchemaInt32Field_setDefaultValue((LcUSchemaInt32Field*)_sepvar_arg_Int32Field__thisObj,
                                          default_value);
      GC.KeepAlive(default_value); GC.KeepAlive(this);

    }

    public int DefaultValue
    {
        // Every access goes through the native getter or setter; no value is stored in the
        // wrapper.
        get { return GetDefaultValue(); }
        set { SetDefaultValue(value); }
    }
  }
}
