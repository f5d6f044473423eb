// Stand-in for the map platform's feature service (OSGeo.MisaLor.MgFeatureService), which the
// map server runs. No map server is here: every request is refused (see
// OSGeo.MisaLor.MgFeatureService.132.cs).
namespace OSGeo.MisaLor
{
    public partial class MgFeatureService : MgDisposable
    {
    }
}
