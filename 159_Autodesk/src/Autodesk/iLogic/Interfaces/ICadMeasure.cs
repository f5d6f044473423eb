namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The Measure object of a rule: measures named entities of the rule's document.
    /// </summary>
    public interface ICadMeasure
    {
    }
}
