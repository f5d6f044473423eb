namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// The workflow exit code.<para />
    /// Use Windows like return codes.
    /// </summary>
    public enum WorkflowResult
    {
        /// <summary>
        /// The workflow ended with success.
        /// </summary>
        Succeeded = 0,

        /// <summary>
        /// The workflow failed.
        /// </summary>
        Failed = 1
    }
}
