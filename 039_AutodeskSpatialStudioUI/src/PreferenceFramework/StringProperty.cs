namespace Autodesk.Spatial.Studio.UI.PreferenceFramework
{
    public class StringProperty : ModelProperty
    {
        /// <summary>
        /// Initializes a new instance of the StringProperty class
        /// </summary>
        /// <param name="defaultValue">the default value of the property</param>
        public StringProperty(string defaultValue) : base(defaultValue) { }
        
        /// <summary>
        /// Gets or sets the property value
        /// </summary>
        public string Value
        {
            get
            {
                return (string)mValue;
            }
            set
            {
                // String != compares contents, so setting an equal string raises no event.
                if ((string)mValue != value)    //If the value has changed
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }

    }
}
