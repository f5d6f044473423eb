using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.ImportExport;

/// <summary>
/// Generic specialization of <see cref="AbstractHandler"/> for the handling of <see cref="StructureNode"/> instances.
/// </summary>
/// <remarks>
/// You may not inherit from this class but instead must use one of the predefined specialisations.
/// </remarks>
public abstract partial class AbstractTableHandler<V> : AbstractHandler
  where V : StructureNode
{
  #region Fields

  #region Properties

  #region Fields

  /// <summary>
  /// All three table maps stay null until ReadTableInformation runs the first time, then are
  /// replaced together, and all use case-insensitive keys.
  /// </summary>
  private HashMap<string, V> allMainStructureNodes;
  private HashMap<string, Table> matchingStructureNodes;
  private HashMap<string, V> notMatchingStructureNodes;
  /// <summary>
  /// Filled lazily for every table at once on the first attribute lookup, and never cleared
  /// afterwards, even when table information is read again.
  /// </summary>
  private HashMap<string, IDictionary<string, TableAttributeNode>> attributesByTable;

  /// <summary>
  /// Keyed by table name and attribute name with case ignored, so "Contract"/"ID" and
  /// "contract"/"id" refer to the same index.
  /// </summary>
  private readonly HashMap<KeyValuePair<string, string>, MultiHashMap<object, RowNode, List<RowNode>>>
    indexes = new HashMap<KeyValuePair<string, string>, MultiHashMap<object, RowNode, List<RowNode>>>(IndexComparer.Instance);

  #endregion Fields

  #region Comparers

  /// <summary>
  /// Comparer used for index maps
  /// </summary>
  private class IndexComparer : IEqualityComparer<KeyValuePair<string, string>>
  {
    #region Fields

    private static readonly IndexComparer instance = new IndexComparer();

    #endregion Fields

    #region Constructors

    private IndexComparer()
    {
    }

    #endregion Constructors

    #region Properties

    public static IndexComparer Instance
    {
      get { return IndexComparer.instance; }
    }

    #endregion Properties

    #region Methods

    public bool Equals(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
    {
      return StringComparer.InvariantCultureIgnoreCase.Equals(x.Key, y.Key) && StringComparer.InvariantCultureIgnoreCase.Equals(x.Value, y.Value);
    }

    public int GetHashCode(KeyValuePair<string, string> obj)
    {
      // XOR of two case-insensitive hashes keeps the hash consistent with Equals above; a pair
      // with key and value swapped hashes the same but still compares unequal.
      return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Key) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Value);
    }

    #endregion Methods
  }

  #endregion Comparers

  #endregion Properties

  #endregion Fields

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="AbstractTableHandler&lt;TableRowHandler&gt;"/> class.
  /// </summary>
  /// <param name="rootNodeHandler">Handler of the owning root node.</param>
  internal AbstractTableHandler(ExportRootNodeHandler rootNodeHandler)
    : base(rootNodeHandler)
  {
  }

  #endregion

  #region Methods

  #region Protected Specific

  protected abstract Table StructureTableNodeRead(V structureNode);

  protected abstract ObservableCollection<TableAttributeNode> ReadAttributeNodes(V structureNode);

  protected abstract ObservableCollection<RowNode> ReadDataRows(V structureNode);

  protected abstract string ReadXmlName(V structureNode);

  #endregion

  #region Public

  #region Accessing Rows

  /// <summary>
  /// Gets a sequence of rows associated with a specific table.
  /// </summary>
  /// <param name="tableNodeName">Name of the associated table node.</param>
  /// <returns><see cref="IEnumerable{T}"/> that will provide the requested rows via iterations.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or more parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">Table node was not found in the <see cref="RootNode"/>.</exception>
  /// <example>
  /// <code language="C#">
  /// using System.Collections.Generic;
  /// using Autodesk.Map.IM.ImportExport;
  /// using Autodesk.Map.IM.Update.Xml;
  /// static void Sample(AbstractTableHandler{StructureNode} tableHandler)
  /// {
  ///   IEnumerable{RowNode} rows = tableHandler.GetRows("Contract");
  ///   foreach (RowNode row in rows) {
  ///     CellNode cell = row.Cells[0];
  ///     // Do something with the cell.
  ///   }
  /// }
  /// </code>
  /// <code language="VB.NET">
  /// Imports System
  /// Imports System.Collections.Generic
  /// Imports Autodesk.Map.IM.ImportExport
  /// Imports Autodesk.Map.IM.Update.Xml
  /// Sub Sample(ByVal tableHandler As AbstractTableHandler(Of StructureNode))
  ///   Dim rows As IEnumerable(Of RowNode) = tableHandler.GetRows("Contract")
  ///   For Each row As RowNode In rows
  ///     Dim cell As CellNode = row.Cells(0)
  ///     ' Do something with the cell.
  ///   Next row
  /// End Sub
  /// </code>
  /// </example>
  public IEnumerable<RowNode> GetRows(string tableNodeName)
  {
    if (tableNodeName == null) {
      throw new ArgumentNullException(nameof(tableNodeName));
    }
    else if (tableNodeName.Length == 0) {
      throw new ArgumentException("The parameter must not be an empty string", nameof(tableNodeName));
    }

    V structureNode;
    if (!ContainsStructureNode(tableNodeName, out structureNode)) {
      throw new TableNodeNotFoundException(tableNodeName);
    }

    return this.ReadDataRows(structureNode);
  }

  /// <summary>
  /// Gets a sequence of rows associated with a specific table.
  /// </summary>
  /// <param name="tableName">Name of the shared table node.</param>
  /// <param name="attributeName">Name of the attribute that contains the value that should be searched for.</param>
  /// <param name="attributeValue">Value that is used for finding associated rows in the table.</param>
  /// <returns><see cref="IEnumerable{T}"/> that will provide the requested rows via iterations.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or more parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">Table node was not found in the <see cref="RootNode"/>.</exception>
  public IEnumerable<RowNode> GetRows(string tableName, string attributeName, object attributeValue)
  {
    // This may rewrite attributeValue: DBNull becomes null and a bool becomes 0 or 1, so the index
    // lookup and the scan below compare against the normalised value.
    this.VerifyQueryPrerequisites(tableName, attributeName, ref attributeValue);

    // A null result means no index exists for this table and attribute; an empty list means an
    // index exists and nothing matched, so the scan must not run.
    ICollection<RowNode> rows = this.GetIndexData(tableName, attributeName, attributeValue);
    if (rows != null) {
      foreach (RowNode row in rows) {
        yield return row;
      }
    }
    else {
      var allRows = GetRows(tableName);
      if (allRows == null) {
        yield break;
      }

      // A null search value matches rows whose cell is missing, null or DBNull, so a row without
      // the column counts as a null match.
      bool checkOnNull = (attributeValue == null);
      foreach (RowNode row in allRows) {
        var cell = GetRowAttribute(row, attributeName);
        if (checkOnNull) {
          if (cell == null || cell.Value == null || cell.Value is DBNull) {
            yield return row;
          }
          continue;
        }
        if (cell != null && cell.Value != null) {
          // Value types of different kinds, such as a stored long 5 and a searched int 5, fail
          // Equals, so they fall back to an ordinal compare of their text, where "5" equals "5".
          if (cell.Value.Equals(attributeValue) || (cell.Value.GetType().IsValueType && attributeValue.GetType().IsValueType
              && string.Equals(cell.Value.ToString(), attributeValue.ToString(), StringComparison.Ordinal))) {
            yield return row;
          }
        }
      }
    }
  }

  /// <summary>
  /// Gets the first row associated with a specific table where value of a table attribute equals a particular value.
  /// </summary>
  /// <param name="tableName">Name of the shared table node.</param>
  /// <param name="attributeName">Name of the attribute that contains the value that should be searched for.</param>
  /// <param name="attributeValue">Value that is used for finding associated row in the table.</param>
  /// <returns>Instance of <see cref="RowNode"/> if found, <c>null</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or more parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">Table node was not found in the <see cref="RootNode"/>.</exception>
  public RowNode GetRow(string tableName, string attributeName, object attributeValue)
  {
    // Because GetRows is an iterator, returning from the loop stops the scan at the first match
    // instead of reading the whole table.
    foreach (RowNode row in GetRows(tableName, attributeName, attributeValue)) {
      return row;
    }
    return null;
  }

  #endregion Accessing Rows

  #region Accessing Row Attributes

  /// <summary>
  /// Gets the <see cref="CellNode"/> instancce that corresponds to a specific table attribute for a specific row.
  /// </summary>
  /// <param name="dataRow">Instance of <see cref="RowNode"/> that specifies the row.</param>
  /// <param name="attributeName">Name of the requested <see cref="ColNode"/> instance.</param>
  /// <param name="requireNotNullValue"><c>true</c> if the attribute must specify a value, <c>false</c> otherwise.</param>
  /// <returns>Instance of <see cref="CellNode"/> if found.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="AttributeValueNotFoundException">
  /// <c>Col</c> instance with matching table and attribute was not found.
  /// </exception>
  /// <exception cref="InvalidAttributeValueException">
  /// <paramref name="requireNotNullValue"/> is <c>true</c> and attribute is a <c>DBNull</c> value.
  /// </exception>
  public CellNode GetRequiredRowAttribute(RowNode dataRow, string attributeName, bool requireNotNullValue)
  {
    CellNode cellNode = GetRowAttribute(dataRow, attributeName);
    // The row's parent is cast straight to V, so a row must come from a structure node handled by
    // this handler.
    string xmlTableName = ReadXmlName((V)dataRow.Parent);
    if (cellNode == null) {
      throw new AttributeValueNotFoundException(xmlTableName, attributeName);
    }
    else if (requireNotNullValue && IsNullValueCell(cellNode)) {
      throw new InvalidAttributeValueException(xmlTableName, attributeName);
    }

    return cellNode;
  }


  /// <summary>
  /// Gets the value of the <see cref="CellNode"/> instancce that corresponds to a specific table attribute for a specific row.
  /// </summary>
  /// <param name="dataRow">Instance of <see cref="RowNode"/> that specifies the row.</param>
  /// <param name="attributeName">Name of the requested <see cref="ColNode"/> instance.</param>
  /// <param name="requireNotNullValue"><c>true</c> if the attribute must specify a value, <c>false</c> otherwise.</param>
  /// <param name="defaultValueIfDbNull">Value to be used if the attribute contains the value <c>DBNull</c>.</param>
  /// <returns>Instance of <c>T</c>.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="AttributeValueNotFoundException">
  /// <c>Col</c> instance with matching table and attribute was not found.
  /// </exception>
  /// <exception cref="InvalidAttributeValueException">
  /// <paramref name="requireNotNullValue"/> is <c>true</c> and attribute is a <c>DBNull</c> value.
  /// </exception>
  public T GetRequiredRowAttribute<T>(RowNode dataRow, string attributeName, bool requireNotNullValue, T defaultValueIfDbNull)
  {
    return GetRequiredRowAttribute<T>(dataRow, attributeName, requireNotNullValue, defaultValueIfDbNull, null);
  }

  /// <summary>
  /// Gets the value of the <see cref="CellNode"/> instancce that corresponds to a specific table attribute for a specific row.
  /// </summary>
  /// <param name="dataRow">Instance of <see cref="RowNode"/> that specifies the row.</param>
  /// <param name="attributeName">Name of the requested <see cref="ColNode"/> instance.</param>
  /// <param name="requireNotNullValue"><c>true</c> if the attribute must specify a value, <c>false</c> otherwise.</param>
  /// <param name="defaultValueIfDbNull">Value to be used if the attribute contains the value <c>DBNull</c>.</param>
  /// <param name="formatProvider">An object that supplies culture-specific formatting information.</param>
  /// <returns>Instance of <c>T</c>.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="AttributeValueNotFoundException">
  /// <c>Col</c> instance with matching table and attribute was not found.
  /// </exception>
  /// <exception cref="InvalidAttributeValueException">
  /// <paramref name="requireNotNullValue"/> is <c>true</c> and attribute is a <c>DBNull</c> value.
  /// </exception>
  public T GetRequiredRowAttribute<T>(RowNode dataRow, string attributeName, bool requireNotNullValue, T defaultValueIfDbNull,
                                      IFormatProvider formatProvider)
  {
    CellNode cellNode = GetRequiredRowAttribute(dataRow, attributeName, requireNotNullValue);
    // The null check runs again here because GetRequiredRowAttribute only rejects null values when
    // requireNotNullValue is true; otherwise the default is returned.
    if (IsNullValueCell(cellNode)) {
      return defaultValueIfDbNull;
    }

    Type type = typeof(T);
    // Without a provider, Convert.ChangeType uses the current culture, so text such as "1,5" may
    // convert differently from machine to machine.
    return (formatProvider == null)
      ? (T)Convert.ChangeType(cellNode.Value, type)
      : (T)Convert.ChangeType(cellNode.Value, type, formatProvider);
  }

  #endregion Accessing Row Attributes

  #region Utility

  /// <summary>
  /// Gets the number of rows in the specified table.
  /// </summary>
  /// <param name="tableName">Name of the shared table node.</param>
  /// <returns>Number of <see cref="RowNode"/>s in the specified table.</returns>
  /// <exception cref="ArgumentNullException"><paramref name="tableName"/> is <c>null</c>.</exception>
  /// <exception cref="ArgumentException"><paramref name="tableName"/> is an empty string.</exception>
  /// <exception cref="TableNodeNotFoundException">Table node was not found in the <see cref="RootNode"/>.</exception>
  public int GetRowCount(string tableName)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }

    V structureNode;
    if (!ContainsStructureNode(tableName, out structureNode)) {
      throw new TableNodeNotFoundException(tableName);
    }

    var rows = ReadDataRows(structureNode);
    // A table node that reads no rows counts as 0, not as an error.
    return (rows != null) ? rows.Count : 0;
  }

  /// <summary>
  /// Gets the number of rows matching a particular table attribute value.
  /// </summary>
  /// <param name="tableName">Name of the shared table node.</param>
  /// <param name="attributeName">Name of the attribute that contains the value that should be searched for.</param>
  /// <param name="attributeValue">Value that is used for counting associated rows in the table.</param>
  /// <returns>Number of rows in the specified table where the attribute value matches.</returns>
  /// <exception cref="ArgumentNullException">One or more parameters are <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or more parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">Table node was not found in the <see cref="RootNode"/>.</exception>
  /// <example>
  /// <code language="C#">
  /// using System.Collections.Generic;
  /// using Autodesk.Map.IM.ImportExport;
  /// using Autodesk.Map.IM.Update.Xml;
  /// static void Sample(AbstractTableHandler{StructureNode} tableHandler)
  /// {
  ///   int count = tableHandler.GetRowCount("Contract");
  ///   System.Console.WriteLine(count);
  /// }
  /// </code>
  /// <code language="VB.NET">
  /// Imports System
  /// Imports System.Collections.Generic
  /// Imports Autodesk.Map.IM.ImportExport
  /// Imports Autodesk.Map.IM.Update.Xml
  /// Sub Sample(ByVal tableHandler As AbstractTableHandler(Of StructureNode))
  ///   Dim count As Integer = tableHandler.GetRowCount("Contract")
  ///   Console.WriteLine(count)
  /// End Sub
  /// </code>
  /// </example>
  public int GetRowCount(string tableName, string attributeName, object attributeValue)
  {
    this.VerifyQueryPrerequisites(tableName, attributeName, ref attributeValue);

    // With an index the count is the size of the stored list, with no scan of the rows.
    ICollection<RowNode> rows = this.GetIndexData(tableName, attributeName, attributeValue);
    if (rows != null) {
      return rows.Count;
    }

    int result = 0;
    foreach (RowNode row in GetRows(tableName, attributeName, attributeValue)) {
      result++;
    }
    return result;
  }

  /// <summary>
  /// Determines if a <see cref="DataColumn"/> value (see <see cref="CellNode.Value"/>) is of type
  /// <see cref="DBNull"/> or not.
  /// </summary>
  /// <param name="cellNode">Instance to verify.</param>
  /// <returns>
  /// <c>true</c> if the value of the specified instance is of type <see cref="DBNull"/>, <c>false</c> otherwise.
  /// </returns>
  /// <exception cref="ArgumentNullException"><paramref name="cellNode"/> is <c>null</c>.</exception>
  public bool IsNullValueCell(CellNode cellNode)
  {
    if (cellNode == null) {
      throw new ArgumentNullException(nameof(cellNode));
    }
    return (cellNode.Value == null) || (cellNode.Value is DBNull);
  }

  /// <summary>
  /// Determines if a <see cref="CellNode"/> instance is a key value - either by looking at model or actual data.
  /// </summary>
  /// <param name="cellNode">Instance to examine.</param>
  /// <returns><c>true</c> if the instance represents a key value, <c>false</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException"><paramref name="cellNode"/> is <c>null</c>.</exception>
  public bool IsKeyValueCell(CellNode cellNode)
  {
    long key;
    return IsKeyValueCell(cellNode, out key);
  }

  /// <summary>
  /// Determines if a <see cref="CellNode"/> instance is a key value - either by looking at model or actual data.
  /// </summary>
  /// <param name="cellNode">Instance to examine.</param>
  /// <param name="key">Contains the key if the return value is <c>true</c>.</param>
  /// <returns><c>true</c> if the instance represents a key value, <c>false</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException"><paramref name="cellNode"/> is <c>null</c>.</exception>
  public bool IsKeyValueCell(CellNode cellNode, out long key)
  {
    if (cellNode == null) {
      throw new ArgumentNullException(nameof(cellNode));
    }

    // Assume that the cell reflects primary key or non-primary but non-existing key
    key = long.MinValue;
    if (IsNullValueCell(cellNode)) {
      return false;
    }

    // Any value that Convert.ToInt64 accepts counts as a key, such as "42" or 42.0; text that is
    // not a number, an out-of-range value or an unconvertible type gives false instead of an
    // exception.
    try {
      object value = cellNode.Value;
      key = Convert.ToInt64(value);
      return true;
    }
    catch (OverflowException) {
      // Ignore
    }
    catch (FormatException) {
      // Ignore
    }
    catch (InvalidCastException) {
      // Ignore
    }

    return false;
  }

  /// <summary>
  /// Indicates if a specific cell value represents a primary key.
  /// </summary>
  /// <param name="cellNode">Instance to examine.</param>
  /// <returns><c>true</c> if the instance is a primary key, <c>false</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException"><paramref name="cellNode"/> is <c>null</c>.</exception>
  /// <exception cref="TableAttributesNotFoundException">
  /// Table node is missing needed table attributes information.
  /// </exception>
  public bool IsPrimaryKeyCell(CellNode cellNode)
  {
    if (cellNode == null) {
      throw new ArgumentNullException(nameof(cellNode));
    }

    // A column with no attribute definition is treated as an error, not as a cell that is not a
    // primary key.
    TableAttributeNode attributeNode = GetAttributeDefinition(cellNode);
    if (attributeNode == null) {
      RowNode row = (RowNode)cellNode.Parent;
      V parent = (V)row.Parent;
      string xmlTableName = ReadXmlName(parent);
      throw new TableAttributesNotFoundException(xmlTableName);
    }

    return attributeNode.IsPrimaryKey;
  }

  #endregion

  #endregion Public

  #region Internal

  #region Accessing Table Information

  /// <summary>
  /// Gets an enumerator that iterates throug all table names.
  /// </summary>
  /// <returns><see cref="IEnumerable{String}"/> to use for iteration.</returns>
  public IEnumerable<string> GetStructureNodeNames()
  {
    foreach (var nodePair in GetStructureNodes()) {
      yield return nodePair.Key;
    }
  }

  /// <summary>
  /// Determines if the source database contains a <see cref="Table"/> corresponding to a specific
  /// table node name and return a matching instance.
  /// </summary>
  /// <param name="tableName">Name of the requested table node.</param>
  /// <param name="matchingDbTable">Output parameter. Contains the matching item if it found.</param>
  /// <returns>
  /// <c>true</c> if the source database contains a <see cref="Table"/> instance that matches the
  /// specified table node name, <c>false</c> otherwise.
  /// </returns>
  /// <exception cref="ArgumentNullException"><paramref name="tableName"/> is <c>null</c>.</exception>
  /// <exception cref="ArgumentException"><paramref name="tableName"/> is an empty string.</exception>
  /// <exception cref="Data.TableNotFoundException"> <paramref name="tableName"/> was not found.</exception>
  public bool ContainsMatchingStructureNode(string tableName, out Table matchingDbTable)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }

    // An unknown table name throws here, so false only means the node exists but has no database
    // table behind it.
    if (!ContainsStructureNode(tableName)) {
      throw new Data.TableNotFoundException(tableName);
    }

    return matchingStructureNodes.TryGetValue(tableName, out matchingDbTable);
  }

  /// <summary>
  /// Determines if the <see cref="RootNode"/> typed instance contains a structure node corresponding to a specific table name.
  /// </summary>
  /// <param name="tableName">A <see cref="string"/> specifying the name of the structure node.</param>
  /// <returns>
  /// <c>true</c> if the <see cref="RootNode"/> instance contains a structure node corresponding to the specified table
  /// name, <c>false</c> otherwise.
  /// </returns>
  /// <exception cref="ArgumentNullException"><paramref name="tableName"/> is <c>null</c>.</exception>
  /// <exception cref="ArgumentException"><paramref name="tableName"/> is an empty string.</exception>
  public bool ContainsStructureNode(string tableName)
  {
    V structureNode;
    return ContainsStructureNode(tableName, out structureNode);
  }

  /// <summary>
  /// Indicates if a matching structure node was found and the instance if structure node if found.
  /// </summary>
  /// <param name="tableName">Name of the structure node to look for.</param>
  /// <param name="structureNode">Output parameter. Contains the structure node if <c>true</c> is returned.</param>
  /// <returns>
  /// <c>true</c> if a matching structure node corresponding to the specified table name was found, <c>false</c> otherwise.
  /// </returns>
  /// <exception cref="ArgumentNullException"><paramref name="tableName"/> is <c>null</c>.</exception>
  /// <exception cref="ArgumentException"><paramref name="tableName"/> is an empty string.</exception>
  public bool ContainsStructureNode(string tableName, out V structureNode)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }

    structureNode = GetStructureNode(tableName);
    return (structureNode != null);
  }

  /// <summary>
  /// Gets a sequence of matching table nodes, i.e. nodes described in the <see cref="RootNode"/> that corresponds
  /// to actual - in database represented - tables.
  /// </summary>
  /// <returns><see cref="IEnumerable{T}"/> that can be used for iteration</returns>
  public IEnumerable<Table> GetMatchingStructureNodes()
  {
    // Table information is read lazily, so the first call of any of these accessors walks the
    // whole root node structure.
    ReadTableInformation();
    return this.matchingStructureNodes.Values;
  }

  /// <summary>
  /// Gets a sequence of un-matching table nodes, i.e. nodes described in the <see cref="RootNode"/> that have
  /// no corresponding table with actual data.
  /// </summary>
  /// <returns><see cref="IEnumerable{T}"/> that can be used for iteration</returns>
  public IEnumerable<V> GetMissingStructureNodes()
  {
    ReadTableInformation();
    return this.notMatchingStructureNodes.Values;
  }

  /// <summary>
  /// Gets a sequence of all structure nodes described in the <see cref="RootNode"/>, keyed by their names.
  /// </summary>
  /// <returns><see cref="IEnumerable{T}"/> that can be used for iteration</returns>
  public IEnumerable<KeyValuePair<string, V>> GetStructureNodes()
  {
    ReadTableInformation();
    // Each pair is copied out so callers enumerate the map without getting the map itself.
    foreach (var nodePair in this.allMainStructureNodes) {
      yield return new KeyValuePair<string, V>(nodePair.Key, nodePair.Value);
    }
  }

  #endregion Accessing Table Information

  #region Accessing Table Attribute Information

  /// <summary>
  /// Gets a sequence of the <see cref="TableAttributeNode"/> instances that describes the attributes for a
  /// specific table.
  /// </summary>
  /// <param name="tableName">Name of the shared table node.</param>
  /// <returns><see cref="IEnumerable{T}"/> to use for iteration.</returns>
  /// <exception cref="ArgumentNullException"><paramref name="tableName"/> is <c>null</c>.</exception>
  /// <exception cref="ArgumentException"><paramref name="tableName"/> is an empty string.</exception>
  /// <exception cref="TableNodeNotFoundException">Table specified in table node was not found in the database.</exception>
  public IEnumerable<TableAttributeNode> GetAttributeDefinitions(string tableName)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }

    V structureNode;
    if (!ContainsStructureNode(tableName, out structureNode)) {
      throw new TableNodeNotFoundException(tableName);
    }

    IDictionary<string, TableAttributeNode> attributeNodes = GetAttributes(structureNode);
    return attributeNodes.Values;
  }

  /// <summary>
  /// Gets the <see cref="TableAttributeNode"/> instance that describes the attribute for a specific table.
  /// </summary>
  /// <param name="tableName">Name of the shared table node.</param>
  /// <param name="attributeName">Name of the attribute to get.</param>
  /// <returns><see cref="TableAttributeNode"/> if found, <c>null</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException">One or both of the parameters is <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or both of the parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">The table specified by a table node was not found in the database.</exception>
  public TableAttributeNode GetAttributeDefinition(string tableName, string attributeName)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }

    if (attributeName == null) {
      throw new ArgumentNullException(nameof(attributeName));
    }
    else if (attributeName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(attributeName));
    }

    IEnumerable<TableAttributeNode> attributeNodes = GetAttributeDefinitions(tableName);
    foreach (TableAttributeNode attributeNode in attributeNodes) {
      if (string.Equals(attributeNode.Name, attributeName, StringComparison.InvariantCultureIgnoreCase)) {
        return attributeNode;
      }
    }
    return null;
  }

  /// <summary>
  /// Checks to see if an attribute exists in a particular table.
  /// </summary>
  /// <param name="tableName">Name of table node to verify against.</param>
  /// <param name="attributeName">Name of node to verify.</param>
  /// <returns><c>true</c> if the attribute exists in given table, <c>false</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException">One or both of the parameters is <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or both of the parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">The table specified by a table node was not found in the database.</exception>
  public bool AttributeExists(string tableName, string attributeName)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }

    if (attributeName == null) {
      throw new ArgumentNullException(nameof(attributeName));
    }
    else if (attributeName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(attributeName));
    }

    if (!ContainsStructureNode(tableName)) {
      throw new TableNodeNotFoundException(tableName);
    }

    // This calls the private overload, which skips the argument checks that were already done
    // above.
    return AttributeExists(tableName, attributeName, false);
  }

  /// <summary>
  /// Checks to see if an attribute exists in a particular table.
  /// </summary>
  /// <param name="matchingTable">Actual table representation in source database.</param>
  /// <param name="tableAttribute">Attribute to check for existence.</param>
  /// <returns><c>true</c> if the attribute exists, <c>false</c> otherwise.</returns>
  /// <exception cref="ArgumentNullException">One or both of the parameters is <c>null</c>.</exception>
  /// <exception cref="TableNodeNotFoundException">The table specified by a table node was not found in the database.</exception>
  public bool AttributeExists(DBTable matchingTable, Attribute tableAttribute)
  {
    if (matchingTable == null) {
      throw new ArgumentNullException(nameof(matchingTable));
    }
    else if (tableAttribute == null) {
      throw new ArgumentNullException(nameof(tableAttribute));
    }

    string tableName = matchingTable.Name;
    if (!ContainsStructureNode(tableName)) {
      throw new TableNodeNotFoundException(tableName);
    }

    return AttributeExists(tableName, tableAttribute.Name, false);
  }

  #endregion Accessing Attribute Information

  #region Utility

  /// <summary>
  /// Creates an index for a specific table node attribute. This will make subsequent lookups
  /// for rows using a specified attribute faster.
  /// </summary>
  /// <param name="xmlTableName">Name of table node to verify against.</param>
  /// <param name="attributeName">Name of node to verify.</param>
  /// <exception cref="ArgumentNullException">One or both of the parameters is <c>null</c>.</exception>
  /// <exception cref="ArgumentException">One or both of the parameters are empty strings.</exception>
  /// <exception cref="TableNodeNotFoundException">Table node was not found in the <see cref="RootNode"/>.</exception>
  /// <exception cref="AttributeDefinitionNodeNotFoundException">
  /// Attribute definition with matching <paramref name="xmlTableName"/> and
  /// <paramref name="attributeName"/> not found.
  /// </exception>
  public void CreateIndex(string xmlTableName, string attributeName)
  {
    if (xmlTableName == null) {
      throw new ArgumentNullException(nameof(xmlTableName));
    }
    else if (attributeName == null) {
      throw new ArgumentNullException(nameof(attributeName));
    }
    else if (xmlTableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(xmlTableName));
    }
    else if (attributeName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(attributeName));
    }
    else if (!ContainsStructureNode(xmlTableName)) {
      throw new TableNodeNotFoundException(xmlTableName);
    }
    else if (!AttributeExists(xmlTableName, attributeName)) {
      throw new AttributeDefinitionNodeNotFoundException(xmlTableName, attributeName);
    }

    var key = new KeyValuePair<string, string>(xmlTableName, attributeName);
    // An index is built once per table and attribute and is never rebuilt, so rows added to the
    // node later are not in it.
    if (indexes.ContainsKey(key)) {
      return; // Already registered
    }

    var index = new MultiHashMap<object, RowNode, List<RowNode>>(ContainerManipulators.ListManipulator<RowNode>.Instance);
    foreach (RowNode row in GetRows(xmlTableName)) {
      // The attribute was checked to exist, but a row may still lack the cell, in which case this
      // throws AttributeValueNotFoundException and no index is stored.
      var cellNode = GetRequiredRowAttribute(row, attributeName, false);
      if (IsNullValueCell(cellNode)) {
        // Null and DBNull cells are stored under DBNull.Value, the same key GetIndexData uses for
        // a null search value.
        index.AddValue(DBNull.Value, row);
      }
      else {
        // Indexed values are keyed by their own Equals, so unlike the scan, an int search does not
        // find a long stored value.
        index.AddValue(cellNode.Value, row);
      }
    }

    indexes.Add(key, index);
  }

  #endregion

  #endregion Internal

  #region Protected Shared

  /// <summary>
  /// Gets a value indicating if information is available.
  /// </summary>
  /// <value>
  /// <c>true</c> if there is a validated source to get information from, <c>false</c> otherwise.
  /// </value>
  public override bool InformationAvailable
  {
    get { return true; }
  }

  #endregion Protected

  #region Private

  #region Accessing Rows

  private void VerifyQueryPrerequisites(string tableName, string attributeName, ref object attributeValue)
  {
    if (tableName == null) {
      throw new ArgumentNullException(nameof(tableName));
    }
    else if (attributeName == null) {
      throw new ArgumentNullException(nameof(attributeName));
    }
    else if (tableName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(tableName));
    }
    else if (attributeName.Length == 0) {
      throw new ArgumentException("Parameter must not be an empty string", nameof(attributeName));
    }

    if (!ContainsStructureNode(tableName)) {
      throw new TableNodeNotFoundException(tableName);
    }

    // DBNull and null are treated as the same search value by both the index lookup and the scan.
    if (attributeValue != null && attributeValue is DBNull) {
      attributeValue = null;
    }

    // A bool search value becomes 1 or 0 so it matches cells stored as numbers; cells that
    // themselves hold bool values then no longer match by Equals.
    if (attributeValue != null && attributeValue is bool) {
      attributeValue = Convert.ToInt32(attributeValue);
    }
  }

  private ICollection<RowNode> GetIndexData(string tableName, string attributeName, object attributeValue)
  {
    bool checkOnNull = (attributeValue == null);

    var key = new KeyValuePair<string, string>(tableName, attributeName);
    MultiHashMap<object, RowNode, List<RowNode>> index;
    if (indexes.TryGetValue(key, out index)) {
      if (checkOnNull) {
        attributeValue = DBNull.Value;
      }

      ICollection<RowNode> rows;
      if (index.TryGetValue(attributeValue, out rows)) {
        return rows;
      }

      return new List<RowNode>();
    }

    return null;
  }

  #endregion Accessing Rows

  #region Accessing Table Information

  private void ReadTableInformation()
  {
    ReadTableInformation(false);
  }

  private void ReadTableInformation(bool forceReread)
  {
    // Without forceReread the first read is kept; only passing true builds the maps again.
    if (!forceReread && this.allMainStructureNodes != null) {
      return;
    }

    var allInstances = new HashMap<string, V>(StringComparer.InvariantCultureIgnoreCase);
    var tableInstances = new HashMap<string, Table>(StringComparer.InvariantCultureIgnoreCase);
    var notMatching = new HashMap<string, V>(StringComparer.InvariantCultureIgnoreCase);
    // Nodes that are not of type V are skipped, so each specialisation sees only its own kind of
    // structure node.
    foreach (StructureNode structureNode in RootHandler.RootNode.Structure) {
      V tableInstance;
      if (!VerifyStructureNodeType(structureNode, out tableInstance)) {
        continue;
      }

      string xmlName = ReadXmlName(tableInstance);
      // Put returning false means the name is already present; names that differ only in case
      // count as duplicates too.
      if (!allInstances.Put(xmlName, tableInstance)) {
        throw new DuplicateTableNameException(xmlName);
      }

      // A node with a database table goes into the matching map and one without goes into the
      // missing map, so every name lands in exactly one of the two.
      var dbTable = StructureTableNodeRead(tableInstance);
      if (dbTable != null) {
        if (!tableInstances.Put(xmlName, dbTable)) {
          throw new DuplicateTableNameException(xmlName);
        }
      }
      else {
        if (!notMatching.Put(xmlName, tableInstance)) {
          throw new DuplicateTableNameException(xmlName);
        }
      }
    }

    // The maps are assigned only after the loop ends, so a duplicate name exception leaves the
    // earlier state in place instead of a half-filled map.
    this.allMainStructureNodes = allInstances;
    this.matchingStructureNodes = tableInstances;
    this.notMatchingStructureNodes = notMatching;
  }

  private V GetStructureNode(string tableName)
  {
    ReadTableInformation();

    V structureNode;
    if (this.allMainStructureNodes.TryGetValue(tableName, out structureNode)) {
      return structureNode;
    }

    return null;
  }

  #endregion Accessing Table Information

  #region Accessing Table Attribute Information

  private bool AttributeExists(string xmlTableName, string tableAttributeName, bool verifyType)
  {
    // An unknown table name gives a null node here, and GetAttributes then fails on it, so callers
    // check the name first.
    V structureNode = GetStructureNode(xmlTableName);
    IDictionary<string, TableAttributeNode> attributeNodes = GetAttributes(structureNode);
    return attributeNodes.ContainsKey(tableAttributeName);
  }

  private IDictionary<string, TableAttributeNode> GetAttributes(V structureNode)
  {
    string tableName = ReadXmlName(structureNode);
    ReadTableInformation();

    V currentInstance;
    // The node must be the very instance held in the map; a different node with the same name is
    // rejected.
    if (!ContainsStructureNode(tableName, out currentInstance) || currentInstance != structureNode) {
      throw new ArgumentException("The TableNode instance is not known", nameof(structureNode));
    }

    // The first call builds the attributes for every table, so one table without attribute nodes
    // makes the lookup fail for all tables.
    if (attributesByTable == null) {
      var newAttributesByTable = new HashMap<string, IDictionary<string, TableAttributeNode>>(StringComparer.InvariantCultureIgnoreCase);
      foreach (string currentTableName in GetStructureNodeNames()) {
        if (newAttributesByTable.ContainsKey(currentTableName)) {
          throw new DuplicateTableNameException(currentTableName);
        }

        var attributes = new HashMap<string, TableAttributeNode>(StringComparer.InvariantCultureIgnoreCase);
        V currentStructureNode = GetStructureNode(currentTableName);
        ObservableCollection<TableAttributeNode> attributeNodes = ReadAttributeNodes(currentStructureNode);
        // A table with zero attribute definitions throws rather than giving an empty map.
        if (attributeNodes == null || attributeNodes.Count == 0) {
          throw new TableAttributesNotFoundException(currentTableName);
        }

        foreach (TableAttributeNode tableAttributeNode in attributeNodes) {
          string attributeName = tableAttributeNode.Name;
          // Attribute names are compared without case, so "Name" and "NAME" in the same table are
          // duplicates.
          if (attributes.ContainsKey(attributeName)) {
            throw new DuplicateAttributeNameException(currentTableName, attributeName);
          }

          attributes.Add(attributeName, tableAttributeNode);
        }

        newAttributesByTable.Add(currentTableName, attributes);
      }

      this.attributesByTable = newAttributesByTable;
    }

    return this.attributesByTable[tableName];
  }

  #endregion

  #endregion Private

  #endregion
}
