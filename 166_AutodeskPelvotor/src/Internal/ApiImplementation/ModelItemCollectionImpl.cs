/*
 * Filters model items by search conditions. Each Where overload seeds a Search with the items as
 * its selection, sets the locations and prune flag, adds one condition or a group collection, and
 * runs it incrementally in the document picked by DocumentOf. Single-item overloads wrap the item
 * in a one-element array. WhereInstanceGuid instead filters the items directly by instance GUID.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  /// <summary>
  /// The filters of the model item collections: a search over the items (or one item), at the
  /// given locations under them, run incrementally in the items' document.
  /// </summary>
  internal static class ModelItemCollectionImpl
  {
    internal static IEnumerable<ModelItem> Where(IEnumerable<ModelItem> items, SearchConditionCollection conditions, SearchLocations locations, bool pruneBelowMatch)
    {
      // The argument is checked when Where is called, before any search object is built.
      if (null == conditions) throw new ArgumentNullException("conditions");
      Search search = Over(items, locations, pruneBelowMatch);
      search.AddGroups(conditions);
      return search.FindIncremental(DocumentOf(items), false);
    }

    internal static IEnumerable<ModelItem> Where(IEnumerable<ModelItem> items, SearchCondition condition, SearchLocations locations, bool pruneBelowMatch)
    {
      if (null == condition) throw new ArgumentNullException("condition");
      Search search = Over(items, locations, pruneBelowMatch);
      search.AddCondition(condition);
      return search.FindIncremental(DocumentOf(items), false);
    }

    internal static IEnumerable<ModelItem> Where(ModelItem item, SearchConditionCollection conditions, SearchLocations locations, bool pruneBelowMatch)
    {
      return Where(new[] { item }, conditions, locations, pruneBelowMatch);
    }

    internal static IEnumerable<ModelItem> Where(ModelItem item, SearchCondition condition, SearchLocations locations, bool pruneBelowMatch)
    {
      return Where(new[] { item }, condition, locations, pruneBelowMatch);
    }

    /// <summary>
    /// The items of the collection whose instance GUID is the value.
    /// </summary>
    internal static IEnumerable<ModelItem> WhereInstanceGuid(IEnumerable<ModelItem> items, Guid value)
    {
      // This is an iterator, so nothing is read until the result is enumerated, and a null
      // collection fails only then.
      foreach (ModelItem item in items)
      {
        if (item.InstanceGuid == value)
        {
          yield return item;
        }
      }
    }

    private static Search Over(IEnumerable<ModelItem> items, SearchLocations locations, bool pruneBelowMatch)
    {
      var search = new Search();
      search.Selection.CopyFrom(items);
      search.Locations = locations;
      search.PruneBelowMatch = pruneBelowMatch;
      return search;
    }

    private static Document DocumentOf(IEnumerable<ModelItem> items)
    {
      // A document is chosen in this order: the collection's own document, then the first item
      // that has one, then the main document. An empty collection without its own document
      // therefore searches the main document.
      var handle = items as NativeHandle;
      if (null != handle && null != handle.DocumentObject)
      {
        return handle.DocumentObject;
      }
      foreach (ModelItem item in items)
      {
        if (null != item.DocumentObject)
        {
          return item.DocumentObject;
        }
      }
      return Application.MainDocument;
    }
  }
}
