/*
 * Builds the sheet's small modal dialogs from three helpers that must be called in order. Begin
 * turns a form into a fixed, auto-sized dialog around a two-column table. Row adds a label and a
 * field as one table row. End appends OK and Cancel as the last row and wires them to Enter and
 * Escape. FindForm and InputBoxForm each use a single row.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Lays out the sheet's small dialogs: labelled fields in rows, OK and Cancel below.
    /// </summary>
    internal static class DialogLayout
    {
        internal static TableLayoutPanel Begin(Form form, string title)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            form.Controls.Add(table);
            return table;
        }

        /// <summary>
        /// The label is added before the control, so in the two-column table each call fills one
        /// row, label on the left and field on the right. The label of the first row is therefore
        /// table.Controls[0].
        /// </summary>
        internal static T Row<T>(TableLayoutPanel table, string label, T control) where T : Control
        {
            control.Width = 260;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
            return control;
        }

        internal static Button End(Form form, TableLayoutPanel table)
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // A right-to-left flow with Cancel added first puts Cancel at the right edge and OK to
            // its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons);
            // Spanning both columns keeps the button row from landing in the label column only.
            table.SetColumnSpan(buttons, 2);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return ok;
        }
    }

    /// <summary>
    /// Asks for the text to search.
    /// </summary>
    internal class FindForm : Form
    {
        internal TextBox textBoxWhat;

        public FindForm()
        {
            var table = DialogLayout.Begin(this, "Find");
            textBoxWhat = DialogLayout.Row(table, "Find what:", new TextBox());
            DialogLayout.End(this, table);
        }
    }

    /// <summary>
    /// Asks for the value of a statement parameter ({#name} or {$name}).
    /// </summary>
    internal class InputBoxForm : Form
    {
        private readonly Label _Label;
        private readonly TextBox _Value;

        public InputBoxForm()
        {
            var table = DialogLayout.Begin(this, "Parameter");
            _Value = DialogLayout.Row(table, "", new TextBox());
            // Row added the empty label at index 0 before the text box, so this is the first row's
            // label, which ParameterName later fills.
            _Label = (Label)table.Controls[0];
            DialogLayout.End(this, table);
        }

        public string ParameterName
        {
            get => _Label.Text;
            set => _Label.Text = value;
        }

        public string ParameterValue => _Value.Text;
    }
}
