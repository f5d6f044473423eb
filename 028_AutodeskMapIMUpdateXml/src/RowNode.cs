namespace Autodesk.Map.IM.Update.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;
using SuppressMessageAttribute = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;

/// <summary>
/// The RowNode class represents a row of data in a FDO table/featureclass
/// </summary>
[Serializable]
[DebuggerDisplay("Row: Cell count = {Cells.Count,nq}; Op={Operation,nq}; 1st Cell: {Cells[0].AttributeName,nq} = {Cells[0].Value}")]
public class RowNode : StructureNode, IWithParent, IWithParent<FeatureClassNode>, IWithParent<TableNode>, IWithChildren, IXmlSerializable, IDiff, IOperation, IMerge {
    private const string cellsElementName = "Cells";
    private const string dataRowElementName = "DataRow";

  /// <summary>
  /// Set in the constructor through the Cells setter, so it is never null after construction;
  /// ReadCellsElement replaces it as a whole.
  /// </summary>
  private ObservableCollection<CellNode> cells;
  private IWithChildren parent;
  /// <summary>
  /// Attributes and child elements of the cells wrapper element that this class does not handle;
  /// they are kept so that writing the row back does not drop them.
  /// </summary>
  private List<XmlAttribute> unknownCellsAttributes;
  private List<XmlElement> unknownCellsElements;

  /// <summary>
  /// Initializes a new instance of the <see cref="RowNode"/> class
  /// </summary>
  public RowNode() => this.Cells = new(this);

  /// <summary>Initializes a new instance of the <see cref="RowNode"/> class on serialization</summary>
  /// <param name="info">The runtime serialization information.</param>
  /// <param name="context">The streaming context.</param>
  protected RowNode([NotNull] SerializationInfo info, StreamingContext context)
    : base(info, context) { }

  /// <inheritdoc/>
  [CanBeNull]
  [DelegationMethod]
  public override StructureNode Diff(StructureNode other) {
    // The untyped overload only checks the argument and forwards to the typed Diff, so both
    // overloads give the same result.
    if (other is null)
      throw new ArgumentNullException(nameof(other));

    if (other is not RowNode row)
      throw new ArgumentException("Diff works only with another RowNode instance.", nameof(other));

    return this.Diff(row);
  }

  /// <summary>
  /// Calculates the difference between this RowNode and another one.
  /// </summary>
  /// <param name="other">Other Node to compare with this node.</param>
  /// <returns>
  /// <para>If this node is equal to the other node it returns null.</para>
  /// <para>
  /// The missing cells in this or the other node are treated as equal in the comparison, i.e.
  /// a difference is only reported if the corresponding cell is different.
  /// </para>
  /// </returns>
  [CanBeNull]
  public RowNode Diff([NotNull] RowNode other) {
    if (other is null)
      throw new ArgumentNullException(nameof(other));

    //// Build the lookup with cells of the other node
    HashMap<string, CellNode> otherCells = new(other.Cells.Count, StringComparer.OrdinalIgnoreCase);
    foreach (var cell in other.Cells)
      if (!otherCells.Put(cell.AttributeName, cell))
        logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);

    // Becomes true as soon as one matching cell differs in value or in globalized value.
    bool result = false;
    var updatedCells = new List<CellNode>(this.Cells.Count);

    //// Go through the cells of this node.
    //// Remove each cell that is already in the other node from the otherCells-lookup
    foreach (CellNode cell in this.Cells) {
      object otherValue = null;
      // Each matched cell is removed from the lookup, so afterwards it holds only the cells that
      // exist in the other row and not in this one.
      if (otherCells.GetAndRemove(cell.AttributeName, out var otherCell))
        otherValue = otherCell.Value;

      // compare values from various sources
      if (!ObjectComparer.Instance.Equals(cell.Value, otherValue))
        result = true;

      // if primary key values are the same, but names differ, then we also consider the values different
      if (otherCell != null && cell.GlobalizedValue != otherCell.GlobalizedValue)
        result = true;

      //// Add all cells of this node to the updated cells.
      if (otherCell != null) {
        //// If the cell of this node is in the other node use the value of the
        //// cell of the other node which could be different.
        otherCell = (CellNode)CloneValue(otherCell);
        // The diff carries the other row's value, which is the newer state of the cell.
        updatedCells.Add(otherCell);
      }
      else {
        //// Otherwise add a copy of this cell
        CellNode newCell = (CellNode)CloneValue(cell);

        //// Make sure that the other node has the same cell with
        //// the default value
        newCell.Value = null;

        // A cell missing from the other row is reported with a null value rather than left out.
        updatedCells.Add(newCell);
      }
    }

