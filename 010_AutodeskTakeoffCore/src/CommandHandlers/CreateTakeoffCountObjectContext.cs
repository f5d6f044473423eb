/*
 * Carries a counted quantity and its unit of measure for a count takeoff tool, in addition to the
 * href, markup ID and geometry processor kept by TakeoffToolCmdContext. Both values are fixed at
 * construction and exposed only through getters.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class CreateTakeoffCountObjectContext : TakeoffToolCmdContext
    {
        #region private data members
        private double mCount;
        private UnitOfMeasurement mUnitOfMeasure;
        #endregion

        #region constructor
        public CreateTakeoffCountObjectContext(string href, int markupID, double count, UnitOfMeasurement unit, IGeometryProcessor processor)
            : base(href, markupID, processor)
        {
            mCount = count;
            mUnitOfMeasure = unit;
        }
        #endregion

        #region public property
        public double Count
        {
            get
            {
                return mCount;
            }
        }	        

        public UnitOfMeasurement UnitOfMeasure
        {
            get
            {
                return mUnitOfMeasure;
            }
        }
        #endregion
    }
}
