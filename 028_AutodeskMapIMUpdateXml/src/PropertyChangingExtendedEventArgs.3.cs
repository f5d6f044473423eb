using System.ComponentModel;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Wrapper for <see cref="System.ComponentModel.PropertyChangingEventArgs"/>.
    /// Is used to pass NEW VALUE related to some property name to provide checks with this new value (not with current one).
    /// </summary>
    /// <seealso cref="INotifyPropertyChanging"/>
    public partial class PropertyChangingExtendedEventArgs : PropertyChangingEventArgs
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="propertyName">Name of property that is about to change its value.</param>
        /// <param name="newValue">New value to assot to property. We cannot get it usualy, so we send it with that message.</param>
        public PropertyChangingExtendedEventArgs([CanBeNull] string propertyName, [CanBeNull] object newValue)
            : base(propertyName)
        {
            // Handlers receive the value about to be assigned, so they can validate it before the
            // property changes.
            NewValue = newValue;
        }
    }
}
