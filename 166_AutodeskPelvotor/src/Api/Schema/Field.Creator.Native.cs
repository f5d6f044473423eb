/*
 * Turns a native schema field into the wrapper subclass that matches its kind, and writes a
 * field's ID and display-name ID or reads its concepts through the native record. InternalCreator
 * is the entry point that GroupField.GetChildField uses for child fields. It returns null for a
 * null pointer and fills the init record once. It then hands the record to the factory of the
 * chosen subclass, which gets the given ownership and parent.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// The wrapper members of Field that no file holds: the creator that picks the wrapper class from
/// the native field's kind, and the writes of its ID and display name and the read of its concepts.
/// </summary>
public partial class Field
{
  /// <summary>
  /// Kept out of editor member lists even though it is public.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static unsafe Field InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    var ptr = (LcUSchemaField*)handleIn.ToPointer();
    if (null == ptr)
    {
      return null;
    }
    NativeHandleInit init;
    init.NativePtr = ptr;
    init.Ownership = ownership;
    init.Source = parent;
    // The native kind decides the subclass; for example, a Vector kind yields a VectorField, and
    // any kind not listed falls back to a plain Field.
    switch (NativeMethods.SchemaFieldGetKind(ptr))
    {
      case NativeMethods.SchemaFieldKind.Boolean: return (Field)BooleanField.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.Int32: return (Field)Int32Field.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.Double: return (Field)DoubleField.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.String: return (Field)StringField.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.Guid: return (Field)GuidField.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.Struct: return (Field)StructField.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.Group: return (Field)GroupField.InternalFactory(ref init);
      case NativeMethods.SchemaFieldKind.Vector: return (Field)VectorField.InternalFactory(ref init);
      default: return (Field)InternalFactory(ref init);
    }
  }

  private unsafe void SetID(string value)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    NativeMethods.SchemaFieldSetId(GetNativePtr(), value);
    GC.KeepAlive(this);
  }

  private unsafe void SetDisplayNameId(string value)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    NativeMethods.SchemaFieldSetDisplayNameId(GetNativePtr(), value);
    GC.KeepAlive(this);
  }

  private unsafe ConceptCollection SwigGetConcepts()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    var concepts = NativeMethods.SchemaFieldGetConcepts(GetNativePtr());
    GC.KeepAlive(this);
    // The concepts stay owned by the native field and are viewed through this wrapper.
    return ConceptCollection.InternalCreator((IntPtr)concepts, NativeHandleOwnership.eEXTERNAL, this);
  }
}
}
