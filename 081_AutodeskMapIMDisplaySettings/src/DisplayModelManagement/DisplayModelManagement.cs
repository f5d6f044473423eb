// The display-model interfaces of the program's display layer (Autodesk.Map.IM.Display.DisplayModelManagement),
// which no part holds: only the members their callers (076's StructureInternalDocument, 046's display-model
// panel) use. The graphics generator that hands them out is a service of the hosting application.
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Display.DisplayModelManagement
{
  /// <summary>
  /// A display model: the maps generated from one display-model file.
  /// </summary>
  public interface IDisplayModel
  {
    /// <summary>
    /// The model's id in its repository.
    /// </summary>
    string ResourceId { get; }

    /// <summary>
    /// The model's definition (a <see cref="Schema.DisplayModelType"/>).
    /// </summary>
    object Definition { get; }

    IList<IDisplayModelMap> Maps { get; }

    /// <summary>
    /// The map of the given resource id, or null.
    /// </summary>
    IDisplayModelMap this[string mapResourceId] { get; }

    /// <summary>
    /// Makes the model draw into the document of the given name.
    /// </summary>
    void EnforceDocumentName(string documentName);

    /// <summary>
    /// Removes the given map from this display model; false if it was not part of it.
    /// </summary>
    bool RemoveMap(IDisplayModelMap map);
  }

  /// <summary>
  /// One map of a display model.
  /// </summary>
  public interface IDisplayModelMap
  {
    /// <summary>
    /// The map's id in its repository.
    /// </summary>
    string ResourceId { get; }

    /// <summary>
    /// The map's definition (a <see cref="Schema.DisplayModelMapType"/>).
    /// </summary>
    object Definition { get; }

    /// <summary>
    /// The display model this map belongs to.
    /// </summary>
    IDisplayModel DisplayModel { get; }

    /// <summary>The map's layers that show the given feature class.</summary>
    IList<IDisplayModelLayer> GetLayers(Autodesk.Map.IM.Data.FeatureClass featureClass);
  }

  /// <summary>A layer of a display-model map: the feature class it shows.</summary>
  public interface IDisplayModelLayer
  {
    string Name { get; }

    string FeatureClassName { get; }

    IDisplayModelMap Map { get; }
  }

  /// <summary>
  /// Compares resource ids: paths in a repository, whatever their case and slashes.
  /// </summary>
  public sealed class ResourceIdComparer : IEqualityComparer<string>
  {
    public static readonly ResourceIdComparer Instance = new ResourceIdComparer();

    private ResourceIdComparer() { }

    public bool Equals(string x, string y)
    {
      return string.Equals(Normalize(x), Normalize(y), StringComparison.OrdinalIgnoreCase);
    }

    public int GetHashCode(string resourceId)
    {
      string normalized = Normalize(resourceId);
      return normalized == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(normalized);
    }

    private static string Normalize(string resourceId)
    {
      return resourceId == null ? null : resourceId.Replace('\\', '/').TrimEnd('/');
    }
  }
}
