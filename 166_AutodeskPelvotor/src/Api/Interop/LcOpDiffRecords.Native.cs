/*
 * Exposes further fields of the native diff records (result, detail, info, geometry, property
 * category and property) as managed wrappers or copied values. Each getter first runs
 * NativeHandleImpl.RuntimeChecks on its wrapper. Fields embedded in the record are handed out by
 * address, wrapped as eEXTERNAL with this record as parent, so the wrapper points into the
 * record's own memory and depends on it staying alive. Scalar, pointer and text fields are copied
 * out before GC.KeepAlive(this), which keeps the wrapper reachable until the read is done.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The diff members that no file holds, over the native records' fields after the first one
  /// (the one the built getters read at offset 0): a result's other selections, a detail's second
  /// item and infos, an info's texts and parts, a geometry's second transform, a category's
  /// properties and kind, a property's kind and values. Each is handed out as eEXTERNAL, owned by
  /// the record.
  /// </summary>
  public partial class LcOpDiffResult
  {
    /// <summary>
    /// Wraps the address of the record's embedded Unmatched collection in place, not a copy of it;
    /// the two getters below work the same way on their own fields.
    /// </summary>
    public unsafe ModelItemCollection GetUnmatched()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return ModelItemCollection.InternalCreator((IntPtr)(&GetNativePtr()->Unmatched), NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe ModelItemCollection GetDiffs()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return ModelItemCollection.InternalCreator((IntPtr)(&GetNativePtr()->Differences), NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe ModelItemCollection GetUnmatchedComplete()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return ModelItemCollection.InternalCreator((IntPtr)(&GetNativePtr()->UnmatchedComplete), NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  public partial class LcOpDiffDetail
  {
    private unsafe ModelItem GetPath2()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Path2 is stored as a long and copied out before the keep-alive, so the conversion through
      // tdj no longer reads the record.
      long path = GetNativePtr()->Path2;
      GC.KeepAlive(this);
      // The converted pointer goes to InternalCustomCreator, with this detail passed as parent.
      return ModelItem.InternalCustomCreator((IntPtr)(void*)NativeFunctions.tdj(path), this);
    }

    private unsafe LcOpDiffInfoVector GetInfos()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Infos is embedded in the detail, so its address is wrapped rather than a pointer value.
      return LcOpDiffInfoVector.InternalCreator((IntPtr)(&GetNativePtr()->Infos), NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  public partial class LcOpDiffInfo
  {
    private unsafe string GetDescription()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* text = GetNativePtr()->Description;
      // A null pointer gives null rather than an empty string; otherwise new string(char*) copies
      // the characters up to the first null character into managed memory.
      string result = null == text ? null : new string(text);
      // The keep-alive comes after the copy, so the wrapper stays reachable until the native text
      // has been read.
      GC.KeepAlive(this);
      return result;
    }

    private unsafe string GetDetail()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* text = GetNativePtr()->Detail;
      string result = null == text ? null : new string(text);
      GC.KeepAlive(this);
      return result;
    }

    private unsafe LcOpDiffInfoGeometry GetGeometryDiff()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Geometry is a pointer field, not an embedded one, so its value is wrapped, not its
      // address.
      global::LcOpDiffInfoGeometry* geometry = GetNativePtr()->Geometry;
      GC.KeepAlive(this);
      return LcOpDiffInfoGeometry.InternalCreator((IntPtr)geometry, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe LcOpPropertyCategoryInfoVector GetPropertyCategoryDiff()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return LcOpPropertyCategoryInfoVector.InternalCreator((IntPtr)(&GetNativePtr()->PropertyCategories), NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  public partial class LcOpDiffInfoGeometry
  {
    private unsafe Transform3D GetTransform2()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Transform2 is embedded in the geometry record, so the transform wrapper reads it in place.
      return Transform3D.InternalCreator((IntPtr)(&GetNativePtr()->Transform2), NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  public partial class LcOpPropertyCategoryInfo
  {
    private unsafe LcOpPropertyInfoVector GetProperties()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return LcOpPropertyInfoVector.InternalCreator((IntPtr)(&GetNativePtr()->Properties), NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// new hides object.GetType inside this class only; the raw Type field is cast to the enum with
    /// no range check.
    /// </summary>
    private new unsafe LcOpPropertyCategoryInfoDiffType GetType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpPropertyCategoryInfoDiffType type = (LcOpPropertyCategoryInfoDiffType)GetNativePtr()->Type;
      GC.KeepAlive(this);
      return type;
    }
  }

  public partial class LcOpPropertyInfo
  {
    private new unsafe LcOpPropertyInfoDiffType GetType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Same shape as the category's Type getter: the raw field is cast without checking its
      // range.
      LcOpPropertyInfoDiffType type = (LcOpPropertyInfoDiffType)GetNativePtr()->Type;
      GC.KeepAlive(this);
      return type;
    }

    private unsafe VariantData GetValue1()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Value1 and Value2 are each embedded, so each VariantData wraps its own field in place.
      return VariantData.InternalCreator((IntPtr)(&GetNativePtr()->Value1), NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe VariantData GetValue2()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return VariantData.InternalCreator((IntPtr)(&GetNativePtr()->Value2), NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
