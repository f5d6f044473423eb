/*
 * Carries a dimension's minimum, maximum and tolerance; only this assembly can construct or set
 * them.
 */
using System;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
    public class DimensionalInfo
    {
        internal DimensionalInfo() { }

        public double Min { get; internal set; }
        public double Max { get; internal set; }
        public Decimal Tolerance { get; internal set; }
    }

}
