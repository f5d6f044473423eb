namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Handle commands for shape line
    /// </summary>
    internal class ShapeLineCommand : ACommand
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public ShapeLineCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // intentionally left blank
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public override void DoExecute()
        {
            // The tool is chosen by its string key, which must match the key the core registers
            // for the shape line tool.
            this.TakeoffInstance.TakeoffCore.ChangeActiveTool("SHAPELINE");
        }
    }
}
