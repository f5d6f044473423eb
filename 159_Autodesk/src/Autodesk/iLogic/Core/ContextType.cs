namespace Autodesk.iLogic.Core
{
    namespace LogWrapper
    {
        /// <summary>
        /// Context of a log entry
        /// </summary>
        enum ContextType
        {
            /// <summary>
            /// Explicit invoke
            /// </summary>
            ExplicitInvoke,
            /// <summary>
            /// On Parameter change
            /// </summary>
            ParameterChange,
            /// <summary>
            /// Event
            /// </summary>
            Event
        }
    }
}
