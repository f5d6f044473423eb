// Stand-in for the CAD host's task dialog API (Autodesk.Windows.TaskDialog), which no registry
// serves: a plain WinForms dialog with the instruction, the expanded text and one button per
// TaskDialogButton. Show returns the id of the button clicked, 0 when the dialog is closed otherwise.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Windows
{
    /// <summary>The icons, with the values of the Win32 task dialog's icon constants.</summary>
    public enum TaskDialogIcon
    {
        None = 0,
        Shield = ushort.MaxValue - 3,
        Information = ushort.MaxValue - 2,
        Error = ushort.MaxValue - 1,
        Warning = ushort.MaxValue
    }

    public partial class TaskDialogButton
    {
        public TaskDialogButton(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; set; }

        public string Text { get; set; }
    }

    public partial class TaskDialog
    {
        public string WindowTitle { get; set; }

        public string MainInstruction { get; set; }

        public string ExpandedText { get; set; }

        public bool ExpandFooterArea { get; set; }

        public bool AllowDialogCancellation { get; set; }

        public bool UseCommandLinks { get; set; }

        public TaskDialogIcon MainIcon { get; set; }

        public List<TaskDialogButton> Buttons { get; } = new List<TaskDialogButton>();

        public int Show() => Show((IWin32Window)null);

        public int Show(IWin32Window owner)
        {
            AddCommonButtons();
            using (var form = new Form { Text = WindowTitle, Width = 480, Height = 320, StartPosition = FormStartPosition.CenterParent, ControlBox = AllowDialogCancellation })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 60, FlowDirection = FlowDirection.RightToLeft };
                int result = 0;
                for (int i = Buttons.Count - 1; i >= 0; i--)
                {
                    TaskDialogButton taskButton = Buttons[i];
                    var button = new Button { Text = taskButton.Text, AutoSize = true };
                    button.Click += (sender, e) => { result = taskButton.Id; form.Close(); };
                    buttons.Controls.Add(button);
                }
                form.Controls.Add(new TextBox { Text = ShownText(), Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical });
                form.Controls.Add(new Label { Text = MainInstruction, Dock = DockStyle.Top, Height = 40, Font = new Font(form.Font, FontStyle.Bold) });
                form.Controls.Add(buttons);
                AddVerification(form);
                form.ShowDialog(owner);
                return result;
            }
        }
    }
}
