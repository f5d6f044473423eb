/*
 * Wraps three native vectors as list members: concept names, fields and schema definitions. Most
 * calls check the handle through NativeHandleImpl.RuntimeChecks, passing true to read and false to
 * write, then call the native method on GetNativePtr() and end with GC.KeepAlive. Adds go through
 * SwigInsertAt at index Size(), so inserting one past the last item is allowed, while get and set
 * go through CollectionImpl.ValidateIndex. Items come back as new strings, or as wrappers marked
 * eEXTERNAL with the collection as their source.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary>
  /// The list members of ConceptCollection that no file holds, over the native vector of concept
  /// names.
  /// </summary>
  public partial class ConceptCollection
  {
    internal unsafe int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int count = NativeMethods.ConceptVectorSize(GetNativePtr());
      // KeepAlive stops the collector from finalizing this wrapper, and so possibly releasing the
      // native vector, while the native call still uses its pointer.
      GC.KeepAlive(this);
      return count;
    }

    internal unsafe string SwigGetItem(int index)
    {
      CollectionImpl<string>.ValidateIndex(this, index);
      char* item = NativeMethods.ConceptVectorGet(GetNativePtr(), index);
      GC.KeepAlive(this);
      // A null native pointer reads as an empty string, so callers never get null; otherwise the
      // characters up to the terminating null are copied into a new managed string.
      return null == item ? string.Empty : new string(item);
    }

    internal unsafe void SwigSetItem(int index, string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      CollectionImpl<string>.ValidateIndex(this, index);
      // fixed pins the string so its characters keep their address during the native call;
      // CheckItem throws on null first, so a null never reaches the vector.
      fixed (char* item = CheckItem(value))
      {
        NativeMethods.ConceptVectorSet(GetNativePtr(), index, item);
      }
      GC.KeepAlive(this);
    }

    internal unsafe void SwigAdd(string value)
    {
      // Appending is inserting at index Size(): an empty vector takes the value at 0.
      SwigInsertAt(Size(), value);
    }

    internal unsafe void SwigInsertAt(int index, string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Index may equal Size(), which appends: with 3 items, 3 is accepted and 4 throws.
      if (index < 0 || index > Size())
      {
        throw new ArgumentOutOfRangeException("index");
      }
      fixed (char* item = CheckItem(value))
      {
        NativeMethods.ConceptVectorInsert(GetNativePtr(), index, item);
      }
      GC.KeepAlive(this);
    }

    internal int SwigIndexOf(string value)
    {
      // Linear search with a case-sensitive ordinal comparison; Size() is read again on each pass
      // and each item is fetched anew. Returns -1 when nothing matches.
      for (int i = 0; i < Size(); i++)
      {
        if (string.Equals(SwigGetItem(i), value, StringComparison.Ordinal))
        {
          return i;
        }
      }
      return -1;
    }

    private static string CheckItem(string value)
    {
      if (null == value)
      {
        throw new ArgumentNullException("value");
      }
      return value;
    }
  }

  /// <summary>
  /// The list members of FieldCollection that no file holds, over the native vector of fields.
  /// </summary>
  public partial class FieldCollection
  {
    internal unsafe int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int count = NativeMethods.FieldVectorSize(GetNativePtr());
      GC.KeepAlive(this);
      return count;
    }

    internal unsafe Field SwigGetItem(int index)
    {
      CollectionImpl<Field>.ValidateIndex(this, index);
      var item = NativeMethods.FieldVectorGet(GetNativePtr(), index);
      GC.KeepAlive(this);
      return Field.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }

    internal unsafe void SwigSetItem(int index, Field value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      CollectionImpl<Field>.ValidateIndex(this, index);
      NativeMethods.FieldVectorSet(GetNativePtr(), index, CheckItem(value));
      // The field and the collection are both kept alive until the native set has used their
      // pointers.
      GC.KeepAlive(value); GC.KeepAlive(this);
    }

    internal void SwigAdd(Field value)
    {
      SwigInsertAt(Size(), value);
    }

    internal unsafe void SwigInsertAt(int index, Field value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (index < 0 || index > Size())
      {
        throw new ArgumentOutOfRangeException("index");
      }
      NativeMethods.FieldVectorInsert(GetNativePtr(), index, CheckItem(value));
      GC.KeepAlive(value); GC.KeepAlive(this);
    }

    /// <summary>
    /// Rejects null and disposed fields before their native pointer is read.
    /// </summary>
    private static unsafe LcUSchemaField* CheckItem(Field value)
    {
      if (null == value)
      {
        throw new ArgumentNullException("value");
      }
      if (value.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }
      return value.GetNativePtr();
    }
  }

  /// <summary>
  /// The size, the items and the lock object of SchemaDefinitionCollection that no file holds.
  /// </summary>
  public partial class SchemaDefinitionCollection
  {
    private object m_syncRoot;

    internal unsafe int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int count = NativeMethods.SchemaVectorSize(GetNativePtr());
      GC.KeepAlive(this);
      return count;
    }

    internal unsafe SchemaDefinition SwigGetItem(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var item = NativeMethods.SchemaVectorGet(GetNativePtr(), index);
      GC.KeepAlive(this);
      return SchemaDefinition.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
