/*
 * A workflow step that lays out a graph for a layout command and also reports its substep counts.
 */
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;

public interface IGraphLayouter : ISchematicWorkflowStep
{
	void Layout(LayoutCommand command);
}
