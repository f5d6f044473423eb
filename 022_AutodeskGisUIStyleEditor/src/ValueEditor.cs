/*
 * Defines an internal contract for editors exposing a string value, a settable length unit and a
 * change event.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.UI.StyleEditor
{
    public delegate void ValueChangedDelegate(object sender);

    internal interface ValueEditor
    {
        event ValueChangedDelegate ValueChanged;
        /// <summary>
        /// Write-only, so callers can assign the unit but cannot read it back through this
        /// interface.
        /// </summary>
        LengthUnit Unit { set; }
        string Value { get; set; }
    }
}
