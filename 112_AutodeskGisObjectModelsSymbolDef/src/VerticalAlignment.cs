namespace Autodesk.Gis.ObjectModels.SymbolDefinition
{
    /// <summary>
    /// This enumeration encapsulates a vertical alignment style
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// Implicit values count up from zero, so member order fixes each alignment's number.
        /// </summary>
        Bottom,
        Baseline,
        Halfline,
        Capline,
        Top
    }
}
