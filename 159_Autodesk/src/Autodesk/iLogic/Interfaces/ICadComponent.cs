namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The Component object of a rule: components of the rule's assembly by name.
    /// </summary>
    public interface ICadComponent
    {
        bool StylesInEnglish { get; set; }
    }
}
