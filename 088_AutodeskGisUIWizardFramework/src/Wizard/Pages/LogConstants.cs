using Autodesk.Gis.UI.WizardFramework.Navigation;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.WizardFramework.Wizard.Pages
{
    /// <summary>
    /// Represents the type of link. Needed that the framework can distincts between
    /// a "ViewLog" action, a "ViewReport" action or a custom log action.
    /// </summary>
    public enum LogActionType
    {
        /// <summary>
        /// No action related to a log/report.
        /// </summary>
        None = 0,
        /// <summary>
        /// The method just displays the log file and has no responsibility in 
        /// generating/deleting/updating the file.
        /// </summary>
        ViewLog = 1,
        /// <summary>
        /// The method just displays the report and has no responsibility in generating
        /// updating the report. If User deletes the report manually, the method can
        /// regenerate the report.
        /// </summary>
        ViewReport = 2,
        /// <summary>
        /// A technical method, that triggers additional actions* besides view the log/report.
        /// </summary>
        CustomAction = 3
    }
    /// <summary>
    /// Represents the different types of messages, that can be written to a log.
    /// </summary>
    public enum LogMessageType
    {
        /// <summary>
        /// A title message.
        /// </summary>
        Title = 0,
        /// <summary>
        /// A standard log message.
        /// </summary>
        Log = 1,
        /// <summary>
        /// An error message.
        /// </summary>
        Error = 2,
        /// <summary>
        /// A warning message.
        /// </summary>
        Warning = 3,
    }
}
