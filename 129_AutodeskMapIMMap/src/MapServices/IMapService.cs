using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Map.MapServices
{
    /// <summary>
    /// A base interface for the services a map offers (selection, digitizing, editing, documents);
    /// they are registered with and looked up in the application's <see cref="ServiceRegistry"/>.
    /// </summary>
    public interface IMapService : IService
    {
    }
}
