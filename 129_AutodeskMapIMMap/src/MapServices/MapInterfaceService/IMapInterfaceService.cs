using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Map.MapServices.MapInterfaceService
{
    /// <summary>
    /// Provides methods to load/unload Topobase objects.
    /// </summary>
    public interface IMapInterfaceService : IMapService
    {
        /// <summary>
        /// Gets the map interface.
        /// </summary>
        /// <value>The map interface.</value>
        MapInterface MapInterface { get; }
    }
}
