// Stand-in for the CAD host's task dialog API (Autodesk.Windows.TaskDialog): the common buttons,
// their results and showing the dialog over a window handle.
using System;
using System.Windows.Forms;

namespace Autodesk.Windows
{
    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32
    }

    /// <summary>The ids Show returns for the common buttons.</summary>
    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        OK = 1,
        Cancel = 2,
        Retry = 4,
        Yes = 6,
        No = 7,
        Close = 8
    }

    public partial class TaskDialog
    {
        public TaskDialogCommonButtons CommonButtons { get; set; }

        /// <summary>
        /// Shows the dialog over the window with that handle, with a button for each common button
        /// after the dialog's own.
        /// </summary>
        public int Show(IntPtr owner)
        {
            return Show(new WindowHandle(owner));
        }

        private void AddCommonButtons()
        {
            foreach (TaskDialogCommonButtons button in new[] { TaskDialogCommonButtons.Ok, TaskDialogCommonButtons.Yes, TaskDialogCommonButtons.No, TaskDialogCommonButtons.Cancel, TaskDialogCommonButtons.Retry, TaskDialogCommonButtons.Close })
            {
                var result = (int)Enum.Parse(typeof(TaskDialogResult), button.ToString());
                if ((CommonButtons & button) != 0 && !Buttons.Exists(b => b.Id == result))
                {
                    Buttons.Add(new TaskDialogButton(result, button.ToString()));
                }
            }
        }

        private sealed class WindowHandle : IWin32Window
        {
            public WindowHandle(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
