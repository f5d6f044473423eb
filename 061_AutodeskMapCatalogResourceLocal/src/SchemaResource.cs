/*
 * Represents a feature schema node in local storage. Unlike the file resources, it takes a
 * ready-made URI and the FeatureSchema type straight from its caller. It reports the same four
 * storage capabilities and returns the inherited item collection as is.
 */
using Autodesk.Map.Catalog.Resource;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Ext;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Schema resource in local file system
    /// </summary>
    public class SchemaResource : Resource
    {
        /// <summary>
        /// The URI goes to the base constructor unchanged, and this constructor sets no identifier
        /// or display name.
        /// </summary>
        internal SchemaResource(LocalResourceStorage storage, ResourceURI resourceURI)
            :base(storage, resourceURI, ResourceType.FeatureSchema)
        {
        }

        /// <summary>
        /// Implement the capabilities
        /// </summary>
        public override int Capabilities
        {
            get
            {
                // The four capability flags are combined into one bit mask returned as an integer.
                ResourceStorageCapability capability = (ResourceStorageCapability.SUPPORT_SEARCH |
                    ResourceStorageCapability.SUPPORT_LIST |
                    ResourceStorageCapability.SUPPORT_STORE |
                    ResourceStorageCapability.SUPPORT_REMOVE);
                return (int)capability;
            }
        }

        /// <summary>
        /// Items
        /// </summary>
        public override GenericCollection<IComposite> Items
        {
            get
            {
                // This class does not create _items, so it returns the inherited field as is.
                return _items;
            }
        }

        /// <summary>
        /// Implement the CIP type based resource implementation
        /// </summary>
        public override string GetCIPType()
        {
            // Fixed CIP type label for a schema node.
            return "Schema in local";
        }
    }
}
