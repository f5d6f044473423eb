using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Lrs
{
  /// <summary>
  /// Class to encapsulate a list of LRS objects.
  /// </summary>
  public class LrsList : MetaData.MetaDataList<Lrs>
  {
    /// <summary>
    /// The table name
    /// </summary>
    public const string TABLE_NAME = "TB_LRS";

    /// <summary>
    /// The behavior domain table name
    /// </summary>
    public const string BEHAVIOR_DOMAIN_TABLE_NAME = "LRS_BEHAVIOR_TBD";

    /// <summary>
    /// The orientation behavior domain table name
    /// </summary>
    public const string ORIENTATION_BEHAVIOR_DOMAIN_TABLE_NAME = "LRS_ORIENTATION_BEHAVIOR_TBD";

    /// <summary>
    /// The connection is shared with each Lrs the factory creates and is exposed through
    /// Connection.
    /// </summary>
    private readonly TBConnection connection;

    private DBTable table;

    /// <summary>
    /// Initializes a new instance of the <see cref="LrsList"/> class.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <exception cref="System.ArgumentNullException"> if <paramref name="connection"/> is <c>null</c>.</exception>
    public LrsList(TBConnection connection)
        : base(() =>
               {
                 // The factory hands the captured connection to every new Lrs.
                 return new Lrs(connection);
               })
    {
      // The check runs before the connection is stored or used to open the table.
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      this.connection = connection;
      table = new DBTable(connection, TABLE_NAME);
    }

    /// <summary>
    /// Gets the TBD connection.
    /// </summary>
    /// <value>The DB connection.</value>
    public TBConnection Connection => connection;

    /// <summary>
    /// Gets the <see cref="Lrs"/> with the specified index.
    /// </summary>
    /// <value><see cref="Lrs"/> stored at the specified <paramref name="index" /> in the List.</value>
    /// <param name="index">The index.</param>
    public Lrs this[int index]
    {
      [DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }

    /// <summary>
    /// Gets the <see cref="Lrs"/> with the specified ID.
    /// </summary>
    /// <value><see cref="Lrs"/> with the specific ID from the list.</value>
    /// <param name="ID">The ID.</param>
    [CanBeNull]
    public Lrs this[long ID]
    {
      get
      {
        // This lookup goes through the ID index. It returns null, not an exception, when no LRS
        // has that ID.
        if (TryGetWithIndex("ID", ID, out Lrs lrs))
        {
          return lrs;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the <see cref="Lrs"/> with the specified prefix.
    /// </summary>
    /// <value><see cref="Lrs"/> with the specific prefix from the list.</value>
    /// <param name="prefix">The prefix.</param>
    [CanBeNull]
    public Lrs this[string prefix]
    {
      get
      {
        // This lookup goes through the PREFIX index. It returns null when the prefix is absent.
        if (TryGetWithIndex("PREFIX", prefix, out Lrs lrs))
        {
          return lrs;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the <see cref="Table"/> target entry of the IDataPresenter.
    /// </summary>
    /// <value>The <see cref="Table"/> target entry of the IDataPresenter.</value>
    protected override Table Table => table;

    /// <summary>
    /// Removes all LRS objects with the specified <paramref name="prefix">prefix</paramref>
    /// from the List.
    /// </summary>
    /// <param name="prefix">The prefix that specifies all LRSs to remove.</param>
    public void Remove(string prefix)
    {
      // Finds at most one LRS for the prefix.
      var lrs = this[prefix];
      // Removal is delegated to the Lrs itself. Nothing happens when the prefix is not found.
      lrs?.Remove();
    }

    /// <summary>
    /// Searches for a <see cref="Lrs" /> object with the specified prefix.
    /// </summary>
    /// <param name="prefix">The prefix to locate.</param>
    /// <param name="lrs">The <see cref="Lrs" /> object at the first position found.</param>
    /// <returns><c>true</c> if the <paramref name="prefix" />, prefix, is found; otherwise, <c>false</c>.</returns>
    public bool TryGet(string prefix, out Lrs lrs)
    {
      // Same lookup as the string indexer, but it reports success instead of returning null.
      return TryGetWithIndex("PREFIX", prefix, out lrs);
    }

    /// <summary>
    /// Gets the LRS list which is created for a specific Feature Class.
    /// </summary>
    /// <param name="featureClass">The represented Feature Class.</param>
    /// <param name="role">The role of <paramref name="featureClass" /> in LRS. Table (axis) and
    /// segment table (axis segment) have no role. If the role is omitted, only Feature Classes like
    /// tables (axis), segment tables (axis segments) and event tables will be used to handle axis and event creation.</param>
    /// <returns>
    /// LRS list.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">If <paramref name="featureClass"/> is <c>null</c>.</exception>
    [NotNull]
    public IEnumerable<Lrs> GetWithFC([NotNull] FeatureClass featureClass, Role? role)
    {
      if (featureClass == null)
      {
        throw new ArgumentNullException("featureClass");
      }

      // With a role, an LRS matches when its feature class list holds this id with that role.
      // Without a role, the feature class name is compared against five LRS table names, ignoring
      // case under the invariant culture.
      var result = this.Where(lrs => lrs != null && 
                                     role.HasValue ? lrs.FeatureClasses.TryGet(featureClass.ID, role.Value, out _ ) :
                                                      string.Equals(featureClass.Name, lrs.AxisAssetTableName, StringComparison.InvariantCultureIgnoreCase) ||
                                                      string.Equals(featureClass.Name, lrs.AxisSegmentTableName, StringComparison.InvariantCultureIgnoreCase) ||
                                                      string.Equals(featureClass.Name, lrs.AxisTableName, StringComparison.InvariantCultureIgnoreCase) ||
                                                      string.Equals(featureClass.Name, lrs.RouteTableName, StringComparison.InvariantCultureIgnoreCase) ||
                                                      string.Equals(featureClass.Name, lrs.RouteSegmentTableName, StringComparison.InvariantCultureIgnoreCase));
      // The Where query is deferred. It is evaluated again on every enumeration, so it reflects
      // later changes to the list.
      return result;
    }
  }
}