    var operation = StructureOperation.Update;
    // Any cell that only the other row has is also a difference, even when every shared cell is
    // equal.
    if (!result && otherCells.Count == 0) {
      // Not any cell has changed in the diff process,
      // given that the operation is the same then there is no difference
      // otherwise the difference lies in the operation
      if (this.Operation != other.Operation && other.Operation == StructureOperation.Delete) {
        operation = StructureOperation.Delete;
      }
      else {
        return null;
      }
    }

    // The diff is a new instance holding clones, so changing it later does not affect this row or
    // the other row.
    var updatedRow = (RowNode)CreateNewDiffInstance();
    foreach (CellNode item in updatedCells)
      updatedRow.Cells.Add(item);

    //// Make sure that the other node has cells that this node doesn't
    //// have with the default value
    foreach (var cell in otherCells.Values) {
      // Cells that only the other row has are added after this row's cells, keeping this row's
      // order first.
      updatedRow.Cells.Add((CellNode)CloneValue(cell));
    }

    // Update unless the only difference is a deletion, in which case it is Delete.
    updatedRow.Operation = operation;

    return updatedRow;
  }

  /// <inheritdoc />
  [DelegationMethod]
  public override bool MergeWith(StructureNode other) {
    if (other is null)
      throw new ArgumentNullException(nameof(other));

    if (other is not RowNode otherRowNode)
      throw new ArgumentException("Diff works only with another RowNode instance.", nameof(other));

    return this.MergeWith(otherRowNode);
  }

  /// <summary>
  /// Merges another <see cref="RowNode"/> instance with the current instance.
  /// The current instance will be updated by the merge operation.
  /// </summary>
  /// <param name="other">The other <see cref="RowNode"/> to merge with.</param>
  /// <returns>True if the current instance is modified, False otherwise.</returns>
  public bool MergeWith(RowNode other) {
    if (other is null)
      throw new ArgumentNullException(nameof(other));

    //// Build the lookup with cells of the other node
    HashMap<string, CellNode> otherCells = new(other.Cells.Count, StringComparer.OrdinalIgnoreCase);
    // Same case-insensitive lookup as in Diff; a duplicate name is logged and the first cell is
    // kept.
    foreach (var cell in other.Cells)
      if (!otherCells.Put(cell.AttributeName, cell))
        logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);

    var changed = false;

    //// Go through the cells of this node. Try to find each in the other node.
    //// Merge cells that are found in the other node; remove them from the
    //// set of cells in the other node.
    foreach (var cell in this.Cells) {
      // Cells found in both rows are merged in place, and each one is taken out of the lookup so
      // it is not added again below.
      if (otherCells.GetAndRemove(cell.AttributeName, out var otherCell))
        changed |= cell.MergeWith(otherCell); // handle cells that are in both rows
    }

    //// Add any left over cells from the other node to this node.
    foreach (CellNode value in otherCells.Values) {
      changed = true;
      CellNode newCell = (CellNode)CloneValue(value);
      this.Cells.Add(newCell);
    }

    // A row that was untouched becomes Update once any cell changes. Delete and other operations
    // are left as they are here.
    if (changed && this.Operation == StructureOperation.None) {
      //// if there is an update within this row, then mark the row as updated, instead of untouched.
      this.Operation = StructureOperation.Update;
    }

    // merge row operation
    if (this.Operation != other.Operation && other.Operation == StructureOperation.Delete) {
      this.Operation = StructureOperation.Delete;
      changed = true;
    }

    return changed;
  }

  /// <summary>
  /// Gets the feature cell nodes in this data row.
  /// </summary>
  /// <value>The feature cell nodes in this data row.</value>
  [NotNull]
  public ObservableCollection<CellNode> Cells {
    get => this.cells;

    [DelegationMethod]
    set => this.ReplaceCollection(ref this.cells, value, (sender, args) => this.OnCellsCollectionChanged(args), cellsElementName);
  }

  /// <summary>
  /// Occurs after the <see cref="Cells"/> collection has been changed.
  /// </summary>
  public event NotifyCollectionChangedEventHandler CellsCollectionChanged;

  private void OnCellsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e) => this.CellsCollectionChanged?.Invoke(this, e);

  /// <summary>
  /// Gets the <see cref="TableAttributeNode"/> that represent the PrimaryKey attribute of the FeatureClass/Table,
  /// or null if the Parent node is null.
  /// </summary>
  /// <returns>The <see cref="TableAttributeNode"/> if the Parent is not null, null otherwise.</returns>
  [CanBeNull]
  public TableAttributeNode GetPrimaryKeyAttributeNode() {
    // The primary key is defined by the table attribute nodes of the parent, so a row without a
    // parent has no key.
    if (this.Parent is null)
      return null;
    foreach (TableAttributeNode item in this.Parent.GetCollectionFromType(typeof(TableAttributeNode))) {
      if (item.IsPrimaryKey)
        return item;
    }

    return null;
  }

  /// <inheritdoc/>
  public override bool Delete() {
    // A row without a parent cannot be removed and reports false.
    if (this.Parent is null)
      return false;
    return this.Parent.DeleteChild(this);
  }

  /// <summary>
  /// Compares the <see cref="RowNode"/> with another <see cref="StructureNode"/>.
  /// </summary>
  /// <param name="other">Other StructureNode object to compare with this node.</param>
  /// <returns>If the other node is not a <see cref="RowNode"/> it returns -1; otherwise the return value indicates
  /// the relative rank of this node with the specified the other node.
  /// See <see cref="CompareTo(IM.Update.Xml.RowNode)"/> for more details.</returns>
  public override int CompareTo(StructureNode other) {
    // Any node that is not a RowNode, including null, ranks as -1.
    var otherRow = other as RowNode;
    if (otherRow is null) {
      return -1;
    }

    return this.CompareTo(otherRow);
  }

  [SuppressMessage("ReSharper", "NotResolved", Justification = "The Annotations library does not support it.")]
  public override int GetHashCode() {
    // Follows CompareTo: rows that share a primary key value hash alike whatever their other cells
    // hold.
    var pkAttr = this.GetPrimaryKeyAttributeNode();
    string pkPropertyName = null;
    if (pkAttr is not null)
      pkPropertyName = pkAttr.Name;

    var hashCode = 0;
    foreach (var cell in this.Cells) {
      // Returns at the primary key cell, so cells before it that were already XORed in are thrown
      // away. Without a key, all cell hashes are XORed; for cells hashing to 3 and 5 the result is
      // 6.
      if (string.Equals(pkPropertyName, cell.AttributeName, StringComparison.OrdinalIgnoreCase)) {
        return cell.GetHashCode();
      }

      hashCode ^= cell.GetHashCode();
    }

    return hashCode;
  }

  /// <summary>
  /// Determines whether this <see cref="RowNode"/> is equal to another <see cref="RowNode"/>.
  /// </summary>
  /// <param name="other">Other <see cref="RowNode"/> object to compare with this node.</param>
  /// <returns>True if <see cref="CompareTo(IM.Update.Xml.RowNode)"/> returns 0; otherwise, false.</returns>
  public bool Equals([CanBeNull] RowNode other) => this.CompareTo(other) == 0;

  /// <summary>
  /// Compares the <see cref="RowNode"/> with another <see cref="RowNode"/>.
  /// </summary>
  /// <param name="other">Other <see cref="RowNode"/> object to compare with this node.</param>
  /// <returns><para>If the other node is null it returns -1 because the "other" node doesn't exist.</para>
  /// <para>Primary key values are compared first, a difference of any pair of the primary key compared
  /// is enough to long the whole comparison with its result.</para>
  /// <para>If the primary key values are not different, the node with the most matching cells wins,
  /// other wise the biggest cell number wins.</para>
  /// <para>If all the primary keys and all the cells are the same, this method returns 0, otherwise -1 of 1
  /// can be returned.</para></returns>
  public int CompareTo([CanBeNull] RowNode other) {
    if (other is null) {
      return -1;
    }

    //// Build the lookup with cells of the other node
    HashMap<string, CellNode> otherCells = new(StringComparer.OrdinalIgnoreCase);
    foreach (var cell in other.Cells)
      if (!otherCells.Put(cell.AttributeName, cell))
        logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);

    //// If the table has a primary key, compares the two nodes with primary key first
    string pkPropertyName = null;
    {
      // The primary key name comes from this row's parent first and from the other row's parent if
      // this row has none, so two rows still compare by key when only one of them is attached.
      var pkAttr = this.GetPrimaryKeyAttributeNode();
      if (pkAttr == null) {
        pkAttr = other.GetPrimaryKeyAttributeNode();
      }

      if (pkAttr is not null) {
        pkPropertyName = pkAttr.Name;
      }
    }

    var currentComp = 0;
    var toBeNotAvailable = false;

    foreach (CellNode cell in this.Cells) {
      bool isPrimaryKey = string.Equals(pkPropertyName, cell.AttributeName, StringComparison.OrdinalIgnoreCase);
      // A cell with no name, or one the other row lacks, cannot be matched. For the primary key
      // with a value this decides the result at once.
      if (cell.AttributeName is null || !otherCells.TryGetValue(cell.AttributeName, out var otherCell)) {
        if (isPrimaryKey && cell.Value != null) {
          return 1;
        }

        toBeNotAvailable = true;
        continue;
      }

      // Compare if the current keys are same. Continue.
      // If not, return the comparison result.
      if (isPrimaryKey) {
        // The first primary key pair that differs decides the order at once; a matching key lets
        // the other cells decide.
        int primaryKeyCompResult = ObjectComparer.Instance.Compare(cell.Value, otherCell.Value);
        if (primaryKeyCompResult == 0) {
          continue;
        }
        
        return primaryKeyCompResult;
      }

      // Skip it if current comp is already non-zero
      if (currentComp == 0) {
        currentComp = ObjectComparer.Instance.Compare(cell.Value, otherCell.Value);
      }
    }

    // Some cell of current object has not matched other's cell.
    if (currentComp != 0) {
      return currentComp;
    }

    // Current has null, and the other doesn't
    if (toBeNotAvailable) {
      return 1;
    }

    // eg. Current has 2 cells, the other has 3 cells, though all matched.
    if (this.Cells.Count != otherCells.Count) {
      return -1;
    }

    // They are totally same.
    return 0;
  }

  /// <inheritdoc/>
  [XmlIgnore]
  [DiffIgnore]
  [Browsable(false)]
  public IWithChildren Parent {
    get => this.parent;
    // The parent is replaced through ReplaceParent under the name "Parent".
    set => this.ReplaceParent(ref this.parent, value, "Parent");
  }

  /// <summary>
  /// Explicit views of the same parent field; each gives null when the parent is of another node
  /// type.
  /// </summary>
  FeatureClassNode IWithParent<FeatureClassNode>.Parent {
    get => this.Parent as FeatureClassNode;
    set => this.Parent = value;
  }

  TableNode IWithParent<TableNode>.Parent {
    get => this.Parent as TableNode;
    set => this.Parent = value;
  }

  /// <inheritdoc/>
  public bool Contains([NotNull] IWithParent item) {
    if (item is null)
      throw new ArgumentNullException(nameof(item));
    return (item is CellNode node) && this.Contains(node);
  }

  /// <inheritdoc/>
  [NotNull]
  public ICollection GetCollectionFromType([NotNull] Type itemType) {
    if (itemType is null)
      throw new ArgumentNullException(nameof(itemType));

    if (typeof(CellNode).IsAssignableFrom(itemType))
      return this.Cells;

    // Types other than CellNode have no child collection here, so an empty array is returned
    // instead of null.
    return new IWithParent[0];
  }

  /// <inheritdoc/>
  public bool DeleteChild([NotNull] IWithParent item) {
    if (item is null)
      throw new ArgumentNullException(nameof(item));

    if (item is CellNode node)
      return this.DeleteChild(node);

    // Only CellNode children can be removed; any other child type throws.
    throw new NotSupportedException();
  }

  /// <summary>
  /// Determines whether the <see cref="CellNode"/> <paramref name="item"/> is in this <see cref="RowNode"/> node.
  /// </summary>
  /// <param name="item">The <see cref="CellNode"/> to locate in this <see cref="RowNode"/>.</param>
  /// <returns>true if the <see cref="CellNode"/> <paramref name="item"/> is found in this
  /// <see cref="RowNode"/> node; otherwise, false.</returns>
  public bool Contains([NotNull] CellNode item) {
    if (item is null)
      throw new ArgumentNullException(nameof(item));
    return this.Cells.Contains(item);
  }

  /// <summary>
  /// Removes a child <see cref="CellNode"/> node from this <see cref="RowNode"/>.
  /// </summary>
  /// <param name="item">The <see cref="CellNode"/> node to remove from this <see cref="RowNode"/>.</param>
  /// <returns>True if the <see cref="CellNode"/> is successfully removed; otherwise, false.
  /// This method also returns false if item was not found in the <see cref="Cells"/> node collection.</returns>
  public bool DeleteChild([NotNull] CellNode item) {
    if (item is null)
      throw new ArgumentNullException(nameof(item));
    return this.Cells.Remove(item);
  }

  #region IXmlSerializable Members

  [CanBeNull]
  XmlSchema IXmlSerializable.GetSchema() => null;

  void IXmlSerializable.WriteXml([NotNull] XmlWriter writer) {
    // Written first, as an attribute of the row element, since ReadXml reads it together with the
    // other attributes before any child element.
    writer.WriteAttributeString("Operation", this.Operation.ToString());
    WriteUnknownAttributes(writer, this.UnknownAttributes);

    // export cells element
    writer.WriteStartElement(cellsElementName);
    WriteUnknownAttributes(writer, this.unknownCellsAttributes);

    foreach (CellNode cell in this.Cells) {
      // The empty string is the default namespace, so cells are written and read without a
      // namespace.
      var cellSerializer = new XmlSerializer(typeof(CellNode), string.Empty);
      // Geometry cells are written by hand as Cell with IsGeometry set to true, since
      // ReadCellsElement checks that attribute to choose ReadCellWithGeometryElement.
      if (cell.Value is Geometry) {
        writer.WriteStartElement("Cell");
        writer.WriteAttributeString("AttributeName", cell.AttributeName);
        writer.WriteAttributeString("IsGeometry", XmlConvert.ToString(true));
        WriteUnknownAttributes(writer, cell.UnknownAttributes);

        // write special geometry element
        writer.WriteStartElement("Geometry");
        WriteUnknownAttributes(writer, cell.UnknownGeometryAttributes);
        // Serialized with its runtime type, so the element it writes is the one GetGeomSerializer
        // later resolves by local name to a type in the Geometry namespace.
        var geometrySerializer = new XmlSerializer(cell.Value.GetType(), string.Empty);
        geometrySerializer.Serialize(writer, cell.Value);
        WriteUnknownElements(writer, cell.UnknownGeometryElements);
        writer.WriteEndElement();

        WriteUnknownElements(writer, cell.UnknownElements);
        writer.WriteEndElement();
      }
      else {
        cellSerializer.Serialize(writer, cell);
      }
    }

    WriteUnknownElements(writer, this.unknownCellsElements);
    writer.WriteEndElement();

    // export unknown elements
    WriteUnknownElements(writer, this.UnknownElements);
  }

  void IXmlSerializable.ReadXml([NotNull] XmlReader reader) {
    XmlDocument xmlDocument = null;

    //// read unknown attributes
    reader.MoveToElement(); //Moves the XmlReader to the element that contains the current attribute node.
    // Operation is handled here; every other attribute on the row element is kept as an
    // XmlAttribute so it can be written back.
    if (reader.MoveToFirstAttribute()) { // Moves to the first attribute in the current node's attribute collection.
      do {
        string localName = reader.LocalName;
        if (localName == "Operation") {
          var operationString = reader.Value;
          try {
            if (!string.IsNullOrEmpty(operationString)) {
              // Parsing ignores case. An empty value keeps the current operation.
              this.Operation = (StructureOperation)Enum.Parse(typeof(StructureOperation), operationString, true);
            }
          }
          catch (ArgumentNullException) {
            throw;
          }
          catch (ArgumentException e) {
            logger.Value.Warn(string.Format("Invalid value '{0}' for attribute '{1}' when reading XML.", operationString, "Operation"), e);
          }
        }
        else {
          xmlDocument ??= new();
          this.UnknownAttributes ??= new(); 
          // XmlDocument.ReadNode called on an attribute returns that attribute as a node, and one
          // document is shared by all nodes read in this call.
          var attributeNode = (XmlAttribute)xmlDocument.ReadNode(reader);
          this.UnknownAttributes.Add(attributeNode);
        }
      } while (reader.MoveToNextAttribute()); // Moves to the next attribute.
    }

    reader.MoveToElement(); //Moves the XmlReader to the element that contains the current attribute node.
    // A self-closing row element has no children, so the reader is moved past it and the cells
    // stay as they are.
    if (reader.IsEmptyElement) {
      reader.Skip();
      return;
    }

    //// read elements
    var cellsRead = false;
    reader.ReadStartElement();
    reader.MoveToContent();

    while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
      if (reader.NodeType == XmlNodeType.Element) {
        if (reader.LocalName == cellsElementName) {
          // At most one cells element per row is accepted; a second one throws.
          if (cellsRead) {
            throw CreateXmlException("More than one <{0}> element found in one <{1}> element.", cellsElementName, dataRowElementName);
          }

          this.ReadCellsElement(reader);
          cellsRead = true;
        }
        else {
          xmlDocument ??= new();
          this.UnknownElements ??= new();
          // Any other child element is kept whole and written back after the cells element.
          var elementNode = (XmlElement)xmlDocument.ReadNode(reader);
          this.UnknownElements.Add(elementNode);
        }
      }
      else {
        // Text and other non-element nodes are logged and not kept.
        LogUnexpectedNode(reader, true);
      }

      // Skips whitespace and comments so the loop condition sees the next element or the end tag.
      reader.MoveToContent(); // Checks if the current node is a content node //using Skip method after that would "fix" a wrong xml
    }

    reader.ReadEndElement();
  }

  private static void ReadUnknownAttributes([NotNull] XmlReader reader, [CanBeNull] ref XmlDocument xmlDocument, [CanBeNull] ref List<XmlAttribute> attributeList) {
    // Every attribute is kept here, since the elements read with this helper have no known
    // attributes.
    if (reader.MoveToFirstAttribute()) { // Moves to the first attribute in the current node's attribute collection.
      xmlDocument ??= new();

      attributeList ??= new();

      do {
        attributeList.Add((XmlAttribute)xmlDocument.ReadNode(reader));
      } while (reader.MoveToNextAttribute()); // Moves to the next attribute.
    }

    // The reader must be back on the element so the following IsEmptyElement and ReadStartElement
    // calls work on it.
    reader.MoveToElement(); //Moves the XmlReader to the element that contains the current attribute node.
  }

  private static void ReadUnknownElement([NotNull] XmlReader reader, [CanBeNull] ref XmlDocument xmlDocument, [CanBeNull] ref List<XmlElement> elementList) {
    // The list is created on first use, so rows without unknown content keep null lists.
    elementList ??= new();

    xmlDocument ??= new();

    elementList.Add((XmlElement)xmlDocument.ReadNode(reader));
  }

  [NotNull]
  private void ReadCellsElement([NotNull] XmlReader reader) {
    XmlDocument xmlDocument = null;
    // Attributes of the cells element are read before the empty check so that they are kept even
    // for a self-closing element.
    ReadUnknownAttributes(reader, ref xmlDocument, ref this.unknownCellsAttributes);

    if (reader.IsEmptyElement) {
      reader.Skip();
      return;
    }

    var cellSerializer = new XmlSerializer(typeof(CellNode), string.Empty);
    // Cells are collected into a new collection and assigned once at the end, so the cells
    // collection changes only once for each read.
    ObservableCollection<CellNode> cells = new();

    reader.ReadStartElement(cellsElementName);
    reader.MoveToContent();

    while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
      if (reader.NodeType == XmlNodeType.Element) {
        if (reader.LocalName == "Cell") {
          var isGeometry = reader.GetAttribute("IsGeometry");
          // A missing or empty IsGeometry, or false, means an ordinary cell read by the CellNode
          // serializer; only true takes the geometry path.
          var isAttributeNode = string.IsNullOrEmpty(isGeometry) || XmlConvert.ToBoolean(isGeometry) == false;
          if (isAttributeNode) {
            var cellNode = (CellNode)cellSerializer.Deserialize(reader);
            cells.Add(cellNode);
          }
          else {
            // The geometry path needs special reading, because the Geometry element holds an
            // element whose type is known only from its name.
            cells.Add(ReadCellWithGeometryElement(reader));
          }
        }
        else {
          ReadUnknownElement(reader, ref xmlDocument, ref this.unknownCellsElements);
        }
      }
      else {
        LogUnexpectedNode(reader, true);
      }

      reader.MoveToContent(); // Checks if the current node is a content node //using Skip method after that would "fix" a wrong xml
    }

    reader.ReadEndElement();

    this.Cells = cells;
  }

  [NotNull]
  private static CellNode ReadCellWithGeometryElement([NotNull] XmlReader reader) {
    var cell = new CellNode { AttributeName = reader.GetAttribute("AttributeName") };

    //// unknown cell attributes
    XmlDocument xmlDocument = null;
    if (reader.MoveToFirstAttribute()) { // Moves to the first attribute in the current node's attribute collection.
      do {
        // These names are known cell attributes and are not kept as unknown. `continue` in a
        // do-while still runs MoveToNextAttribute, so the loop moves on.
        if (reader.LocalName == "Operation" || reader.LocalName == "AttributeName" || reader.LocalName == "IsGeometry") {
          continue;
        }

        xmlDocument ??= new();

        cell.UnknownAttributes ??= new();

        var attributeNode = (XmlAttribute)xmlDocument.ReadNode(reader);
        cell.UnknownAttributes.Add(attributeNode);
      } while (reader.MoveToNextAttribute()); // Moves to the next attribute.
    }

    reader.MoveToElement();
    // A self-closing geometry cell gives a cell with no value.
    if (reader.IsEmptyElement) {
      reader.Skip();
      return cell;
    }

    reader.ReadStartElement("Cell");
    reader.MoveToContent();

    var geomRead = false;
    while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
      if (reader.NodeType == XmlNodeType.Element) {
        if (reader.LocalName == "Geometry") {
          // A cell may hold only one Geometry element.
          if (geomRead) {
            throw CreateXmlException("More than one <{0}> element found in one <{1}> element.", "Geometry", "Cell");
          }

          cell.Value = ReadGeometryElement(reader, cell);
          geomRead = true;
        }
        else {
          // Other child elements of the cell are kept in its UnknownElements and written back
          // after the Geometry element.
          cell.UnknownElements ??= new();
          var unknownGeometryElements = cell.UnknownElements;
          ReadUnknownElement(reader, ref xmlDocument, ref unknownGeometryElements);
        }
      }
      else {
        LogUnexpectedNode(reader, true);
      }

      reader.MoveToContent(); // Checks if the current node is a content node //using Skip method after that would "fix" a wrong xml
    }

    reader.ReadEndElement();

    return cell;
  }

  [CanBeNull]
  private static Geometry ReadGeometryElement([NotNull] XmlReader reader, [NotNull] CellNode cellNode) {
    XmlDocument xmlDocument = null;
    // A copy of the reference is taken because a property cannot be passed by ref. If the helper
    // created a new list, it is stored back on the cell.
    var unknownGeometryAttributes = cellNode.UnknownGeometryAttributes;
    ReadUnknownAttributes(reader, ref xmlDocument, ref unknownGeometryAttributes);
    if (cellNode.UnknownGeometryAttributes == null && unknownGeometryAttributes != null) {
      cellNode.UnknownGeometryAttributes = unknownGeometryAttributes;
    }

    Geometry result = null;
    // An empty Geometry element gives a null value.
    if (reader.IsEmptyElement) {
      reader.Skip();
      return result;
    }

    reader.ReadStartElement("Geometry");
    reader.MoveToContent();
    while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
      if (reader.NodeType == XmlNodeType.Element) {
        var geometrySerializer = GetGeomSerializer(reader);

        // if it is not a known geometry
        if (geometrySerializer is null) {
          cellNode.UnknownGeometryElements ??= new();
          var unknownGeometryElements = cellNode.UnknownGeometryElements;
          ReadUnknownElement(reader, ref xmlDocument, ref unknownGeometryElements);
        }
        else {
          // Only one known geometry may appear in a Geometry element.
          if (result != null) {
            throw CreateXmlException("More than one geometry found in one <{0}> element.", "Geometry");
          }

          result = (Geometry)geometrySerializer.Deserialize(reader);
        }
      }
      else {
        LogUnexpectedNode(reader, true);
      }

      reader.MoveToContent(); // Checks if the current node is a content node //using Skip method after that would "fix" a wrong xml
    }

    reader.ReadEndElement();
    return result;
  }

  /// <returns>Null indicates a not existing geometry type.</returns>
  [CanBeNull]
  private static XmlSerializer GetGeomSerializer([NotNull] XmlReader reader) {
    if (reader.NodeType != XmlNodeType.Element) {
      throw new InvalidOperationException("Unable to get a geometry serializer for a non-element node.");
    }

    // The Geometry type gives the assembly and namespace in which element names are looked up as
    // type names.
    geometryTypeCache ??= typeof(Geometry);

    var geomTypeName = reader.LocalName;
    // Serializers are cached by element name, both for types that were found and for names that
    // were not (stored as null), so each name is looked up once.
    if (geomTypeToSerializer.TryGetValue(geomTypeName, out var serializer)) {
      return serializer;
    }

    try {
      // For example, an element named Point is looked up as the type Point in the namespace of
      // Geometry.
      var geomType = geometryTypeCache.Assembly.GetType($"{geometryTypeCache.Namespace}.{geomTypeName}");
      if (geomType == null) {
        geomTypeToSerializer.Add(geomTypeName, null);
        return null;
      }

      // A type that is found but does not derive from Geometry counts as invalid XML rather than
      // as unknown content.
      if (geometryTypeCache.IsAssignableFrom(geomType) == false) {
        throw CreateXmlException("Invalid geometry type: '{0}'", geomTypeName);
      }

      serializer = new XmlSerializer(geomType, string.Empty);
      geomTypeToSerializer.Add(geomTypeName, serializer);
      return serializer;
    }
    catch (ArgumentNullException) {
      throw;
    }
    catch (Exception e) {
      // Type loading failures are reported as XML errors; other exceptions pass through unchanged.
      if (e is ArgumentException or BadImageFormatException or FileLoadException or FileNotFoundException) {
        throw CreateXmlException(e, "Invalid geometry node type.");
      }

      throw;
    }
  }

  #endregion

  private static readonly Lazy<ILog> logger = new(() => LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType));
  /// <summary>
  /// Shared by all rows and compared by case, because element names in XML are case-sensitive.
  /// </summary>
  private static readonly Dictionary<string, XmlSerializer> geomTypeToSerializer = new(StringComparer.Ordinal);
  private static Type geometryTypeCache;

  #region Nested type: DiffMergeEqualityComparer

  /// <summary>
  /// Compare two RowNode instance to check if they are equal.
  /// </summary>
  public class DiffMergeEqualityComparer : IEqualityComparer {
    private static DiffMergeEqualityComparer singletonInstance;

    private DiffMergeEqualityComparer() {
    }

    [NotNull]
    public static DiffMergeEqualityComparer Instance {
      get {
        // Created on first use and shared by every caller.
        singletonInstance ??= new();

        return singletonInstance;
      }
    }

    public bool Equals([CanBeNull] RowNode x, [CanBeNull] RowNode y) {
      if (ReferenceEquals(x, y)) {
        return true;
      }

      if (x == null || y == null) {
        return false;
      }

      //// --- search primary key attribute
      string pkPropertyName = null;
      {
        // As in CompareTo, the key comes from either row's parent, so the result does not depend
        // on which row is attached.
        var pkAttr = x.GetPrimaryKeyAttributeNode();
        if (pkAttr == null) {
          pkAttr = y.GetPrimaryKeyAttributeNode();
        }

        if (pkAttr is not null) {
          pkPropertyName = pkAttr.Name;
        }
      }

      //// --- Copy y into a Dictionary for faster comparing
      HashMap<string, CellNode> otherNodes = new(StringComparer.OrdinalIgnoreCase);
      foreach (CellNode cell in y.Cells) {
        if (!otherNodes.Put(cell.AttributeName, cell)) {
          logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);
        }
      }

      var result = true;
      var ifNotAvailable = false;

      foreach (CellNode cellNode in x.Cells) {
        // A missing cell is not taken to be null; it makes the rows unequal unless the primary key
        // cell decides first.
        if (cellNode.AttributeName is null || !otherNodes.TryGetValue(cellNode.AttributeName, out var otherCellNode)) {
          //// we don't assume missing cells to be null anymore, as this presumes a default value, which looses meaning at cell/table level
          ifNotAvailable = true;
          continue;
        }

        // The primary key cell decides the result at once, and cells after it are not looked at.
        if (string.Equals(pkPropertyName, cellNode.AttributeName, StringComparison.OrdinalIgnoreCase)) {
          // Compare if the current keys are same. Continue.
          // If not, return the comparison result.
          return ObjectComparer.Instance.Equals(cellNode.Value, otherCellNode.Value);
        }

        // before we compared the cells twice - now this is skipped
        result &= ObjectComparer.Instance.Equals(cellNode.Value, otherCellNode.Value);
      }

      if (ifNotAvailable) {
        return false;
      }

      // eg. Current has 2 cells, the other has 3 cells, though all matched.
      if (x.Cells.Count != otherNodes.Count) {
        return false;
      }

      return result;
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Don't care")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Don't care")]
    public int GetHashCode([CanBeNull] RowNode rowNode) {
      // Uses the same rule as RowNode.GetHashCode, so rows equal by key give the same hash code.
      if (rowNode == null) {
        return 0;
      }

      string pkPropertyName = null;
      var pkAttr = rowNode.GetPrimaryKeyAttributeNode();
      if (pkAttr is not null)
        pkPropertyName = pkAttr.Name;

      var hashCode = 0;
      foreach (var cell in rowNode.Cells) {
        if (string.Equals(pkPropertyName, cell.AttributeName, StringComparison.OrdinalIgnoreCase)) {
          return cell.GetHashCode();
        }

        hashCode ^= cell.GetHashCode();
      }

      return hashCode;
    }

    bool IEqualityComparer.Equals([CanBeNull] object xObj, [CanBeNull] object yObj) {
      if (ReferenceEquals(xObj, yObj)) {
        return true;
      }

      if (xObj == null || yObj == null) {
        return false;
      }

      var xRow = xObj as RowNode;
      var yRow = yObj as RowNode;
      // Non-RowNode arguments throw, since only rows can be compared.
      if (xRow == null) {
        throw new ArgumentException("Only RowNode instances are comparable", nameof(xObj));
      }

      if (yRow == null) {
        throw new ArgumentException("Only RowNode instances are comparable", nameof(yObj));
      }

      return this.Equals(xRow, yRow);
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Don't care")]
    int IEqualityComparer.GetHashCode([CanBeNull] object obj) {
      if (obj == null) {
        return 0;
      }

      if (obj is RowNode rowNode) {
        return this.GetHashCode(rowNode);
      }

      throw new ArgumentException("Only RowNode instance are accepted", nameof(obj));
    }
  }

  #endregion
}
