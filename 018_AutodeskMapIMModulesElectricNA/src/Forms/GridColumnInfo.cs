/*
 * Describes how grid columns are set up: each column info ties an attribute of a feature class to
 * an order index and a visibility flag, and columns sort by index, then by caption. The combobox
 * subclasses add a value column and a display column, and GetValues returns (long key, text) pairs
 * built either from the active entries of a domain or by querying the parent table of the
 * attribute's relation. Both variants store the built list in one cache per connection, held in
 * the connection's user tags under the parent table name, so later calls for that table get the
 * same list object. The relation variant subscribes to the parent feature class's insert, update
 * and delete events and edits the cached list in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.ElectricNA.Utils;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
  /// <summary>
  /// Represents the Settings for a Grid Column.
  /// </summary>
  [DebuggerDisplay ("{Attribute.Name} visible: {_visible} index: {_orderIndex}")]
  public class GridColumnInfo : IComparable<GridColumnInfo>
  {
    private static ILog Log = LogManager.GetLogger(typeof(GridColumnInfo));

    /// <summary>
    /// Primary sort key in CompareTo; columns with equal indices fall back to ordering by caption.
    /// </summary>
    private int _orderIndex;
    private Autodesk.Map.IM.Data.Attribute _attribute;
    private bool _visible;
    private FeatureClass _featureClass;

    /// <summary>
    /// Gets a value reflecting the column order.
    /// </summary>
    public int OrderIndex
    {
      get { return this._orderIndex; }
      set { this._orderIndex = value; }
    }

    /// <summary>
    /// Gets the attribute that is represented by this column.
    /// </summary>
    public Autodesk.Map.IM.Data.Attribute Attribute
    {
      get { return this._attribute; }
    }

    /// <summary>
    /// Gets ot sets the value indicating if this is visible
    /// </summary>
    public bool Visible
    {
      get { return this._visible; }
      set { this._visible = value; }
    }

    /// <summary>
    /// Gets or sets the featureclass
    /// </summary>
    public FeatureClass FeatureClass
    {
      get { return this._featureClass; }
      set { this._featureClass = value; }
    }

    /// <summary>
    /// Only attribute is checked for null; CompareTo, ToString and the name lookups all read it,
    /// while featureClass is first dereferenced later by the combobox subclasses' GetValues.
    /// </summary>
    public GridColumnInfo(int index, FeatureClass featureClass, Autodesk.Map.IM.Data.Attribute attribute, bool visible)
    {
      if (attribute == null)
      {
        throw new ArgumentNullException("attribute");
      }
      this._orderIndex = index;
      this._featureClass = featureClass;
      this._attribute = attribute;
      this._visible = visible;
    }

    #region IComparable<GridColumnInfo> Members

    /// <summary>
    /// Columns at indices 2 and 5 sort 2 first; two columns both at index 3 with captions "Name"
    /// and "Height" sort "Height" first. The caption comparison is ordinal and so case-sensitive,
    /// and other must not be null.
    /// </summary>
    public int CompareTo(GridColumnInfo other)
    {
      int result = this.OrderIndex.CompareTo(other.OrderIndex);
      // fallback to getting the related attribute
      if (result == 0)
      {
        result = string.Compare(this._attribute.Caption, other.Attribute.Caption, StringComparison.Ordinal);
      }
      return result;
    }

    #endregion

    /// <summary>
    /// A visible column at index 4 for attribute NAME gives "True,4,NAME".
    /// </summary>
    public override string ToString()
    {
      return this.Visible + "," + this.OrderIndex + "," + this.Attribute.Name;
    }
  }

  /// <summary>
  /// Represents the Settings for a Grid Column which is shown with a combobox.
  /// </summary>
  public abstract class ComboboxGridColumnInfo : GridColumnInfo
  {
    private static ILog Log = LogManager.GetLogger(typeof(ComboboxGridColumnInfo));
    /// <summary>
    /// Second half of the user tag key; every combobox column type uses the same key, so all of
    /// them share one cache per connection.
    /// </summary>
    private const string COMBOBOXGRIDCOLUMNINFO = "ComboboxGridColumnInfo";
    /// <summary>
    /// Name of the column read as each entry's long key; displayAttrName names the column read as
    /// its text.
    /// </summary>
    private string valueAttrName;
    private string displayAttrName;

    /// <summary>
    /// Returns the (key, text) pairs for the combobox; both implementations return null when no
    /// list can be built.
    /// </summary>
    public abstract System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>> GetValues();

    /// <summary>
    /// Initializes a new instance of the <see cref="GridColumnInfo"/> class.
    /// </summary>
    public ComboboxGridColumnInfo(int index, FeatureClass featureClass, Autodesk.Map.IM.Data.Attribute attribute, bool visible, string valueAttrName, string displayAttrName)
      : base(index, featureClass, attribute, visible)
    {
      this.valueAttrName = valueAttrName;
      this.displayAttrName = displayAttrName;
    }

    /// <summary>
    /// get the value Attribute
    /// </summary>
    public string ValueAttribute
    {
      get { return valueAttrName; }
    }

    /// <summary>
    /// get the display Attribute
    /// </summary>
    public string DisplayAttribute
    {
      get { return displayAttrName; }
    }

    /// <summary>
    /// Gives access to the cache used to cache the features of a Domain
    /// </summary>
    /// <param name="connection">The connection</param>
    /// <returns></returns>
    protected static FeatureDomainCache GetFeatureDomainCache(TBConnection connection)
    {
      // The key pairs the cache type with a fixed name, so the first call on a connection creates
      // and registers the cache and every later call finds that same instance.
      Autodesk.Map.IM.Data.Doc.UserTagKey key
        = new Autodesk.Map.IM.Data.Doc.UserTagKey(typeof (FeatureDomainCache), COMBOBOXGRIDCOLUMNINFO);
      FeatureDomainCache cache;

      if (!connection.UserTags.TryGetValue(key, out cache))
      {
        cache = new FeatureDomainCache();
        connection.UserTags.Add(key, cache);
      }
      return cache;
    }

    /// <summary>
    /// Get the relation of the attribute
    /// </summary>
    /// <param name="featureClass">featureclass to check</param>
    /// <returns></returns>
    protected Relation GetRelationForAttribute(FeatureClass featureClass)
    {
      Log.DebugFormat("Get relation for FeatureClass {0}", featureClass.ID);
      // Relations are looked up by feature class name and this column's attribute name; when
      // several match, only the first is used, and null is returned when there are none.
      var relations = featureClass.Connection.Relations[featureClass.Name, Attribute.Name];

      if (relations.Count > 0)
      {
        Log.DebugFormat("Return relation {0}", relations[0].ID);
        return relations[0];
      }
      else
      {
        Log.WarnFormat("No relations found");
      }

      return null;
    }
  }
  /// <summary>
  /// Represents the Settings for a Grid Column which is shown with a combobox based on Domains
  /// </summary>
  public class TbdGridColumnInfo : ComboboxGridColumnInfo
  {
    private static ILog Log = LogManager.GetLogger(typeof (TbdGridColumnInfo));

    /// <summary>
    /// Initializes a new instance of the <see cref="TbdGridColumnInfo"/> class.
    /// </summary>
    public TbdGridColumnInfo(int index, FeatureClass featureClass, Autodesk.Map.IM.Data.Attribute attribute, bool visible, bool longValue)
      : base(index, featureClass, attribute, visible, "ID", longValue ? "VALUE" : "SHORT_VALUE")
    { }

    /// <summary>
    /// Get the possible values for a tbd domain
    /// </summary>
    /// <returns>the values</returns>
    [CanBeNull]
    public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>> GetValues()
    {
      // Looks up the relation, returns the cached list for its parent table if one exists, and
      // otherwise reads the domain, sorts it and caches it. Because the cache is keyed by parent
      // table name, two columns pointing at the same domain share one list, including any null
      // entry added by whichever column built it first.
      var relation = GetRelationForAttribute(FeatureClass);

      if (relation != null)
      {
        if (Log.IsDebugEnabled)
        {
          Log.WarnFormat("Get domain values for \"{0}.{1}\" - \"{2}\"", 
            relation.ChildTableName, relation.ChildColumnName, relation.ParentTableName);
        }
        FeatureDomainCache cache = GetFeatureDomainCache(FeatureClass.Connection);

        if (cache.Contains(relation.ParentTableName))
        {
          if (Log.IsDebugEnabled)
          {
            Log.Debug("Return cached list (list must be cleared calling ComboboxGridColumnInfo.ClearCach() when connection is closing)");
          }
          return (System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>>)cache[relation.ParentTableName];
        }

        Log.DebugFormat("Featch the data from the datebase");

        // When the parent table is not a known domain, the method falls through to return null
        // without caching anything.
        if (FeatureClass.Connection.Domains.Contains(relation.ParentTableName))
        {
          var domain = FeatureClass.Connection.Domains[relation.ParentTableName];
          var retVal = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>>(domain.Entries.Count);

          foreach (DomainEntry domainEntry in domain.Entries)
          {
            // Inactive entries are left out, so the list can be shorter than the domain's entry
            // count.
            if (domainEntry.Active)
            {
              string value = domainEntry.Value;
              retVal.Add(new System.Collections.Generic.KeyValuePair<long, string>(domainEntry.ID, value));
            }
          }
          // Sorts by text, then by ID for equal texts.
          retVal.Sort(new KeyValuePairValueComparer<long, string>());

          // The null entry is inserted after sorting so that it always stays at index 0.
          if (Attribute.Nullable)
          {
            retVal.Insert(0, new System.Collections.Generic.KeyValuePair<long, string>(long.MinValue, null));
          }
          // For a nullable attribute the count is at least one, so the list is cached. A
          // non-nullable attribute with no active entries returns null and is retried on the next
          // call.
          if (retVal.Count > 0)
          {
            if (cache != null)
            {
              cache.Add(relation.ParentTableName, retVal);
            }
            return retVal;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// For ("Pole", 7) and ("Pole", 3), the texts are equal, so the keys decide and 3 sorts first.
    /// A null text against "A" takes the second branch: "A".CompareTo(null) is 1, negated to -1, so
    /// null texts sort before non-null ones.
    /// </summary>
    private class KeyValuePairValueComparer<TKey, TValue> : System.Collections.Generic.IComparer<System.Collections.Generic.KeyValuePair<TKey, TValue>>
    {
      public int Compare(System.Collections.Generic.KeyValuePair<TKey, TValue> x, System.Collections.Generic.KeyValuePair<TKey, TValue> y)
      {
        int result = -1;
        if (x.Value is IComparable)
        {
          result = ((IComparable)x.Value).CompareTo(y.Value);
        }
        else if (y.Value is IComparable)
        {
          result = ((IComparable)y.Value).CompareTo(x.Value) * -1;
        }
        if (result == 0)
        {
          if (x.Key is IComparable)
          {
            result = ((IComparable)x.Key).CompareTo(y.Key);
          }
          else if (y.Key is IComparable)
          {
            result = ((IComparable)y.Key).CompareTo(x.Key) * -1;
          }
        }
        return result;
      }
    }
  }
  /// <summary>
  /// Represents the Settings for a Grid Column which is shown with a combobox based on a Relation
  /// </summary>
  public class RelationGridColumnInfo : ComboboxGridColumnInfo
  {
    private static ILog Log = LogManager.GetLogger(typeof(RelationGridColumnInfo));

    /// <summary>
    /// Initializes a new instance of the <see cref="RelationGridColumnInfo"/> class.
    /// </summary>
    public RelationGridColumnInfo(int index, FeatureClass featureClass, Autodesk.Map.IM.Data.Attribute attribute, bool visible, string valueAttrName, string displayAttrName)
      : base(index, featureClass, attribute, visible, valueAttrName, displayAttrName)
    {}

    /// <summary>
    /// Get the possible values for a relation
    /// </summary>
    /// <returns>the values</returns>
    [CanBeNull]
    public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>> GetValues()
    {
      // Same cache flow as the domain variant, but the entries are read straight from the
      // relation's parent table. The null entry is added before any rows, so it leads the list.
      var relation = GetRelationForAttribute(FeatureClass);

      if (relation != null)
      {
        if (Log.IsDebugEnabled)
        {
          Log.WarnFormat("Get values for \"{0}.{1}\" - \"{2}.{3}\"",
            relation.ChildTableName, relation.ChildColumnName, relation.ParentTableName, relation.ParentColumnName);
        }

        FeatureDomainCache cache = GetFeatureDomainCache(FeatureClass.Connection);

        if (cache.Contains(relation.ParentTableName))
        {
          if (Log.IsDebugEnabled)
          {
            Log.Debug("Return cached list (list must be cleared calling ComboboxGridColumnInfo.ClearCach() when connection is closing)");
          }
          return (System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>>)cache[relation.ParentTableName];
        }

        Log.DebugFormat("Featch the data from the database");

        // 1000 only sets the initial capacity; the list grows past it as needed.
        var retVal = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>>(1000);

        if (Attribute.Nullable)
        {
          retVal.Add(new System.Collections.Generic.KeyValuePair<long, string>(long.MinValue, null));
        }

        // When the parent table is not a feature class, only the optional null entry remains, and
        // that one-entry list is still cached.
        if (FeatureClass.Connection.FeatureClasses.Contains(relation.ParentTableName))
        {
          var parentFc = FeatureClass.Connection.FeatureClasses.Get(relation.ParentTableName);
          // order the result by display attribute
          var commandString = string.Format("Select \"{0}\", \"{1}\" from \"{2}\" order by 2, 1",
            QuoteIdentifier(ValueAttribute), QuoteIdentifier(DisplayAttribute), QuoteIdentifier(parentFc.Name));
          // The query orders by the display column, then by the value column, so rows (5,"B"),
          // (2,"A") and (9,"A") arrive as (2,"A"), (9,"A"), (5,"B"). Each name is wrapped in
          // double quotes after QuoteIdentifier doubles any quote inside it.
          using (Command command = new Command(commandString, FeatureClass.Connection))
          using (DataReader reader = command.ExecuteReader())
          {
            while (reader.Read())
            {
              // Column 0 is read as a 64-bit key and column 1 as the text, in the order of the
              // select list.
              var displayAttributeValue = reader.GetString(1);
              retVal.Add(new System.Collections.Generic.KeyValuePair<long, string>(reader.GetInt64(0), displayAttributeValue));
            }
          }
          // listen to the featureclass, to update our cache
          parentFc.Inserted += relatedFC_Inserted;
          // These handlers are attached each time this database path runs, which happens whenever
          // no cached list exists yet for the table.
          parentFc.Updated += relatedFC_Updated;
          parentFc.Deleted += relatedFC_Deleted;
        }

        if (retVal.Count > 0)
        {
          if (cache != null)
          {
            cache.Add(relation.ParentTableName, retVal);
          }
          return retVal;
        }
      }
      return null;
    }

    /// <summary>
    /// Doubles embedded quotes, so a"b becomes a""b and can sit inside the query's surrounding
    /// quotes; null passes through as null.
    /// </summary>
    private static string QuoteIdentifier(string identifier)
    {
      return identifier == null ? null : identifier.Replace("\"", "\"\"");
    }

    /// <summary>
    /// Removes the first cached entry whose key equals the deleted FID. This matches only when the
    /// value column holds the FID, and nothing happens when no list is cached for the class.
    /// </summary>
    private void relatedFC_Deleted(object sender, Autodesk.Map.IM.Events.FidEventArgs e)
    {
      var cache = GetFeatureDomainCache(FeatureClass.Connection);
      if (cache.Contains(e.FeatureClass))
      {
        var list = (List<KeyValuePair<long,string>>)cache[e.FeatureClass];
        for (int i = 0; i < list.Count; i++)
        {
          if (list[i].Key == e.FID)
          {
            list.RemoveAt(i);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Skipped when the feature lacks the display attribute. Otherwise the entry whose key equals
    /// the FID is overwritten in place with freshly read key and text, so it keeps its position
    /// even if the new text would sort elsewhere.
    /// </summary>
    private void relatedFC_Updated(object sender, Autodesk.Map.IM.Events.FeatureEventArgs e)
    {
      if (!e.Feature.Attributes.Contains(DisplayAttribute))
      {
        return;
      }
      var cache = GetFeatureDomainCache(FeatureClass.Connection);
      if (cache.Contains(e.FeatureClass))
      {
        var list = (List<KeyValuePair<long, string>>)cache[e.FeatureClass];
        var newValues = new KeyValuePair<long, string>(e.Feature.Attributes.Get(ValueAttribute).ValueLong,
                                                       e.Feature.Attributes.Get(DisplayAttribute).ValueString);
        for (int i = 0; i < list.Count; i++)
        {
          if (list[i].Key == e.FID)
          {
            list[i] = newValues;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Inserts the new pair before the first entry whose text is ordinally greater. For a list A,
    /// C, a new B gives A, B, C, and a new D is appended. A leading null-text entry compares lower
    /// than any string, so it stays first.
    /// </summary>
    private void relatedFC_Inserted(object sender, Autodesk.Map.IM.Events.FeatureEventArgs e)
    {
      var cache = GetFeatureDomainCache(FeatureClass.Connection);
      if (cache.Contains(e.FeatureClass))
      {
        var list = (List<KeyValuePair<long, string>>)cache[e.FeatureClass];
        var newValues = new KeyValuePair<long, string>(e.Feature.Attributes.Get(ValueAttribute).ValueLong,
                                                       e.Feature.Attributes.Get(DisplayAttribute).ValueString);
        // An empty list takes the new entry directly, with no position search.
        if (list.Count == 0)
        {
          list.Add(newValues);
          return;
        }
        for (int i = 0; i < list.Count; i++)
        {
          if (String.Compare(list[i].Value, newValues.Value, System.StringComparison.Ordinal) > 0)
          {
            list.Insert(i, newValues);
            return;
          }
        }
        list.Add(newValues);
      }
    }
  }
}
