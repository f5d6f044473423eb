// The display-model interfaces of the program's display layer (Autodesk.Map.IM.Display.DisplayModelManagement),
// which no part holds: only the members their callers (076's StructureInternalDocument) use. The graphics
// generator that hands them out is a service of the hosting application.
namespace Autodesk.Map.IM.Display.DisplayModelManagement
{
  /// <summary>
  /// A display model: the maps generated from one display-model file.
  /// </summary>
  public interface IDisplayModel
  {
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
    /// The display model this map belongs to.
    /// </summary>
    IDisplayModel DisplayModel { get; }
  }
}
