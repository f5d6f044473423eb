/*
 * Builds and queries the native property node of a model item, and adds lookups by name to
 * property collections. It also gives the document state its partition, internal-item, override
 * and selection queries. Create asks the native side for a node, passing the userFiltered flag,
 * and wraps it with the item as its source; the other collection members then read that node by
 * attribute index. After each native call, GC.KeepAlive is called on every managed object whose
 * pointer the call used, so none of them is collected while its pointer is in use.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of PropertyCategoryCollection that read its native property node (LcOpPropertyNode)
  /// and no file holds: the categories of an item in a document, their count, which are hidden, the
  /// lookups of one category, and the JSON form.
  /// </summary>
  public partial class PropertyCategoryCollection
  {
    internal static unsafe PropertyCategoryCollection CreateForModelItem(Interop.LcOpState state, ModelItem item)
    {
      return Create(state, item, false);
    }

    /// <summary>
    /// Differs from CreateForModelItem only in asking for the node with userFiltered set to true.
    /// </summary>
    internal static unsafe PropertyCategoryCollection CreateFilteredForModelItem(Interop.LcOpState state, ModelItem item)
    {
      return Create(state, item, true);
    }

    private static unsafe PropertyCategoryCollection Create(Interop.LcOpState state, ModelItem item, bool userFiltered)
    {
      // The item is required. A null state is not an error: it reaches the native side as a null
      // pointer.
      if (null == item) throw new ArgumentNullException("item");
      var node = NativeMethods.PropertyNodeNew(null == state ? null : state.GetNativePtr(), item.GetNativePtr(), userFiltered);
      GC.KeepAlive(state); GC.KeepAlive(item);
      // The node is wrapped with ownership eWRAPPER and the item as its source, whereas
      // GetPartition wraps its result as eEXTERNAL.
      var categories = InternalCreator((IntPtr)node, NativeHandleOwnership.eWRAPPER, item);
      return categories;
    }

    /// <summary>
    /// Gives the number of attribute indexes that IsAttribHidden and the lookups below work with.
    /// </summary>
    internal unsafe int GetNumAttribs()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int count = NativeMethods.PropertyNodeGetNumAttribs(GetNativePtr());
      GC.KeepAlive(this);
      return count;
    }

    internal unsafe bool IsAttribHidden(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool hidden = NativeMethods.PropertyNodeIsAttribHidden(GetNativePtr(), index);
      GC.KeepAlive(this);
      return hidden;
    }

    private unsafe int FindAttribFromInternalName(string name, bool skipHidden)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // skipHidden is passed straight to the native search, so hidden categories are included or
      // left out there.
      int index = NativeMethods.PropertyNodeFindByInternalName(GetNativePtr(), name, skipHidden);
      GC.KeepAlive(this);
      return index;
    }

    private unsafe int FindAttribFromClassUserName(string displayName, bool skipHidden)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int index = NativeMethods.PropertyNodeFindByUserName(GetNativePtr(), displayName, skipHidden);
      GC.KeepAlive(this);
      return index;
    }

    private unsafe int FindAttrib(NamedConstant combinedName, bool skipHidden)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // A null combined name reaches the native search as a null pointer instead of throwing.
      LcUName* name = null == combinedName ? null : (LcUName*)NativeHandleImpl.GetHandle(combinedName).ToPointer();
      int index = NativeMethods.PropertyNodeFindByName(GetNativePtr(), name, skipHidden);
      // Both the name and this node are kept alive, because the native call used both of their
      // pointers.
      GC.KeepAlive(combinedName); GC.KeepAlive(this);
      return index;
    }

    private unsafe int FindAttribWithStableId()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int index = NativeMethods.PropertyNodeFindWithStableId(GetNativePtr());
      GC.KeepAlive(this);
      return index;
    }

    private unsafe void ConvertToJson(out string json)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* text = NativeMethods.PropertyNodeToJson(GetNativePtr());
      GC.KeepAlive(this);
      // A null native text becomes an empty string, so the out value is never null.
      json = null == text ? string.Empty : new string(text);
    }
  }

  /// <summary>
  /// The lookups of one property by its name or by its display name, members of
  /// DataPropertyCollection that no file holds.
  /// </summary>
  public partial class DataPropertyCollection
  {
    /// <summary>
    /// Scans in enumeration order with ordinal, case-sensitive comparison; the first match wins and
    /// no match gives null. For example, searching for "name" does not find a property whose Name
    /// is "Name".
    /// </summary>
    public DataProperty FindPropertyByName(string name)
    {
      foreach (DataProperty property in this)
      {
        if (string.Equals(property.Name, name, StringComparison.Ordinal)) return property;
      }
      return null;
    }

    /// <summary>
    /// Works like FindPropertyByName but compares DisplayName, with the same ordinal, first-match
    /// and null-on-miss rules.
    /// </summary>
    public DataProperty FindPropertyByDisplayName(string displayName)
    {
      foreach (DataProperty property in this)
      {
        if (string.Equals(property.DisplayName, displayName, StringComparison.Ordinal)) return property;
      }
      return null;
    }
  }
}

namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// The members of the document state (LcOpState) that the model items and collections call and no
  /// file holds: the document's own partition, which items are internal, the hide, require and
  /// freeze overrides of an item, and the inversion of a collection within the document.
  /// </summary>
  public partial class LcOpState
  {
    public unsafe LcOaPartition GetPartition()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var partition = NativeMethods.StateGetPartition(GetNativePtr());
      GC.KeepAlive(this);
      // The partition is wrapped as eEXTERNAL with this state as its source.
      return LcOaPartition.InternalCreator((IntPtr)partition, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe bool IsInternalItem(ModelItem item)
    {
      // A null item just counts as not internal, while the override queries below throw for null.
      if (null == item) return false;
      bool isInternal = NativeMethods.StateIsInternalItem(GetNativePtr(), item.GetNativePtr());
      GC.KeepAlive(item); GC.KeepAlive(this);
      return isInternal;
    }

    public unsafe bool IsOverrideHideRender(ModelItem item)
    {
      return Override(item, NativeMethods.ItemOverride.HideRender);
    }

    public unsafe bool IsOverrideForceRender(ModelItem item)
    {
      return Override(item, NativeMethods.ItemOverride.ForceRender);
    }

    public unsafe bool IsOverrideIgnorePick(ModelItem item)
    {
      return Override(item, NativeMethods.ItemOverride.IgnorePick);
    }

    /// <summary>
    /// Shared by the three override queries, which differ only in the kind of override they pass.
    /// </summary>
    private unsafe bool Override(ModelItem item, NativeMethods.ItemOverride kind)
    {
      if (null == item) throw new ArgumentNullException("item");
      bool set = NativeMethods.StateIsItemOverride(GetNativePtr(), item.GetNativePtr(), kind);
      GC.KeepAlive(item); GC.KeepAlive(this);
      return set;
    }

    public unsafe void InvertSelection(ModelItemCollection items)
    {
      // Unlike IsInternalItem, a null collection is rejected with ArgumentNullException.
      if (null == items) throw new ArgumentNullException("items");
      NativeMethods.StateInvertSelection(GetNativePtr(), items.GetNativePtr());
      GC.KeepAlive(items); GC.KeepAlive(this);
    }
  }
}
