using System;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The kind of value a VariantData holds; the native record keeps it as its first int.
  /// </summary>
  public enum VariantDataType
  {
    None,
    Double,
    Int32,
    Boolean,
    DisplayString,
    DateTime,
    DoubleLength,
    DoubleAngle,
    NamedConstant,
    IdentifierString,
    DoubleArea,
    DoubleVolume,
    Point3D,
    Point2D,
    Nat32,
    Int64,
    Nat64,
  }

  /// <summary>
  /// The linear units of a model, as the native layer numbers them.
  /// </summary>
  public enum Units
  {
  }

  /// <summary>
  /// Where a search looks from each item it starts at: the item, the items below it, or both.
  /// </summary>
  [Flags]
  public enum SearchLocations
  {
    Self = 1,
    Descendants = 2,
    DescendantsAndSelf = Self | Descendants,
  }

  /// <summary>
  /// The options of a search condition, as the native condition keeps them.
  /// </summary>
  [Flags]
  public enum SearchConditionOptions
  {
    None = 0,
  }

  /// <summary>
  /// How a search condition compares a property with its value, as the native condition keeps it.
  /// </summary>
  public enum SearchConditionComparison
  {
  }

  /// <summary>
  /// The kinds of primitive that a geometry holds, as the native geometry flags them.
  /// </summary>
  [Flags]
  public enum PrimitiveTypes
  {
    None = 0,
  }

  /// <summary>
  /// What a pick in a view selects, as the native select properties keep it; no file names a member.
  /// </summary>
  public enum SelectionBehavior
  {
  }
}
