namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What an export of parameters to XML holds.
    /// </summary>
    public enum XmlSaveOption
    {
        KeyParametersOnly,
        DominantParametersOnly,
        AllLogicWithValuesAndProperties,
    }
}
