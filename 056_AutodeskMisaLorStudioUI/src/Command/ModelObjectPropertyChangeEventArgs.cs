/*
 * Carries one property change: the property name with its old and new values, set once in the
 * constructor and then readable only.
 */
namespace Autodesk.MisaLor.Studio.UI.Command
{
    public class ModelObjectPropertyChangeEventArgs
    {
        /// <summary>
        /// Arguments are stored as given, with no checks; any of them may be null.
        /// </summary>
        public ModelObjectPropertyChangeEventArgs(string property, object oldValue, object newValue)
        {
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        private string property;

        public string Property
        {
            get { return property; }
        }
        private object oldValue;

        public object OldValue
        {
            get { return oldValue; }
        }
        private object newValue;

        public object NewValue
        {
            get { return newValue; }
        }

    }
}
