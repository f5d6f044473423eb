namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    /// <summary>
    /// HistoryItem is a class
    /// </summary>
    public sealed class HistoryItem
    {
        private string mPropertyName;
        private string mPropertyValue;
        private string mValue;

        /// <summary>
        /// Name and property value are fixed at construction; only Value can change afterwards.
        /// </summary>
        public HistoryItem(string propertyName, string propertyValue, string value)
        {
            mPropertyName = propertyName;
            mPropertyValue = propertyValue;
            mValue = value;
        }

        /// <summary>
        /// PropertyName is a property
        /// </summary>
        public string PropertyName
        {
            get { return this.mPropertyName; }
        }

        /// <summary>
        /// PropertyValue is a property
        /// </summary>
        public string PropertyValue
        {
            get { return this.mPropertyValue; }
        }

        /// <summary>
        /// Value is a property
        /// </summary>
        public string Value
        {
            get { return this.mValue; }
            // The only mutable member; it lets a record be updated in place without replacing it.
            set { this.mValue = value; }
        }
    }
}
