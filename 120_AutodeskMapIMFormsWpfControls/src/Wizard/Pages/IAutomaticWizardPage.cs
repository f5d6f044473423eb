using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Interface for wizard pages that can do automatic tasks. 
    /// </summary>
    internal interface IAutomaticWizardPage
    {
        /// <summary>
        /// Performs the configuration that will be done automatically.
        /// </summary>
        /// <returns>
        /// The result of the automatic configuration.
        /// </returns>
        TaskResult PerformAutomaticTask([CanBeNull] object dataContext, [CanBeNull] IStatusDisplay status);

        /// <summary>
        /// This event is raised when the configuration that will be done automatically finished.
        /// </summary>
        [CanBeNull]
        event EventHandler<AutomaticTaskFinishedEventArgs> AutomaticTaskFinished;

        /// <summary>
        /// Gets a value indicating if the automatic task is finished.
        /// </summary>
        bool IsAutomaticTaskFinished { get; }
    }
}
