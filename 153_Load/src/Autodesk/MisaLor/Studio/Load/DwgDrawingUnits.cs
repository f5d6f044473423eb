/*
 * Numbers drawing length units from 0 to 20.
 */
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.Load
{
    public enum DwgDrawingUnits
    {
        /// <summary>
        /// Zero is Undefined, so a field of this type that is never assigned reads as having no
        /// units rather than as inches.
        /// </summary>
        Undefined = 0,
        Inches = 1,
        Feet = 2,
        Miles = 3,
        Millimeters = 4,
        Centimeters = 5,
        Meters = 6,
        Kilometers = 7,
        Microinches = 8,
        Mils = 9,
        Yards = 10,
        Angstroms = 11,
        Nanometers = 12,
        Microns = 13,
        Decimeters = 14,
        Dekameters = 15,
        Hectometers = 16,
        Gigameters = 17,
        Astronomical = 18,
        LightYears = 19,
        Parsecs = 20
    };
}
