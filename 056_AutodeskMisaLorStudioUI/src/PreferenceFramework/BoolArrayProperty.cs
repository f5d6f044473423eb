/*
 * Wraps a bool array as a typed model property; the setter compares array references, so only
 * assigning a different array calls RaiseValueChanged, never editing elements in place.
 */
using System;
namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
    public class BoolArrayProperty : ModelProperty
    {
        public BoolArrayProperty(Boolean[] defaultValue)
            : base(defaultValue)
            
        {
        }

        public bool[] Value
        {
            get
            {
                return (bool[])mValue;
            }
            set
            {
                if ((bool[])mValue != value)
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }
}
