using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Mark plot operation actions with this attribute:
    /// <example>
    /// <code>
    /// <![CDATA[
    /// [PltOperationActionAttribute()]
    /// public class SomeAction : IPltButtonActionExecute
    /// {
    /// }
    /// ]]>
    /// </code>
    /// </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PltOperationActionAttribute : Attribute
    {
        /// <summary>
        /// Stays 0 when the parameterless constructor is used, so 0 and "no argument" look the same
        /// to readers of MaxRunningOperations.
        /// </summary>
        private readonly int maxNumberOfRunningOperations;


        /// <summary>
        /// Sets the action to use the default runnin operation count.
        /// </summary>
        public PltOperationActionAttribute()
        {
            // This might seem redundant, but it is not:
            // We want to make sure the behavior of this attribute object
            // is the same as it was prior to this feature being added.
            OverridesBase = false;
        }


        /// <summary>
        /// Sets the action to explicitly set the running operation count to this value.
        /// </summary>
        /// <param name="maxNumberOfRunningOperationsArg">The maximum number of allowable running operations for this action.</param>
        public PltOperationActionAttribute(int maxNumberOfRunningOperationsArg)
        {
            // Negative arguments collapse to 0, the same value the parameterless constructor
            // leaves, so -1 behaves like no argument.
            if (maxNumberOfRunningOperationsArg < 0)
            {
                // Use default
                maxNumberOfRunningOperations = 0;
            }
            else
            {
                maxNumberOfRunningOperations = maxNumberOfRunningOperationsArg;
            }

            // Neither constructor sets OverridesBase to true. Per its description, the count only
            // replaces the default when a usage adds it, e.g. [PltOperationAction(2, OverridesBase
            // = true)].
            OverridesBase = false;
        }


        /// <summary>
        /// Sets the action's running operation count by its mode: an exclusive action runs only
        /// when no other operation runs.
        /// </summary>
        /// <param name="mode">The mode of the action.</param>
        public PltOperationActionAttribute(PltOperationModeType mode)
            : this((int)mode)
        {
        }


        /// <summary>
        /// Specifies a fixed number of running operations, allowed at any one time.
        /// If the running operations count exceeds this amount, the button will be disabled
        /// until it drops below this value.
        /// </summary>
        /// <value>The max running operations.</value>
        public int MaxRunningOperations
        {
            get { return maxNumberOfRunningOperations; }
        }


        /// <summary>
        /// If true, will use the definition of MaxRunningOperations instead of the default.
        /// </summary>
        /// <value><c>true</c> if [overrides base]; otherwise, <c>false</c>.</value>
        public bool OverridesBase { get; set; }
    }

    /// <summary>
    /// How a plot operation action runs beside other running operations; the value is the
    /// number of operations allowed to run already.
    /// </summary>
    public enum PltOperationModeType
    {
        /// <summary>No other operation may run.</summary>
        Exclusive = 0
    }
}
