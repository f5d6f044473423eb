/*
 * Wraps a native schema field that holds a Guid. Its default value, an ownership-semantics setting
 * and a target-concept string are exposed as properties backed by getter and setter methods that
 * call native code on the field's handle. The dynamic hooks box and unbox Guid values for generic
 * callers. SimpleType reports Guid so SimpleField can build the typed reader and editor.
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
  /// <summary> C# representation of C++ class Api::Schema::GuidField </summary> 
  #pragma warning restore CS1591
  public partial class GuidField : SimpleField
  {
    #pragma warning disable CS1591
      internal sealed override object GetDynamicValue(ReadAccessor reader) { return GetValue(reader); }

      /// <summary>
      /// The value must be a boxed Guid; a string form of a Guid is not parsed, and the cast throws
      /// InvalidCastException.
      /// </summary>
      internal sealed override void SetDynamicValue(EditAccessor editor, object value) { SetValue(editor, (Guid)value); }

      internal sealed override object GetDynamicDefaultValue() { Guid ret = GetDefaultValue(); return (Guid)ret; }
      
      internal sealed override Type SimpleType { get { Type ret = typeof(Guid); GC.KeepAlive(this); return ret; } }

    #region Public - NativeHandle implementation - ImplFactory, ctor, cleanup, weakref
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected GuidField(ref NativeHandleInit init) : base(ref init) {}
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      GuidField field = new GuidField(ref reserved);
      NativeHandleImpl.GetOwnership(field);
      return field;
    }
        
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return InternalIsReadOnlyByOwnership(); }
    }
                        
    internal unsafe LcUSchemaGuidField* GetNativePtr()
    {
      void* _sepvar_convert_ret = NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
      return (LcUSchemaGuidField*)_sepvar_convert_ret;
    }
    #endregion Public - NativeHandle - ImplFactory, ctor, cleanup, weakref
    #pragma warning restore CS1591
    public Guid DefaultValue
    {
      get { return GetDefaultValue(); }
      set { SetDefaultValue(value); }
    }

    private unsafe GuidFieldOwnershipType GetOwnershipSemantics()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_GuidField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUSchemaGuidField.OwnershipSemantics _sepvar_ret = LcUSchemaGuidField_ownership((LcUSchemaGuidField*)_sepvar_arg_GuidField__thisObj);
      GC.KeepAlive(this);

      // The value is converted by number, so GuidFieldOwnershipType must keep the same underlying
      // numbers as the native OwnershipSemantics enum.
      return (GuidFieldOwnershipType)_sepvar_ret;
    }

    public GuidFieldOwnershipType OwnershipSemantics
    {
      get { return GetOwnershipSemantics(); }
      set { SetOwnershipSemantics(value); }
    }

    private unsafe String GetTargetConcept()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_GuidField__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      // The native result is copied into a new managed String, so the returned value does not
      // depend on native memory after this call.
      String _sepvar_converted_ret = new String(LcUSchemaGuidField_targetConcept((LcUSchemaGuidField*)_sepvar_arg_GuidField__thisObj));
      // This second KeepAlive keeps the wrapper reachable until the copy has been made.
      GC.KeepAlive(this);

      return _sepvar_converted_ret;
    }

    /// <summary>
    /// Each read crosses to native code and builds a fresh string; nothing is cached in the
    /// wrapper.
    /// </summary>
    public String TargetConcept
    {
      get { return GetTargetConcept(); }
      set { SetTargetConcept(value); }
    }
  }
}
