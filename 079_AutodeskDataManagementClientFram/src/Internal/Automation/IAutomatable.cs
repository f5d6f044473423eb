using System;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Internal.Automation
{
    /// <summary>
    /// Interface supporting automation
    /// </summary>
    public interface IAutomatable
    {
        #region Methods (3) 
        /// <summary>
        /// Record an automation
        /// </summary>
        /// <param name="manager">The manager</param>
        void Record(AutomationManager manager);

        /// <summary>
        /// Replay an automation
        /// </summary>
        /// <param name="manager">The manager</param>
        void Replay(AutomationManager manager);

        /// <summary>
        /// Store result from playback
        /// </summary>
        /// <param name="manager">The manager</param>
        void GatherResult(AutomationManager manager);
        #endregion Methods 


        /// <summary>
        /// Namespace and Version are read-only and identify the automatable element for the manager
        /// when recording or replaying.
        /// </summary>
        string Namespace
        {
            get;
        }

        string Version
        {
            get;
        }
    }
}
