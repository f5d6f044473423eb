namespace Autodesk.Map.IM.Modules.ElectricCE.Tracing
{
    /// <summary>
    /// Kinds of search template that CE tracing adds to the common ones. CE has none of its own:
    /// its factory's template dictionary is empty, so the loops over this enum create nothing.
    /// </summary>
    internal enum CESearchTemplateType
    {
    }
}
