namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// The set of buttons a common message box shows.
    /// </summary>
    public enum ButtonConfiguration
    {
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel,
        RetryCancel,
        SkipAll,
        Abort,
        ContinueCancel,
        None
    }

    /// <summary>
    /// The icon a common message box shows.
    /// </summary>
    public enum IconConfiguration
    {
        None,
        Infromation,
        Question,
        Warning,
        Error
    }

    /// <summary>
    /// One button of a common message box.
    /// </summary>
    public enum CommonMessageBoxButton
    {
        OK,
        Cancel,
        Yes,
        No,
        Retry,
        Skip,
        SkipAll,
        Abort,
        Continue
    }
}
