/*
 * Holds the default label and updates labels for markups, either with one value for all of them or
 * with a value for each markup taken from a dictionary.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ILabelProcessor
    {
        LabelData DefaultLabel { get; set; }

        void UpdateLabels(object val, ICollection<IMarkup> markups, LabelPropertyType type);

        void UpdateLabels(IDictionary<IMarkup, object> markups, LabelPropertyType type);

        void UpdateLabelsContent(ICollection<IMarkup> markups);

        /// <summary>
        /// Clears label content for one Href.
        /// </summary>
        void ClearLabelContent(string href);
    }
}
