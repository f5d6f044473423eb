using System;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Marks a workflow method as enabled or disabled for alternative locations.
    /// </summary>
    [AttributeUsage(validOn: AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class WorkflowAlternativeLocationAttribute : Attribute
    {
        /// <summary>
        /// Set once by the constructor and never changed, so the value is fixed by the attribute
        /// usage.
        /// </summary>
        private bool isEnabledForAlternativeLocation;

        /// <summary>
        /// A Constructor accepting a single Bool parameter to representing the attribute
        /// </summary>
        /// <param name="isEnabledForAlternativeLocation">Alternative feature-location boolean flag as instantiator</param>
        public WorkflowAlternativeLocationAttribute(bool isEnabledForAlternativeLocation)
        {
            // The attribute only stores the flag; whatever reads it through reflection decides
            // what enabled means.
            this.isEnabledForAlternativeLocation = isEnabledForAlternativeLocation;
        }

        /// <summary>
        /// Gets whether the method is enabled for alternative locations.
        /// </summary>
        public bool IsEnabledForAlternativeLocation { get { return isEnabledForAlternativeLocation; } }
    }
}
