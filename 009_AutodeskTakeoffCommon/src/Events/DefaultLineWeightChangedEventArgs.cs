using System;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// Default line weight changed  evenr args
    /// </summary>
    public class DefaultLineWeightChangedEventArgs : EventArgs
    {
        /// <summary>
        /// When true, the default weight is meant to be used in place of each item's own weight.
        /// </summary>
        private bool mAlwaysUseDefaultLineWeight;
        private double mDefaultLineWeight;

        public DefaultLineWeightChangedEventArgs(bool alwaysUseDefaultLineWeight, double defaultLineWeight)
        {
            mAlwaysUseDefaultLineWeight = alwaysUseDefaultLineWeight;
            mDefaultLineWeight = defaultLineWeight;
        }

        /// <summary>
        /// Get the default line weight
        /// </summary>
        public double DefaultLineWeight
        {
            get { return mDefaultLineWeight; }
        }

        /// <summary>
        /// Get the always use default line weight status
        /// </summary>
        public bool AlwaysUseDefaultLineWeight
        {
            get { return mAlwaysUseDefaultLineWeight; }
        }
    }
}
