// Stand-in for the map platform's resource identifier (OSGeo.MisaLor.MgResourceIdentifier): the
// text of a repository resource id such as "Library://Data/Roads.FeatureSource".
namespace OSGeo.MisaLor
{
    public partial class MgResourceIdentifier : MgDisposable
    {
        private readonly string resource;

        public MgResourceIdentifier(string resource)
        {
            this.resource = resource;
        }

        public override string ToString()
        {
            return resource;
        }
    }
}
