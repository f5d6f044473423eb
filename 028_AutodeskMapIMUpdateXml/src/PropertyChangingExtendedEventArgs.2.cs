using System.ComponentModel;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// An event args class that extends the <see cref="PropertyChangingEventArgs"/> class with the new value.
    /// </summary>
    public class PropertyChangingExtendedEventArgs : PropertyChangingEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyChangingEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property that change.</param>
        /// <param name="newValue">The new value of the property.</param>
        public PropertyChangingExtendedEventArgs([CanBeNull]string propertyName, [CanBeNull]object newValue)
            : base(propertyName)
        {
            // The private setter keeps the value fixed after construction, so every handler of the
            // same event sees the same proposed value.
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the new value after the changing event.
        /// </summary>
        /// <value>The value that the property has after the change
        /// operation occurs.</value>
        [CanBeNull]
        public object NewValue { get; private set; }
    }
}
