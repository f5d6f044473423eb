using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    /// <summary>
    /// A property whose value is picked from a list that depends on the row: the (value, text)
    /// choices for an item, and the text shown for a value.
    /// </summary>
    public interface IDynamicChoice
    {
        IList<KeyValuePair<object, string>> GetChoices(DynamicPropertyItem dynamicPropertyItem);

        object GetFormattedValue(object component, DynamicPropertyItem dynamicPropertyItem);
    }
}
