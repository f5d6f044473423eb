// Stand-in for the CAD host's map resource repository (Autodesk.Gis.Map.ResourceManager): outside the host it holds no resources.
namespace Autodesk.Gis.Map.ResourceManager
{
    /// <summary>A resource of the host's repository (a layer, a feature source, a configuration document).</summary>
    public interface IMapResource
    {
        /// <summary>The resource's XML document.</summary>
        string ToXml();
    }

    /// <summary>The host's repository of map resources, known by resource id.</summary>
    public class MapResourceManager
    {
        private static readonly MapResourceManager instance = new MapResourceManager();

        public static MapResourceManager GetInstance()
        {
            return instance;
        }

        /// <summary>The resource under an id; the stand-in's repository is empty, so every id is unknown.</summary>
        public IMapResource GetResource(string resourceId)
        {
            throw new System.ArgumentException("No resource in the map repository: " + resourceId, "resourceId");
        }
    }
}
