namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// A control that checks its own settings: the property grid and the design-time editors put
    /// back a change after which it reports itself invalid, and show its message.
    /// </summary>
    public interface IValidatableControl
    {
        bool IsValidControl { get; }

        string FormattedErrorMessage { get; }
    }
}
