/*
 * Wraps a native floating-point schema field. Its default value, and the unit group it is measured
 * in, are exposed as properties that forward to native getters and setters on the field's handle.
 * The dynamic hooks box and unbox double values for callers that handle fields generically.
 * SimpleType reports Double, which is used to build the typed reader and editor.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
using System;
using static NativeFunctions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices; 

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary> C# representation of C++ class Api::Schema::DoubleField </summary> 
#pragma warning restore CS1591
  public partial class DoubleField : SimpleField
  {
#pragma warning disable CS1591
      internal sealed override object GetDynamicValue(ReadAccessor reader) { return GetValue(reader); }

      /// <summary>
      /// Unboxing requires an exact match: a boxed int such as 5 throws InvalidCastException, so
      /// generic callers must supply 5.0 as a boxed double.
      /// </summary>
      internal sealed override void SetDynamicValue(EditAccessor editor, object value) { SetValue(editor, (Double)value); }

      internal sealed override object GetDynamicDefaultValue() { Double ret = GetDefaultValue(); return (Double)ret; }
      
      internal sealed override Type SimpleType { get { Type ret = typeof(Double); GC.KeepAlive(this); return ret; } }

    #region Public - NativeHandle implementation - ImplFactory, ctor, cleanup, weakref
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected DoubleField(ref NativeHandleInit init) : base(ref init) {}
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      DoubleField field = new DoubleField(ref reserved);
      NativeHandleImpl.GetOwnership(field);
      return field;
    }
        
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return InternalIsReadOnlyByOwnership(); }
    }
                        
    internal unsafe LcUSchemaDoubleField* GetNativePtr()
    {
      void* _sepvar_convert_ret = NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
      return (LcUSchemaDoubleField*)_sepvar_convert_ret;
    }
    #endregion Public - NativeHandle - ImplFactory, ctor, cleanup, weakref
#pragma warning restore CS1591

    #region Implementation

    private unsafe double GetDefaultValue(
    )
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_DoubleField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      double _autogen__ret = LcUSchemaDoubleField_defaultValue((LcUSchemaDoubleField*)_sepvar_arg_DoubleField__thisObj);
      GC.KeepAlive(this);

      return _autogen__ret;
    }
    private unsafe void SetDefaultValue(double default_value)
    {
      // This is checked as a write (false), unlike the getter above. The value goes to native code
      // unchanged, so NaN or infinities are not filtered on this side.
      NativeHandleImpl.RuntimeChecks(this, false);
      void* _sepvar_arg_DoubleField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUSchemaDoubleField_setDefaultValue((LcUSchemaDoubleField*)_sepvar_arg_DoubleField__thisObj,
                                           default_value);
      GC.KeepAlive(default_value); GC.KeepAlive(this);

    }
    public Double DefaultValue
    {
      get { return GetDefaultValue(); }
      set { SetDefaultValue(value); }
    }

    private unsafe UnitGroup GetUnitGroup(
)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_DoubleField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUSchemaUnitGroup.UnitGroup _sepvar_ret = LcUSchemaDoubleField_unitGroup((LcUSchemaDoubleField*)_sepvar_arg_DoubleField__thisObj);
      GC.KeepAlive(this);

      // The native enum is converted by numeric value, so the managed and native UnitGroup members
      // must keep identical underlying numbers. A native value with no managed counterpart still
      // casts and yields an unnamed UnitGroup value.
      return (UnitGroup)_sepvar_ret;
    }
    private unsafe void SetUnitGroup(UnitGroup unit_group)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* _sepvar_arg_DoubleField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUSchemaDoubleField_setUnitGroup((LcUSchemaDoubleField*)_sepvar_arg_DoubleField__thisObj,
                                        (LcUSchemaUnitGroup.UnitGroup)unit_group);
      GC.KeepAlive(unit_group); GC.KeepAlive(this);

    }
    /// <summary>
    /// Each get and set crosses to native code, and nothing is cached on the managed side.
    /// </summary>
    public UnitGroup UnitGroup
    {
      get { return GetUnitGroup(); }
      set { SetUnitGroup(value); }
    }
    #endregion

#pragma warning disable CS1591
  }
}
