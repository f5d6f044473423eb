using System;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport;

/// <summary>
/// The cell lookups of <see cref="AbstractTableHandler{V}"/> that its callers use.
/// </summary>
public abstract partial class AbstractTableHandler<V>
{
  /// <summary>
  /// Gets the cell of a row that holds a specific attribute; names are compared without case.
  /// </summary>
  /// <returns>The <see cref="CellNode"/> if the row has one for the attribute, <c>null</c> otherwise.</returns>
  public CellNode GetRowAttribute(RowNode dataRow, string attributeName)
  {
    if (dataRow == null) {
      throw new ArgumentNullException(nameof(dataRow));
    }
    if (attributeName == null) {
      throw new ArgumentNullException(nameof(attributeName));
    }
    foreach (CellNode cell in dataRow.Cells) {
      if (string.Equals(cell.AttributeName, attributeName, StringComparison.InvariantCultureIgnoreCase)) {
        return cell;
      }
    }
    return null;
  }

  /// <summary>
  /// Gets the key that a row holds in a specific attribute.
  /// </summary>
  /// <exception cref="AttributeValueNotFoundException">The row has no cell for the attribute.</exception>
  /// <exception cref="InvalidAttributeValueException">The cell is null or holds no key.</exception>
  public long GetCellAsKey(RowNode dataRow, string attributeName)
  {
    CellNode cellNode = GetRequiredRowAttribute(dataRow, attributeName, true);
    long key;
    if (!IsKeyValueCell(cellNode, out key)) {
      throw new InvalidAttributeValueException(ReadXmlName((V)dataRow.Parent), attributeName);
    }
    return key;
  }

  /// <summary>
  /// Gets the attribute definition of the table whose row holds the cell.
  /// </summary>
  public TableAttributeNode GetAttributeDefinition(CellNode cellNode)
  {
    if (cellNode == null) {
      throw new ArgumentNullException(nameof(cellNode));
    }
    V structureNode = (V)cellNode.Parent.Parent;
    return GetAttributeDefinition(ReadXmlName(structureNode), cellNode.AttributeName);
  }

  /// <summary>
  /// Tells whether a structure node is of the kind that this handler reads.
  /// </summary>
  private static bool VerifyStructureNodeType(StructureNode structureNode, out V tableInstance)
  {
    tableInstance = structureNode as V;
    return tableInstance != null;
  }
}
