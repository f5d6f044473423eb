namespace Autodesk.iLogic.Interfaces
{
    /// <summary>How a rule form was closed, or what its button asks the rule to do.</summary>
    public enum FormResult
    {
        None,
        Continue,
        Cancel,
        CloseAndRunRule,
        ApplyValuesCloseAndRunRule,
        RuleExternalCloseAndRunRule,
        RuleExternalApplyValuesCloseAndRunRule,
        iLOK,
        iLCancel,
        iLDone,
        iLClose
    }

    /// <summary>What a rule gets back when a form it showed is closed.</summary>
    public interface FormReturnValue
    {
        FormResult Result { get; }
        string RuleName { get; }
    }
}
