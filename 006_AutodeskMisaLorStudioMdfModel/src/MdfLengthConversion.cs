/*
 * Converts lengths between a given unit and meters by passing the unit enum's integer value and
 * the number to the native LengthConversion routines.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public class MdfLengthConversion
    {
        // To convert from the specified unit type to meters
        public static double UnitToMeters(MdfLengthUnit unit, double val)
        {
            return System.Convert.ToDouble(LengthConversion.UnitToMeters((int)unit, val));
        }

        public static double MetersToUnit(MdfLengthUnit unit, double val)
        {
            return System.Convert.ToDouble(LengthConversion.MetersToUnit((int)unit, val));
        }

    }
}
