namespace iLogic
{
    /// <summary>
    /// Double value parameter
    /// </summary>
    internal class DoubleParamValue : CadParamValue
    {
        /// <summary>
        /// Holds a numeric rule value; the string and boolean views are derived and their setters
        /// ignore input.
        /// </summary>
        double Value;

        /// <summary>
        /// Constructor to set the Double value
        /// </summary>
        /// <param name="val">the value</param>
        public DoubleParamValue(double val)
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
                return Value;
            }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Get/set the string value - actually a numeric value as text
        /// </summary>
        public string StringValue
        {
            get
            {
                // Uses current-culture formatting, so 1.5 may show as "1,5".
                return Value.ToString();
            }
            set { }
        }

        /// <summary>
        /// Returns true if the value is non-zero
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                // Any non-zero value, including negatives or NaN, reads as true.
                return (Value != 0);
            }
            set { }
        }
    }
}
