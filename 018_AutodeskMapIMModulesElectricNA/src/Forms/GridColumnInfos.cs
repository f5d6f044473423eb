using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
  /// <summary>
  /// Represents a collection of <see cref="GridColumnInfo"/>
  /// </summary>
  public class GridColumnInfos : List<GridColumnInfo>
  {
    /// <summary>
    /// Gets access to the GridColumnInfo for the AttributeName
    /// </summary>
    public GridColumnInfo this[string columnName]
    {
      // Linear search with case-insensitive, culture-aware matching on the attribute name. Returns
      // null when no column matches.
      get
      {
        foreach (GridColumnInfo gridColumnInfo in this)
        {
          if (gridColumnInfo.Attribute.Name.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
          {
            return gridColumnInfo;
          }
        }
        return null;
      }
    }

    public GridColumnInfos()
    {}

    public GridColumnInfos(int capacity)
      : base(capacity)
    {}

    /// <summary>
    /// Finds the specified GridColumnInfo
    /// </summary>
    /// <param name="info">The info to find</param>
    /// <param name="nameOnly">ignore the orderindex and look only for the name</param>
    public bool Contains(GridColumnInfo info, bool nameOnly)
    {
      string name = info.Attribute.Name;
      foreach (GridColumnInfo gridColumnInfo in this)
      {
        if (name.Equals(gridColumnInfo.Attribute.Name))
        {
          return true;
        }
      }
      return false;
    }
  }
}
