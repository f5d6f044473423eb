using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;


namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// The refresh command reloads the complete plot explorer tree.
    /// </summary>
    public class PltRefreshCommand : PltCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltRefreshCommand"/> class with the specified plot library.
        /// </summary>
        public PltRefreshCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Refresh)
        { }

        /// <summary>
        /// Executes the command.
        /// <remarks>
        /// The command won't trigger the <see cref="PltPlotLibraryBlockReset"/> because the reset is included in the <see cref="PltPlotLibrary"/>.<see cref="PltPlotLibrary.Reset">Reset()</see> and is blocked by it.
        /// </remarks>
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Blocking prevents a nested reset from firing while Reset rebuilds the tree.
            using (new PltPlotLibraryBlockReset(PlotLibrary))
            {
                PlotLibrary.Reset();
            }
        }
    }
}
