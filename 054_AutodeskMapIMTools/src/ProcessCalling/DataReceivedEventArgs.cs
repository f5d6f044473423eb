/*
 * Event arguments carrying one received text, set once at construction and read-only afterwards.
 */
using System;

namespace Autodesk.Map.IM.Tools.ProcessCalling
{
  public class DataReceivedEventArgs : EventArgs
  {
    private readonly string text;

    public DataReceivedEventArgs(string text)
    {
      this.text = text;
    }

    public string Text
    {
      get { return text; }
    }
  }
}
