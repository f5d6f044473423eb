namespace Autodesk.Spatial.Studio.UI.PreferenceFramework
{
    public class StringArrayProperty : ModelProperty
    {
        /// <summary>
        /// Initializes a new instance of the StringArrayProperty class
        /// </summary>
        /// <param name="defaultValue">the default value of the property</param>
        public StringArrayProperty(string[] defaultValue) : base(defaultValue) { }

        /// <summary>
        /// Gets or sets the property value
        /// </summary>
        public string[] Value
        {
            get 
            { 
                return (string[])mValue; 
            }
            set
            {
                // This is a reference comparison. An array with the same contents but a new
                // instance still counts as a change and raises the event.
                if ((string[])mValue != value)    //If the value has changed
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }
}
