// The display-model repository of the program's display layer (Autodesk.Map.IM.Display.DisplayModelManagement),
// which no part holds: only the members their callers (046's display-model panel and plot extensions) use.
// A repository is a folder of display-model files; a model's resource id is its path inside that folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Map.IM.Display.DisplayModelManagement.Schema;
using Autodesk.Map.IM.Display.Settings;

namespace Autodesk.Map.IM.Display.DisplayModelManagement
{
  /// <summary>
  /// A store of display models.
  /// </summary>
  public interface IDisplayModelRepository
  {
    DirectoryInfo RepositoryDirectory { get; }

    /// <summary>
    /// Loads the display model of the given resource id.
    /// </summary>
    /// <exception cref="ResourceDoesNotExistException">No such model.</exception>
    /// <exception cref="ResourceInvalidException">The model's file can not be read.</exception>
    IDisplayModel Load(string resourceId);
  }

  /// <summary>
  /// Makes the repository of a folder.
  /// </summary>
  public static class DisplayModelsRepositoryFactory
  {
    public static IDisplayModelRepository Create(DirectoryInfo repositoryDirectory, ISettings settings)
    {
      if (repositoryDirectory == null)
        throw new ArgumentNullException("repositoryDirectory");

      return new FolderDisplayModelRepository(repositoryDirectory);
    }

    private sealed class FolderDisplayModelRepository : IDisplayModelRepository
    {
      public FolderDisplayModelRepository(DirectoryInfo repositoryDirectory)
      {
        RepositoryDirectory = repositoryDirectory;
      }

      public DirectoryInfo RepositoryDirectory { get; private set; }

      public IDisplayModel Load(string resourceId)
      {
        if (string.IsNullOrEmpty(resourceId))
          throw new ResourceDoesNotExistException(resourceId);

        string path = Path.IsPathRooted(resourceId) ? resourceId : Path.Combine(RepositoryDirectory.FullName, resourceId);
        if (!File.Exists(path))
          throw new ResourceDoesNotExistException(resourceId);

        DisplayModelType definition;
        try
        {
          using (var stream = File.OpenRead(path))
            definition = (DisplayModelType)new XmlSerializer(typeof(DisplayModelType)).Deserialize(stream);
        }
        catch (InvalidOperationException ex)
        {
          throw new ResourceInvalidException(resourceId, ex);
        }

        return new DisplayModel(resourceId, definition);
      }

      public override bool Equals(object obj)
      {
        var other = obj as FolderDisplayModelRepository;
        return other != null && string.Equals(Path.GetFullPath(other.RepositoryDirectory.FullName).TrimEnd('\\', '/'),
          Path.GetFullPath(RepositoryDirectory.FullName).TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
      }

      public override int GetHashCode()
      {
        return Path.GetFullPath(RepositoryDirectory.FullName).TrimEnd('\\', '/').ToUpperInvariant().GetHashCode();
      }
    }

    private sealed class DisplayModel : IDisplayModel
    {
      private readonly List<IDisplayModelMap> maps;

      public DisplayModel(string resourceId, DisplayModelType definition)
      {
        ResourceId = resourceId;
        Definition = definition;
        maps = (definition.Maps ?? new List<DisplayModelMapType>())
          .Select(map => (IDisplayModelMap)new DisplayModelMap(this, resourceId + "/" + map.Name, map)).ToList();
      }

      public string ResourceId { get; private set; }

      public object Definition { get; private set; }

      public IList<IDisplayModelMap> Maps
      {
        get { return maps; }
      }

      public IDisplayModelMap this[string mapResourceId]
      {
        get { return maps.FirstOrDefault(map => ResourceIdComparer.Instance.Equals(map.ResourceId, mapResourceId)); }
      }

      public string DocumentName { get; private set; }

      public void EnforceDocumentName(string documentName)
      {
        DocumentName = documentName;
      }

