using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Sys;
using Document = Autodesk.Map.IM.Forms.Document;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using ComboBox = System.Windows.Forms.ComboBox;
using DataDialog = Autodesk.Map.IM.Data.Doc.Forms.Dialog;

namespace Autodesk.Map.IM.GroupAdmin
{
    /// <summary>
    /// User control that shows, for each form of the document with more than one layout, the layout
    /// the selected user group opens; Save assigns each changed choice to the group (the document's
    /// dialogs pick a user's layout from these assignments).
    /// </summary>
    internal class DocFormsControl : UserControl
    {
        private readonly Panel panelForms;
        private readonly Dictionary<ComboBox, long> mLoaded = new Dictionary<ComboBox, long>();
        private UserGroup mUserGroup;

        public DocFormsControl()
        {
            panelForms = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Name = "PanelForms" };
            Controls.Add(panelForms);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Document Document { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserGroup UserGroup
        {
            get { return mUserGroup; }
            set
            {
                // Every assignment reloads the choices from the store, dropping unsaved ones.
                mUserGroup = value;
                RefreshData();
            }
        }

        internal IEnumerable<ComboBox> LayoutBoxes => mLoaded.Keys;

        private void RefreshData()
        {
            panelForms.Controls.Clear();
            mLoaded.Clear();
            string groupId = mUserGroup.ID.ToString();
            var byName = new SortedDictionary<string, List<DataDialog>>(System.StringComparer.Ordinal);
            foreach (DataDialog dialog in Document.Connection.DialogList)
            {
                string name = dialog.DialogName.ToUpper();
                if (!byName.TryGetValue(name, out var layouts))
                    byName.Add(name, layouts = new List<DataDialog>());
                layouts.Add(dialog);
            }

            foreach (KeyValuePair<string, List<DataDialog>> entry in byName)
            {
                // A form with one layout leaves its group nothing to choose.
                if (entry.Value.Count < 2)
                    continue;
                var row = new Panel { Dock = DockStyle.Top, Height = 27 };
                var box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, Tag = entry.Key };
                long assigned = 0;
                foreach (DataDialog dialog in entry.Value)
                {
                    box.Items.Add(new LayoutEntry(dialog));
                    foreach (Data.Doc.Forms.UsergroupDialog ugd in dialog.UsergroupDialogs)
                    {
                        if (ugd.UsergroupId == groupId)
                            assigned = dialog.ID;
                    }
                }
                // Without an assignment the group opens the default layout, the one without a name.
                for (int i = 0; i < box.Items.Count; i++)
                {
                    DataDialog dialog = ((LayoutEntry)box.Items[i]).Dialog;
                    if (assigned != 0 ? dialog.ID == assigned : string.IsNullOrEmpty(dialog.DialogLayoutName))
                        box.SelectedIndex = i;
                }
                row.Controls.Add(box);
                row.Controls.Add(new Label { Dock = DockStyle.Left, Width = 200, Text = entry.Value[0].DialogName });
                panelForms.Controls.Add(row);
                row.BringToFront();
                mLoaded.Add(box, box.SelectedItem is LayoutEntry selected ? selected.Dialog.ID : 0);
            }
        }

        /// <summary>
        /// Assigns the group to each layout whose choice differs from the loaded one.
        /// </summary>
        public void Save()
        {
            if (mUserGroup == null || Document == null)
                return;
            foreach (KeyValuePair<ComboBox, long> entry in new List<KeyValuePair<ComboBox, long>>(mLoaded))
            {
                if (entry.Key.SelectedItem is LayoutEntry selected && selected.Dialog.ID != entry.Value)
                {
                    Document.Dialogs.AssignToUserGroup(selected.Dialog.ID, mUserGroup.ID.ToString());
                    mLoaded[entry.Key] = selected.Dialog.ID;
                }
            }
        }

        private sealed class LayoutEntry
        {
            public LayoutEntry(DataDialog dialog) { Dialog = dialog; }

            public DataDialog Dialog { get; }

            public override string ToString() => string.IsNullOrEmpty(Dialog.DialogLayoutName) ? "(default)" : Dialog.DialogLayoutName;
        }
    }
}
