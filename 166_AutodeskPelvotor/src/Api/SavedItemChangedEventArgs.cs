using System;
namespace Autodesk.Pelvotor.Api
{
  using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// What a collection of saved items (clash tests, timeliner tasks, ...) tells its Changed handlers:
  /// the element class and the native delta of the change, or Reset when the whole collection must be
  /// read again.
  /// </summary>
  public class SavedItemChangedEventArgs : EventArgs
  {
    /// <summary>
    /// A change without a delta: the collection is to be read again as a whole.
    /// </summary>
    public static readonly SavedItemChangedEventArgs Reset = new SavedItemChangedEventArgs(null, null, null);

    private readonly LcOpState m_state;
    private readonly LcOpElementClass m_element;
    private readonly LcOpSavedItemsDelta m_delta;

    public SavedItemChangedEventArgs(LcOpState state, LcOpElementClass element, LcOpSavedItemsDelta delta)
    {
      m_state = state;
      m_element = element;
      m_delta = delta;
    }
  }
}
