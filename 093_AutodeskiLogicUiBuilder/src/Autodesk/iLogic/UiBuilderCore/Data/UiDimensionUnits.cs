namespace Autodesk.iLogic.UiBuilderCore.Data
{
    /// <summary>The units of a form element's dimension.</summary>
    public enum UiDimensionUnits
    {
        /// <summary>Device-independent pixels (96 to the inch).</summary>
        Pixels,
        /// <summary>Multiples of the element font's em size.</summary>
        Em,
        /// <summary>Inches of 96 device-independent pixels.</summary>
        Inches
    }
}
