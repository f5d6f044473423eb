// Stands in for the feature data access library (OSGeo.FDO): schemas and classes looked up by
// name, and a schema collection made for an owner (the studio passes null).
using System;

namespace OSGeo.FDO.Schema
{
    public partial class FeatureSchemaCollection
    {
        public FeatureSchemaCollection() { }

        public FeatureSchemaCollection(SchemaElement owner) { }

        public FeatureSchema this[string name]
        {
            get
            {
                foreach (FeatureSchema schema in this)
                    if (string.Equals(schema.Name, name, StringComparison.Ordinal))
                        return schema;
                return null;
            }
        }
    }

    public partial class ClassCollection
    {
        public ClassDefinition this[string name]
        {
            get
            {
                foreach (ClassDefinition cls in this)
                    if (string.Equals(cls.Name, name, StringComparison.Ordinal))
                        return cls;
                return null;
            }
        }
    }
}
