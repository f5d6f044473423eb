/*
 * Builds a small fixed-size modal dialog in code, with a prompt label, a one-line text box and OK
 * and Cancel buttons, and returns the button that closed it together with the box's text. The form
 * exists only for the call and is disposed when the using block ends.
 */
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>What the user answered in an <see cref="InputBox"/>: the button and the text.</summary>
    public class InputBoxResult
    {
        public DialogResult ReturnCode { get; set; }

        public string Text { get; set; }
    }

    /// <summary>Asks the user for one line of text.</summary>
    public static class InputBox
    {
        [NotNull]
        public static InputBoxResult Show([CanBeNull] IWin32Window owner, [CanBeNull] string prompt, [CanBeNull] string title, [CanBeNull] string defaultText)
        {
            using (var form = new Form())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(360, 110);
                var label = new Label { Text = prompt, Location = new Point(10, 10), Size = new Size(340, 30) };
                var textBox = new TextBox { Text = defaultText, Location = new Point(10, 45), Size = new Size(340, 20) };
                // Because each button carries a DialogResult, pressing it closes the modal form
                // with that result, so no click handlers are needed.
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 75) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 75) };
                form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
                // Enter presses OK and Escape presses Cancel.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // A null owner falls back to the parameterless ShowDialog.
                DialogResult result = owner != null ? form.ShowDialog(owner) : form.ShowDialog();
                // The text is read after Cancel too, so callers must check ReturnCode before using
                // Text.
                return new InputBoxResult { ReturnCode = result, Text = textBox.Text };
            }
        }
    }
}
