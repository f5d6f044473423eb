using System;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Base interface for all the measurable values.
    /// </summary>
    public interface IValue : ICloneable
    {
        /// <summary>
        /// Gets or sets the value.
        /// The value is always stored as SI unit.
        /// </summary>
        /// <value>The value.</value>
        double Value { get; set; }

        /// <summary>
        /// Gets the type of the unit.
        /// </summary>
        /// <value>The type of the unit.</value>
        UnitType UnitType { get; }

        /// <summary>
        /// Gets or sets the unit of measurement.
        /// </summary>
        /// <value>The unit of measurement.</value>
        UnitOfMeasurement UOM { get; set; }

        /// <summary>
        /// Gets the precision.
        /// It's a float number in NumericTextbox which indicates the minimum value for the incremental/decremental step.
        /// </summary>
        /// <value>The precision.</value>
        double Precision { get; }

        /// <summary>
        /// Gets the abbreviation of the unit.
        /// For instance, Meter is "m", Feet is "'".
        /// </summary>
        /// <value>The UOM abbreviation.</value>
        string UomAbbreviation { get; }

        /// <summary>
        /// Gets the UOM abbreviation for system use only.
        /// Same as UomAbbreviation, except Feet is "ft", Inches is "in".
        /// 
        /// Notice: this is not for displaying on the UI.
        /// </summary>
        /// <value>The UOM abbreviation.</value>
        string UomAbbreviationForSys { get; }
        
        /// <summary>
        /// Gets the value in as a UOM.
        /// </summary>
        /// <param name="newUOM">The new UOM.</param>
        /// <returns></returns>
        double GetValueAs(UnitOfMeasurement newUOM);

        /// <summary>
        /// Transforms the value to a specified UOM.
        /// </summary>
        /// <param name="newUOM">The new UOM.</param>
        /// <returns></returns>
        double Transform(UnitOfMeasurement newUOM);

        /// <summary>
        /// Updates the UOM based on the specified unit of measurement.
        /// </summary>
        /// <param name="uomAbbreviation">The unit of measurement.</param>
        void UpdateUOM(string uomAbbreviation);

        /// <summary>
        /// Copies this value's state onto the given instance, as opposed to Clone, which creates a
        /// new object.
        /// </summary>
        void AssignTo(IValue value);
    }
}
