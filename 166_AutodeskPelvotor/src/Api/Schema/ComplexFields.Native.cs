/*
 * Reaches native schema records for group, struct and vector fields and for whole schema
 * definitions. Child fields, field lists and concept lists are wrapped as external, owned by their
 * native parent. Readers, editors and element accessors are newly made, owned by the returned
 * wrapper, with the group, the record data or the parent accessor as source. A caller gets a root
 * reader or editor from SchemaDefinition for a record's SchemaData, goes into groups by name and
 * into vectors by index after a count check. Accessors passed in are kept reachable alongside the
 * field for each native call.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary>
  /// The child members of GroupField that no file holds: its children by index, their IDs, and the
  /// readers and editors of a named child within a record.
  /// </summary>
  public partial class GroupField
  {
    private unsafe int GetNumChildren()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int count = NativeMethods.SchemaGroupGetNumChildren(GetNativePtr());
      GC.KeepAlive(this);
      return count;
    }

    /// <summary>
    /// The child is wrapped as external with the group as source, and Field.InternalCreator picks
    /// its wrapper class from the child's kind.
    /// </summary>
    internal unsafe Field GetChildField(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var child = NativeMethods.SchemaGroupGetChild(GetNativePtr(), index);
      GC.KeepAlive(this);
      return Field.InternalCreator((IntPtr)child, NativeHandleOwnership.eEXTERNAL, this);
    }

    internal string GetChildID(int index)
    {
      // Builds a child wrapper through GetChildField just to read its Id, so each call costs one
      // native lookup and one new wrapper.
      return GetChildField(index).Id;
    }

    internal unsafe DataPositionReader GetReader(ReadAccessor accessor, string name)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var reader = NativeMethods.SchemaGroupGetReader(GetNativePtr(), accessor.GetNativePtr(), name);
      // Both the accessor and the group are kept reachable because raw pointers to each were
      // passed to the native call.
      GC.KeepAlive(accessor); GC.KeepAlive(this);
      // A null reader means the name matched no child; it is reported as an ArgumentException on
      // name instead of a null result.
      if (null == reader)
      {
        throw new ArgumentException("No field of this name in the group", "name");
      }
      // Unlike child fields, the reader is newly made for this call and owned by its wrapper, with
      // the group recorded as its source.
      return DataPositionReader.InternalCreator((IntPtr)reader, NativeHandleOwnership.eWRAPPER, this);
    }

    internal unsafe DataPositionEditor GetEditor(EditAccessor accessor, string name)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var editor = NativeMethods.SchemaGroupGetEditor(GetNativePtr(), accessor.GetNativePtr(), name);
      GC.KeepAlive(accessor); GC.KeepAlive(this);
      if (null == editor)
      {
        throw new ArgumentException("No field of this name in the group", "name");
      }
      return DataPositionEditor.InternalCreator((IntPtr)editor, NativeHandleOwnership.eWRAPPER, this);
    }
  }

  /// <summary>
  /// The fields of a struct field, a member no file holds.
  /// </summary>
  public partial class StructField
  {
    private unsafe FieldCollection SwigGetFields()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var fields = NativeMethods.SchemaStructGetFields(GetNativePtr());
      GC.KeepAlive(this);
      return FieldCollection.InternalCreator((IntPtr)fields, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The element count and the element accessors of VectorField that no file holds.
  /// </summary>
  public partial class VectorField
  {
    internal unsafe int GetCount(ReadAccessor accessor)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int count = NativeMethods.SchemaVectorGetCount(GetNativePtr(), accessor.GetNativePtr());
      GC.KeepAlive(accessor); GC.KeepAlive(this);
      return count;
    }

    internal unsafe void SetCount(EditAccessor accessor, int count)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Negative counts are rejected before native code sees them; zero passes.
      if (count < 0)
      {
        throw new ArgumentOutOfRangeException("count");
      }
      NativeMethods.SchemaVectorSetCount(GetNativePtr(), accessor.GetNativePtr(), count);
      GC.KeepAlive(accessor); GC.KeepAlive(this);
    }

    internal unsafe ReadAccessor GetIndexAccessor(ReadAccessor accessor, int index)
    {
      // The index is checked against the current count first, so index 3 of a 3-element vector
      // throws before any native call.
      ValidateIndex(accessor, index);
      var element = NativeMethods.SchemaVectorGetReadAccessor(GetNativePtr(), accessor.GetNativePtr(), index);
      GC.KeepAlive(accessor); GC.KeepAlive(this);
      // The element accessor is owned by its wrapper and records the accessor it was made from as
      // its source.
      return ReadAccessor.InternalCreator((IntPtr)element, NativeHandleOwnership.eWRAPPER, accessor);
    }

    internal unsafe EditAccessor GetIndexAccessor(EditAccessor accessor, int index)
    {
      // ValidateIndex takes a ReadAccessor, so here the edit accessor is used to read the current
      // count.
      ValidateIndex(accessor, index);
      var element = NativeMethods.SchemaVectorGetEditAccessor(GetNativePtr(), accessor.GetNativePtr(), index);
      GC.KeepAlive(accessor); GC.KeepAlive(this);
      return EditAccessor.InternalCreator((IntPtr)element, NativeHandleOwnership.eWRAPPER, accessor);
    }

    private void ValidateIndex(ReadAccessor accessor, int index)
    {
      // Valid indexes run from 0 to count minus 1; with a count of 0, every index fails.
      if (index < 0 || index >= GetCount(accessor))
      {
        throw new ArgumentOutOfRangeException("index");
      }
    }
  }

  /// <summary>
  /// The native equality, the concepts and fields, and the root reader and editor of a record of
  /// SchemaDefinition that no file holds.
  /// </summary>
  public partial class SchemaDefinition
  {
    private static unsafe bool SwigOperatorEquals(LcUSchema* one, LcUSchema* other)
    {
      // No check or keep-alive is needed here, as the method works on two raw schema pointers
      // rather than on a wrapper.
      return NativeMethods.SchemaEquals(one, other);
    }

    private unsafe ConceptCollection SwigGetConcepts()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var concepts = NativeMethods.SchemaGetConcepts(GetNativePtr());
      GC.KeepAlive(this);
      return ConceptCollection.InternalCreator((IntPtr)concepts, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe FieldCollection SwigGetFields()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var fields = NativeMethods.SchemaGetFields(GetNativePtr());
      GC.KeepAlive(this);
      return FieldCollection.InternalCreator((IntPtr)fields, NativeHandleOwnership.eEXTERNAL, this);
    }

    internal unsafe DataPositionReader GetRootReader(SchemaData data)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var reader = NativeMethods.SchemaGetRootReader(GetNativePtr(), data.GetNativePtr());
      GC.KeepAlive(data); GC.KeepAlive(this);
      // The root reader is owned by its wrapper and records the data, not the schema, as its
      // source.
      return DataPositionReader.InternalCreator((IntPtr)reader, NativeHandleOwnership.eWRAPPER, data);
    }

    internal unsafe DataPositionEditor GetRootEditor(SchemaData data)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var editor = NativeMethods.SchemaGetRootEditor(GetNativePtr(), data.GetNativePtr());
      GC.KeepAlive(data); GC.KeepAlive(this);
      return DataPositionEditor.InternalCreator((IntPtr)editor, NativeHandleOwnership.eWRAPPER, data);
    }
  }
}
