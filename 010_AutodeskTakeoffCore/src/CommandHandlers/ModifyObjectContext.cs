/*
 * Carries one object-modify request to a command handler: an href, a node id and a measurement
 * with its unit of measurement.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// All four values are set once in the constructor and exposed only through getters, so a
    /// context cannot change after it is built.
    /// </summary>
    public class ModifyObjectContext : CmdContext
    {
        private double mMeasurement;
        private UnitOfMeasurement mUnitOfMeasure;
        private string mHref;
        private int mNodeID;

        public ModifyObjectContext(string href, int nodeID, double measurement, UnitOfMeasurement uintofMeasure)
        {
            mHref = href;
            mNodeID = nodeID;
            mMeasurement = measurement;
            mUnitOfMeasure = uintofMeasure;
        }

        public string HREF
        {
            get
            {
                return mHref;
            }
        }

        public int NodeID
        {
            get
            {
                return mNodeID;
            }
        }

        /// <summary>
        /// The measurement is stored as given; no conversion to Unit happens here.
        /// </summary>
        public double Measurement
        {
            get
            {
                return mMeasurement;
            }
        }

        public UnitOfMeasurement Unit
        {
            get
            {
                return mUnitOfMeasure;
            }
        }
    }
}
