using Autodesk.Gis.UI.WizardFramework.Navigation;
using System.Windows.Controls;
using System;

namespace Autodesk.Gis.UI.WizardFramework.Wizard.Pages
{
    /// <summary>
    /// Interface for WizardPages, that are executing AutomaticTasks... 
    /// </summary>
    internal interface IAutomaticWizardPage
    {
        /// <summary>
        /// Method for performing the automatic task of this page.
        /// </summary>
        /// <param name="dataContext">Current data context of this page.</param>
        /// <param name="status">Status bar.</param>
        /// <returns></returns>
        TaskResult PerformAutomaticTask( object dataContext, IStatusDisplay status );

        /// <summary>
        /// Method for performing the automatic task of this page.
        /// </summary>
        /// <param name="dataContext">Current data context of this page.</param>
        /// <param name="status">Status bar.</param>
        /// <param name="successMessage">Success message.</param>
        /// <param name="logMessages">Collected log messages.</param>
        /// <returns></returns>
        [Obsolete( "This function is no longer used. Use "+nameof( PerformAutomaticTask) +"(Object, IStatusDisplay) instead. The AutomaticTask can use AddLogMessage(string, LogMessageType) to log." )]
        bool PerformAutomaticTask( object dataContext, IStatusDisplay status, ref string successMessage, ref string logMessages );

        /// <summary>
        /// Eventhandler, that is fired, when the AutomaticTask is finished...
        /// </summary>
        event EventHandler<AutomaticTaskFinishedEventArgs> AutomaticTaskFinished;

        /// <summary>
        /// Determines, if the automatic task on this page was succesfully terminated. 
        /// </summary>     
        bool IsAutomaticTaskFinished { get; }
    }

    /// <summary>
    /// Callers that only check for Succeed will treat SucceedWithWarning as a failure; compare
    /// against Failed and Cancelled where a warning should still let the wizard go on.
    /// </summary>
    public enum TaskResult
    {
        /// <summary>
        /// Represents the success state of the AutomaticTask.
        /// </summary>
        Succeed = 0,
        /// <summary>
        /// Represents the failed state of the AutomaticTask.
        /// </summary>
        Failed = 1,
        /// <summary>
        /// Represents the success state of the AutomaticTask, but with warnings, that 
        /// the Runtime must consider.
        /// </summary>
        SucceedWithWarning = 2,
        /// <summary>
        /// Represents the cancel state of the AutomaticTask.
        /// </summary>
        /// <remarks>In this case its not safe to go on with the Wizard.</remarks>
        Cancelled = 3
    }
}
