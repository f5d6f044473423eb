namespace iLogic
{
    /// <summary>
    /// String value parameter
    /// </summary>
    internal class StringParamValue : CadParamValue
    {
        /// <summary>
        /// Holds a text rule value; the numeric and boolean views are fixed at 0 and false and
        /// ignore writes.
        /// </summary>
        private string Value;

        /// <summary>
        /// Constructor to set the string value
        /// </summary>
        /// <param name="val">the value</param>
        public StringParamValue(string val)
        {
            Value = val;
        }

        /// <summary>
        /// Get/set the double value - not possible for a string
        /// </summary>
        public double DoubleValue
        {
            get
            {
                // Text is never parsed, so "12" still reads as 0 here.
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
                return Value;
            }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Not possible for a string
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                // Text never converts, so "True" still reads as false.
                return false;
            }
            set { }
        }
    }
}
