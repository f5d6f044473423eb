/*
 * Generic event data carrying one item of any type, fixed at construction and read-only.
 */
using System;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
  public class HistoryClickEventArgs<T> : EventArgs
  {
    T _item;

    public T Item
    {
      get { return this._item; }
    }

    public HistoryClickEventArgs(T item)
    {
      this._item = item;
    }
  }
}
