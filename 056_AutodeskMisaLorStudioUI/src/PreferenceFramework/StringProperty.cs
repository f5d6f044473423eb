/*
 * Wraps a string as a typed model property; the setter compares string content, so assigning equal
 * text, even as another instance, skips RaiseValueChanged.
 */
namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
    public class StringProperty : ModelProperty
    {
        public StringProperty(string defaultValue)
            : base(defaultValue)
            
        {
        }

        public string Value
        {
            get
            {
                return (string)mValue;
            }
            set
            {
                if ((string)mValue != value)
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }
}
