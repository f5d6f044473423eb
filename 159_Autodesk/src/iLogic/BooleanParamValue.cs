using Inventor;
using System;
namespace iLogic
{
    /// <summary>
    /// Boolean value parameter
    /// </summary>
    internal class BooleanParamValue : CadParamValue
    {
        /// <summary>
        /// Holds a boolean rule value; the numeric view is fixed at 0 and only the boolean view can
        /// be set.
        /// </summary>
        private bool Value;

        /// <summary>
        /// Constructor to set the boolean value
        /// </summary>
        /// <param name="val">the value</param>
        public BooleanParamValue(bool val)
        {
            Value = val;
        }

        /// <summary>
        /// Get/set the double value
        /// </summary>
        public double DoubleValue
        {
            get
            {
                // Returns 0 even for true, so callers must read BooleanValue for boolean
                // parameters.
                return 0;
            }
            set { }
        }

        /// <summary>
        /// Get/set the string value
        /// </summary>
        public string StringValue
        {
            get
            {
                // Gives "True" or "False".
                return Value.ToString();
            }
            set { }
        }

        /// <summary>
        /// Get/set the boolean value
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                return Value;
            }
            set
            {
                Value = value;
            }
        }
    }
}
