namespace Autodesk.Map.IM.PlugInHandler
{
    /// <summary>
    /// The kinds of program a plug-in can be meant for; a tbp definition names them in its
    /// ExecutionTarget attribute.
    /// </summary>
    public enum PlugInTarget
    {
        /// <summary>
        /// A program with no target of its own; it loads the plug-ins of every target.
        /// </summary>
        Unknown = 0,

        Client = 1,

        Standalone = 2,

        Admin = 3,

        Web = 4,

        Batch = 5
    }
}
