using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// This class performs a comparison between two objects that implement IExtensionDescriptor using case insensitive
    /// comparison by name.
    /// </summary>
    internal class DescriptorNameComparer : IComparer
    {
        /// <summary>
        /// Performs a comparison between two objects that implement IExtensionDescriptor using case insensitive
        /// comparison by name.
        /// </summary>
        /// <param name="x">First object.</param>
        /// <param name="y">Second object.</param>
        /// <returns>Peforms a case insensitive comparison by name.</returns>
        public int Compare(object x, object y)
        {
            // Both arguments must implement IExtensionDescriptor or the cast throws. A
            // CaseInsensitiveComparer built this way uses the current culture, and a null Name
            // sorts before any other name.
            return new CaseInsensitiveComparer().Compare(((IExtensionDescriptor)x).Name, ((IExtensionDescriptor)y).Name);
        }
    }

    /// <summary>
    /// This class performs a comparison between two objects that implement IExtensionDescriptor.
    /// </summary>
    internal class DescriptorIndexComparer : IComparer
    {
        /// <summary>
        /// Performs a comparison between two objects that implement IExtensionDescriptor.
        /// </summary>
        /// <param name="x">First object.</param>
        /// <param name="y">Second object.</param>
        /// <returns>Checks the UIIndex which is the order from the XML file.</returns>
        public int Compare(object x, object y)
        {            
            // Orders by UIIndex only. Equal indexes compare as 0, so their relative order is left
            // to the sort algorithm.
            return Comparer.DefaultInvariant.Compare(((IExtensionDescriptor)x).UIIndex, ((IExtensionDescriptor)y).UIIndex);
        }
    }

    /// <summary>
    /// This class performs a comparison between two objects that Network item.
    /// </summary>
    internal class NetworkItemComparer : IComparer
    {
        /// <summary>
        /// Performs a comparison between two NetworkItem objects
        /// </summary>
        /// <param name="x">First object.</param>
        /// <param name="y">Second object.</param>
        /// <returns>Checks the EvaluateOrder which is the order from the XML file.</returns>
        public int Compare(object x, object y)
        {            
            // Both arguments must be NetworkItem objects or the cast throws; only EvaluateOrder is
            // compared.
            return Comparer.DefaultInvariant.Compare(((NetworkItem)x).EvaluateOrder, ((NetworkItem)y).EvaluateOrder);
        }
    }

    /// <summary>
    /// This class represents a group info container.
    /// </summary>
    internal class GroupInfo  
    {
        int groupIndex;
        Hashtable subItems;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="index">Group index.</param>
        public GroupInfo(int index)
        {
            groupIndex = index;
            // SubItems is never null: the table is created here and the reference is never
            // replaced.
            subItems = new Hashtable();
        }

        /// <summary>
        /// Gets the group index.
        /// </summary>
        public int GroupIndex { get { return groupIndex; } }
        /// <summary>
        /// Gets the sub items.
        /// </summary>
        public Hashtable SubItems { get { return subItems; } }
    }

    /// <summary>
    /// This class performs a comparison between two objects that implement IPropertyDefinitionInfo.
    /// </summary>
    internal class GroupInfoComparer : IComparer
    {
        /// <summary>
        /// This class performs a comparison between two objects that implement IPropertyDefinitionInfo.
        /// </summary>
        /// <param name="x">First object.</param>
        /// <param name="y">Second object.</param>
        /// <returns>Checks the GroupIndex to do the comparison.</returns>
        public int Compare(object x, object y)
        {
            // Both arguments must be GroupInfo objects; only GroupIndex is compared, so groups
            // with equal indexes compare as 0.
            return Comparer.DefaultInvariant.Compare(((GroupInfo)x).GroupIndex, ((GroupInfo)y).GroupIndex);
        }
    }

    /// <summary>
    /// This class represents a property container to be used for extraction of CLASS_DEFINITION properties definitions.
    /// </summary>
    internal class PropertyDefinitionInfo
    {
        int countAppearance;
        PropertyDefinitionHolder propertyHolder;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="countAppearance">Number of times a property name appears in the hashtable.</param>
        /// <param name="propertyHolder">Holds the specific property.</param>
        public PropertyDefinitionInfo(int countAppearance, PropertyDefinitionHolder propertyHolder)
        {
            // The starting count is supplied by the caller and can be changed later through
            // CountAppearance.
            this.countAppearance = countAppearance;
            this.propertyHolder = propertyHolder;
        }

        /// <summary>
        /// Gets or sets the number of times a property appears.
        /// </summary>
        public int CountAppearance { get { return countAppearance; } set { countAppearance = value; } }
        /// <summary>
        /// Gets the holding property.
        /// </summary>
        public PropertyDefinitionHolder PropertyHolder { get { return propertyHolder; } }
    }
}
