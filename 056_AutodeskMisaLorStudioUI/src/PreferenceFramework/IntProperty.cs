/*
 * Wraps an integer in the base ModelProperty's stored value and raises a change notification on
 * assignment.
 */
namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
//===========================================================
    public class IntProperty : ModelProperty
    {
        public IntProperty(int defaultValue)
            : base(defaultValue)
        { }

        public int Value
        {
            get { return ((int)mValue); }
            set
            {
                // Notifies only when the new value differs, so assigning the current value raises
                // nothing.
                if ((int)mValue != value) {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    } //-------------end of IntProperty().
} //-----------end of namespace.
