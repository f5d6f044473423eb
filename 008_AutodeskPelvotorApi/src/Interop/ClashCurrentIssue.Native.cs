namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// ClashCurrentIssue's start, which no file holds: the handler lists and the notify that the
  /// current-issue tracker of the main document calls when its issue or test changes.
  /// </summary>
  public partial class ClashCurrentIssue
  {
    private static ClashCurrentIssueNotify s_notify;

    internal static void Init()
    {
      if (m_notify_instance != null)
      {
        return;
      }
      m_notify_instance = new NotificationHandler();
      s_notify = new ClashCurrentIssueNotify();
      LcClCurrentIssue.GetInstance(Application.MainDocument.State).AddNotify(s_notify);
    }

    /// <summary>
    /// Starts the current-issue API (ClashImpl calls it once the clash API starts): the handler lists
    /// and the notify on the main document's tracker.
    /// </summary>
    public static void Initialise()
    {
      Init();
    }

    /// <summary>
    /// Ends it: the notify leaves the tracker and the handler lists go.
    /// </summary>
    public static void Terminate()
    {
      if (m_notify_instance == null)
      {
        return;
      }
      LcClCurrentIssue.GetInstance(Application.MainDocument.State).DelNotify(s_notify);
      s_notify = null;
      m_notify_instance = null;
    }
  }

  /// <summary>
  /// The handler lists that ClashCurrentIssueNotify raises are those that ClashCurrentIssue's events fill.
  /// </summary>
  internal partial class ClashCurrentIssueNotify
  {
    private System.EventHandler<CurrentIssueChangedEventArgs> m_issue_changed_event
    {
      get { return ClashCurrentIssue.m_notify_instance == null ? null : ClashCurrentIssue.m_notify_instance.m_issue_changed_event; }
    }

    private System.EventHandler<System.EventArgs> m_test_changed_event
    {
      get { return ClashCurrentIssue.m_notify_instance == null ? null : ClashCurrentIssue.m_notify_instance.m_test_changed_event; }
    }
  }
}
