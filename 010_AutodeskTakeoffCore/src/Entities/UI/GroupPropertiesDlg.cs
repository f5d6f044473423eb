using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// A group's name, code (WBS) and remarks. The texts are handed out as typed; one left as
    /// the group has it comes back as the group's own value.
    /// </summary>
    public class GroupPropertiesDlg : BaseDlg
    {
        private TextBox mTextBoxName = new TextBox();
        private TextBox mTextBoxWBS = new TextBox();
        private TextBox mTextBoxRemarks = new TextBox { Multiline = true, Height = 60 };
        private ITakeoffGroup mGroup;

        public GroupPropertiesDlg(ITakeoffInstance takeoffInstance, ITakeoffGroup group)
        {
            mGroup = group;
            ClientSize = new Size(360, 170);
            Text = group.Name;
            EntityPropertyRows.Add(this, "Name", mTextBoxName, 12);
            EntityPropertyRows.Add(this, "WBS", mTextBoxWBS, 40);
            EntityPropertyRows.Add(this, "Remarks", mTextBoxRemarks, 68);
            EntityPropertyRows.AddButtons(this, 138);
            mTextBoxName.Text = group.Name;
            mTextBoxWBS.Text = group.WBS;
            mTextBoxRemarks.Text = group.Remarks;
        }

        public string GroupName
        {
            get { return EntityPropertyRows.Edited(mTextBoxName.Text, mGroup.Name); }
        }

        public string WBS
        {
            get { return EntityPropertyRows.Edited(mTextBoxWBS.Text, mGroup.WBS); }
        }

        public string Remarks
        {
            get { return EntityPropertyRows.Edited(mTextBoxRemarks.Text, mGroup.Remarks); }
        }
    }

    /// <summary>
    /// Lays out the label-and-box rows and the OK/Cancel buttons of the entity property dialogs.
    /// </summary>
    internal static class EntityPropertyRows
    {
        public static void Add(Form dialog, string label, Control control, int top)
        {
            dialog.Controls.Add(new Label { Text = label, Location = new Point(12, top + 3), AutoSize = true });
            control.Location = new Point(100, top);
            control.Width = dialog.ClientSize.Width - 112;
            dialog.Controls.Add(control);
        }

        /// <summary>
        /// A text left as the entity has it gives the entity's own value (null stays null), so
        /// only a real change becomes a command.
        /// </summary>
        public static string Edited(string text, string current)
        {
            return text == (current ?? string.Empty) ? current : text;
        }

        public static void AddButtons(Form dialog, int top)
        {
            int right = dialog.ClientSize.Width - 12;
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(right - 156, top) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(right - 75, top) };
            dialog.Controls.AddRange(new Control[] { okButton, cancelButton });
            dialog.AcceptButton = okButton;
            dialog.CancelButton = cancelButton;
        }
    }
}
