namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The rule runtime as other programs drive it: whether rules run, and whether events run
    /// them.
    /// </summary>
    public interface IiLogicAutomation
    {
        bool RulesEnabled { get; set; }

        bool RulesOnEventsEnabled { get; set; }
    }
}
