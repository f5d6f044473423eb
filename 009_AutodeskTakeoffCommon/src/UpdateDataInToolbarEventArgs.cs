/*
 * Event data that carries a measurement value, a unit string and a type value. All three are fixed
 * at construction and read-only.
 */
using System;

namespace Autodesk.Takeoff.Common
{
    /// <summary>
    /// Summary description for UpdateDataInToolbarEventArgs.
    /// </summary>
    public class UpdateDataInToolbarEventArgs : EventArgs
    {
        #region Private Field
        /// <summary>
        /// Typed as System.ValueType, so any struct or enum value can be passed in boxed form.
        /// Readers must cast it back to the type they expect.
        /// </summary>
        private System.ValueType mType;
        private double mMeasurement;
        private string mUnit;
        #endregion

        public System.ValueType Type
        {
            get { return mType; }
        }
        public double Measurement
        {
            get { return mMeasurement; }
        }
        public string Unit
        {
            get { return mUnit; }
        }

        public UpdateDataInToolbarEventArgs(System.ValueType type, double measurement, string unit)
        {
            mType = type;
            mMeasurement = measurement;
            mUnit = unit;
        }
    }//class UpdateDataInToolbarEventArgs
}//namespace Autodesk.Takeoff.Common
