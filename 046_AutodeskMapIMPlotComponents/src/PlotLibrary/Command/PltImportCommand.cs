/*
 * Finds the library group for an import from the first selected plot library item, then opens the
 * import form for that group as a modal dialog. Each kind of item maps to a group by its type:
 * some use themselves, and others use their parent or grandparent.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    // Encapsulates a plot library "Import" command
    [PltPrerequisiteSingleNodeSelected]
    [PltRequireNewPlotOperation]
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltImportCommand : PltCommand
    {
        public PltImportCommand(PltPlotLibrary library) : base(library, Resources.menu_Import)
        {}
        
        // Implements the execution of the command
        protected override void ExecuteCommand()
        {
            // The modal dialog runs inside this scope, so it is released only after the form
            // closes or the command returns.
            using(new PltPlotLibraryBlockReset(PlotLibrary))
            {
                foreach(IPlotLibraryItem libraryItem in this.PlotLibrary.GetSelectedLibraryItems<IPlotLibraryItem>())
                {
                    IPlotLibraryGroup group = null;
                    if (libraryItem is IPlotLibraryGroup)
                    {
                        // A template subgroup is checked before template group, and it is used
                        // directly as the target.
                        if (libraryItem is IPlotTemplateSubGroup)
                        {
                            group = (IPlotTemplateSubGroup)libraryItem;
                        }
                        else if (libraryItem is IPlotTemplateGroup)
                        {
                            // A template group maps to its parent, cast to IPlotGroup.
                            group = (IPlotGroup)libraryItem.Parent;
                        }
                        else
                        {
                            group = (IPlotGroup)libraryItem;
                        }
                    }
                    else if(libraryItem is IPlotBase)
                    {
                        if(libraryItem is IPlot)
                        {
                            group = (IPlotGroup) libraryItem.Parent;
                        }
                        else
                        {
                            // Any plot base that is not an IPlot maps to its grandparent.
                            group = (IPlotGroup) libraryItem.Parent.Parent;
                        }
                    }

                    // An item that maps to no group ends the command without showing a form.
                    if(null == group)
                    {
                        return;
                    }

                    var form = new PltImportForm(PlotLibrary.Connection, group);
                    form.ShowDialog(new AutoCadWindowWrapper(Application.MainWindow.Handle));
                    // Only the first selected item is handled.
                    break;
                }
            }
        }
    }
}
