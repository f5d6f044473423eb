using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Class containing supporting functions for an electric explorer form
    /// </summary>
    public interface IElectricExplorerFunctions
    {
        /// <summary>
        /// Reconfigures all circuits
        /// </summary>
        /// <param name="circuit"></param>
        void ReconfigureAllCircuit(ToolStripButton circuit);

        /// <summary>
        /// Reconfigures all phases
        /// </summary>
        /// <param name="button"></param>
        void ReconfigureAllPhase(ToolStripButton button);
    }
}
