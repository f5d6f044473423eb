using System;

namespace Autodesk.Pelvotor.Api.Data
{
  /// <summary>
  /// The change the document database requires listeners to make: none, or reading the edited rows.
  /// The host's required action is cast straight into this enum and back.
  /// </summary>
  public enum DatabaseChangedAction
  {
    NoAction = 0,
    Edited = 1,
  }

  /// <summary>
  /// Whether a change of the document database was done, undone or redone.
  /// </summary>
  public enum DatabaseActionType
  {
    Do,
    Undo,
    Redo,
  }

  /// <summary>
  /// A change of a document's database, as the database watcher raises it: the action, whether it
  /// was done, undone or redone, and the document. Reset tells listeners to read the database again
  /// as a whole.
  /// </summary>
  public class DatabaseChangedEventArgs : EventArgs
  {
    /// <summary>
    /// A change with no detail: listeners read the database again.
    /// </summary>
    public static readonly DatabaseChangedEventArgs Reset = new DatabaseChangedEventArgs(DatabaseChangedAction.NoAction, DatabaseActionType.Do, null);

    private readonly DatabaseChangedAction m_action;
    private readonly DatabaseActionType m_actionType;
    private readonly Document m_document;

    internal DatabaseChangedEventArgs(DatabaseChangedAction action, DatabaseActionType actionType, Document document)
    {
      m_action = action;
      m_actionType = actionType;
      m_document = document;
    }

    public DatabaseChangedAction Action
    {
      get { return m_action; }
    }

    public DatabaseActionType ActionType
    {
      get { return m_actionType; }
    }

    public Document Document
    {
      get { return m_document; }
    }
  }
}
