using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows
{
    /// <summary>
    /// A helper for many recurring tasks throughout Electric CE
    /// </summary>
    internal static class WorkflowHelper
    {
        /// <summary>
        /// Creates all tracing templates when not already existing in the database.
        /// </summary>
        /// <param name="connection">
        /// The database connection.
        /// </param>
        internal static void CreateAllTracingTemplatesWhenNotExist(TBConnection connection)
        {
            // A null connection is rejected before the factory is asked for an instance.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Always create a tracing template
            TopologySearchTemplatesFactory templateFactory = TopologySearchTemplatesFactory.GetInstance(connection);
            // Loops over every CESearchTemplateType value, so a new enum member gets its template
            // without changes here; templates that already exist are fetched, not duplicated.
            foreach (var templateType in Enum.GetValues(typeof(CESearchTemplateType)))
            {
                templateFactory.GetOrCreateTemplate((CESearchTemplateType)templateType, connection);
            }
        }
    }
}
