namespace Autodesk.Map.IM.Converter;

/// <summary>
///     The state of a schema for the converter, read from which of TB_VERSION (the Topobase structures) and
///     TB_CONVERTER (the converter's status table) it holds.
/// </summary>
public enum ConverterState
{
    /// <summary>Neither TB_VERSION nor TB_CONVERTER.</summary>
    UntouchedSchema,

    /// <summary>TB_CONVERTER only: the converter has opened the schema, which has no Topobase structures yet.</summary>
    OpenedSchema,

    /// <summary>TB_VERSION and TB_CONVERTER: Topobase structures exist, but the conversion is not complete.</summary>
    IncompleteConversion,

    /// <summary>TB_VERSION without TB_CONVERTER: a valid Topobase document.</summary>
    ValidTopobaseDocument
}
