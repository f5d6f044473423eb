namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// Defines unit group of field with DataImport option.
/// </summary>
public enum UnitGroup
{

  /// <summary>
  /// Do not translate from import data to internal units
  /// </summary>
  None = 0,

  /// <summary>
  /// Translate as length data from import to internal units
  /// </summary>
  Length = 1 << 13,

  /// <summary>
  /// Translate as area data from import to internal units
  /// </summary>
  Area = 1 << 12 | Length,

  /// <summary>
  /// Translate as volume data from import to internal units
  /// </summary>
  Volume = 1 << 14,

  /// <summary>
  /// Translate as angle data from import to internal units
  /// </summary>
  Angle = 1 << 15,
}
}
