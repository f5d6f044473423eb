/*
 * Provides helpers for Windows Forms windows and trees: showing a window that blocks only its
 * owner, disabling a window for the life of an IDisposable, wrapping a process's main window
 * handle, and saving and restoring which tree nodes are expanded. Disabling goes through a static
 * per-handle counter, so nested disables of the same window re-enable it only when the last one is
 * released. ShowDialogModalOnlyToOwner disables the owner, shows the window modelessly, then
 * blocks in a nested dispatcher frame until the window closes. The two tree methods normalize node
 * paths with the same regex, so paths saved by one match nodes found by the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Threading;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls
{
  public static class Extensions
  {
    /// <summary>
    /// Matches either a parenthesized run of at least one character or a single space. Removing all
    /// matches turns "Roads (12)\Main St" into "Roads\MainSt". Empty "()" is not matched.
    /// </summary>
    private static string bracesRegexPattern = @"([(].+?[)]| )";

    /// <summary>
    /// Requires Owner to be set already and passes it on as the owner argument.
    /// </summary>
    public static bool? ShowDialogModalOnlyToOwner([NotNull] this Form window)
    {
      if (window == null)
      {
        throw new ArgumentNullException("window");
      }

      if (window.Owner == null)
      {
        throw new InvalidOperationException("The Owner of the window is not set but is expected.");
      }

      return ShowDialogModalOnlyToOwner(window, window.Owner);
    }

    /// <summary>
    /// Shows the window (like in ShowDialog function), but only the owner window is disabled
    /// </summary>
    [SecurityCritical]
    public static bool? ShowDialogModalOnlyToOwner([NotNull] this Form window, [NotNull] Form owner)
    {
      if (window == null)
      {
        throw new ArgumentNullException("window");
      }

      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      if (window.Visible)
      {
        throw new InvalidOperationException("The window is already visible.");
      }

      // A preset Owner must be the same instance as the argument; otherwise the argument becomes
      // the Owner.
      if (window.Owner != null)
      {
        if (owner != window.Owner)
        {
          throw new InvalidOperationException(
            "The Owner of the window is different as the owner in the parameter.");
        }
      }
      else
      {
        window.Owner = owner;
      }

      bool shown = false;
      IntPtr windowHandle = window.Owner.Handle;

      // If the owner's handle is not a live window, the method returns false without showing
      // anything or disabling the owner.
      if (!NativeMethods.IsWindow(new HandleRef(null, windowHandle)))
      {
        return false;
      }

      // The disable goes through the shared counter, so an owner already disabled by another
      // caller stays disabled until every caller has popped.
      var windowDispatcherDisabled = WindowDispatcherDisabled.Get(windowHandle);
      windowDispatcherDisabled.PushDisable();

      DispatcherFrame frame = null;
      try
      {
        shown = true;
        window.Show();

        // PushFrame runs a nested dispatcher loop and returns only after the Closed handler clears
        // Continue, so the method blocks until the window is closed.
        frame = new DispatcherFrame();
        window.Closed += (a, b) => { frame.Continue = false; };
        Dispatcher.PushFrame(frame);
      }
      catch
      {
        shown = false;
        throw;
      }
      finally
      {
        // The owner is re-enabled in finally, so an exception from Show or the frame cannot leave
        // it disabled. The frame is then ended if it is still marked to continue.
        windowDispatcherDisabled.PopDisable();
        if (frame != null)
        {
          if (frame.Continue)
          {
            frame.Continue = false;
          }
        }
      }

      owner.Focus();

      // Reaching this line means no exception occurred, so the result here is true. False comes
      // only from the invalid-handle case above.
      return shown;
    }

    /// <summary>
    /// Reference-counts disable requests per window handle, with one shared instance per handle.
    /// Entries are added to the static dictionary and never removed here.
    /// </summary>
    private sealed class WindowDispatcherDisabled
    {
      int disableCount;
      static Dictionary<IntPtr, WindowDispatcherDisabled> WindowDispatcherDisables;

      WindowDispatcherDisabled(IntPtr windowHandle)
      {
        Handle = windowHandle;
      }

      internal IntPtr Handle { get; private set; }

      internal void PushDisable()
      {
        disableCount++;
        // Only the first push disables the window. Tracing two pushes and two pops: the count goes
        // 1 (disabled), 2, 1, 0 (enabled).
        if (1 == disableCount && Handle != IntPtr.Zero)
        {
          NativeMethods.EnableWindow(new HandleRef(null, Handle), false);
        }
      }

      internal void PopDisable()
      {
        disableCount--;
        // Re-enabling is skipped if the handle no longer refers to a window.
        if (disableCount == 0 && Handle != IntPtr.Zero &&
            NativeMethods.IsWindow(new HandleRef(null, Handle)))
        {
          NativeMethods.EnableWindow(new HandleRef(null, Handle), true);
        }

        // Unbalanced extra pops are clamped to zero, so the next push disables the window again.
        if (disableCount < 0)
        {
          disableCount = 0;
        }
      }

      internal static WindowDispatcherDisabled Get(IntPtr windowHandle)
      {
        if (windowHandle == IntPtr.Zero)
        {
          throw new ArgumentNullException("windowHandle");
        }

        if (WindowDispatcherDisables == null)
        {
          WindowDispatcherDisables = new Dictionary<IntPtr, WindowDispatcherDisabled>();
        }

        WindowDispatcherDisabled windowDispatcherDisable;
        if (!WindowDispatcherDisables.TryGetValue(windowHandle, out windowDispatcherDisable))
        {
          windowDispatcherDisable = new WindowDispatcherDisabled(windowHandle);
          WindowDispatcherDisables.Add(windowHandle, windowDispatcherDisable);
        }

        return windowDispatcherDisable;
      }
    }

    static class NativeMethods
    {
      [DllImport("user32.dll", EntryPoint = "IsWindow", CharSet = CharSet.Auto, ExactSpelling = true)]
      [SuppressUnmanagedCodeSecurity]
      [SecurityCritical]
      internal static extern bool IsWindow(HandleRef hWnd);

      [DllImport("user32.dll", EntryPoint = "EnableWindow", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
      [SuppressUnmanagedCodeSecurity]
      [SecurityCritical]
      internal static extern bool IntEnableWindow(HandleRef hWnd, bool enable);

      [DllImport("kernel32.dll", EntryPoint = "SetLastError", CharSet = CharSet.Auto, ExactSpelling = true)]
      [SuppressUnmanagedCodeSecurity]
      [SecurityCritical]
      private static extern void SetLastError(int dwErrorCode);

      /// <summary>
      /// The Win32 EnableWindow result reports whether the window was already disabled, so false is
      /// not an error by itself. The last error is cleared first, and an exception is thrown only
      /// if a nonzero error code follows a false result.
      /// </summary>
      [SecurityCritical]
      internal static bool EnableWindow(HandleRef hWnd, bool enable)
      {
        SetLastError(0);
        var result = IntEnableWindow(hWnd, enable);

        if (!result)
        {
          var lastError = Marshal.GetLastWin32Error();
          if (lastError != 0)
          {
            throw new Win32Exception(lastError);
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Holds one disable push on a window from construction until Dispose.
    /// </summary>
    internal sealed class WindowDispatcherDeactivated : IDisposable
    {
      [NotNull]
      private readonly WindowDispatcherDisabled windowDispatcherDisable;

      private bool isWindowDisabled;

      internal WindowDispatcherDeactivated(IntPtr windowHandle)
      {
        if (windowHandle == IntPtr.Zero)
        {
          throw new ArgumentNullException("windowHandle");
        }

        windowDispatcherDisable = WindowDispatcherDisabled.Get(windowHandle);
        windowDispatcherDisable.PushDisable();
        isWindowDisabled = true;
      }

      ~WindowDispatcherDeactivated()
      {
        Dispose(false);
      }

      /// <summary>
      /// Dispose is an explicit interface implementation, so callers release it through an
      /// IDisposable reference, such as in a using block.
      /// </summary>
      void IDisposable.Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      void Dispose(bool disposing)
      {
        // Only an explicit Dispose pops the disable, and only once. The finalizer path passes
        // false and leaves the window disabled.
        if (isWindowDisabled & disposing)
        {
          windowDispatcherDisable.PopDisable();
          isWindowDisabled = false;
        }
      }
    }

    /// <summary>
    /// Returns a token that keeps the window disabled until it is disposed, and shares the same
    /// counter as ShowDialogModalOnlyToOwner.
    /// </summary>
    [NotNull]
    public static IDisposable DeactivateWindow([NotNull] this Form window)
    {
      if (window == null)
      {
        throw new ArgumentNullException("window");
      }

      IntPtr windowHandle = window.Handle;

      if (!NativeMethods.IsWindow(new HandleRef(null, windowHandle)))
      {
        throw new ArgumentException("The object is not a window.");
      }

      return new WindowDispatcherDeactivated(windowHandle);
    }

    [CanBeNull]
    public static IWin32Window GetWin32Window([NotNull] this Process currentProcess)
    {
      if (currentProcess == null)
      {
        throw new ArgumentNullException("currentProcess");
      }

      // Reading MainWindowHandle can throw for an exited or remote process. Those exceptions yield
      // null. A process without a main window gives a wrapper around IntPtr.Zero.
      try
      {
        return new WindowWrapper(currentProcess.MainWindowHandle);
      }
      catch (InvalidOperationException) { }
      catch (PlatformNotSupportedException) { }
      catch (NotSupportedException) { }

      return null;
    }

    class WindowWrapper : IWin32Window
    {
      readonly IntPtr hwnd;

      public WindowWrapper(IntPtr handle)
      {
        hwnd = handle;
      }

      public IntPtr Handle
      {
        get { return hwnd; }
      }
    }

    /// <summary>
    /// Returns the Full path of expanded nodes in the tree.
    /// </summary>
    public static IList<string> GetExpandedState([CanBeNull] this IEnumerable<System.Windows.Forms.TreeNode> treeNodes)
    {
      if (treeNodes == null)
      {
        return new string[] { };
      }

      List<string> list = new List<string>();
      var currentLevelTreeNodes = treeNodes;
      // Walks the tree one level at a time. Each pass records the expanded nodes of the current
      // level, then continues only into their children, so nodes under a collapsed parent are
      // never recorded. The level sequence is a lazy query that Count re-enumerates on each pass.
      while (currentLevelTreeNodes.Count() > 0)
      {
        var expandedTreeNodes = currentLevelTreeNodes.OfType<System.Windows.Forms.TreeNode>().Where(tn => tn.IsExpanded);
        list.AddRange(expandedTreeNodes.Select(tn => Regex.Replace(tn.FullPath, bracesRegexPattern, string.Empty)));
        currentLevelTreeNodes = expandedTreeNodes.SelectMany(tn => tn.Nodes.OfType<System.Windows.Forms.TreeNode>());
      }

      return list;
    }

    /// <summary>
    /// Expands the tree nodes at the specified paths.
    /// </summary>
    /// <param name="treeNodes"></param>
    /// <param name="list"></param>
    public static void RestoreExpandedState([CanBeNull] this IEnumerable<System.Windows.Forms.TreeNode> treeNodes, [NotNull] IList<string> list)
    {
      if (treeNodes == null)
      {
        return;
      }

      System.Windows.Forms.TreeNode firstTreeNode = treeNodes.FirstOrDefault();
      if (firstTreeNode == null)
      {
        return;
      }

      // The separator comes from the first node's TreeView, and saved paths are split on it. For
      // "A\B" the prefixes tried are "A" and then "A\B".
      string buffer = firstTreeNode.TreeView.PathSeparator;
      foreach (var path in list)
      {
        var levels = path.Split(new[] { buffer }, StringSplitOptions.None);

        var currentLevelTreeNodes = treeNodes;
        for (int levelIndex = 0; levelIndex < levels.Length; levelIndex++)
        {
          var subPath = string.Join(buffer, levels, 0, levelIndex + 1);
          System.Windows.Forms.TreeNode node;
          // Each prefix is compared against the regex-normalized FullPath of nodes at the current
          // level. On a match the node is expanded and the search moves to its children. Without a
          // match the level stays the same and the next, longer prefix is tried there.
          if (currentLevelTreeNodes.TryGetFirst(out node
                              , tn => subPath.Equals(Regex.Replace(tn.FullPath, bracesRegexPattern, string.Empty))))
          {
            node.Expand();
            currentLevelTreeNodes = node.Nodes.OfType<System.Windows.Forms.TreeNode>();
          }
        }
      }
    }
  }
}
