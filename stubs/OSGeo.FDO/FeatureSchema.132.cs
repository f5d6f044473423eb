// Stands in for the feature data access library (OSGeo.FDO): the classes of a feature schema.
namespace OSGeo.FDO.Schema
{
    public partial class FeatureSchema
    {
        private ClassCollection classes;

        public ClassCollection Classes => classes ?? (classes = new ClassCollection());
    }
}
