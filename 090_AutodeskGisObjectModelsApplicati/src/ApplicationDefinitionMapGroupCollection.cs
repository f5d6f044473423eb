using System;
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for a collection of MapGroup objects
    /// in the Fusion Application Definition schema.
    /// This is a container for MapDefinition objects.
    /// </summary>
    public class ApplicationDefinitionMapGroupCollection : ApplicationDefinitionObjectCollection
    {
        /// <summary>
        /// Creates a new ApplicationDefinitionMapGroupCollection object
        /// that is a collection of MapGroup objects
        /// with the id as the property of each object which allows 
        /// the containers themselves to be distinguished.
        /// </summary>
        public ApplicationDefinitionMapGroupCollection()
        {
        }
        
        /// <summary>
        /// Adds a MapGroup container to the collection along with the default map toolbar controls
        /// </summary>
        /// <param name="initialMapResource">Can be null if there are no resources to add as controls.</param>
        public void AddDefaultControls(TeltaTro initialMapResource)
        {
            this.AddDefaultControls(initialMapResource, false);
        }

        /// <summary>
        /// Adds a MapGroup container to the collection along with the default map toolbar controls
        /// </summary>
        public void AddDefaultControls(TeltaTro initialMapResource, bool isTiled)
        {
            // Create a new map group container with its default commands
            ApplicationDefinitionMapGroup groupContainer = new ApplicationDefinitionMapGroup();
            // The default group always holds one MisaLor map, with or without a resource.
            ApplicationDefinitionMap map = new ApplicationDefinitionMap(ApplicationDefinitionMap.TYPE_MISALOR);
            // A resource with an empty name is treated like no resource: the group gets DEFAULT_ID
            // and the map gets no ResourceId.
            if ((initialMapResource != null) && (initialMapResource.Name.Length > 0))
            {
                groupContainer.Id = initialMapResource.Name;
                // A tiled map is written with SingleTile "false"; an untiled one with "true".
                map.SingleTile = (isTiled) ? "false" : "true";
                ((ApplicationDefinitionMapCustomContent)map.CustomContent).ResourceId = initialMapResource.ToString(); // NOXLATE
            }
            else
            {
                groupContainer.Id = ApplicationDefinitionMapGroup.DEFAULT_ID;
            }
            // If a group with this id already exists the new group is not added, yet the map is
            // still added to the unattached group and so is lost.
            AddMapGroup(groupContainer);
            groupContainer.Maps.AddMap(map);
        }

        /// <summary>
        /// Adds a MapGroup to this collection
        /// </summary>
        /// <param name="mapGroup">The MapGroup to add</param>
        public void AddMapGroup(ApplicationDefinitionMapGroup mapGroup)
        {
            // Ids are kept unique: a group whose id is already present is dropped silently, and a
            // null id matches the first group with a null id.
            if (GetMapGroup(mapGroup.Id) == null)
            {
                this.Add(mapGroup);
            }
        }

        /// <summary>
        /// Returns the container with the specified id.
        /// </summary>
        /// <param name="id">The id of the container</param>
        /// <returns>An ApplicationDefinitionMapGroup container or null if the specified id
        /// does not match a container in this collection</returns>
        public ApplicationDefinitionMapGroup GetMapGroup(string id)
        {
            ApplicationDefinitionMapGroup mapGroup = null;
            foreach (ApplicationDefinitionMapGroup group in this)
            {
                // Ordinal, case-sensitive comparison; the first match wins.
                if (group.Id == id)
                {
                    mapGroup = group;
                    break;
                }
            }
            return mapGroup;
        }

        /// <summary>
        /// Removes the container with the specified id.
        /// Does nothing if a container with the specified id
        /// does not exist.
        /// </summary>
        public void RemoveContainer(string id)
        {
            ApplicationDefinitionMapGroup mapGroup = this.GetMapGroup(id);

            if (mapGroup != null)
            {
                this.Remove(mapGroup);
            }
        }

        /// <summary>
        /// Exports the MapGroup containers in this collection
        /// as an array of MapGroupType type objects in the Fusion
        /// Application Definition xsd implementation.
        /// </summary>
        /// <returns>An array of MapGroupType type objects
        /// in the Fusion Application Definition xsd implementation.</returns>
        public MapGroupType[] GetAsXmlItems()
        {
            MapGroupType[] mapGroups = new MapGroupType[Count];
            if (Count > 0)
            {
                int i = 0;
                foreach (ApplicationDefinitionMapGroup mapGroup in this)
                {
                    mapGroups[i] = (MapGroupType)mapGroup.GetAsXmlObject();
                    i = i + 1;
                }
            }
            return mapGroups;
        }

        /// <summary>
        /// Populates the collection from the specified array of
        /// MapGroupType type objects in the Fusion Application Definition xsd implementation.
        /// </summary>
        public void SetFromXmlItems(MapGroupType[] xmlItems)
        {
            this.Clear();

            if (xmlItems != null)
            {
                foreach (MapGroupType xmlItem in xmlItems)
                {
                    ApplicationDefinitionMapGroup mapGroup = ApplicationDefinitionMapGroup.FromXmlObject(xmlItem);
                    // Groups read from XML with a repeated id are dropped here, so only the first
                    // of each id survives.
                    this.AddMapGroup(mapGroup);
                }
            }
        }
    }
}
