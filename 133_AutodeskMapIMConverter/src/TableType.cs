namespace Autodesk.Map.IM.Converter;

/// <summary>
///     The type a table is converted to. Each value from Attribute on is the index of its code in
///     AbstractTableConversionJob.TB_F_CLASS_TYPES; Unknown, being negative, stores no type.
/// </summary>
public enum TableType
{
    Unknown = -1,
    Attribute = 0,
    Point = 1,
    Line = 2,
    Polygon = 3,
    Collection = 4,
    Domain = 5,
    DoNotConvert = 6
}
