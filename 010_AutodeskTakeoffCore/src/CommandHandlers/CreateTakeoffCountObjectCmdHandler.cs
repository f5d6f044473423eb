namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.DataModel.Values;
    using Commands;

    /// <summary>
    /// Creates takeoff count objects.
    /// </summary>
    class CreateTakeoffCountObjectCmdHandler : CreateManualObjectCmdHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTakeoffCountObjectCmdHandler"/> class.
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        public CreateTakeoffCountObjectCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance) 
        {
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="newEntity">The new entity.</param>
        /// <param name="context">The context.</param>
        protected override void SetValues(ITakeoffEntity newEntity, TakeoffToolCmdContext context)
        {
            // The unit of measure comes from the count context.
            CreateTakeoffCountObjectContext countContext = context as CreateTakeoffCountObjectContext;

            if (newEntity != null && context != null)
            {
                //create standard count measurement values
                IOverridableValue valueCount = ValueFactory.CreateCountValue(countContext.UnitOfMeasure);
                // The only value set is a count measurement.
                newEntity.SetValue(TakeoffValueType.Count, valueCount);
            }
        }

        /// <summary>
        /// Gets the takeoff entity type.
        /// </summary>
        /// <value>The takeoff entity type.</value>
        protected override TakeoffEntityType TakeoffEntityType
        {
            // Count objects are created as ordinary takeoff items; what makes them counts is the
            // measurement value set above.
            get { return TakeoffEntityType.Count; }
        }
    }
}
