/*
 * Turns native current-issue and current-test callbacks into .NET events, passing the show flag
 * for issue changes and empty event args for test changes.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.Runtime.InteropServices;
  using Interop;

  /// <summary>
  /// Internal class used for notifcation by the result highlighter.
  /// </summary>
  class ClashCurrentIssueNotify
    : LcClCurrentIssueNotify
  {
    public sealed override void OnCurrentIssueChanged([MarshalAs(UnmanagedType.U1)] bool show)
    {
      // Copying the delegate to a local first keeps a handler removed between the null test and
      // the call from causing a null dereference.
      var eh = m_issue_changed_event;
      if (eh != null)
        eh(this, new CurrentIssueChangedEventArgs(show));
    }

    public sealed override void OnCurrentTestChanged()
    {
      var eh = m_test_changed_event;
      if (eh != null)
        eh(this, new EventArgs());
    }

    public ClashCurrentIssueNotify()
    {
    }
  } // ClashCurrentIssueNotify
} // Autodesk.Navisworks.Api
