using System;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Create Takeoff Volumn Object Context
    /// </summary>
    public class CreateTakeoffVolumnObjectContext : TakeoffToolCmdContext
    {
        /// <summary>
        /// Creates a new instance of CreateTakeoffVolumnObjectContext.
        /// </summary>
        public CreateTakeoffVolumnObjectContext(string href, int markupID, double volumn, UnitOfMeasurement unit, Common.Interfaces.IGeometryProcessor processor)
            : base(href, markupID, processor)
        {
            mVolumn = volumn;
            mUnitOfMeasure = unit;
        }

        /// <summary>
        /// The volume is a plain number whose meaning depends on mUnitOfMeasure; callers must read
        /// the two together.
        /// </summary>
        private double mVolumn;
        private UnitOfMeasurement mUnitOfMeasure;

        /// <summary>
        /// Volume.
        /// </summary>
        public double Volumn
        {
            get { return mVolumn; }            
        }

        /// <summary>
        /// Unit of measure.
        /// </summary>
        public UnitOfMeasurement UnitOfMeasure
        {
            get { return mUnitOfMeasure; }            
        }
    }
}
