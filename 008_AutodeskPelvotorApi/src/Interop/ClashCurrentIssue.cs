using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Api.Interop
{
   /// <summary>
   /// Record the current issue at the active state.
   /// </summary>
   public partial class ClashCurrentIssue
   {
      /// <summary>
      /// Called by the UI tool when ER_GOT_FOCUS is received from the Main Window
      /// </summary>
      public static void OnGotFocus()
      {
         // Init runs before GetInternal so the notifier exists even when focus arrives before any
         // handler has been added.
         Init();
         GetInternal().OnGotFocus();
      }

      /// <summary>
      /// Returns the SavedItem associated with the most recently opened clash issue in the current Document Comment, or null if none.
      /// </summary>
      public static IClashResult CurrentIssue
      {
         get
         {
            // The cast assumes the native side only ever stores a ClashResult or ClashGroup as the
            // current issue; a null result casts to null.
            return (IClashResult)GetInternal().GetCurrentIssueAsSavedItem();
         }
         set
         {
            SetCurrentIssue(value, false);
         }
      }

      /// <summary>
      /// Set the current issue.
      /// The issue must be contained in CurrentTest, and must be already saved to the clash tree or already to be the current issue.
      /// </summary>
      /// <param name="issue">The Clash issue to set as current.</param>
      /// <param name="show">Show the issue.</param>
      public static void SetCurrentIssue(IClashResult issue, [MarshalAs(UnmanagedType.U1)] bool show)
      {
         // ValidateIssue runs before anything changes, so a rejected issue leaves the current
         // issue and test untouched.
         LcClCurrentIssue value = GetInternal();
         SavedItem issueItem = (SavedItem)issue;
         switch (value.ValidateIssue(issueItem))
         {
            case ValidateIssueResult.WrongType:
               throw new ArgumentException("Not a ClashResult or ClashGroup", "value");
             // A current test has to be set first, because the issue is checked against that test.
             case ValidateIssueResult.NoCurrentTest:
               throw new InvalidOperationException("Cannot set CurrentIssue without first setting a CurrentTest");
             case ValidateIssueResult.NotInElement:
               throw new ArgumentException("Not contained in element", "value");
             case ValidateIssueResult.NotInTest:
               throw new ArgumentException("Not contained in CurrentTest", "value");
            // Every result other than the four failures counts as valid, so a new validation
            // result added natively would be accepted here.
            default:
               value = GetInternal();
               issueItem = (SavedItem)issue;
               // The -2 and false arguments are passed through unchanged to the native call; only
               // show comes from the caller.
               value.SetCurrentIssueFromSavedItem(issueItem, -2, false, show);
               break;
         }
      }

      /// <summary>
      /// Clear the Current Issue
      /// </summary>
      public static void ClearCurrentIssue()
      {
         GetInternal().ClearCurrentIssue();
      }

      /// <summary>
      /// Called when the saved item model resource changes. (i.e. on RegisterClashComment).
      /// Refresh the current issue comment since it may have changed.
      /// </summary>
      public static void RefreshComment()
      {
         GetInternal().RefreshComment();
      }

      /// <summary>
      /// The ClashTest that's current as the active state.
      /// </summary>
      public static ClashTest CurrentTest
      {
         get
         {
            return GetInternal().GetCurrentTest();
         }
         set
         {
            // The test must belong to the clash element of the main document's state, or an
            // ArgumentException is thrown before anything changes.
            if (!GetInternal().ValidateTest(value))
            {
               throw new ArgumentException("Test is not contained in element", "value");
            }

            GetInternal().SetCurrentTest(value);
         }
      }

      /// <summary>
      /// Clear the current test.
      /// </summary>
      public static void ClearCurrentTest()
      {
         GetInternal().ClearCurrentTest();
      }

      /// <summary>
      /// An event raised when the current issue is set
      /// </summary>
      public static event EventHandler<CurrentIssueChangedEventArgs> CurrentIssueChanged
      {
         add
         {
            // Init runs before the handler list is touched because m_notify_instance starts out
            // null.
            Init();
            // The combine and store are two separate steps with no lock, so adding and removing
            // handlers belongs on one thread.
            EventHandler<CurrentIssueChangedEventArgs> val = (EventHandler<CurrentIssueChangedEventArgs>)Delegate.Combine(m_notify_instance.m_issue_changed_event, value);
            m_notify_instance.m_issue_changed_event = val;
         }
         remove
         {
            // Removing a handler that was never added leaves the list as it was.
            Init();
            EventHandler<CurrentIssueChangedEventArgs> val = (EventHandler<CurrentIssueChangedEventArgs>)Delegate.Remove(m_notify_instance.m_issue_changed_event, value);
            m_notify_instance.m_issue_changed_event = val;
         }
      }

      /// <summary>
      /// An event raised when the current test is set
      /// </summary>
      public static event EventHandler<EventArgs> CurrentTestChanged
      {
         add
         {
            Init();
            EventHandler<EventArgs> val = (EventHandler<EventArgs>)Delegate.Combine(m_notify_instance.m_test_changed_event, value);
            m_notify_instance.m_test_changed_event = val;
         }
         remove
         {
            Init();
            EventHandler<EventArgs> val = (EventHandler<EventArgs>)Delegate.Remove(m_notify_instance.m_test_changed_event, value);
            m_notify_instance.m_test_changed_event = val;
         }
      }

      /// <summary>
      /// Temporarily disable updates, causing the current issue to be cleaned up if it is stale.
      /// This should be called on modal dialog entry.
      /// </summary>
      public static void PushDisable()
      {
         // Each PushDisable needs a matching PopDisable, or updates stay disabled.
         GetInternal().PushDisable();
      }

      /// <summary>
      /// Re-enables the current issue, causing the current issue to be cleaned up if it is stale.
      /// </summary>
      public static void PopDisable()
      {
         GetInternal().PopDisable();
      }

      /// <summary>
      /// The private constructor keeps the class static-only; all state lives in the native
      /// instance for each document state.
      /// </summary>
      private ClashCurrentIssue()
      {
      }

      private static LcClCurrentIssue GetInternal()
      {
         // Every call resolves the instance from the main document's state, so all members act on
         // Application.MainDocument and not on a particular document.
         Init();

         return LcClCurrentIssue.GetInstance(Application.MainDocument.State);
      }

      /// <summary>
      /// Notifier object for system events provided by this API
      /// </summary>
      internal class NotificationHandler
      {
         public EventHandler<CurrentIssueChangedEventArgs> m_issue_changed_event;

         public EventHandler<EventArgs> m_test_changed_event;
      }
   
      /// <summary>
      /// This stays null until Init runs, so every path that touches it calls Init first.
      /// </summary>
      internal static NotificationHandler m_notify_instance = null;
   }
}
