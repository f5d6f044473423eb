namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting
{
    using Autodesk.Map.IM.Schematics.Core.Commands;

    /// <summary>
    /// Base class, that is able to handle one SchemaType (like Geoschematic)
    /// </summary>
    public abstract class BaseGraphLayouter : IGraphLayouter, ISchematicWorkflowStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseGraphLayouter"/> class.
        /// </summary>
        protected BaseGraphLayouter()
        {
        }

        /// <summary>
        /// <see cref="IGraphLayouter.Layout(LayoutCommand)"/>
        /// </summary>
        /// <param name="command"></param>
        public abstract void Layout(LayoutCommand command);

        /// <summary>
        /// Calculates the number of substeps needed for the given workflow step.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public abstract int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step);
    }
}
