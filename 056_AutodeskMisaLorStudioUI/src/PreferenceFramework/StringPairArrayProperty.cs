/*
 * A preference property holding two string arrays. The keys are stored as the inherited
 * ModelProperty value, and the values sit in an inner StringArrayProperty. The two arrays are set
 * independently, so keeping them the same length is up to callers.
 */
using System;

namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
    public class StringPairArrayProperty : ModelProperty
    {
        private StringArrayProperty values;

        public StringPairArrayProperty(string[] defaultKeys, string[] defaultValues)
            :base(defaultKeys)
        {
            values = new StringArrayProperty(defaultValues);
        }

        public String[] Keys
        {
            get
            {
                return (String[])mValue;
            }
            set
            {
                // The comparison is by reference. Reassigning the same array after changing its
                // contents raises no change notification.
                if( (String[])mValue != value )
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }

        public String[] Values
        {
            get
            {
                return values.Value;
            }
            set
            {
                values.Value = value;
            }
        }
    }
}
