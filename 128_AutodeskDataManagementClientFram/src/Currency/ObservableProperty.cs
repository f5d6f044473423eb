using System;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// An observable property to notify observers when the property is changed
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class ObservableProperty<T>
    {
        public event EventHandler PropertyChanged;

        public ObservableProperty()
        {
        }

        /// <summary>
        /// Constructor of ObservableProperty
        /// </summary>
        public ObservableProperty(T initialValue)
        {
            this.Value = initialValue;
        }

        public T Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Set value to this observable, PropertyChanged will be triggered as well
        /// </summary>
        public void SetValue(object sender, T value)
        {
            // The value is stored even when it equals the current one, and the event is raised on
            // every call, so observers must tolerate repeated notifications.
            this.Value = value;
            if (this.PropertyChanged != null)
            {
                // The caller's sender is passed through instead of this property, letting
                // observers tell who made the change.
                this.PropertyChanged(sender, EventArgs.Empty);
            }
        }
    }
}
