/*
 * Wraps a boolean preference stored in the base ModelProperty's mValue, raising a change
 * notification only when an assignment actually changes the value.
 */
namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
    public class BoolProperty : ModelProperty
    {
        public BoolProperty(bool defaultValue)
            : base(defaultValue) { }

        public bool Value
        {
            get
            {
                return (bool)mValue;
            }
            set
            {
                if ((bool)mValue == value) return;
                mValue = value;
                RaiseValueChanged();
            }
        }
    }
}
