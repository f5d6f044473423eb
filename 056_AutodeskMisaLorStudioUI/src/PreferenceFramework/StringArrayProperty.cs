/*
 * Typed string-array preference whose value lives in the ModelProperty base field mValue;
 * assigning a different array raises the base change notification.
 */
namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
    public class StringArrayProperty : ModelProperty
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="defaultValue"></param>
        public StringArrayProperty(string[] defaultValue)
            : base(defaultValue)
        {
        }

        /// <summary>
        /// Value 
        /// </summary>
        public string[] Value
        {
            get { return (string[])mValue; }
            set
            {
                // Reference comparison: a new array with equal contents still notifies, while
                // editing the same array in place does not.
                if ((string[])mValue != value)
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }
}
