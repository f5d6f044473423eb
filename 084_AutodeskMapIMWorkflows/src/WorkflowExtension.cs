using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Extension helpers on Workflow; callers must pass a non-null workflow, as the annotation
    /// requires.
    /// </summary>
    static class WorkflowExtension
    {
        /// <summary>
        /// Checks whether the given <paramref name="workflow"/> has a parent workflow.
        /// </summary>
        internal static bool HasParentWorkflow([NotNull] this Workflow workflow)
        {
            return workflow.ParentWorkflow != null;
        }
    }
}
