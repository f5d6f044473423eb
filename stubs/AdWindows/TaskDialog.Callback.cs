// Stand-in for the CAD host's task dialog API (Autodesk.Windows.TaskDialog): the callback that the
// import/export naming conflict dialog (173) hands in, and the layout members it sets. A
// verification text shows as a check box; each click on it calls the callback with
// VerificationClicked. Width, WidthInXP, Id and EnableHyperlinks have no effect here.
using System;
using System.Windows.Forms;

namespace Autodesk.Windows
{
    public delegate bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogCallbackArgs args, object callbackData);

    public enum TaskDialogNotification
    {
        Created,
        ButtonClicked,
        VerificationClicked
    }

    /// <summary>The dialog while it is shown.</summary>
    public class ActiveTaskDialog
    {
        internal ActiveTaskDialog(Form form)
        {
            Form = form;
        }

        internal Form Form { get; private set; }
    }

    public class TaskDialogCallbackArgs : EventArgs
    {
        public TaskDialogNotification Notification { get; set; }

        public bool VerificationFlagChecked { get; set; }

        public int ButtonId { get; set; }
    }

    public partial class TaskDialog
    {
        public string Id { get; set; }

        public int Width { get; set; }

        public int WidthInXP { get; set; }

        public bool EnableHyperlinks { get; set; }

        public object CallbackData { get; set; }

        public TaskDialogCallback Callback { get; set; }

        private void AddVerification(Form form)
        {
            if (string.IsNullOrEmpty(VerificationText))
            {
                return;
            }
            var check = new CheckBox { Text = VerificationText, Dock = DockStyle.Bottom, AutoSize = true };
            check.CheckedChanged += (sender, e) => RaiseCallback(form, TaskDialogNotification.VerificationClicked, check.Checked);
            form.Controls.Add(check);
        }

        private void RaiseCallback(Form form, TaskDialogNotification notification, bool verificationChecked)
        {
            Callback?.Invoke(new ActiveTaskDialog(form), new TaskDialogCallbackArgs { Notification = notification, VerificationFlagChecked = verificationChecked }, CallbackData);
        }
    }
}