      public bool RemoveMap(IDisplayModelMap map)
      {
        return maps.Remove(map);
      }
    }

    private sealed class DisplayModelMap : IDisplayModelMap
    {
      public DisplayModelMap(IDisplayModel displayModel, string resourceId, DisplayModelMapType definition)
      {
        DisplayModel = displayModel;
        ResourceId = resourceId;
        Definition = definition;
      }

      public IDisplayModel DisplayModel { get; private set; }

      public string ResourceId { get; private set; }

      public object Definition { get; private set; }

      public IList<IDisplayModelLayer> GetLayers(Autodesk.Map.IM.Data.FeatureClass featureClass)
      {
        if (featureClass == null)
          throw new ArgumentNullException("featureClass");
        var definition = (DisplayModelMapType)Definition;
        return (definition.Layers ?? new List<DisplayModelLayerType>())
          .Where(layer => string.Equals(layer.FeatureClass, featureClass.Name, StringComparison.OrdinalIgnoreCase))
          .Select(layer => (IDisplayModelLayer)new DisplayModelLayer(this, layer))
          .ToList();
      }
    }

    private sealed class DisplayModelLayer : IDisplayModelLayer
    {
      public DisplayModelLayer(IDisplayModelMap map, DisplayModelLayerType definition)
      {
        Map = map;
        Name = definition.Name;
        FeatureClassName = definition.FeatureClass;
      }

      public string Name { get; private set; }

      public string FeatureClassName { get; private set; }

      public IDisplayModelMap Map { get; private set; }
    }
  }

  /// <summary>
  /// A display model could not be had from its repository.
  /// </summary>
  public class DisplayModelException : System.Exception
  {
    public DisplayModelException(string resourceId, string message, System.Exception innerException)
      : base(message, innerException)
    {
      ResourceId = resourceId;
    }

    public string ResourceId { get; private set; }
  }

  public class ResourceDoesNotExistException : DisplayModelException
  {
    public ResourceDoesNotExistException(string resourceId)
      : base(resourceId, "The display model '" + resourceId + "' does not exist.", null) { }
  }

  public class ResourceExistsException : DisplayModelException
  {
    public ResourceExistsException(string resourceId)
      : base(resourceId, "The display model '" + resourceId + "' exists already.", null) { }
  }

  public class ResourceInvalidException : DisplayModelException
  {
    public ResourceInvalidException(string resourceId, System.Exception innerException)
      : base(resourceId, "The display model '" + resourceId + "' is invalid.", innerException) { }
  }

  /// <summary>
  /// Names the display model that was selected: its resource id and, when loaded, the model.
  /// </summary>
  public class DisplayModelEventArgs : EventArgs
  {
    public DisplayModelEventArgs(string resourceId, IDisplayModel displayModel)
    {
      ResourceId = resourceId;
      DisplayModel = displayModel;
    }

    public string ResourceId { get; private set; }

    public IDisplayModel DisplayModel { get; private set; }
  }
}

namespace Autodesk.Map.IM.Display.DisplayModelManagement.Schema
{
  /// <summary>
  /// A display-model file: its name and maps.
  /// </summary>
  [XmlRoot("DisplayModel")]
  public class DisplayModelType
  {
    public string Name { get; set; }

    [XmlArrayItem("Map")]
    public List<DisplayModelMapType> Maps { get; set; }
  }

  /// <summary>
  /// One map of a display-model file.
  /// </summary>
  public class DisplayModelMapType
  {
    public string Name { get; set; }

    /// <summary>The code of the map's coordinate system, if it names one.</summary>
    public string CoordinateSystem { get; set; }

    [XmlArrayItem("Layer")]
    public List<DisplayModelLayerType> Layers { get; set; }
  }

  /// <summary>
  /// One layer of a display-model map: its name and the feature class it shows.
  /// </summary>
  public class DisplayModelLayerType
  {
    public string Name { get; set; }

    public string FeatureClass { get; set; }
  }
}
