using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Map.MeasuringUnitOptions
{
    /// <summary>
    /// Represents an option that identifies a specific MeasuringUnit.
    /// </summary>
    public abstract class MeasuringUnitOption
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="measuringUnit"> MeasuringUnit </param>
        protected MeasuringUnitOption (MeasuringUnit measuringUnit)
        {
            // Set only here, with no null check; the unit cannot change after construction.
            this.measuringUnit = measuringUnit;
        }

        /// <summary>
        /// The MeasuringUnit.
        /// </summary>
        public MeasuringUnit MeasuringUnit
        {
            // May be null if the constructor received null.
            get { return this.measuringUnit; }
        }

        private MeasuringUnit measuringUnit;
    }
}
