using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Edits the map set (map groups) of an application definition on a copy: MapGroups is set
    /// with the definition's groups and, after OK, read back as the edited copy that the editor
    /// stores with one undoable command. Groups can be removed; the default group stays.
    /// </summary>
    public class ApplicationDefinitionMapSetEditor : Form
    {
        private readonly ListBox listBoxGroups = new ListBox();
        private readonly Button buttonRemove = new Button();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();
        private ApplicationDefinitionMapGroupCollection mapGroups;

        public ApplicationDefinitionMapSetEditor()
        {
            Text = Application.ProductName;
            ClientSize = new Size(360, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            listBoxGroups.Name = "listBoxGroups";
            listBoxGroups.SetBounds(8, 8, 260, 244);
            listBoxGroups.SelectedIndexChanged += delegate { UpdateButtons(); };

            buttonRemove.Name = "buttonRemove";
            buttonRemove.Text = "Remove";
            buttonRemove.SetBounds(276, 8, 75, 26);
            buttonRemove.Click += delegate { RemoveSelected(); };

            buttonOK.Name = "buttonOK";
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.SetBounds(276, 194, 75, 26);

            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(276, 226, 75, 26);

            Controls.AddRange(new Control[] { listBoxGroups, buttonRemove, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            UpdateButtons();
        }

        /// <summary>Set: a copy of the given groups is edited. Get: the edited copy.</summary>
        public ApplicationDefinitionMapGroupCollection MapGroups
        {
            get { return mapGroups; }
            set
            {
                mapGroups = new ApplicationDefinitionMapGroupCollection();
                if (value != null)
                    mapGroups.SetFromXmlItems(value.GetAsXmlItems());
                listBoxGroups.Items.Clear();
                foreach (ApplicationDefinitionMapGroup group in mapGroups)
                    listBoxGroups.Items.Add(group.Id);
                UpdateButtons();
            }
        }

        /// <summary>Removes the selected group from the copy; the default group is kept.</summary>
        public void RemoveSelected()
        {
            string id = listBoxGroups.SelectedItem as string;
            if (id == null || id == ApplicationDefinitionMapGroup.DEFAULT_ID || mapGroups == null)
                return;
            mapGroups.RemoveContainer(id);
            listBoxGroups.Items.Remove(id);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            string id = listBoxGroups.SelectedItem as string;
            buttonRemove.Enabled = id != null && id != ApplicationDefinitionMapGroup.DEFAULT_ID;
        }
    }
}
