namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// The answer given to a prompt.
    /// </summary>
    public enum PromptAnswer
    {
        NotSet,
        Ok,
        Cancel,
        Yes,
        No,
        YesToAll,
        NoToAll,
        None
    }

    /// <summary>
    /// Whether a prompt is shown.
    /// </summary>
    public enum PromptInstruction
    {
        NotSet,
        PromptAlways,
        PromptNever,
        PromptOncePerSession,
        DisableParent,
        HideImmediate
    }

    /// <summary>
    /// The buttons a prompt offers.
    /// </summary>
    public enum PromptStyle
    {
        NotSet,
        OkCancel,
        YesNo,
        MultiYesNo,
        MultiYesNoOnly,
        Confirmation,
        Warning,
        Information
    }
}
