namespace Autodesk.Gis.ObjectModels.SymbolDefinition
{
    /// <summary>
    /// This enumeration encapsulates a vertex join style
    /// </summary>
    public enum VertexJoin
    {
        /// <summary>
        /// Values are implicit from zero, so reordering or inserting members changes each join's
        /// number.
        /// </summary>
        None,
        Bevel,
        Round,
        Miter
    }
}
