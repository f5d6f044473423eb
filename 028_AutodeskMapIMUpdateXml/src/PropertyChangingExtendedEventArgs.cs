using System.ComponentModel;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Provides additional information for the PropertChanging event</summary>
  public partial class PropertyChangingExtendedEventArgs : PropertyChangingEventArgs
  {
    /// <summary>Constructor</summary>
    public PropertyChangingExtendedEventArgs([CanBeNull] string propertyName, [CanBeNull] object newValue)
      : base(propertyName)
    {
      // Lets listeners see the value that is about to be set before the change is made.
      NewValue = newValue;
    }

    /// <summary>Gets the value that is about to be set.</summary>
    [CanBeNull]
    public object NewValue { get; private set; }
  }
}
