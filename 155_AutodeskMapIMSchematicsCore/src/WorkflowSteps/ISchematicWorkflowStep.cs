/*
 * Lets a workflow step report its substep count for a command and step.
 */
using Autodesk.Map.IM.Schematics.Core.Commands;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps;

public interface ISchematicWorkflowStep
{
	int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step);
}
