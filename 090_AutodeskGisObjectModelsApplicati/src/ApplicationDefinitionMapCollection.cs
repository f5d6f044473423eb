using System;
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for a collection of Map elements in
    /// the Fusion Application Definition schema
    /// </summary>
    public class ApplicationDefinitionMapCollection : ApplicationDefinitionObjectCollection
    {

        public ApplicationDefinitionMapCollection()
        { 
        }
        
        /// <summary>
        /// Adds a Map to the collection
        /// </summary>
        public void AddMap(ApplicationDefinitionMap map)
        {
            this.Add(map);
        }

        /// <summary>
        /// Gets the map at the specified index
        /// </summary>
        public ApplicationDefinitionMap GetMap(int index)
        {
            ApplicationDefinitionMap map = null;
            // Returns null for an index out of range instead of throwing.
            if ((index >= 0) && index < Count)
            {
                map = this[index] as ApplicationDefinitionMap;
            }
            return map;
        }

        /// <summary>
        /// Removes the map at the specified index
        /// </summary>
        public void RemoveMap(int index)
        {
            ApplicationDefinitionMap map = this.GetMap(index);

            if (map != null)
            {
                this.Remove(map);
            }
        }

        /// <summary>
        /// Exports the maps in this collection
        /// as an array of MapType type objects
        /// in the Fusion Application Definition xsd implementation
        /// </summary>
        /// <returns>An array of MapType objects</returns>
        public MapType[] GetAsXmlItems()
        {
            // The array is sized from Count before the loop, so every slot is filled in
            // enumeration order.
            MapType[] maps = new MapType[Count];
            if (Count > 0)
            {
                int i = 0;
                foreach (ApplicationDefinitionMap map in this)
                {
                    maps[i] = (MapType)map.GetAsXmlObject();
                    i = i +1;
                }
            }
            return maps;
        }

        /// <summary>
        /// Populates the collection from the specified array of
        /// MapType type objects in the Fusion Application Definition
        /// xsd implementation.
        /// </summary>
        public void SetFromXmlItems(MapType[] xmlItems)
        {
            this.Clear();

            if (xmlItems != null)
            {
                foreach (MapType xmlItem in xmlItems)
                {
                    // A null entry in the input gives a null map, which is still added to the
                    // collection.
                    ApplicationDefinitionMap map = ApplicationDefinitionMap.FromXmlObject(xmlItem);
                    this.AddMap(map);
                }
            }
        }
    }
}
