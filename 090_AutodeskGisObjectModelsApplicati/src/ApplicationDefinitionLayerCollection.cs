namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for a collection of Layer elements in
    /// the Fusion Application Defition schema
    /// </summary>
    public class ApplicationDefinitionLayerCollection : ApplicationDefinitionObjectCollection
    {
        public ApplicationDefinitionLayerCollection() 
        { 
        }
        
        /// <summary>
        /// Adds a layer to the collection
        /// </summary>
        public void AddLayer(string layer)
        {
            // No check for duplicates or null; the list keeps whatever it is given.
            this.Add(layer);
        }

        /// <summary>
        /// Gets the layer at the specified index
        /// </summary>
        public string GetLayer(int index)
        {
            string layer = null;
            if ((index >= 0) && index < Count)
            {
                // Returns null rather than throwing when the index is out of range or the entry is
                // not a string.
                layer = this[index] as string;
            }
            return layer;
        }

        /// <summary>
        /// Removes the layer at the specified index
        /// </summary>
        public void RemoveLayer(int index)
        {
            string layer = this.GetLayer(index);

            if (layer != null)
            {
                // Removes by value, so with duplicate names the first equal entry goes, which may
                // not be the one at index.
                this.Remove(layer);
            }
        }

    }
}
