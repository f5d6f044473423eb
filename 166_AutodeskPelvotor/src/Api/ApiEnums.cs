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
  /// How a tessellation tells the inside of overlapping contours, as the native layer numbers it; no file names a member.
  /// </summary>
  public enum TessellationWindingRule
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

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// How a viewpoint's near and far distances are set, as the native viewpoint keeps them; no file names a member.
  /// </summary>
  public enum ViewpointDistanceType
  {
  }

  /// <summary>
  /// How a viewpoint's image fits the view, as the native viewpoint keeps it; no file names a member.
  /// </summary>
  public enum ViewpointImageFit
  {
  }

  /// <summary>
  /// A camera's projection, as the native camera keeps it; no file names a member.
  /// </summary>
  public enum ViewpointProjection
  {
  }

  /// <summary>
  /// How a viewpoint renders the model, as the native viewpoint keeps it; no file names a member.
  /// </summary>
  public enum ViewpointRenderStyle
  {
  }

  /// <summary>
  /// How a viewpoint lights the model, as the native viewpoint keeps it; no file names a member.
  /// </summary>
  public enum ViewpointLighting
  {
  }

  /// <summary>
  /// The navigation mode a viewpoint's camera is driven in, as the native tool numbers it; no file names a member.
  /// </summary>
  public enum CameraMode
  {
  }

  /// <summary>
  /// Whether a clip-plane set cuts by planes or by a box, as the native set keeps it; no file names a member.
  /// </summary>
  public enum ClipPlaneSetMode
  {
  }

  /// <summary>
  /// How a saved-viewpoint animation moves between its viewpoints, as the native animation keeps it; no file names a member.
  /// </summary>
  public enum SavedViewpointAnimationSmoothing
  {
  }
  /// <summary>
  /// What a clip plane is aligned to, as the native plane keeps it; no file names a member.
  /// </summary>
  public enum ClipPlaneAlignment
  {
  }

  /// <summary>
  /// Whether a clip plane is on, as the native plane keeps it; no file names a member.
  /// </summary>
  public enum ClipPlaneState
  {
  }

  /// <summary>
  /// What the measure tool measures, as the native tool keeps it; no file names a member.
  /// </summary>
  public enum MeasurementType
  {
  }

  /// <summary>
  /// The kind of a sheet of a document, as the native sheet keeps it; no file names a member.
  /// </summary>
  public enum SheetType
  {
  }

  /// <summary>
  /// How a viewpoint projects for stereo viewing, as the native viewer keeps it; no file names a member.
  /// </summary>
  public enum ViewpointStereoProjection
  {
  }
}
