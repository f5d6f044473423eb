using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary>
  /// The value reads and writes of the Boolean field that no file holds: the value is read through a
  /// read accessor and written through an edit accessor.
  /// </summary>
  public partial class BooleanField
  {
    private unsafe bool GetValue(ReadAccessor reader)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool value = NativeMethods.SchemaBooleanGetValue(GetNativePtr(), reader.GetNativePtr());
      GC.KeepAlive(reader); GC.KeepAlive(this);
      return value;
    }

    private unsafe void SetValue(EditAccessor editor, bool value)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeMethods.SchemaBooleanSetValue(GetNativePtr(), editor.GetNativePtr(), value);
      GC.KeepAlive(editor); GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The value reads and writes of the 32-bit integer field that no file holds.
  /// </summary>
  public partial class Int32Field
  {
    private unsafe int GetValue(ReadAccessor reader)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int value = NativeMethods.SchemaInt32GetValue(GetNativePtr(), reader.GetNativePtr());
      GC.KeepAlive(reader); GC.KeepAlive(this);
      return value;
    }

    private unsafe void SetValue(EditAccessor editor, int value)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeMethods.SchemaInt32SetValue(GetNativePtr(), editor.GetNativePtr(), value);
      GC.KeepAlive(editor); GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The value reads and writes of the double field that no file holds.
  /// </summary>
  public partial class DoubleField
  {
    private unsafe double GetValue(ReadAccessor reader)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double value = NativeMethods.SchemaDoubleGetValue(GetNativePtr(), reader.GetNativePtr());
      GC.KeepAlive(reader); GC.KeepAlive(this);
      return value;
    }

    private unsafe void SetValue(EditAccessor editor, double value)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeMethods.SchemaDoubleSetValue(GetNativePtr(), editor.GetNativePtr(), value);
      GC.KeepAlive(editor); GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The value reads and writes and the default-value write of the string field that no file holds.
  /// </summary>
  public partial class StringField
  {
    private unsafe string GetValue(ReadAccessor reader)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* value = NativeMethods.SchemaStringGetValue(GetNativePtr(), reader.GetNativePtr());
      GC.KeepAlive(reader); GC.KeepAlive(this);
      return null == value ? string.Empty : new string(value);
    }

    private unsafe void SetValue(EditAccessor editor, string value)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      fixed (char* text = value ?? string.Empty)
      {
        NativeMethods.SchemaStringSetValue(GetNativePtr(), editor.GetNativePtr(), text);
      }
      GC.KeepAlive(editor); GC.KeepAlive(this);
    }

    private unsafe void SetDefaultValue(string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      fixed (char* text = value ?? string.Empty)
      {
        NativeMethods.SchemaStringSetDefaultValue(GetNativePtr(), text);
      }
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The value reads and writes, the default value, the ownership and the target concept writes of
  /// the GUID field that no file holds.
  /// </summary>
  public partial class GuidField
  {
    private unsafe Guid GetValue(ReadAccessor reader)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      Guid value;
      NativeMethods.SchemaGuidGetValue(GetNativePtr(), reader.GetNativePtr(), &value);
      GC.KeepAlive(reader); GC.KeepAlive(this);
      return value;
    }

    private unsafe void SetValue(EditAccessor editor, Guid value)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeMethods.SchemaGuidSetValue(GetNativePtr(), editor.GetNativePtr(), &value);
      GC.KeepAlive(editor); GC.KeepAlive(this);
    }

    private unsafe Guid GetDefaultValue()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      Guid value;
      NativeMethods.SchemaGuidGetDefaultValue(GetNativePtr(), &value);
      GC.KeepAlive(this);
      return value;
    }

    private unsafe void SetDefaultValue(Guid value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.SchemaGuidSetDefaultValue(GetNativePtr(), &value);
      GC.KeepAlive(this);
    }

    private unsafe void SetOwnershipSemantics(GuidFieldOwnershipType value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.SchemaGuidSetOwnership(GetNativePtr(), (LcUSchemaGuidField.OwnershipSemantics)value);
      GC.KeepAlive(this);
    }

    private unsafe void SetTargetConcept(string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      fixed (char* text = value ?? string.Empty)
      {
        NativeMethods.SchemaGuidSetTargetConcept(GetNativePtr(), text);
      }
      GC.KeepAlive(this);
    }
  }
}
