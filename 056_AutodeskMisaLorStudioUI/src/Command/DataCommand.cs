namespace Autodesk.MisaLor.Studio.UI.Command
{
    /// <summary>
    /// A command that carries the value it writes and the value it replaces.
    /// </summary>
    public abstract class DataCommand : Command
    {
        private object newValue;
        private object oldValue;

        protected DataCommand(object newValue, object oldValue, string description)
            : base(description)
        {
            this.newValue = newValue;
            this.oldValue = oldValue;
        }

        public object NewValue
        {
            get { return newValue; }
            set { newValue = value; }
        }

        public object OldValue
        {
            get { return oldValue; }
            set { oldValue = value; }
        }
    }
}
