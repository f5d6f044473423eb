/*
 * Event data that carries one feature property item; disposing drops the held reference.
 */
using System;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
  public class FeatureContainerFeatureAddedEventArgs : EventArgs, IDisposable
  {
    private bool _disposed = false;
    private FeaturePropertyItem _item;

    public FeaturePropertyItem Item
    {
      get { return _item; }
    }

    public FeatureContainerFeatureAddedEventArgs(FeaturePropertyItem item)
    {
      this._item = item;
    }

    /// <summary>
    /// Clears the stored item, after which Item returns null.
    /// </summary>
    public void Dispose()
    {
      if (!this._disposed)
      {
        this._item = null;
        GC.SuppressFinalize(this);
      }
    }
  }
}
