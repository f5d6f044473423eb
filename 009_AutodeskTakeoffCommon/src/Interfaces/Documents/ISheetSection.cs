using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Parsers;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>
    /// Drawing unit comes from the sheet itself, while display unit is the user's preference, so a
    /// measured length is converted between the two.
    /// </summary>
    public interface ISheetSection : ISection
    {
        //Drawing units are the units used in the pdf/eng sheets. e.g. mm, inch, ft
        UnitOfMeasurement DrawingUnit { get; set; }
        
        //Display units are the preferred units of a takeoff user, set via PS.
        UnitOfMeasurement DisplayUnit { get; set; }

        SectionScaleProperties Scale { get; set; }

        /// <summary>
        /// Whether the section enables interactive takeoff for one sheet.
        /// value: true or false.
        /// </summary>
        bool TakeoffEnabled { get; }
    }
}
