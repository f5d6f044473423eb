using System;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The arguments of ClashCurrentIssue.CurrentIssueChanged: whether the new current issue is to be shown.
  /// </summary>
  public class CurrentIssueChangedEventArgs : EventArgs
  {
    public CurrentIssueChangedEventArgs(bool show)
    {
      Show = show;
    }

    public bool Show { get; private set; }
  }

  /// <summary>
  /// What the current-issue tracker says of an issue offered as current (the native tracker's values, in its order).
  /// </summary>
  public enum ValidateIssueResult
  {
    Valid,
    WrongType,
    NoCurrentTest,
    NotInElement,
    NotInTest
  }
}
