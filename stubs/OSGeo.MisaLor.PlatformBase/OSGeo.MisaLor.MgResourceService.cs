// Stand-in for the map platform's resource service (OSGeo.MisaLor.MgResourceService), which the
// map server runs. No server is here: the class only carries the type that the feature-service
// wrappers hand around.
namespace OSGeo.MisaLor
{
    public partial class MgResourceService : MgDisposable
    {
    }
}
