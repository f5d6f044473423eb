namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    /// <summary>
    /// Represents any status display that can be used for long-running processes.
    /// </summary>
    public interface IStatusDisplay
    {
        /// <summary>
        /// Gets or sets the lower bound of the range of the status display.
        /// </summary>
        int Minimum { get; set; }
        /// <summary>
        /// Gets or sets the upper bound of the range of the status display.
        /// </summary>
        int Maximum { get; set; }
        /// <summary>
        /// Gets or sets the current value of the status display.
        /// </summary>
        int Value { get; set; }
        /// <summary>
        /// Gets or sets the update interval for animations of the status display.
        /// </summary>
        int UpdateInterval { get; set; }
        /// <summary>
        /// Gets or sets the status text of the status display.
        /// </summary>
        string Status { get; set; }
        /// <summary>
        /// Gets a value indicating whether a cancel call was recieved or not.
        /// </summary>
        bool CancelRequested { get; }

        /// <summary>
        /// Returns true, if a cancel call was recieved. False, if otherwise.
        /// Cancel request will be reset after function call...
        /// </summary>
        /// <returns></returns>
        bool IsCancelRequested();

        /// <summary>
        /// Performs a step of the monitored process and refreshes the ui.
        /// </summary>
        void PerformStep();

        /// <summary>
        /// Allows the monitored process to request cancellation.
        /// </summary>
        void RequestCancel();

        /// <summary>
        /// Resets a pending cancellation request.
        /// </summary>
        void ResetCancelRequest();
    }
}
