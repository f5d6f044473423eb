using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;


namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// The search command opens a <see cref="PltSearchNodeForm">PltSearchNodeForm</see> which can be used to find items inside the tree.
    /// </summary>
    [PltRequireNewPlotOperation] 
    public class PltSearchCommand : PltCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltSearchCommand"/> class with the specified plot library.
        /// </summary>
        public PltSearchCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Search)
        { }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // The form is disposed when the modal dialog closes.
            using (var form = new PltSearchNodeForm(PlotLibrary))
            {
                Application.ShowModalDialog(form);
            }
        }

    }
}
