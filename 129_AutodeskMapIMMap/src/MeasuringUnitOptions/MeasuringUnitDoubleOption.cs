using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Map.MeasuringUnitOptions
{
    /// <summary>
    /// Represents an option that identifies a specific MeasuringUnit
    /// and a value with the MeasuringUnit.
    /// </summary>
    public class MeasuringUnitDoubleOption : MeasuringUnitOption
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="measuringUnit"> MeasuringUnit </param>
        /// <param name="measuringValue"> MeasuringValue </param>
        public MeasuringUnitDoubleOption(MeasuringUnit measuringUnit, double? measuringValue)
            : base(measuringUnit)
        {
            // Null means no value was given; the unit is carried either way.
            this.measuringValue = measuringValue;
        }

        /// <summary>
        /// The MeasuringValue. It can be null.
        /// </summary>
        public double? MeasuringValue
        {
            // Callers must handle null before using the value.
            get { return this.measuringValue; }
        }

        private double? measuringValue;
    }
}
