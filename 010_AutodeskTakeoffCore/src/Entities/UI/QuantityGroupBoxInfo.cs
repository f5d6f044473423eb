/*
 * Holds the text shown for two quantities, one measured and one calculated, each as a name, a unit
 * and a total, plus an enum value for the calculated one. Callers fill the strings through the
 * constructor or the setters, read them back unchanged, and can blank them with Empty.
 */
using System;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    public class QuantityGroupBoxInfo
    {
        private string mMeasuredQuantityName;
        private string mMeasuredQuantityUOM;
        private string mMeasuredQuantityTotal;

        private string mCalculatedQuantityName;
        private string mCalculatedQuantityUOM;
        private string mCalculatedQuantityTotal;
        /// <summary>
        /// The constructor does not set this field, so it holds the enum's zero value until
        /// CalculatedQuantityType is assigned.
        /// </summary>
        private Common.eQuantity mCalculatedQuantityType;

        /// <summary>
        /// Stores the six strings exactly as given, with no null checks or trimming, so a null
        /// argument is returned as null by its getter.
        /// </summary>
        public QuantityGroupBoxInfo(string measuredQuantityName, string measuredQuantityUOM, string measuredQuantityTotal,
            string calculatedQuantityName, string calculatedQuantityUOM, string calculatedQuantityTotal)
        {
            mMeasuredQuantityName = measuredQuantityName;
            mMeasuredQuantityUOM = measuredQuantityUOM;
            mMeasuredQuantityTotal = measuredQuantityTotal;

            mCalculatedQuantityName = calculatedQuantityName;
            mCalculatedQuantityUOM = calculatedQuantityUOM;
            mCalculatedQuantityTotal = calculatedQuantityTotal;
        }

        /// <summary>
        /// Clears the six strings to empty text through their setters but leaves
        /// CalculatedQuantityType unchanged.
        /// </summary>
        public void Empty()
        {
            MeasuredQuantityName = String.Empty;
            MeasuredQuantityUOM = String.Empty;
            MeasuredQuantityTotal = String.Empty;

            CalculatedQuantityName = String.Empty;
            CalculatedQuantityUOM = String.Empty;
            CalculatedQuantityTotal = String.Empty;
        }

        public string MeasuredQuantityName
        {
            get { return mMeasuredQuantityName; }
            set { mMeasuredQuantityName = value; }
        }

        public string MeasuredQuantityUOM
        {
            get { return mMeasuredQuantityUOM; }
            set { mMeasuredQuantityUOM = value; }
        }

        /// <summary>
        /// The total is kept as text, so no parsing or number formatting happens here.
        /// </summary>
        public string MeasuredQuantityTotal
        {
            get { return mMeasuredQuantityTotal; }
            set { mMeasuredQuantityTotal = value; }
        }

        public string CalculatedQuantityName
        {
            get { return mCalculatedQuantityName; }
            set { mCalculatedQuantityName = value; }
        }

        public string CalculatedQuantityUOM
        {
            get { return mCalculatedQuantityUOM; }
            set { mCalculatedQuantityUOM = value; }
        }

        public string CalculatedQuantityTotal
        {
            get { return mCalculatedQuantityTotal; }
            set { mCalculatedQuantityTotal = value; }
        }

        /// <summary>
        /// This setter is the only place the calculated quantity type gets a value.
        /// </summary>
        public Common.eQuantity CalculatedQuantityType
        {
            get { return mCalculatedQuantityType; }
            set { mCalculatedQuantityType = value; }
        }
    }
}
