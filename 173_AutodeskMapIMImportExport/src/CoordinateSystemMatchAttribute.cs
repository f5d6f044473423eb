namespace Autodesk.Map.IM.ImportExport;

/// <summary>
/// Attribute used to instruct the prerequisites system that instances of <see cref="Prerequisite"/> should
/// check if the coordinate system is available and match the coordinate system in the exported XML.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class CoordinateSystemMatchAttribute : PrerequisiteAttribute
{
  /// <summary>
  /// Instantiates a new instance of the <see cref="CoordinateSystemMatchAttribute"/> class.
  /// </summary>
  public CoordinateSystemMatchAttribute()
  {
    // By default both coordinate systems must be present; a null coordinate system passes only if
    // AllowNull is set to true.
    AllowNull = false;
  }

  /// <summary>
  /// Gets or sets a <see cref="System.Boolean"/> value indicating if the coordinate systems are allowed
  /// to be null.
  /// </summary>
  /// <value>
  /// <c>true</c> if the coordinate systems are allowed to be null, <c>false</c> otherwise.
  /// </value>
  public bool AllowNull
  {
    get; set;
  }
}
