using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Interfaces
{
    /// <summary>
    /// Interface for logging providers.
    /// </summary>
    public interface ILoggingProvider
    {
        /// <summary>
        /// Method to log a message  and should consume exceptions thrown in normal operation.
        /// </summary>
        /// <remarks>Providers can assume that only a few members
        /// in the dictionary have values.</remarks>
        /// <param name="category">The primary category.</param>
        /// <param name="subCategory">The sub category.</param>
        /// <param name="message">The message to be logged.</param>
        /// <param name="eventType">Type of event.</param>
        /// <param name="priorityId">Priority Id.</param>
        /// <param name="startTimeUTC">Start time UTC. Can be <c>null</c>.</param>
        /// <param name="properties">Any additional properties. Can be <c>null</c>.</param>
        void LogMessage(
            string category,
            string subCategory,
            string message,
            TraceEventType eventType,
            int priorityId = 0,
            DateTime? startTimeUTC = null,
            IDictionary<string, object> properties = null);
    }
}
