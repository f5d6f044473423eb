/*
 * Event data naming the DynamicPropertyItem an event concerns, with optional event arguments
 * related to that item; a null item throws ArgumentNullException.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
  public class DynamicItemEventArgs : EventArgs
  {
    public DynamicItemEventArgs([NotNull]DynamicPropertyItem item)
      : this(item, null)
    { }

    public DynamicItemEventArgs([NotNull]DynamicPropertyItem item, [CanBeNull]EventArgs itemRelatedEventArgs)
    {
      ItemRelatedEventArgs = itemRelatedEventArgs;
      if (item == null)
        throw new ArgumentNullException("item");

      Item = item;
    }

    [CanBeNull]
    public EventArgs ItemRelatedEventArgs { get; private set; }

    [NotNull]
    public DynamicPropertyItem Item { get; private set; }
  }
}
