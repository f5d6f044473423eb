/*
 * Carries the new value alongside the name of the property that is changing, so a handler can read
 * both from one argument.
 */
namespace Autodesk.Map.IM.Update.Xml
{
    using System.ComponentModel;

    using JetBrains.Annotations;

    public partial class PropertyChangingExtendedEventArgs : PropertyChangingEventArgs
    {
        public PropertyChangingExtendedEventArgs(
            [CanBeNull] string propertyName, [CanBeNull] object newValue)
            : base(propertyName)
        {
            this.NewValue = newValue;
        }
    }
}
