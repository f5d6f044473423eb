using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Types
{
    /// <summary>
    /// What a takeoff tool measured on a sheet: the markup's id and kind, its measurement and
    /// perimeter in the sheet's unit, the markups it covers and the sheet element it lies on.
    /// </summary>
    public class TakeoffToolData
    {
        public int Id { get; set; }

        public TakeoffType Type { get; set; }

        public UnitOfMeasurement Unit { get; set; }

        public double Measurement { get; set; }

        public double Perimeter { get; set; }

        public ICollection<long> MarkupIds { get; set; }

        public object Element { get; set; }
    }
}
