/*
 * Workflow stages in declared order, with pre, main and post phases, ending with saving.
 */
namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps;

public enum SchematicWorkflowStepTypes
{
	PreInitializing,
	Initializing,
	PostInitializing,
	PreConditioning,
	Conditioning,
	PostConditioning,
	PreLayouting,
	Layouting,
	PostLayouting,
	Saving
}
