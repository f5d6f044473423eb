namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// When an error of a rule happened: while compiling it, while running it, while an event ran
    /// it, or while its text was prepared for compiling.
    /// </summary>
    public enum ExceptionContext
    {
        Compile,
        Runtime,
        EventDrivenRule,
        PreRuleProcessing,
    }
}
